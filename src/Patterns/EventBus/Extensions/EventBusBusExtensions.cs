using System;
using Assets.Source.Patterns.EventBus.Events;
using Assets.Source.Patterns.EventBus.Interfaces;

namespace Assets.Source.Patterns.EventBus.Extensions
{
  /// <summary>
  /// Helpers that let an event or a token act on a given bus.
  /// </summary>
  public static class EventBusBusExtensions
  {
    /// <summary>
    ///   Publish event
    /// </summary>
    public static void Publish(this EventBase eventBase, IEventBus eventBus)
    {
      eventBus.Publish(eventBase);
    }

    /// <summary>
    ///   Publish event asynchronously
    /// </summary>
    public static void PublishAsync(this EventBase eventBase, IEventBus eventBus)
    {
      eventBus.PublishAsync(eventBase);
    }

    /// <summary>
    ///   Publish event asynchronously
    /// </summary>
    public static void PublishAsync(this EventBase eventBase, IEventBus eventBus, AsyncCallback asyncCallback)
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
