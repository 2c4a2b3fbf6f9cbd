/*
 * Asset holding prefab references in serializable groups. The VFX group is empty. The top-down
 * group names the planet, alien, scenario character, bullet, health restorer and loot pickup
 * prefabs, plus a list of asteroid variants.
 */
using System;
using System.Collections.Generic;
using Assets.Source.Core.Gameplay.Topdown;
using UnityEngine;

namespace Assets.Source.Settings
{
    [Serializable]
    public class VFXPrefabs
    {


    }

    [Serializable]
    public class TopdownPrefabs
    {
        public PlanetTopdown Planet;
        public AlienTopdown Alien;
        public AlienTopdown ScenarioCharacter;
        public BulletTopdown Bullet;
        public List<AsteroidTopdown> Asteroids;
        public HealthRestorerTopdown HealthRestorer;
        public PlanetLootPickup PlanetLootPickup;
    }

    public class PrefabSettings : ScriptableObject
    {
        public VFXPrefabs VFX;
        public TopdownPrefabs TopdownPrefabs;
    }
}
