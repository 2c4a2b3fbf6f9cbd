/*
 * Keeps a set of pooled items under one root. Refresh releases the current items, takes a fresh
 * list from the spawn function and parents each item under Root.
 */
using System;
using System.Collections.Generic;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;
using IPoolObject = Assets.Source.Patterns.ObjectPool.IPoolObject;

namespace Assets.Source.Content.UI.Components
{
	public class PoolItemsGroup<T> where T: IPoolObject
	{
		private Func<List<T>> _spawnFunc;

		private List<T> _items = new List<T>();

		public PoolItemsGroup(Transform root, Func<List<T>> spawnFunc)
		{
			_spawnFunc = spawnFunc;
			Root = root;
		}

		public Transform Root { get; }
		
		public void Refresh()
		{
			foreach (var item in _items)
				item.Release();
			
			_items.Clear();
			
			_items = _spawnFunc?.Invoke();

			foreach (var item in _items)
			{
				// Passing false keeps the item's local position, so it is placed relative to Root;
				// the scale is then reset to one.
				item.transform.SetParent(Root, false);
				item.transform.localScale = Vector3.one;
			}
		}
	}
}
