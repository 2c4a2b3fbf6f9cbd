/*
 * Pooled projectile that flies along its facing plus an optional drift, damages the first
 * non-player damageable it enters, then returns itself to the pool.
 */
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class BulletTopdown : MonoBehaviour, IPoolObject, IDamager
    {
        Transform IDamager.transform => transform;
        GameObject IDamager.gameObject => gameObject;
        public int Damage => 1;

        public float Speed = 10;
        public Vector2 ExtraVelocity;
        private float _defaultSpeed;

        private void Awake()
        {
            // The prefab's speed is kept here so OnReturnToPool can undo any change made to Speed
            // while the bullet was in use.
            _defaultSpeed = Speed;
        }

        private void FixedUpdate()
        {
            var dir = transform.right;
            dir.z = 0;
            // With Speed 10 and a 0.02 s fixed step, the bullet moves 0.2 units per step along its
            // flattened right vector, plus ExtraVelocity times the step.
            transform.position += dir * Time.fixedDeltaTime * Speed + (Vector3)ExtraVelocity * Time.fixedDeltaTime;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            var damageable = collision.transform.GetComponentInParent<IDamageable>();
            if (damageable == null) return;
            if (damageable == GameManagerTopdown.Instance.Player) return;
            damageable.TakeDamage(this, Damage);
            this.Release();
        }

        #region IPoolObject implementation
        GameObject IPoolObject.gameObject => gameObject;
        Transform IPoolObject.transform => transform;

        public void OnSpawnFromPool() { }
        public void OnReturnToPool() 
        {
            Speed = _defaultSpeed;
            ExtraVelocity = Vector2.zero;
        }
        #endregion
    }
}
