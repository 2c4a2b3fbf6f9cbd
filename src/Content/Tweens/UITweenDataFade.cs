/*
 * Holds designer-editable fade settings as an asset: a separate ease curve and duration for fading
 * in and for fading out.
 */
using UnityEngine;

namespace Assets.Source.Content.Tweens
{
	[CreateAssetMenu(menuName = "UITweens/TweenFade")]
	public class UITweenDataFade: ScriptableObject
	{
		public AnimationCurve FadeInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		public AnimationCurve FadeOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

		public float FadeInDuration = 0.5f;
		public float FadeOutDuration = 0.5f;
	}
}
