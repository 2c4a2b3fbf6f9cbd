/*
 * Planet that shows its alien's perks and atmosphere layers and is completed by staying near it.
 * Seat progress grows each frame while the ship is within 2.9 units with a seated alien whose info
 * is this planet's OriginInfo, and decays otherwise. At 1, StartSolver removes the alien and
 * planet from the world map, clears the ship's seat, shows the item in the inventory dialogue,
 * flies a loot icon to the HUD and, once no aliens remain, spawns the scenario character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Content.UI.Topdown;
using Assets.Source.Core.Managers;
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class PlanetTopdown : MonoBehaviour, IPoolObject
    {
        public RectTransform PerksRoot;
        public UIAlienPerk PerkPrefab;

        public AlienInfo OriginInfo;
        public Animator SeatProgressAnimator;
        public Image SeatProgressImage;
        public UIPlanetSolver PlanetSolverPrefab;
        public TweenSet TwLootFly;
        public GameObject AtmoAsteroids;
        public GameObject AtmoGravity;
        public GameObject AtmoRadiation;

        private float _seatProgress;

        /// <summary>
        /// Atmosphere layers are switched off and earlier perk icons released first, so each pooled
        /// reuse shows only the layers and icons of the new perks.
        /// </summary>
        public void InitFromPerks(AlienInfo info)
        {
            foreach (var oldPerk in PerksRoot.GetComponentsInChildren<UIAlienPerk>(true))
                oldPerk.Release();
            AtmoAsteroids.gameObject.SetActive(false);
            AtmoGravity.gameObject.SetActive(false);
            AtmoRadiation.gameObject.SetActive(false);
            OriginInfo = info;
            // Perks are walked from last to first, each becoming an icon under PerksRoot; a perk
            // of one of the three atmosphere types turns its layer on, and other types leave the
            // layers as they are.
            for (int i = info.PerksSetup.ToList().Count - 1; i >= 0; i--)
            {
                var perkKVP = info.PerksSetup.ToList()[i];
                var perk = PerkPrefab.Spawn();
                perk.transform.SetParent(PerksRoot, false);
                perk.Icon.sprite = perkKVP.Key.Icon;
                switch (perkKVP.Key.AtmoType)
                {
                    case AtmoType.Asteroids:
                        AtmoAsteroids.gameObject.SetActive(true);
                        break;
                    case AtmoType.Gravity:
                        AtmoGravity.gameObject.SetActive(true);
                        break;
                    case AtmoType.Radiation:
                        AtmoRadiation.gameObject.SetActive(true);
                        break;
                }
            }
        }

        #region IPoolObject implementation
        GameObject IPoolObject.gameObject => gameObject;
        Transform IPoolObject.transform => transform;

        public void OnSpawnFromPool() { }
        public void OnReturnToPool() { }
        #endregion

        private void Update()
        {
            UpdateSeatProgress();
            // Perk icons stay visible only while this planet is still listed in the world map;
            // StartSolver removes it, hiding them from the next frame.
            PerksRoot.gameObject.SetActiveSafe(GameManagerTopdown.Instance.WorldMap.Planets.Contains(this));
        }

        private void UpdateSeatProgress()
        {
            var player = GameManagerTopdown.Instance.Player;
            // Progress stops if the ship is over 2.9 units away, has no alien seated, or has a
            // seated alien from another planet.
            var condition = player.transform.position.DistTo(transform.position) > 2.9f;
            condition |= player.SeatAlienInfo == null;
            condition |= player.SeatAlienInfo != OriginInfo;
            if (condition)
            {
                // Decay runs at 1 per second and is floored at 0; the fill image is only written
                // on the active path.
                _seatProgress -= Time.deltaTime;
                if (_seatProgress < 0) _seatProgress = 0;
                SeatProgressAnimator.SetBool("Active", false);
                return;
            }
            // While a dialogue is open, progress holds but the indicator stays on. At 0.35 per
            // second the bar fills in about 2.9 seconds, and with FastSeat at 5 per second in 0.2
            // seconds.
            if (GameManagerTopdown.Instance.InputEnabled)
            {
                _seatProgress += Time.deltaTime * (Get.DebugSettings.FastSeat ? 5 : 0.35f);
            }
            SeatProgressAnimator.SetBool("Active", true);
            SeatProgressImage.fillAmount = _seatProgress;
            // StartSolver runs only once here: it clears the ship's seat info, so from the next
            // frame the first check is true and progress decays from this value.
            if (_seatProgress >= 1)
            {
                StartSolver(player);
            }
        }

        private void StartSolver(PlayerShipTopdown player)
        {
            // Counted before the seated alien is removed, unlike hasMorePlanets below; with one
            // alien left, the loot still flies and the scenario character is spawned.
            var leftPlanets = GameManagerTopdown.Instance.WorldMap.Aliens.Count > 0;
            GameManagerTopdown.Instance.WorldMap.Aliens.Remove(player.SeatAlien);
            GameManagerTopdown.Instance.WorldMap.Planets.Remove(this);
            player.SeatAlienInfo = null;
            player.SeatAlien = null;
            Get.MainUI.PanelLayer.Close<UICharacterAlienPanel>();

            var inventoryUi = Get.MainUI.DialogueLayer.Get<UITopdownInventoryDialogue>();
            inventoryUi.AlienCharacterImage.gameObject.SetActive(false);
            inventoryUi.ScenarioItems[OriginInfo.Character.InventoryItemIndex].gameObject.SetActive(true);

            var hasMorePlanets = GameManagerTopdown.Instance.WorldMap.Aliens.Count > 0;

            if (hasMorePlanets)
            {
                player.SetNextDestination(null);
            }

            if (!hasMorePlanets)
            {
                GameManagerTopdown.Instance.SpawnScenarioCharacter();
            }
            AudioManager.Instance.PlayPlayerPickedUpAlien();

            if (leftPlanets)
            {
                var loot = Get.CommonPrefabs.TopdownPrefabs.PlanetLootPickup.Spawn(transform.position);
                var targetButton = Get.MainUI.PanelLayer.Get<UIBasicHUDPanel>().InventoryButton;
                var pos = targetButton.position;
                loot.Image.sprite = OriginInfo.Character.ItemSprite;
                pos = CameraTopdown.Instance.Camera.ScreenToWorldPoint(pos);
                var seq = TwLootFly.Apply(loot.transform, new TweenSet.Args() { TargetPos = pos });
                // The button pumps at 65% of the sequence's duration including loops, and the loot
                // returns to its pool when the sequence completes.
                loot.After(seq.Duration(true) * 0.65f, () => { Get.Animations.TwPump.Apply(targetButton.transform); });
                seq.onComplete = () => { loot.Release(); };
            }
        }
    }
}
