/*
 * Opens or closes a window through the main UI, naming it by the prefab's runtime type and
 * explicit ID; does nothing when no main UI exists.
 */
using Assets.Source.UI;
using UnityEngine;

namespace Assets.Source.Content.UI
{
	public class WindowCaller: MonoBehaviour
	{
		public UIElementBase TargetWindowPrefab;
		
		public void OpenTargetWindow()
		{
			Get.MainUI?.Open(TargetWindowPrefab.GetType(), TargetWindowPrefab.ExplicitID);
		}

		public void CloseTargetWindow()
		{
			Get.MainUI?.TryClose(TargetWindowPrefab.GetType(), TargetWindowPrefab.ExplicitID);
		}
	}
}
