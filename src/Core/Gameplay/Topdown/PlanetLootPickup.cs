/*
 * Pooled image used as flying loot: PlanetTopdown sets its sprite, tweens it toward the HUD
 * inventory button and releases it when the tween ends, so it has no state to reset.
 */
using Assets.Source.Content.UI.Topdown;
using Assets.Source.Core.Managers;
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class PlanetLootPickup : MonoBehaviour, IPoolObject
    {
        [SerializeField] public Image Image;

        #region IPoolObject implementation
        GameObject IPoolObject.gameObject => gameObject;
        Transform IPoolObject.transform => transform;

        public void OnSpawnFromPool() { }
        public void OnReturnToPool() { }
        #endregion
    }
}
