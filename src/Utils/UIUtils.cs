/*
 * Helpers that switch images to the front material from UISettings or back to their default, and
 * that close the main UI's dialogues except the given ones.
 */
using Assets.Source.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Utils
{
    public static class UIUtils
    {
        public static void SetFrontMaterial(bool active, params Image[] images)
        {
            foreach (var image in images)
                image.material = active ? Get.UISettings.UIFrontMateral : null;
        }

        public static void CloseAllDialogues(bool instantly = false, params IUIElement[] exceptions)
        {
            Get.MainUI.DialogueLayer.CloseAll(instantly, exceptions);
        }
    }
}
