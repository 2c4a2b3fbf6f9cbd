/*
 * Holds asset-based popup settings read by UIAnimPopup: one duration per direction, shared by the
 * fade and the scale, and a fade curve per direction.
 */
using UnityEngine;

namespace Assets.Source.Content.Tweens
{
	[CreateAssetMenu(menuName = "UITweens/TweenPopup")]
	public class UITweenDataPopup : ScriptableObject
	{
		public float DurationIn = 0.5f;
		public float DurationOut = 0.5f;

		public AnimationCurve FadeInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		public AnimationCurve FadeOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

		/// <summary>
		/// X eases the horizontal scale tween and Y the vertical one, each on its own curve.
		/// </summary>
		public AxisCurveSet ScaleInCurve = AxisCurveSet.EaseInOut(0.0f, 0.0f, 1.0f, 0.0f);
		public AxisCurveSet ScaleOutCurve = AxisCurveSet.EaseInOut(0.0f, 0.0f, 1.0f, 0.0f);
	}
}
