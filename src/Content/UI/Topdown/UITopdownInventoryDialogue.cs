/*
 * Inventory dialogue that subscribes at Start to the player inventory's item-added event and holds
 * a blinking fill indicator whose image alpha pulses between full and slightly transparent.
 */
using System.Collections.Generic;
using Assets.Source.Content.UI.Dialogues;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.Patterns;
using Assets.Source.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Content.UI.Topdown
{
	public class UITopdownInventoryDialogue : UIBaseDialogue
	{
		[SerializeField] private int itemsCountToDeactivate = 2;
		/// <summary>
		/// This is subtracted from full opacity, so the default 0.2 makes the blink swing alpha
		/// between 1 and 0.8.
		/// </summary>
		[SerializeField] private float transparencyRange = 0.2f;
		[SerializeField] private float blinkTime = 1f;

		[SerializeField] private GameObject fillIndicator;

		public List<Image> ScenarioItems;

		public Image AlienCharacterImage;
		public Image ScenarioCharacterImage;
		public Image ScenarioItemImage;
		
		PlayerInventory inventory;
		private Image imageIndicator;
		private Sequence colorSequence;
		private int currentSlot;
		private float maxTransparency;
		private float minTransparency;

		private void Start()
		{
			inventory = Singleton<GameManagerTopdown>.Instance.PlayerInventory;
			inventory.OnItemAdded += OnItemAdded;

			// GetComponentInChildren also checks the indicator object itself; the first Image it
			// finds is the one that blinks.
			imageIndicator = fillIndicator.GetComponentInChildren<Image>();

			maxTransparency = 1f;
			minTransparency = maxTransparency - transparencyRange;
		}

		private void OnItemAdded(InventoryItem item)
		{
		}

		private void SetActivateIndicator(bool _on)
		{
			fillIndicator.SetActive(_on);
		}

		private void StartSequence()
		{
			DOTween.Pause(colorSequence);

			imageIndicator.color = new Color(1, 1, 1, maxTransparency);
			// -1 repeats the loop forever and Yoyo reverses each pass, so alpha goes from 1 to 0.8
			// and back, each leg taking blinkTime seconds.
			imageIndicator.DOColor(new Color(1, 1, 1, minTransparency), blinkTime).SetLoops(-1, LoopType.Yoyo);

			colorSequence.Restart();
		}

		private void Update()
		{
			UpdateIndicator();
		}

		private void UpdateIndicator()
		{
		}
	}
}
