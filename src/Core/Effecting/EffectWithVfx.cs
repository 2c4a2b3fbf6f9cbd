/*
 * Effect tied to a visual effect that is attached to the target when built, and is stopped and
 * released after a delay when a stack is first subtracted.
 */
using UnityEngine;

namespace Assets.Source.Core.Effecting
{
    public class EffectWithVfx : Effect
    {
        public Transform TargetTransform { get; }
        public VFXEffect VisualEffect { get; }

        protected EffectWithVfx(Transform target, VFXEffect vfx)
        {
            TargetTransform = target;
            VisualEffect = vfx;

            vfx.transform.Attach(target);
            // Runs on each subtracted stack, so losing several stacks calls the stop-and-release
            // steps several times.
            OnStackSubtract += () =>
            {
                vfx.SetPlaying(false);
                vfx.ReleaseAfterDelay();
            };
        }
    }
}
