/*
 * Lets an object take integer damage from a damager exposing only its transform and game object.
 */
using UnityEngine;

namespace Assets.Source.Core.Gameplay
{
    public interface IDamageable
    {
        void TakeDamage(IDamager damager, int damage);
    }

    public interface IDamager
    {
        Transform transform { get; }
        GameObject gameObject { get; }
    }
}
