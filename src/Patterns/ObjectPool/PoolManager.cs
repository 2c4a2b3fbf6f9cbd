/*
 * Singleton that keeps one object pool per prefab, keyed by the prefab's IPoolObject, and maps
 * each clone back to the pool that produced it. Warm and Spawn create a prefab's pool on first
 * use. The pool builds clones by instantiating the prefab under Root, and a clone enters the clone
 * lookup when the pool reports it through OnWarm. Release runs and clears the clone's release
 * handlers, returns it to its pool, then raises OnAfterRelease. A clone with no known pool is only
 * deactivated.
 */
using System;
using System.Collections.Generic;
using Assets.Source.CommonWorkers;
using Assets.Source.Patterns.EventBus;
using Assets.Source.Utils;
using UnityEngine;

namespace Assets.Source.Patterns.ObjectPool
{
  public class PoolManager : Singleton<PoolManager>
  {
    public Transform Root;

    private Dictionary<IPoolObject, ObjectPool> _poolLookup = new Dictionary<IPoolObject, ObjectPool>();
    private Dictionary<IPoolObject, ObjectPool> _cloneLookup = new Dictionary<IPoolObject, ObjectPool>();

    private readonly Dictionary<IPoolObject, List<Action<IPoolObject>>>
      _onReleaseEvents = new Dictionary<IPoolObject, List<Action<IPoolObject>>>();

    #region Init/Warm

    protected override void Init()
    {
      base.Init();

      // When no Root is assigned, a new one is created and passed to WorkerScenes.MoveToCommon.
      if (Root == null)
      {
        Root = new GameObject("[PoolRoot]").transform;
        WorkerScenes.MoveToCommon(Root.gameObject);
      }
    }

    public void Warm(IPoolObject prefab, int count = 1)
    {
      ObjectPool pool;
      if (!_poolLookup.ContainsKey(prefab))
      {
        pool = CreatePoolForPrefab(prefab);
      }
      else
      {
        pool = _poolLookup[prefab];
      }

      //Warm pool
      for (int i = 0; i < count; i++)
      {
        pool.Warm();
      }
    }

    #endregion

    #region Spawn/Release

    public event Action<IPoolObject> OnAfterRelease;

    public T Spawn<T>(T prefab) where T : IPoolObject
    {
      ObjectPool pool;
      if (!_poolLookup.ContainsKey(prefab))
      {
        pool = CreatePoolForPrefab(prefab);
      }
      else
      {
        pool = _poolLookup[prefab];
      }

      return (T)pool.Spawn();
    }

    public T Spawn<T>(T prefab, Vector3 pos, Quaternion rotation) where T : IPoolObject
    {
      T clone = Spawn(prefab);
      clone.gameObject.transform.position = pos;
      clone.gameObject.transform.rotation = rotation;
      return clone;
    }

    public bool Release(IPoolObject clone)
    {
      if (!_cloneLookup.ContainsKey(clone))
      {
        Debug.LogWarning("No pool found for clone: " + clone.gameObject.name);
        clone.gameObject.SetActive(false);
        return false;
      }

      if (_onReleaseEvents.ContainsKey(clone))
      {
        foreach (Action<IPoolObject> action in _onReleaseEvents[clone])
        {
          action(clone);
        }

        // Handlers are dropped after they run, so each registration fires for one release only and
        // must be added again for the next one.
        _onReleaseEvents.Remove(clone);
      }

      bool result = _cloneLookup[clone].Release(clone);
      OnAfterRelease?.Invoke(clone);
      return result;
    }

    public void AddReleaseHandler(IPoolObject obj, Action<IPoolObject> action)
    {
      if (!_onReleaseEvents.ContainsKey(obj))
      {
        _onReleaseEvents.Add(obj, new List<Action<IPoolObject>>());
      }

      _onReleaseEvents[obj].Add(action);
    }

    #endregion


    #region Pool init

    private IPoolObject InstantiateFromPrefab(IPoolObject prefab)
    {
      GameObject clone = Instantiator.Instantiate(prefab.gameObject);
      if (Root != null)
      {
        clone.transform.SetParent(Root);
      }

      // The clone's first IPoolObject component becomes its key in the clone lookup.
      return clone.GetComponent<IPoolObject>();
    }

    private ObjectPool CreatePoolForPrefab(IPoolObject prefab)
    {
      ObjectPool pool = new ObjectPool(Root, () => InstantiateFromPrefab(prefab));
      // Dictionary.Add would throw if the same clone were reported twice.
      pool.OnWarm += o => { _cloneLookup.Add(o, pool); };
      _poolLookup.Add(prefab, pool);
      return pool;
    }

    #endregion
  }
}
