/*
 * Base component for a poolable UI item bound to an origin value of type T. Setting the origin, or
 * having one assigned before Awake, calls HandleNewOrigin. Awake and the pool notifications
 * forward to virtual hooks.
 */
using Assets.Source.Misc;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

namespace Assets.Source.UI
{
    public class UISubItem<T> : MonoDestroyTracker, IPoolObject
    {
        public T Origin;

        private void Awake()
        {
            VAwake();
         
            // On an unconstrained T this is false only for a null reference, so an origin of value
            // type always counts as set.
            if (Origin != null)
            {
                HandleNewOrigin();
            }
        }

        public void SetOrigin(T origin)
        {
            Origin = origin;
            HandleNewOrigin();
        }

        protected virtual void HandleNewOrigin() { }

        public void OnSpawnFromPool()
        {
            VOnSpawnFromPool();
        }

        public void OnReturnToPool()
        {
            VOnReturnToPool();
        }

        protected virtual void VOnSpawnFromPool() { }
        protected virtual void VOnReturnToPool() { }

        protected virtual void VAwake() { }

        GameObject IPoolObject.gameObject => gameObject;
        Transform IPoolObject.transform => transform;
    }
}
