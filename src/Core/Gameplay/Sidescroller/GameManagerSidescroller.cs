/*
 * Sidescroller game manager singleton; its Init only runs the base initialization.
 */
using Assets.Source.Patterns;
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Sidescroller
{
    public class GameManagerSidescroller : Singleton<GameManagerSidescroller>
    {
        protected override void Init()
        {
            base.Init();
        }
    }
}
