/*
 * Fades a list of images to transparent and back to the alpha each had at Awake, either with
 * tweens or at once. Each call first kills the tweens left by the previous call, so two fades
 * never fight over the same image.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Content.UI.Components
{
	public class ImageFader : MonoBehaviour
	{
		public float FadeInDuration = 0.5f;
		public float FadeOutDuration = 0.5f;
		public AnimationCurve FadeInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		public AnimationCurve FadeOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

		public List<Image> Images;

		/// <summary>
		/// An image listed twice makes Add throw at Awake, and an image added to the list later has
		/// no entry for Fade to look up.
		/// </summary>
		private Dictionary<Image, Color> _defaultColors = new Dictionary<Image, Color>();

		private readonly List<Tween> _twFades = new List<Tween>();

		private void Awake()
		{
			foreach (var img in Images)
				_defaultColors.Add(img, img.color);
		}

		public void Fade(bool fadeIn)
		{
			_twFades.ForEach(tween => tween.Kill());
			_twFades.Clear();

			foreach (var img in Images)
			{
				if (fadeIn)
					_twFades.Add(img.DOFade(_defaultColors[img].a, FadeInDuration).SetEase(FadeInCurve));

				else
					_twFades.Add(img.DOFade(0, FadeOutDuration).SetEase(FadeOutCurve));
			}
		}

		public void FadeImmediate(bool fadeIn)
		{
			_twFades.ForEach(tween => tween.Kill());
			_twFades.Clear();

			foreach (var img in Images)
			{
				if (fadeIn)
					img.color = img.color.SetAlpha(_defaultColors[img].a);
				else
					img.color = img.color.SetAlpha(0);
			}
		}
	}
}
