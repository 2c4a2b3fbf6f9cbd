/*
 * Holds the effects of one owner. Add gives each effect the owner and hooks its expiry, so the
 * effect removes itself from the list when its stacks reach zero. Lookups by type match subclasses
 * too and use the first match in insertion order.
 */
using Assets.Source.Core.Impacting;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Source.Core.Effecting
{
    public class EffectContainer
    {
        private readonly List<Effect> _effects = new List<Effect>();

        public IImpactable Owner { get; }

        public event Action<Effect> OnAddEffect;
        public event Action<Effect> OnSubtractEffect;

        public EffectContainer(IImpactable owner)
        {
            Owner = owner;
        }

        public void Add<T>(T e) where T : Effect
        {
            // Duplicates are not merged: adding two effects of one type keeps both, and CountOf
            // reports 2.
            _effects.Add(e);
            // The handler is never unsubscribed, so the effect stays tied to this container after
            // Clear.
            e.OnExpire += () => OnEffectExpired(e);
            e.Owner = Owner;
            OnAddEffect?.Invoke(e);
        }

        public void Subtract<T>(int stacks = 1) where T : Effect
        {
            // Only the first matching effect is reduced, even when several of that type are held.
            var eff = _effects.FirstOrDefault(effect => effect is T);
            if (eff == null)
            {
                return;
            }

            eff.Subtract(stacks);
            // Raised after Subtract, so an effect that just expired has already left the list when
            // handlers run.
            OnSubtractEffect?.Invoke(eff);
        }

        public T Get<T>() where T : Effect
        {
            // Returns null when no effect of that type is held.
            return _effects.FirstOrDefault(effect => effect is T) as T;
        }

        public bool Has<T>() where T : Effect
        {
            return _effects.Any(effect => effect is T);
        }

        public int CountOf<T>() where T : Effect
        {
            return _effects.Count(e => e is T);
        }

        public void Clear()
        {
            // Removes all effects without raising OnExpire or any container event.
            _effects.Clear();
        }

        private void OnEffectExpired(Effect e)
        {
            _effects.Remove(e);
        }
    }
}
