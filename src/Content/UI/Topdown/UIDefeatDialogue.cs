/*
 * Restart reloads the current scene, then asks the singleton helper to find the top-down game
 * manager.
 */
using Assets.Source.Content.UI.Dialogues;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.Patterns;

namespace Assets.Source.Content.UI.Topdown
{
	public class UIDefeatDialogue : UIBaseDialogue
	{
		public void Restart()
		{
			Get.Scenes.ReloadScene();
			Singleton<GameManagerTopdown>.FindInstance();
		}
	}
}
