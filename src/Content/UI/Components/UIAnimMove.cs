/*
 * Slides a RectTransform on Open from From to the anchored position it had at VAwake, and on Close
 * to To. Duration and curve come from the move asset, or from the custom fields when CustomMode is
 * on. Each trigger kills the running tween first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Source.Content.Tweens;
using Assets.Source.UI;

namespace Assets.Source.Content.UI.Components
{
	public class UIAnimMove : UIAnimation
	{
		public RectTransform RectTransform;
		public UITweenDataMove Data;

		public Vector2 From;
		public Vector2 To;
		public bool CustomMode;
		public float CustomDurationIn = -1;
		public float CustomDurationOut = -1;

		public AnimationCurve CustomCurveIn = AnimationCurve.EaseInOut(0, 0, 1, 1);
		public AnimationCurve CustomCurveOut = AnimationCurve.EaseInOut(0, 0, 1, 1);

		private Vector2 _defaultAnchorPos;
		private Tween _tween;
		
		private void Reset()
		{
			RectTransform = GetComponent<RectTransform>();
		}
		
		protected override void VAwake()
		{
			base.VAwake();

			_defaultAnchorPos = RectTransform.anchoredPosition;
		}

		protected override void HandleTrigger(UIAnimationTrigger trigger)
		{
			_tween?.Kill();

			// These are nullable because Data is read with ?.; in CustomMode the custom values
			// replace them.
			var durationIn = Data?.DurationIn;
			var durationOut = Data?.DurationOut;
			var curveIn = Data?.CurveIn;
			var curveOut = Data?.CurveOut;

			if (CustomMode)
			{
				durationIn = CustomDurationIn;
				durationOut = CustomDurationOut;
				curveIn = CustomCurveIn;
				curveOut = CustomCurveOut;
			}

			switch (trigger)
			{
				case UIAnimationTrigger.Open:
					// Snapping to From first makes every open start from the same place, even when
					// a close was only part done.
					RectTransform.anchoredPosition = From;
					_tween = RectTransform.DOAnchorPos(_defaultAnchorPos, durationIn.Value).SetEase(curveIn);
					break;
				
				case UIAnimationTrigger.Close:
					// Close starts from wherever the rect currently is.
					_tween = RectTransform.DOAnchorPos(To, durationOut.Value).SetEase(curveOut);
					break;
			}

			_tween.onComplete = () => _tween = null;
		}

		public override void EndInstantly()
		{
			_tween?.Complete();
		}

		public override float GetInDuration()
		{
			return CustomMode ? CustomDurationIn : Data.DurationIn;
		}

		public override float GetOutDuration()
		{
			return CustomMode ? CustomDurationOut : Data.DurationOut;
		}
	}
}
