/*
 * Exposes a component's transform and game object through an interface.
 */
using UnityEngine;

namespace Assets.Source.Core.Interfaces
{
    public interface IMonoBehaviour
    {
        Transform transform { get; }
        GameObject gameObject { get; }
    }
}
