/*
 * Groups one AnimationCurve per axis. EaseInOut builds three separate, identical ease curves, e.g.
 * 0 to 1 over time 0..1 on X, Y and Z.
 */
using System;
using UnityEngine;

/// <summary>
/// One curve per axis.
/// </summary>
[Serializable]
public class AxisCurveSet
{
    public AnimationCurve X;
    public AnimationCurve Y;
    public AnimationCurve Z;

    public static AxisCurveSet EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AxisCurveSet
    {
        X = AnimationCurve.EaseInOut(timeStart, valueStart, timeEnd, valueEnd),
        Y = AnimationCurve.EaseInOut(timeStart, valueStart, timeEnd, valueEnd),
        Z = AnimationCurve.EaseInOut(timeStart, valueStart, timeEnd, valueEnd)
    };
}
