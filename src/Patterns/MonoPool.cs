/*
 * Keeps instances of one component type either pooled (inactive, under a root transform) or
 * spawned, and moves each one between two lists. SpawnFirst reuses the most recently pooled
 * instance, or warms one from the fallback template when the pool is empty. Release and ReleaseAll
 * return instances to the pool. Components that implement IPoolObject are told on each spawn and
 * each return.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

namespace Assets.Source.Patterns
{
    public class MonoPool<T> where T : Component
    {
        private readonly Transform _root;
        private readonly List<T> _pooledObjects = new List<T>();
        private readonly List<T> _spawnedObjects = new List<T>();
        
        public MonoPool(Transform root)
        {
            _root = root;
        }
        
        /// <summary>
        /// Live read-only views over the lists: callers see later spawns and releases but can't
        /// change the lists.
        /// </summary>
        public ReadOnlyCollection<T> SpawnedObjects => _spawnedObjects.AsReadOnly();
        public ReadOnlyCollection<T> PooledObjects => _pooledObjects.AsReadOnly();

        public T WarmPool(T template)
        {
            var concrete = Object.Instantiate(template, _root);
            // Instantiate adds a "(Clone)" suffix to the name; copying the template's name keeps
            // pooled names the same as the template's.
            concrete.name = template.name;
            _pooledObjects.Add(concrete);
            concrete.gameObject.SetActive(false);
            return concrete;
        }
        
        public T SpawnFirst(T fallbackTemplate)
        {
            // Takes the last entry, so the instance released most recently is reused first.
            var concreteFromPool = _pooledObjects.LastOrDefault();

            if (concreteFromPool == null)
            {
                WarmPool(fallbackTemplate);
                // After warming, the pool holds exactly the new instance, so the recursive call
                // finds it and spawns it.
                return SpawnFirst(fallbackTemplate);
            }
            
            return SpawnConcrete(concreteFromPool);
        }

        public T SpawnConcrete(T concreteFromPool)
        {
            if (concreteFromPool == null)
            {
                return null;
            }
            
            concreteFromPool.gameObject.SetActive(true);

            if (concreteFromPool is IPoolObject poolObject)
            {
                poolObject.OnSpawnFromPool();
            }
            
            _pooledObjects.Remove(concreteFromPool);
            _spawnedObjects.Add(concreteFromPool);
            
            return concreteFromPool;
        }
        
        public void Release(T obj)
        {
            obj.gameObject.SetActive(false);
            
            obj.transform.SetParent(_root);

            if (obj is IPoolObject poolObject)
            {
                poolObject.OnReturnToPool();
            }
            
            _spawnedObjects.Remove(obj);
            _pooledObjects.Add(obj);
        }
        
        public void ReleaseAll()
        {
            // A while loop is used because Release removes from _spawnedObjects, which would break
            // a foreach over that list.
            while (_spawnedObjects.Count > 0)
            {
                Release(_spawnedObjects.First());
            }
        }
    }
}
