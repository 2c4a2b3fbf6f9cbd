/*
 * Starts the named Spine animation on track 0 each time the object is enabled, optionally hiding
 * the graphic briefly.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Content.UI.Components
{
	public class SkeletonGraphicPlayOnEnable : MonoBehaviour
	{
		public SkeletonGraphic SkeletonGraphic;
		public string AnimationName;
		public bool Loop;

		public bool FixFirstFrame = true;

		private void Reset()
		{
			SkeletonGraphic = GetComponent<SkeletonGraphic>();
		}
	
		private void OnEnable()
		{
			SkeletonGraphic.AnimationState.SetAnimation(0, AnimationName, Loop);
		
			if (FixFirstFrame)
			{
				// The graphic is drawn fully transparent until the NextFixedUpdate callback
				// restores the saved color, which hides the first frame after SetAnimation.
				var tempColor = SkeletonGraphic.canvasRenderer.GetColor();
				SkeletonGraphic.canvasRenderer.SetColor(Color.white.SetAlpha(0));

				this.NextFixedUpdate(() => SkeletonGraphic.canvasRenderer.SetColor(tempColor));
			}
		}
	}
}
