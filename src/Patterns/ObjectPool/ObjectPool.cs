/*
 * Pools IPoolObject clones made by a factory delegate, and creates one on demand when a spawn
 * finds the pool empty. Spawn takes the oldest pooled clone, activates it and notifies it. Release
 * refuses a clone that is already pooled. Otherwise it notifies the clone, deactivates it, stops
 * its DOTween tweens and reparents it under the root when one is set.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Assets.Source.Patterns.ObjectPool
{
    public class ObjectPool
    {
        private Transform _rootTransform;
        private Func<IPoolObject> _warmFunc;

        private List<IPoolObject> _spawnedClones = new List<IPoolObject>();
        private List<IPoolObject> _pooledClones = new List<IPoolObject>();

        public event Action<IPoolObject> OnWarm;
        
        public ObjectPool(Transform rootTransform, Func<IPoolObject> warmFunc)
        {
            _rootTransform = rootTransform;
            _warmFunc = warmFunc;
        }

        public void Warm()
        {
            var clone = _warmFunc.Invoke();
            _pooledClones.Add(clone);
            // OnWarm handlers run before deactivation, so they see the new clone while it is still
            // active.
            OnWarm?.Invoke(clone);
            clone.gameObject.SetActive(false);
        }
        
        public IPoolObject Spawn()
        {
            if (_pooledClones.Count == 0)
            {
                Warm();
            }
            
            // Index 0 is the clone pooled longest, because warmed and released clones are appended
            // at the end.
            var clone = _pooledClones[0];
            _pooledClones.RemoveAt(0);
            _spawnedClones.Add(clone);
            
            clone.gameObject.SetActive(true);
            clone.OnSpawnFromPool();
            
            return clone;
        }
        
        public bool Release(IPoolObject clone)
        { 
            // Without this check a clone could sit in the pool twice, and two spawns would hand
            // out the same object.
            if (_pooledClones.Contains(clone))
            {
                Debug.LogWarning("Clone already in pool: " + clone.gameObject.name);
                return false;
            }
            
            _spawnedClones.Remove(clone);
            _pooledClones.Add(clone);
            
            clone.OnReturnToPool();
            clone.gameObject.SetActive(false);
            // Kills tweens that target the clone or its transform without completing them, so no
            // tween keeps moving a pooled object.
            DOTween.Kill(clone, false);
            DOTween.Kill(clone.gameObject.transform, false);

            if (_rootTransform != null)
            {
                clone.gameObject.transform.SetParent(_rootTransform); 
            }

            return true;
        }

        public static void AddReleaseHandler(IPoolObject obj, Action<IPoolObject> action)
        {
        }
    }
}
