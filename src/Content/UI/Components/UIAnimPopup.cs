/*
 * Plays a popup open and close: canvas groups and images fade while ScaleTransform scales on X and
 * Y, all driven by the popup asset. Open fades to the alphas recorded at VAwake after an optional
 * delay; Close fades to zero with no delay. HandleTrigger kills the running sequence before
 * building a new one, and EndInstantly completes it.
 */
using System.Collections.Generic;
using Assets.Source.Content.Tweens;
using Assets.Source.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Content.UI.Components
{
	public class UIAnimPopup : UIAnimation
	{
		public UITweenDataPopup Data;

		public float OpenDelay;

		public Transform ScaleTransform;
		public CanvasGroup[] CanvasGroups;
		public Image[] Images;

		public bool ZeroAlphaFromStart = true;

		private Sequence _seq;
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
		
		/// <summary>
		/// The open takes OpenDelay plus the fade and scale in.
		/// </summary>
		public override float GetInDuration() => OpenDelay + Data.DurationIn;

		public override float GetOutDuration() => Data.DurationOut;

		public override void EndInstantly()
		{
			_seq?.Complete();
		}

		protected override void HandleTrigger(UIAnimationTrigger trigger)
		{
			_seq?.Kill();

			switch (trigger)
			{
				case UIAnimationTrigger.Open:
					AnimateOpen();
					break;
				
				case UIAnimationTrigger.Close:
					AnimateClose();
					break;
			}

			// Nulling on completion means EndInstantly does nothing once the popup has settled.
			_seq.onComplete = () => _seq = null;
		}

		public void AnimateOpen()
		{
			_seq = DOTween.Sequence();

			foreach (var gr in CanvasGroups)
				_seq.Join(gr.DOFade(_standardCanvasGroupAlphas[gr], Data.DurationIn).SetEase(Data.FadeInCurve));

			foreach (var img in Images)
				_seq.Join(img.DOFade(_standardImageAlphas[img], Data.DurationIn).SetEase(Data.FadeInCurve));

			// Blendable tweens add their changes together, so the X and Y scale tweens can run on
			// one transform at once. Each scales its own axis by up to one unit over the duration,
			// weighted by that axis's curve.
			_seq.Join(ScaleTransform.DOBlendableScaleBy(Vector3.right, Data.DurationIn).SetEase(Data.ScaleInCurve.X));
			_seq.Join(ScaleTransform.DOBlendableScaleBy(Vector3.up, Data.DurationIn).SetEase(Data.ScaleInCurve.Y));

			// PrependInterval inserts OpenDelay before all the joined tweens; for example a 0.2 s
			// delay and a 0.5 s duration make a 0.7 s open, matching GetInDuration.
			_seq.PrependInterval(OpenDelay);
		}
		
		public void AnimateClose()
		{
			_seq = DOTween.Sequence();
			
			foreach (var gr in CanvasGroups)
				_seq.Join(gr.DOFade(0, Data.DurationOut).SetEase(Data.FadeOutCurve));

			foreach (var img in Images)
				_seq.Join(img.DOFade(0, Data.DurationOut).SetEase(Data.FadeOutCurve));

			_seq.Join(ScaleTransform.DOBlendableScaleBy(Vector3.right, Data.DurationOut).SetEase(Data.ScaleOutCurve.X));
			_seq.Join(ScaleTransform.DOBlendableScaleBy(Vector3.up, Data.DurationOut).SetEase(Data.ScaleOutCurve.Y));
		}
	}
}
