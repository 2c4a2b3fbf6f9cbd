/*
 * Each time it is enabled, sets the named Spine animation on track 0, replacing what plays there,
 * and loops it if Loop is set.
 */
using Spine.Unity;
using UnityEngine;

namespace Assets.Source.Misc
{
  public class SkeletonAnimationPlayerOnEnable : MonoBehaviour
  {
    public SkeletonAnimation SkeletonAnimation;
    public string AnimationName;
    public bool Loop;

    private void OnEnable()
    {
      SkeletonAnimation.state.SetAnimation(0, AnimationName, Loop);
    }
  }
}
