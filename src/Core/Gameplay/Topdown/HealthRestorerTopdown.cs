/*
 * Pooled health pickup that heals the player ship by 1 on contact, plays an effect that then moves
 * with the ship, and releases itself so its spawner can restart the respawn timer.
 */
using Assets.Source.Core.Managers;
using Assets.Source.Misc;
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class HealthRestorerTopdown : MonoBehaviour, IPoolObject
    {
        public VFXEffect VFXDestruction;
        public CollisionDetector Col;

        private void Awake()
        {
            // Added once in Awake, so the handler stays across pooled reuse without being
            // registered again; contacts from anything other than the player ship are ignored.
            Col.OnTEnter2D += (c) =>
            {
                var player = GameManagerTopdown.Instance.Player;
                if (c.GetComponentInParent<PlayerShipTopdown>() != player) return;
                HitPlayer(player);
            };
        }

        #region IPoolObject implementation
        GameObject IPoolObject.gameObject => gameObject;
        Transform IPoolObject.transform => transform;

        public void OnSpawnFromPool() { }
        public void OnReturnToPool() { }
        #endregion

        private void HitPlayer(PlayerShipTopdown player)
        {
            player.Heal(1);
            var effect = VFXDestruction.Spawn(transform.position);
            effect.transform.rotation = player.transform.right.DirToRotation();
            effect.transform.Attach(player.transform);
            AudioManager.Instance.PlayPlayerPickedUpHealth();
            this.Release();
        }
    }
}
