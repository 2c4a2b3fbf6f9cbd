/*
 * Copies the top-down player's current health into the slider's value every frame.
 */
using Assets.Source.Content.UI.Panels;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.Patterns;
using UnityEngine.UI;

namespace Assets.Source.Content.UI.Topdown
{
	public class UITopdownLivesPanel : UIBasePanel
	{
		public Slider Slider;

		private void Update()
		{
			Slider.value = Singleton<GameManagerTopdown>.Instance.Player.CurrentHealth;
		}
	}
}
