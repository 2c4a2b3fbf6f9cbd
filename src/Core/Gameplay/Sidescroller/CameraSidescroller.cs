/*
 * Singleton camera rig that eases toward a target on each physics step while keeping its starting
 * z, and shakes the camera through DOTween.
 */
using Assets.Source.Misc;
using Assets.Source.Patterns;
using DG.Tweening;
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Sidescroller
{
    public class CameraSidescroller : Singleton<CameraSidescroller>
    {
        public float LerpSpeed = 5f;
        public Camera Camera;
        public Transform Target;
        private float _defaultHeight;

        protected override void Awake()
        {
            base.Awake();
            // Captured once, so the rig's z stays fixed at its Awake value whatever the target's z
            // is.
            _defaultHeight = transform.position.z;
        }

        private void FixedUpdate()
        {
            if (Target == null)
            {
                return;
            }

            // With LerpSpeed 5 and a fixed step of 0.02 s, the rig closes 10% of the remaining gap
            // each step.
            var position = Vector3.Lerp(transform.position, Target.position, Time.fixedDeltaTime * LerpSpeed);
            position.z = _defaultHeight;
            transform.position = position;
        }

        public void ShakePos(CamShakeArgs args)
        {
            Camera.DOShakePosition(args.Duration, args.Strength, args.Vibrato, args.Randomness);
        }
    }
}
