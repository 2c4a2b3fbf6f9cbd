/*
 * Holds an item slot's name and its icon image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Content.UI.Topdown
{
    public class UIItemSlot: MonoBehaviour
    {
        public string slotName;
        public Image slotIcon;
    }
}
