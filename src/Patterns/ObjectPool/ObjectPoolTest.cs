/*
 * Debug on-screen panel for exercising the PoolManager singleton by hand. Warm pre-creates one
 * pooled instance of the prefab, Spawn requests an instance, and Release hands each object in
 * ToRelease back. The prefab's IPoolObject component is the pool key, so the prefab must carry
 * one.
 */
using Assets.Source.CommonWorkers;
using UnityEngine;

namespace Assets.Source.Patterns.ObjectPool
{
  public class ObjectPoolTest : MonoBehaviour
  {
    public GameObject Prefab;
    public System.Collections.Generic.List<GameObject> ToRelease;

    void OnGUI()
    {
      GUI.BeginGroup(new Rect(10, 10, 400, 400));
      if (GUILayout.Button("Warm"))
      {
        IPoolObject obj = Prefab.GetComponent<IPoolObject>();
        Singleton<PoolManager>.Instance.Warm(obj);
      }

      if (GUILayout.Button("Spawn"))
      {
        IPoolObject obj = Prefab.GetComponent<IPoolObject>();
        Singleton<PoolManager>.Instance.Spawn(obj);
      }

      if (GUILayout.Button("Release"))
      {
        foreach (GameObject go in ToRelease)
        {
          IPoolObject poolObject = go.GetComponent<IPoolObject>();
          Singleton<PoolManager>.Instance.Release(poolObject);
        }
      }

      GUI.EndGroup();
    }
  }
}
