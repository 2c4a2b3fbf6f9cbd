/*
 * Interfaces of an event bus: Subscribe registers an action for one EventBase type, optionally
 * with an IReleaseTracker, and returns a SubscriptionToken for Unsubscribe; events go in through
 * Publish or PublishAsync, the latter optionally with an AsyncCallback.
 */
using System;
using Assets.Source.Misc;
using Assets.Source.Patterns.EventBus.Events;

namespace Assets.Source.Patterns.EventBus.Interfaces
{
    public interface IEventBus
    {
        SubscriptionToken Subscribe<TEventBase>(Action<TEventBase> action, IReleaseTracker tracker = null)
            where TEventBase : EventBase;

        void Unsubscribe(SubscriptionToken token);

        void Publish<TEventBase>(TEventBase eventItem) where TEventBase : EventBase;

        void PublishAsync<TEventBase>(TEventBase eventItem) where TEventBase : EventBase;

        void PublishAsync<TEventBase>(TEventBase eventItem, AsyncCallback callback) where TEventBase : EventBase;
    }

    public interface ISubscription
    {
        SubscriptionToken SubscriptionToken { get; }

        void Publish(EventBase eventItem);
    }
}
