using System.Collections.Generic;

namespace Assets.Source.Core.Gameplay
{
    /// <summary>
    /// One alien on the map: its character and its perks, each on or off.
    /// </summary>
    public class AlienInfo
    {
        public AlienCharacter Character;
        public Dictionary<PlanetPerk, bool> PerksSetup = new Dictionary<PlanetPerk, bool>();
    }
}
