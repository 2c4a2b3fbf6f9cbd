/*
 * Holds asset-based move settings read by UIAnimMove when its custom mode is off: one duration and
 * one ease curve per direction.
 */
using UnityEngine;

namespace Assets.Source.Content.Tweens
{
	[CreateAssetMenu(menuName = "UITweens/TweenMove")]
	public class UITweenDataMove : ScriptableObject
	{
		public float DurationIn = 0.5f;
		public float DurationOut = 0.5f;
		public AnimationCurve CurveIn = AnimationCurve.EaseInOut(0, 0, 1, 1);
		public AnimationCurve CurveOut = AnimationCurve.EaseInOut(0, 0, 1, 1);
	}
}
