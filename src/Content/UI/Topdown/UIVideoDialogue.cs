/*
 * Plays its video when opened and closes itself near the clip's end, or at once when the debug
 * settings skip video.
 */
using Assets.Source.Content.UI.Dialogues;
using Assets.Source.UI;
using UnityEngine.Video;

namespace Assets.Source.Content.UI.Topdown
{
	public class UIVideoDialogue : UIBaseDialogue
	{
		public VideoPlayer VideoPlayer;

		protected override void VOpen(IUIElementProperties properties, bool instantly)
		{
			base.VOpen(properties, instantly);

			VideoPlayer.Play();

			// The delay is the clip length minus the close duration; for example a 10 s clip with
			// a 0.5 s close gives 9.5, so the close ends with the clip.
			this.After((float)VideoPlayer.length - GetCloseDuration(), () => Close(false));

			if (Get.DebugSettings.SkipVideo)
				Close(instantly: false);
		}
	}
}
