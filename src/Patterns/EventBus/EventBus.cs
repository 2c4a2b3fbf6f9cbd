/*
 * Type-keyed publish/subscribe hub. Handlers are stored under the exact event type given as the
 * generic argument, and Publish calls only handlers stored under its own generic argument. So a
 * handler for a base type is not reached by publishing a derived type as itself. A lock guards the
 * table, and each handler's exception is logged instead of rethrown. A subscription can be tied to
 * a release tracker that unsubscribes its token on release, and the returned token is the only
 * handle for unsubscribing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Misc;
using Assets.Source.Patterns.EventBus.Events;
using Assets.Source.Patterns.EventBus.Extensions;
using Assets.Source.Patterns.EventBus.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Source.Patterns.EventBus
{
  public class EventBus : IEventBus
  {
    /// <summary>
    /// Static, so this one lock is shared by every EventBus instance.
    /// </summary>
    private static readonly object SubscriptionsLock = new object();
    private readonly Dictionary<Type, List<ISubscription>> _subscriptions;

    public EventBus()
    {
      _subscriptions = new Dictionary<Type, List<ISubscription>>();
    }


    /// <summary>
    ///   Subscribe a type for a particular event, anywhere in a system.
    /// </summary>
    public SubscriptionToken Subscribe<TEventBase>(Action<TEventBase> action, IReleaseTracker tracker = null)
      where TEventBase : EventBase
    {
      lock (SubscriptionsLock)
      {
        if (!_subscriptions.ContainsKey(typeof(TEventBase)))
        {
          _subscriptions.Add(typeof(TEventBase), new List<ISubscription>());
        }

        SubscriptionToken token = new SubscriptionToken(typeof(TEventBase));
        _subscriptions[typeof(TEventBase)].Add(new Subscription<TEventBase>(action, token));

        if (tracker != null)
        {
          // The lambda captures this token, so the tracker's release removes exactly this
          // subscription.
          tracker.OnRelease += () => { Unsubscribe(token); };
        }

        return token;
      }
    }

    /// <summary>
    ///   Unsubscribe
    /// </summary>
    public void Unsubscribe(SubscriptionToken token)
    {
      lock (SubscriptionsLock)
      {
        if (_subscriptions.ContainsKey(token.EventItemType))
        {
          // Matches on the token's event type and then its GUID; an unknown or already removed
          // token changes nothing.
          ISubscription subscription =
            _subscriptions[token.EventItemType].FirstOrDefault(x => x.SubscriptionToken.Token == token.Token);
          if (subscription != null)
          {
            _subscriptions[token.EventItemType].Remove(subscription);
          }
        }
      }
    }

    /// <summary>
    ///   Publish
    /// </summary>
    public void Publish<TEventBase>(TEventBase eventItem) where TEventBase : EventBase
    {
      // Only the lookup and the copy are locked, so handlers run without holding the lock.
      List<ISubscription> subscriptions = new List<ISubscription>();
      lock (SubscriptionsLock)
      {
        if (_subscriptions.ContainsKey(typeof(TEventBase)))
        {
          subscriptions = new List<ISubscription>(_subscriptions[typeof(TEventBase)]);
        }
      }

      // The loop walks the copy, so a handler that subscribes or unsubscribes this type changes
      // only later passes.
      for (int index = 0; index < subscriptions.Count; index++)
      {
        ISubscription subscription = subscriptions[index];
        try
        {
          subscription.Publish(eventItem);
        }
        catch (Exception e)
        {
          Debug.LogError(e);
        }
      }
    }

    /// <summary>
    ///   Publish Async
    /// </summary>
    public void PublishAsync<TEventBase>(TEventBase eventItem) where TEventBase : EventBase
    {
      PublishAsyncInternal(eventItem);
    }

    /// <summary>
    ///   Publish Async
    /// </summary>
    public void PublishAsync<TEventBase>(TEventBase eventItem, AsyncCallback callback)
      where TEventBase : EventBase
    {
      PublishAsyncInternal(eventItem, callback);
    }

    private void PublishAsyncInternal<TEventBase>(TEventBase eventItem, AsyncCallback callback = null)
      where TEventBase : EventBase
    {
      Action action = () => Publish(eventItem);
      // Runs Publish through the delegate's asynchronous invoke, so handlers run off the calling
      // thread; callback is called when Publish completes.
      action.BeginInvoke(callback, null);
    }
  }

  internal class Subscription<TEventBase> : ISubscription where TEventBase : EventBase
  {
    private readonly Action<TEventBase> _action;

    public Subscription(Action<TEventBase> action, SubscriptionToken token)
    {
      _action = action;
      SubscriptionToken = token;
    }

    public SubscriptionToken SubscriptionToken { get; private set; }

    public void Publish(EventBase eventItem)
    {
      // A derived-type instance still passes this check; only an unrelated event type throws.
      if (!(eventItem is TEventBase))
      {
        throw new ArgumentException("Event Item is not the correct type.");
      }

      _action(eventItem as TEventBase);
    }
  }

  /// <summary>
  ///   Subscription token. This can be used to unsubscribe.
  /// </summary>
  public class SubscriptionToken
  {
    internal SubscriptionToken(Type eventItemType)
    {
      // A fresh GUID per subscription keeps tokens distinct, even for the same type and handler.
      Token = Guid.NewGuid();
      EventItemType = eventItemType;
    }

    public Guid Token { get; private set; }
    public Type EventItemType { get; private set; }
  }
}
