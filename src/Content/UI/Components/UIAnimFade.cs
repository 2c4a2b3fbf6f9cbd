/*
 * Fades canvas groups and images between transparent and the alpha each had at VAwake when an Open
 * or Close trigger arrives. Timing and easing come from the shared fade asset, or from the custom
 * fields when CustomMode is on. HandleTrigger kills any running sequence before FadeIn or FadeOut
 * builds a new one, and EndInstantly completes whatever is running.
 */
using System.Collections.Generic;
using Assets.Source.Content.Tweens;
using Assets.Source.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Content.UI.Components
{
	public class UIAnimFade : UIAnimation
	{
		public UITweenDataFade Data;

		public CanvasGroup[] CanvasGroups;
		public Image[] Images;

		public bool ZeroAlphaFromStart = true;
		public bool CustomMode;
		public float CustomDurationIn;
		public float CustomDurationOut;

		public AnimationCurve CustomFadeIn = AnimationCurve.EaseInOut(0, 0, 1, 1);
		public AnimationCurve CustomFadeOut = AnimationCurve.EaseInOut(0, 0, 1, 1);

		private Sequence _seq;
		/// <summary>
		/// These hold the fade-in targets; an element listed twice makes Add throw in VAwake.
		/// </summary>
		private Dictionary<CanvasGroup, float> _standardCanvasGroupAlphas = new Dictionary<CanvasGroup, float>();
		private Dictionary<Image, float> _standardImageAlphas = new Dictionary<Image, float>();

		protected override void VAwake()
		{
			base.VAwake();

			foreach (var img in Images)
			{
				_standardImageAlphas.Add(img, img.color.a);

				if (ZeroAlphaFromStart)
					img.color = img.color.SetAlpha(0);
			}

			foreach (var gr in CanvasGroups)
			{
				_standardCanvasGroupAlphas.Add(gr, gr.alpha);

				if (ZeroAlphaFromStart)
					gr.alpha = 0;
			}
		}

		protected override void HandleTrigger(UIAnimationTrigger trigger)
		{
			// Killing first stops the old fade from fighting the new one over the same alphas.
			_seq?.Kill();

			switch (trigger)
			{
				case UIAnimationTrigger.Open:
					FadeIn();
					break;

				case UIAnimationTrigger.Close:
					FadeOut();
					break;
			}

			// Clearing the field on completion leaves EndInstantly nothing to complete once the
			// fade has finished.
			_seq.onComplete = () => _seq = null;
		}

		public override void EndInstantly()
		{
			_seq?.Complete();
		}

		public override float GetInDuration()
		{
			return CustomMode ? CustomDurationIn : Data.FadeInDuration;
		}

		public override float GetOutDuration()
		{
			return CustomMode ? CustomDurationOut : Data.FadeOutDuration;
		}

		public void FadeIn()
		{
			var curve = CustomMode ? CustomFadeIn : Data.FadeInCurve;

			_seq = DOTween.Sequence();

			// Join starts every tween at the start of the sequence, so all elements fade in
			// parallel.
			foreach (var gr in CanvasGroups)
				_seq.Join(gr.DOFade(_standardCanvasGroupAlphas[gr], GetInDuration()).SetEase(curve));

			foreach (var img in Images)
				_seq.Join(img.DOFade(_standardImageAlphas[img], GetInDuration()).SetEase(curve));
		}

		public void FadeOut()
		{
			var curve = CustomMode ? CustomFadeOut : Data.FadeOutCurve;

			_seq = DOTween.Sequence();
			
			foreach (var gr in CanvasGroups)
				_seq.Join(gr.DOFade(0, GetOutDuration()).SetEase(curve));

			foreach (var img in Images)
				_seq.Join(img.DOFade(0, GetOutDuration()).SetEase(curve));
		}
	}
}
