/*
 * Follows a target each fixed step, keeps the followed point inside the world bounds, adds shake,
 * and widens the orthographic view with movement input. The shake moves a separate empty object,
 * whose position is added to the smooth follow position, so the two never disturb each other.
 */
using DG.Tweening;
using UnityEngine;
using Assets.Source.Misc;
using Assets.Source.Patterns;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class CameraTopdown : Singleton<CameraTopdown>
    {
        public Camera Camera;
        public Transform Target;
        public float LerpSpeed = 5;
        public float MovementExtraFov = 2;
        public float FovLerpSpeed = 1;

        private float _defaultHeight;
        private float _defaultFov;
        private float _lerpingFov;
        private GameObject _shakeDummy;
        private Vector3 _currentNormalPos;

        protected override void Awake()
        {
            base.Awake();
            _defaultHeight = transform.position.z;
            _defaultFov = Camera.orthographicSize;
            _lerpingFov = _defaultFov;
            _shakeDummy = new GameObject("CamShakeDummy");
            _currentNormalPos = transform.position;
        }

        private void FixedUpdate()
        {
            if (Target == null) return;

            var targetPos = Target.position;
            var bounds = GameManagerTopdown.Instance.Bounds;
            if (!bounds.bounds.Contains(targetPos))
            {
                // Outside the bounds the camera aims at the nearest point on the bounds box, so it
                // stops at the edge while the target goes on.
                targetPos = bounds.bounds.ClosestPoint(targetPos);
            }

            _currentNormalPos = Vector3.Lerp(_currentNormalPos, targetPos, Time.fixedDeltaTime * LerpSpeed);
            // Depth is reset after the lerp, so any z from the target or the clamping has no
            // effect.
            _currentNormalPos.z = _defaultHeight;
            transform.position = _currentNormalPos + _shakeDummy.transform.position;

            var controls = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            controls = Vector2.ClampMagnitude(controls, 1);
            // Input is clamped to length 1, so full diagonal input adds MovementExtraFov only
            // once; with defaults the size eases toward default plus 2 by 2% per 0.02 s step.
            _lerpingFov = Mathf.Lerp(_lerpingFov, _defaultFov + MovementExtraFov * controls.magnitude, Time.fixedDeltaTime * FovLerpSpeed);
            Camera.orthographicSize = _lerpingFov;
        }

        public void ShakePos(CamShakeArgs args)
        {
            _shakeDummy.transform.DOShakePosition(args.Duration, args.Strength, args.Vibrato, args.Randomness);
        }
    }
}
