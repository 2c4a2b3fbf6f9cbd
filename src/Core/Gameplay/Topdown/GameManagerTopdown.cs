/*
 * Scene-level hub holding the bounds collider, player ship, inventory and world map that other
 * topdown code reads through Instance. References are looked up by type and by the object name
 * _WorldBounds, in Init before the world is spawned and again after each scene load, which also
 * opens the start video. PlanetTopdown calls SpawnScenarioCharacter once no aliens remain: the
 * player is sent toward a character whose seating opens the final video and then the inventory.
 */
using Assets.Source.Content.UI.Topdown;
using Assets.Source.Patterns;
using Assets.Source.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Source.Core.Gameplay.Topdown
{
	public class GameManagerTopdown : Singleton<GameManagerTopdown>
	{
		public BoxCollider2D Bounds;
		public PlayerShipTopdown Player;
		public PlayerInventory PlayerInventory;
        public WorldMapSpawner WorldMap;
        public bool SolvingPlanet;
        /// <summary>
        /// Input is on only while all four dialogues are closed: it goes off as one starts opening
        /// and comes back once it has finished closing.
        /// </summary>
        public bool InputEnabled => Get.MainUI.DialogueLayer.Get<UITopdownInventoryDialogue>().State == UIElementState.Closed
            && Get.MainUI.DialogueLayer.Get<UIDefeatDialogue>().State == UIElementState.Closed
            && Get.MainUI.DialogueLayer.Get<UIVideoDialogue>("Start").State == UIElementState.Closed
            && Get.MainUI.DialogueLayer.Get<UIVideoDialogue>("Final").State == UIElementState.Closed;

        protected override void Init()
        {
            base.Init();
            // FindInstances has to run first, because SpawnWorld is called on the WorldMap it
            // finds.
            FindInstances();
            WorldMap.SpawnWorld();
        }

        protected override void HandleLoadedLevel(Scene scene, LoadSceneMode mode)
        {
            base.HandleLoadedLevel(scene, mode);
            FindInstances();
            Get.MainUI.DialogueLayer.Get<UIVideoDialogue>("Start").Open(null, false);
        }

        private void FindInstances()
        {
            Player = UnityEngine.Object.FindObjectOfType<PlayerShipTopdown>();
			Bounds = GameObject.Find("_WorldBounds").GetComponent<BoxCollider2D>();
            WorldMap = UnityEngine.Object.FindObjectOfType<WorldMapSpawner>();
        }

        public void SpawnScenarioCharacter()
        {
            // The character appears at the centre of a random alien area's bounds and is given no
            // perks.
            var character = Get.CommonPrefabs.TopdownPrefabs.ScenarioCharacter.Spawn(WorldMap.AlienAreas.GetRandom().bounds.center);
            character.InitPerks(null);
            character.OnTakeSeat += () =>
            {
                var inventoryUi = Get.MainUI.DialogueLayer.Get<UITopdownInventoryDialogue>();
                inventoryUi.ScenarioCharacterImage.gameObject.SetActive(true);
                inventoryUi.ScenarioItemImage.gameObject.SetActive(true);
                
                var ui = Get.MainUI.DialogueLayer.Get<UIVideoDialogue>("Final");
                ui.Open(null, false);
                // The inventory opens only after the final video dialogue has finished closing.
                ui.OnNextCloseEnd += () => Get.MainUI.DialogueLayer.Open<UITopdownInventoryDialogue>();
            };
            Player.SetNextDestination(character.transform);
        }
    }
}
