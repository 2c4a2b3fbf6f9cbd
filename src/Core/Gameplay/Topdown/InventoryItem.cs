/*
 * Asset type for an inventory item, holding its icon and slot index.
 */
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Topdown
{
    [CreateAssetMenu(menuName = "Inventory/Item")]
    public class InventoryItem : ScriptableObject
    {
        public Sprite icon;
        public int slotIndex;
    }
}
