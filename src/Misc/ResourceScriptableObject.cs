/*
 * Lazily loads one ScriptableObject asset of type T from Resources, named after T's class, and
 * caches it.
 */
using UnityEngine;

namespace Assets.Source.Misc
{
  public abstract class ResourceScriptableObject<T> : ScriptableObject where T : ScriptableObject
  {
    private static T _asset;

    public static string FileName => typeof(T).Name;
    public static T Asset => _asset ?? (_asset = Resources.Load<T>(FileName));
  }
}
