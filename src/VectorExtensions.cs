using UnityEngine;

// ReSharper disable once CheckNamespace
public static class VectorExtensions
{
    public static float DistTo(this Vector3 from, Vector3 to) => Vector3.Distance(from, to);

    /// <summary>
    /// The rotation about Z that points the right axis along the vector.
    /// </summary>
    public static Quaternion DirToRotation(this Vector3 dir)
        => Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);

    /// <summary>
    /// Limits the length to max; shorter vectors stay as they are.
    /// </summary>
    public static Vector3 ClampTop(this Vector3 v, float max) => Vector3.ClampMagnitude(v, max);

    public static Vector3 RandomPoint(this Bounds bounds)
        => new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y),
            Random.Range(bounds.min.z, bounds.max.z));
}
