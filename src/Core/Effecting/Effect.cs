/*
 * Stack-counted effect. Changing Stacks raises one add or subtract event per stack of difference,
 * then raises expiry whenever the new count is zero or below. It starts with one stack.
 */
using Assets.Source.Core.Impacting;
using System;
using UnityEngine;

namespace Assets.Source.Core.Effecting
{
    public abstract class Effect
    {
        public event Action OnExpire;
        public event Action OnStackAdd;
        public event Action OnStackSubtract;

        public int Stacks 
        { 
            get => _stacks;
            set
            {
                // Example: going from 3 to 1 raises OnStackSubtract twice and no expiry; going
                // from 1 to 0 raises one subtract, then OnExpire.
                var diff = value - _stacks;

                if (diff < 0)
                {
                    for (int i = 0; i < -diff; i++)
                    {
                        OnStackSubtract?.Invoke();
                    }
                }

                if (diff > 0)
                {
                    for (int i = 0; i < diff; i++)
                    {
                        OnStackAdd?.Invoke();
                    }
                }

                // Stored before OnExpire runs, so expiry handlers see the new count. Setting 0
                // when the count is already 0 raises OnExpire again with no stack events.
                _stacks = value;

                if (_stacks > 0)
                {
                    return;
                }

                OnExpire?.Invoke();
            }
        }
        public IImpactable Owner { get; set; }

        private int _stacks = 1;

        public void Stack(int stacks)
        {
            Stacks += stacks;
        }

        public void Subtract(int stacks)
        {
            Stacks -= stacks;
        }
    }
}
