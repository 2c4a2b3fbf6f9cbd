/*
 * Exposes the main canvas controller through one shared instance; Init adds nothing to base setup.
 */
using Assets.Source.Patterns;
using Assets.Source.UI;

namespace Assets.Source.Content.UI.Canvases
{
	public class UIMainCanvas : Singleton<UIMainCanvas>
	{
		public UICanvasController Controller;

		protected override void Init()
		{
			base.Init();
		}
	}
}
