/*
 * Pooled UI element holding a perk icon; its pool hooks do nothing, so spawning and returning need
 * no extra setup.
 */
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class UIAlienPerk : MonoBehaviour, IPoolObject
    {
        public Image Icon;

        public void OnSpawnFromPool()
        {
        }

        public void OnReturnToPool()
        {
        }

        GameObject IPoolObject.gameObject => gameObject;
        Transform IPoolObject.transform => transform;
    }
}
