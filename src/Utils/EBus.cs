/*
 * A static front for one shared EventBus. Every call does nothing outside play mode, so editor
 * code can subscribe, unsubscribe or publish without side effects. In that case Subscribe returns
 * null instead of a token.
 */
using System;
using System.Collections.Generic;

using Assets.Source.Misc;
using Assets.Source.Patterns.EventBus;
using Assets.Source.Patterns.EventBus.Events;
using UnityEngine;

namespace Assets.Source.Utils
{
    public static class EBus 
    {
        private static readonly EventBus _eventBus = new();

        public static SubscriptionToken Subscribe<TEventBase>(Action<TEventBase> action, IReleaseTracker tracker = null) where TEventBase : EventBase
        {
            // In edit mode no subscription is made, so callers get a null token here.
            if (!Application.isPlaying)
                return null;

            return _eventBus.Subscribe(action, tracker);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            if (!Application.isPlaying)
                return;

            _eventBus.Unsubscribe(token);
        }

        public static void Unsubscribe(ICollection<SubscriptionToken> collection)
        {
            if (!Application.isPlaying)
                return;

            // Each token is removed from the bus in turn. The collection itself is not cleared.
            foreach (var token in collection)
                _eventBus.Unsubscribe(token);
        }
        
        public static void Publish<TEventBase>(TEventBase eventItem) where TEventBase : EventBase
        {
            if (!Application.isPlaying)
                return;

            _eventBus.Publish(eventItem);
        }
    }
}
