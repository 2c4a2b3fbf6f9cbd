using Assets.Source.Core.Gameplay.Topdown;
using UnityEngine;

namespace Assets.Source.Core.Gameplay
{
    public enum PlanetPerkType
    {
        Surface,
        Atmosphere
    }

    /// <summary>
    /// None is for perks without an atmosphere, such as surfaces.
    /// </summary>
    public enum AtmoType
    {
        None,
        Asteroids,
        Gravity,
        Radiation
    }

    [CreateAssetMenu(menuName = "Gameplay/PlanetPerk")]
    public class PlanetPerk : ScriptableObject
    {
        public Sprite Icon;
        public PlanetPerkType Type;
        public AtmoType AtmoType;
        /// <summary>
        /// The planet a surface perk spawns.
        /// </summary>
        public PlanetTopdown Prefab;
    }
}
