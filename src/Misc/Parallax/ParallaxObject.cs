/*
 * Pool-able parallax scenery item with empty spawn and return hooks. In the editor it draws a
 * translucent green wire cube whose half-size is IntervalRadius.
 */
#region

using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

#endregion

namespace Assets.Source.Misc.Parallax
{
  public class ParallaxObject : MonoBehaviour, IPoolObject
  {
    public float IntervalRadius = 5f;

    private void OnDrawGizmos()
    {
      Gizmos.color = Color.green.SetAlpha(.75f);
      Gizmos.DrawWireCube(transform.position, Vector3.one * IntervalRadius * 2);
    }

    public void OnSpawnFromPool()
    {
    }

    public void OnReturnToPool()
    {
    }

    GameObject IPoolObject.gameObject => gameObject;
    Transform IPoolObject.transform => transform;
  }
}
