using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Source.CommonWorkers;
using UnityEngine;

// ReSharper disable once CheckNamespace
public static class UnityExtensions
{
    public static Color SetAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }

    /// <summary>
    /// The timer runs on this component, so it stops when the component's object is deactivated.
    /// </summary>
    public static Coroutine After(this MonoBehaviour mb, float delay, Action action)
        => mb.StartCoroutine(AfterRoutine(new WaitForSeconds(delay), action));

    public static Coroutine NextFixedUpdate(this MonoBehaviour mb, Action action)
        => mb.StartCoroutine(AfterRoutine(new WaitForFixedUpdate(), action));

    private static IEnumerator AfterRoutine(YieldInstruction wait, Action action)
    {
        yield return wait;
        action?.Invoke();
    }

    /// <summary>
    /// The transform follows the target each fixed step until either side is gone.
    /// </summary>
    public static void Attach(this Transform t, Transform target)
        => Get.Worker<WorkerTransformAttachment>().AttachTransform(t, target);

    public static void SetBoolIfAvailable(this Animator animator, string name, bool value)
    {
        if (animator.parameters.Any(p => p.name == name && p.type == AnimatorControllerParameterType.Bool))
            animator.SetBool(name, value);
    }

    public static void SetActiveSafe(this GameObject go, bool active)
    {
        if (go.activeSelf != active)
            go.SetActive(active);
    }

    public static T GetRandom<T>(this IList<T> list) => list[UnityEngine.Random.Range(0, list.Count)];

    public static void SetPlaying(this ParticleSystem ps, bool playing)
    {
        if (playing)
            ps.Play();
        else
            ps.Stop();
    }

    /// <summary>
    /// A copy whose keys other than the first and the last are moved in time by the offset.
    /// </summary>
    public static AnimationCurve OffsetInnerKeys(this AnimationCurve curve, float offset)
    {
        var keys = curve.keys;
        for (var i = 1; i < keys.Length - 1; i++)
            keys[i].time += offset;
        return new AnimationCurve(keys);
    }
}
