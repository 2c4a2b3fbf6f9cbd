/*
 * Builds the top-down world. It spawns one alien per box collider under AliensRoot, at a random
 * point inside that box. It then spawns one planet per alien, in shuffled planet areas. Aliens
 * take characters by index and cycle through the atmosphere perks. Each alien's surface perk
 * decides which planet prefab is spawned, and the planet is initialized from that alien's info.
 * Aliens must exist before planets, because SpawnPlanets reads them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class WorldMapSpawner : MonoBehaviour
    {
        public List<PlanetTopdown> Planets { get; } = new List<PlanetTopdown>();
        public List<AlienTopdown> Aliens { get; } = new List<AlienTopdown>();

        public Transform PlanetsRoot;
        public Transform AliensRoot;

        public List<BoxCollider2D> PlanetAreas;
        public List<BoxCollider2D> AlienAreas;

        public void SpawnWorld()
        {
            PlanetAreas = PlanetsRoot.GetComponentsInChildren<BoxCollider2D>().ToList();
            AlienAreas = AliensRoot.GetComponentsInChildren<BoxCollider2D>().ToList();
            // Only planet areas are shuffled, so which area each alien's planet lands in is
            // random, while aliens keep the collider order.
            PlanetAreas.Shuffle();
            SpawnAliens();
            SpawnPlanets();
        }

        private void SpawnAliens()
        {
            var count = 0;
            var perksCount = 0;

            foreach (var alienArea in AlienAreas)
            {
                var info = new AlienInfo();
                // Indexed by alien number, so Characters needs at least as many entries as there
                // are alien areas.
                info.Character = Get.MechanicSettings.Characters[count];
                // The native surface is always enabled, while the atmosphere perk is enabled with
                // 50% chance.
                info.PerksSetup = new Dictionary<PlanetPerk, bool>()
                {
                    { info.Character.NativeSurface, true },
                    { Get.MechanicSettings.AtmospherePerks[perksCount], Random.value > 0.5f },
                };

                var alien = Get.CommonPrefabs.TopdownPrefabs.Alien.Spawn(alienArea.bounds.RandomPoint());
                Aliens.Add(alien);
                alien.transform.SetParent(AliensRoot);

                alien.InitPerks(info);

                count++;
                perksCount++;
                // Wraps around: with 3 atmosphere perks, aliens 0 to 4 get perks 0, 1, 2, 0, 1.
                if (perksCount >= Get.MechanicSettings.AtmospherePerks.Count)
                {
                    perksCount = 0;
                }
            }
        }

        private void SpawnPlanets()
        {
            for (int i = 0; i < Aliens.Count; i++)
            {
                // Requires at least as many planet areas as aliens.
                var planetArea = PlanetAreas[i];
                // Takes the first surface-type perk, which is the alien's native surface, and
                // spawns that perk's planet prefab.
                var planet = Aliens[i].AlienInfo.PerksSetup
                    .ToList()
                    .FirstOrDefault(pair => pair.Key.Type == PlanetPerkType.Surface)
                    .Key
                    .Prefab
                    .Spawn(planetArea.bounds.RandomPoint());
                Planets.Add(planet);
                planet.transform.SetParent(PlanetsRoot);
                planet.InitFromPerks(Aliens[i].AlienInfo);
            }
        }
    }
}
