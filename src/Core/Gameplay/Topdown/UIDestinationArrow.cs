/*
 * Places and turns an arrow toward a target on each physics step, and hides it through the
 * animator when the target is close.
 */
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class UIDestinationArrow : MonoBehaviour
    {
        public float DirOffsetMult = 20f;
        public float DirOffsetLimit = 100f;
        public float DeactivationDist = 2f;

        public Transform CharacterRoot;
        public Transform Target;
        public Transform ArrowRoot;

        public Animator Animator;

        private void FixedUpdate()
        {
            if (Target == null)
            {
                return;
            }

            var diff = Target.transform.position - CharacterRoot.position;
            // Offset grows with distance but is capped by DirOffsetLimit. For example, a 3-unit
            // gap times 20 gives 60, under the default limit of 100.
            ArrowRoot.localPosition = (diff * DirOffsetMult).ClampTop(DirOffsetLimit);
            ArrowRoot.transform.rotation = VectorExtensions.DirToRotation(diff);
            // The "Active" flag turns false once the target is within DeactivationDist, 2 units by
            // default.
            Animator.SetBoolIfAvailable("Active", diff.magnitude > DeactivationDist);
        }
    }
}
