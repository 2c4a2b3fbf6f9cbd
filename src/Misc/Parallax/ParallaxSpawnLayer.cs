#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Assets.Source.Misc.Parallax
{
  /// <summary>
  /// Keeps the area around the controller's camera filled with pooled clones of the controller's
  /// SpawnPrefabs, spaced by their IntervalRadius; the controller moves them by this layer's
  /// MovementFactor and releases those that fall out of range.
  /// </summary>
  public class ParallaxSpawnLayer : MonoBehaviour
  {
    public ParallaxArgs ParallaxArgs = new ParallaxArgs();

    /// <summary>
    /// Spawn attempts per fixed step, so a large area fills over a few steps.
    /// </summary>
    public int SpawnAttempts = 10;

    public ParallaxController Controller { get; set; }

    private readonly List<ParallaxObject> _objects = new List<ParallaxObject>();

    private void FixedUpdate()
    {
      // Objects released by the controller are inactive and no longer this layer's.
      _objects.RemoveAll(o => !o.gameObject.activeInHierarchy);

      Vector3 camPos = Controller.RelativeCamera.transform.position;
      for (int i = 0; i < SpawnAttempts; i++)
      {
        ParallaxObject prefab = Controller.SpawnPrefabs.GetRandom();
        Vector3 pos = (Vector2)camPos + Random.insideUnitCircle * Controller.ReleaseDist;
        pos.z = transform.position.z;
        if ((pos - camPos).magnitude > Controller.ReleaseDist || _objects.Exists(o => o.transform.position.DistTo(pos) < o.IntervalRadius + prefab.IntervalRadius))
        {
          continue;
        }

        ParallaxObject obj = prefab.Spawn(pos);
        obj.transform.SetParent(transform, true);
        _objects.Add(obj);
        Controller.AddParallaxObject(obj, new ParallaxArgs { MovementFactor = ParallaxArgs.MovementFactor, IntervalRadius = obj.IntervalRadius });
      }
    }
  }
}
