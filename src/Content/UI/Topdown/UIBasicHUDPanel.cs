/*
 * A HUD panel exposing only the inventory button's RectTransform.
 */
using Assets.Source.Content.UI.Panels;
using UnityEngine;

namespace Assets.Source.Content.UI.Topdown
{
	public class UIBasicHUDPanel : UIBasePanel
	{
		public RectTransform InventoryButton;
	}
}
