using UnityEngine;

namespace Assets.Source.Core.Gameplay
{
    [CreateAssetMenu(menuName = "Gameplay/AlienCharacter")]
    public class AlienCharacter : ScriptableObject
    {
        public PlanetPerk NativeSurface;
        public Sprite UICharacterSprite;
        public Sprite ItemSprite;
        /// <summary>
        /// Index of the character's item among the inventory's scenario items.
        /// </summary>
        public int InventoryItemIndex;
    }
}
