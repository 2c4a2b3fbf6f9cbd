/*
 * A base for UI animation components. Unity's Awake forwards to the overridable VAwake, Trigger
 * forwards to HandleTrigger, and both durations default to -1 unless overridden.
 */
namespace Assets.Source.UI
{
    using UnityEngine;

    public abstract class UIAnimation : MonoBehaviour
    {
        private void Awake()
        {
            VAwake();
        }

        public void Trigger(UIAnimationTrigger trigger)
        {
            HandleTrigger(trigger);
        }

        public abstract void EndInstantly();
        protected abstract void HandleTrigger(UIAnimationTrigger trigger);

        protected virtual void VAwake()
        { }

        public virtual float GetInDuration() => -1f;
        public virtual float GetOutDuration() => -1f;
    }
}
