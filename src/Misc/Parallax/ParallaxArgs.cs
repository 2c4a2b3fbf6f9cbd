/*
 * Per-object parallax settings: a camera-motion multiplier and an extra release margin.
 */
#region

using System;

#endregion

namespace Assets.Source.Misc.Parallax
{
  [Serializable]
  public class ParallaxArgs
  {
    public float MovementFactor = 1;

    public float IntervalRadius = 5;
  }
}
