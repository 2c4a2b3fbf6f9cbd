/*
 * Pooled asteroid that hurts the player ship it touches and is destroyed by any damage. Releasing
 * it to the pool is what lets its spawner schedule a replacement.
 */
using Assets.Source.Core.Managers;
using Assets.Source.Misc;
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class AsteroidTopdown : MonoBehaviour, IPoolObject, IDamageable
    {
        public VFXEffect VFXDestruction;
        public CollisionDetector Col;

        private void Awake()
        {
            Col.OnTEnter2D += HandleCollisionEnter2D;
        }

        private void HandleCollisionEnter2D(Collider2D c)
        {
            var damageable = c.transform.GetComponentInParent<IDamageable>();
            var player = GameManagerTopdown.Instance.Player;
            // Only the player's ship counts: it takes 1 damage, and the asteroid is destroyed with
            // the player as damager.
            if (damageable != player) return;
            damageable.TakeDamage(null, 1);
            TakeDamage(player, 1);
        }

        #region IPoolObject implementation
        GameObject IPoolObject.gameObject => gameObject;
        Transform IPoolObject.transform => transform;

        public void OnSpawnFromPool() { }
        public void OnReturnToPool() { }
        #endregion

        /// <summary>
        /// The damage amount is ignored, so one hit of any size destroys it, with the effect turned
        /// along the damager's right direction.
        /// </summary>
        public void TakeDamage(IDamager damager, int damage)
        {
            var effect = VFXDestruction.Spawn(transform.position);
            effect.transform.rotation = damager.transform.right.DirToRotation();
            AudioManager.Instance.PlayAsteroidExplosion();
            this.Release();
        }

    }
}
