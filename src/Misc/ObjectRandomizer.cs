/*
 * Each time the component is enabled, applies an optional random Z rotation and a random uniform
 * scale to Root.
 */
using UnityEngine;

namespace Assets.Source.Misc
{
  public class ObjectRandomizer : MonoBehaviour
  {
    public Transform Root;
    public Vector2 RandomScale = Vector2.one;
    public bool RandomizeRotation;

    private Vector3 _defaultScale;

    void Awake()
    {
      // The scale is captured once, so each enable scales the original size and not an earlier
      // randomized one.
      _defaultScale = Root.localScale;
    }

    void OnEnable()
    {
      if (RandomizeRotation)
      {
        Root.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
      }

      Root.localScale = _defaultScale * Random.Range(RandomScale.x, RandomScale.y);
    }
  }
}
