/*
 * Extension methods that let an event publish itself, or a token unsubscribe itself, with the bus
 * passed as an argument. Each one forwards directly to the matching IEventBus method. The generic
 * argument is inferred from the variable's static type, so publishing through a base-typed
 * variable passes the base type, not the runtime type.
 */
using System;
using Assets.Source.Patterns.EventBus.Events;
using Assets.Source.Patterns.EventBus.Interfaces;

namespace Assets.Source.Patterns.EventBus.Extensions
{
  public static class EventBusExtensions
  {
    /// <summary>
    ///   Publish event
    /// </summary>
    public static void Publish<TEventBase>(this TEventBase eventBase, IEventBus eventBus) where TEventBase : EventBase
    {
      eventBus.Publish(eventBase);
    }

    /// <summary>
    ///   Publish event asynchronously
    /// </summary>
    public static void PublishAsync<TEventBase>(this TEventBase eventBase, IEventBus eventBus) where TEventBase : EventBase
    {
      eventBus.PublishAsync(eventBase);
    }

    /// <summary>
    ///   Publish event asynchronously
    /// </summary>
    public static void PublishAsync<TEventBase>(this TEventBase eventBase, IEventBus eventBus, AsyncCallback asyncCallback)
      where TEventBase : EventBase
    {
      eventBus.PublishAsync(eventBase, asyncCallback);
    }

    /// <summary>
    ///   Unsubscribe
    /// </summary>
    public static void Unsubscribe(this SubscriptionToken token, IEventBus eventBus)
    {
      eventBus.Unsubscribe(token);
    }
  }
}
