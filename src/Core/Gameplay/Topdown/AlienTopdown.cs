using System;
using System.Linq;
using Assets.Source.Content.UI.Topdown;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Core.Gameplay.Topdown
{
    /// <summary>
    /// Alien waiting on the map. The ship, carrying nobody, takes it aboard by staying close.
    /// </summary>
    public class AlienTopdown : MonoBehaviour, IPoolObject
    {
        public RectTransform PerksRoot;
        public UIAlienPerk PerkPrefab;
        public Animator SeatProgressAnimator;
        public Image SeatProgressImage;

        /// <summary>
        /// Null for the finale's scenario character.
        /// </summary>
        public AlienInfo AlienInfo;

        public event Action OnTakeSeat;

        private float _seatProgress;

        /// <summary>
        /// Perk icons are spawned in reverse order of PerksSetup, as on the planets, after the
        /// earlier ones are released.
        /// </summary>
        public void InitPerks(AlienInfo info)
        {
            foreach (var oldPerk in PerksRoot.GetComponentsInChildren<UIAlienPerk>(true))
                oldPerk.Release();
            AlienInfo = info;
            if (info == null) return;
            var perks = info.PerksSetup.Keys.ToList();
            for (int i = perks.Count - 1; i >= 0; i--)
            {
                var perk = PerkPrefab.Spawn();
                perk.transform.SetParent(PerksRoot, false);
                perk.Icon.sprite = perks[i].Icon;
            }
        }

        #region IPoolObject implementation
        GameObject IPoolObject.gameObject => gameObject;
        Transform IPoolObject.transform => transform;

        public void OnSpawnFromPool() { _seatProgress = 0; }
        public void OnReturnToPool() { }
        #endregion

        /// <summary>
        /// Progress rises while the empty ship is within 2.9 units and input is on, and drains at 1
        /// per second otherwise.
        /// </summary>
        private void Update()
        {
            var player = GameManagerTopdown.Instance.Player;
            var seating = player.transform.position.DistTo(transform.position) <= 2.9f
                && player.SeatAlienInfo == null && player.SeatAlien == null
                && GameManagerTopdown.Instance.InputEnabled;
            _seatProgress = seating
                ? _seatProgress + Time.deltaTime * (Get.DebugSettings.FastSeat ? 5 : 0.35f)
                : Mathf.Max(0, _seatProgress - Time.deltaTime);
            SeatProgressAnimator.SetBool("Active", seating);
            SeatProgressImage.fillAmount = _seatProgress;
            if (_seatProgress >= 1)
            {
                TakeSeat(player);
            }
        }

        private void TakeSeat(PlayerShipTopdown player)
        {
            player.SeatAlienInfo = AlienInfo;
            player.SeatAlien = this;
            Get.MainUI.OpenPanel<UICharacterAlienPanel>().InitFrom(AlienInfo);
            if (AlienInfo != null)
            {
                var inventoryUi = Get.MainUI.DialogueLayer.Get<UITopdownInventoryDialogue>();
                inventoryUi.AlienCharacterImage.sprite = AlienInfo.Character.UICharacterSprite;
                inventoryUi.AlienCharacterImage.gameObject.SetActive(true);
            }
            player.SetNextDestination();
            OnTakeSeat?.Invoke();
            this.Release();
        }
    }
}
