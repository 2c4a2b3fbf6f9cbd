/*
 * Shows an alien's character sprite and one icon per perk, then hides the unused icons; a null
 * info leaves the panel untouched.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Content.UI.Panels;
using Assets.Source.Core.Gameplay;
using Assets.Source.Core.Gameplay.Topdown;
using Assets.Source.Patterns;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Content.UI.Topdown
{
	public class UICharacterAlienPanel : UIBasePanel
	{
		public Image CharacterImage;
		public List<Image> PerkIcons;

		private void Update()
		{
		}

		public void InitFrom(AlienInfo info)
		{
			if (info == null)
				return;

			var perks = info.PerksSetup.ToList();

			// Perk i fills icon i, so PerkIcons needs at least as many entries as the alien has
			// perks.
			for (var i = perks.Count - 1; i >= 0; i--)
			{
				var pair = perks[i];

				var icon = PerkIcons[i];

				icon.sprite = pair.Key.Icon;
				icon.gameObject.SetActive(true);
			}

			for (var i = PerkIcons.Count - 1; i >= perks.Count; i--) 
				PerkIcons[i].gameObject.SetActive(false);

			CharacterImage.sprite = info.Character.UICharacterSprite;
		}
	}
}
