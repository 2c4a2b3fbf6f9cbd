using System;
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

// ReSharper disable once CheckNamespace
public static class PoolExtensions
{
    public static T Spawn<T>(this T prefab) where T : IPoolObject
        => Singleton<PoolManager>.Instance.Spawn(prefab);

    /// <summary>
    /// Only the position is set, so the clone keeps the rotation it was spawned with.
    /// </summary>
    public static T Spawn<T>(this T prefab, Vector3 position) where T : IPoolObject
    {
        var clone = prefab.Spawn();
        clone.transform.position = position;
        return clone;
    }

    public static bool Release(this IPoolObject obj) => Singleton<PoolManager>.Instance.Release(obj);

    public static void AddOnReleaseHandler(this IPoolObject obj, Action<IPoolObject> handler)
        => Singleton<PoolManager>.Instance.AddReleaseHandler(obj, handler);
}
