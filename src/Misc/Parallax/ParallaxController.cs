/*
 * Moves registered pooled objects along with the camera to create parallax, and releases objects
 * that fall too far behind. Awake points the child spawn layers at this controller and registers
 * child parallax objects with factor 1. Each fixed step applies the camera's movement since the
 * previous step to every registered object, scaled by its MovementFactor. Objects farther than
 * ReleaseDist plus their IntervalRadius are released and unregistered. Start or SetCamera must set
 * the previous camera position before the first step.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

#endregion

namespace Assets.Source.Misc.Parallax
{
  public class ParallaxController : MonoBehaviour
  {
    [SerializeField]
    private Camera _relativeCamera;

    public float ReleaseDist = 100;

    public List<ParallaxObject> SpawnPrefabs;

    private List<ParallaxSpawnLayer> _layers;
    private Vector2 _prevCamPos;
    private Dictionary<IPoolObject, ParallaxArgs> _lookup = new Dictionary<IPoolObject, ParallaxArgs>();

    public Camera RelativeCamera => _relativeCamera;

    private void Awake()
    {
      _layers = GetComponentsInChildren<ParallaxSpawnLayer>().ToList();

      foreach (ParallaxSpawnLayer parallaxSpawnLayer in _layers)
      {
        parallaxSpawnLayer.Controller = this;
      }

      ParallaxObject[] parallaxObjs = GetComponentsInChildren<ParallaxObject>();
      foreach (ParallaxObject parallaxObject in parallaxObjs)
      {
        AddParallaxObject(parallaxObject, new ParallaxArgs { MovementFactor = 1f });
      }
    }

    private void Start()
    {
      if (_relativeCamera != null)
      {
        _prevCamPos = _relativeCamera.transform.position;
      }
    }

    private void FixedUpdate()
    {
      UpdateParallax();
    }

    private void UpdateParallax()
    {
      Vector3 camPos = _relativeCamera.transform.position;
      Vector2 deltaCam = (Vector2)camPos - _prevCamPos;

      // Iterates over a snapshot, because UpdateParallaxObject can remove entries from _lookup
      // while the loop runs.
      var objects = _lookup.ToList();
      while (objects.Count > 0)
      {
        UpdateParallaxObject(objects[0].Key, objects[0].Value, deltaCam);
        objects.RemoveAt(0);
      }

      _prevCamPos = camPos;
    }

    private void UpdateParallaxObject(IPoolObject obj, ParallaxArgs args, Vector2 delta)
    {
      // Example: the camera moves (2,0) with factor 0.5, so the object moves (1,0) and seems to
      // drift at half the camera's speed. Factor 1 keeps it fixed on screen.
      obj.transform.position += (Vector3)delta * args.MovementFactor;
      float dist = (_relativeCamera.transform.position - obj.transform.position).magnitude;
      // With ReleaseDist 100 and IntervalRadius 5, release happens beyond 105 units from the
      // camera.
      if (dist > ReleaseDist + args.IntervalRadius)
      {
        obj.Release();
        RemoveParallaxObject(obj);
      }
    }

    public void SetCamera(Camera cam)
    {
      _relativeCamera = cam;
      _prevCamPos = cam.transform.position;
    }

    public void AddParallaxObject(IPoolObject obj, ParallaxArgs args)
    {
      _lookup.Add(obj, args);
    }

    public void RemoveParallaxObject(IPoolObject obj)
    {
      _lookup.Remove(obj);
    }
  }
}
