/*
 * Exposes the top-down canvas controller through one shared instance; Init adds nothing to base
 * setup.
 */
using Assets.Source.Patterns;
using Assets.Source.UI;

namespace Assets.Source.Content.UI.Canvases
{
	public class UITopdownCanvas : Singleton<UITopdownCanvas>
	{
		public UICanvasController Controller;

		protected override void Init()
		{
			base.Init();
		}
	}
}
