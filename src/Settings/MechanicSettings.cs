/*
 * Gameplay data asset listing the surface and atmosphere planet perks and the available alien
 * characters.
 */
using System.Collections.Generic;
using Assets.Source.Core.Gameplay;
using UnityEngine;

namespace Assets.Source.Settings
{
    public class MechanicSettings : ScriptableObject
    {
        public List<PlanetPerk> SurfacePerks;
        public List<PlanetPerk> AtmospherePerks;

        public List<AlienCharacter> Characters;

        private void OnValidate()
        {
        }
    }
}
