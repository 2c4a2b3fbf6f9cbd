/*
 * Collects inventory items in order and raises OnItemAdded with each one after storing it; adding
 * the same item twice stores it twice.
 */
using Assets.Source.Core.Managers;
using Assets.Source.Patterns;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class PlayerInventory : MonoBehaviour
    {
        public event Action<InventoryItem> OnItemAdded;
        private List<InventoryItem> items = new List<InventoryItem>();

        public void AddItem(InventoryItem item) 
        {
            items.Add(item);
            OnItemAdded?.Invoke(item);
        }
    }
}
