/*
 * Generic UI element with typed properties, timed open and close transitions and optional
 * sub-elements. Open and Close are sealed. Each one returns early if the element is already in or
 * heading to the target state, and stops any pending transition. It then either finishes at once
 * or schedules the end after the longest animation duration, triggers every UIAnimation, raises
 * its start events and calls the VOpen or VClose hook. Opening also opens an instance of each
 * sub-element prefab through the main UI and links the two both ways. The OnNext events fire once
 * and are then cleared.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Source.UI
{
    public abstract class UIElement<T> : UIElementBase
        where T : IUIElementProperties
    {
        public T Properties;
        public UIAnimation[] UIAnimations;

        public UIElementBase[] SubElementPrefabs;
        
        /// <summary>
        /// Used only when UIAnimations is empty; otherwise the longest animation duration sets the
        /// transition time.
        /// </summary>
        public float DefaultOpenDuration = 0.5f;
        public float DefaultCloseDuration = 0.5f;

        public override event Action OnOpenStart;
        public override event Action OnCloseStart;
        public override event Action OnOpenEnd;
        public override event Action OnCloseEnd;

        /// <summary>
        /// One-shot versions of the events above: each is raised once and then set to null, so
        /// subscribers never need to unsubscribe.
        /// </summary>
        public event Action OnNextCloseStart;
        public event Action OnNextOpenStart;
        public event Action OnNextOpenEnd;
        public event Action OnNextCloseEnd;

        /// <summary>
        /// Handle returned by this.After for the pending transition end, kept so the next Open or
        /// Close can stop it.
        /// </summary>
        private Coroutine _transition;

        protected virtual void OnPropertiesSet()
        {
            
        }

        public sealed override void Open(IUIElementProperties properties = null, bool instantly = false)
        {
            if (State == UIElementState.Opened || State == UIElementState.TransitionOpen)
            {
                return;
            }
            
            // Links from the previous open are dropped, so only the sub-elements opened below
            // count as connected.
            ConnectedElements.Clear();
            
            // Awake deactivates every element, so Open is what makes it visible;
            // OnCloseTransitionEnd deactivates it again.
            gameObject.SetActive(true);

            // Properties that are not a T throw InvalidCastException here.
            Properties = (T)properties;
            
            // A close still in transition is cancelled, so its end can't close the reopened element.
            if (_transition != null)
            {
                StopCoroutine(_transition);
            }
            if (instantly)
            {
                // An instant open skips TransitionOpen and goes straight to Opened, so OnOpenEnd
                // fires before the start events below.
                OnOpenTransitionEnd();
            }
            else
            {
                State = UIElementState.TransitionOpen;
                _transition = this.After(GetOpenDuration(), OnOpenTransitionEnd);
            }
            
            foreach (var animation in UIAnimations)
            {
                animation.Trigger(UIAnimationTrigger.Open);
                if (instantly)
                {
                    animation.EndInstantly();
                }
            }

            foreach (var subElementPrefab in SubElementPrefabs)
            {
                // The prefab only names a type and ID; the instance opened is one that a layer has
                // already created.
                var element = Get.MainUI.Open(subElementPrefab.GetType(), subElementPrefab.ExplicitID);
                element.AddConnectedElement(this);
                AddConnectedElement(element);
            }
            
            OnOpenStart?.Invoke();
            OnNextOpenStart?.Invoke();
            OnNextOpenStart = null;

            VOpen(properties, instantly);
        }

        public sealed override void Close(bool instantly = false)
        {
            if (State == UIElementState.Closed || State == UIElementState.TransitionClose)
            {
                return;
            }
            
            // An open still in transition is cancelled, so its end can't mark this element opened.
            if (_transition != null)
            {
                StopCoroutine(_transition);
            }
            if (instantly)
            {
                OnCloseTransitionEnd();
            }
            else
            {
                State = UIElementState.TransitionClose;
                _transition = this.After(GetCloseDuration(), OnCloseTransitionEnd);
            }
            
            foreach (var animation in UIAnimations)
            {
                animation.Trigger(UIAnimationTrigger.Close);
                if (instantly)
                {
                    animation.EndInstantly();
                }
            }

            // Connected elements close after this element's state has already changed, so when
            // they close this element back, the early return at the top ends the chain.
            foreach (var element in ConnectedElements)
            {
                element.Close(instantly);
            }
            
            OnCloseStart?.Invoke();
            OnNextCloseStart?.Invoke();
            OnNextCloseStart = null;
            
            // The hook is given the same instantly flag after the base transition, animations and
            // connected elements are all handled.
            VClose(instantly);
        }

        protected virtual void VOpen(IUIElementProperties properties, bool instantly)
        {
            
        }

        protected virtual void VClose(bool instantly)
        {
            
        }
        
        private void OnOpenTransitionEnd()
        {
            State = UIElementState.Opened;
            OnOpenEnd?.Invoke();
            OnNextOpenEnd?.Invoke();
            OnNextOpenEnd = null;
        }

        private void OnCloseTransitionEnd()
        {
            State = UIElementState.Closed;
            OnCloseEnd?.Invoke();
            OnNextCloseEnd?.Invoke();
            OnNextCloseEnd = null;
            // Deactivation comes after the end handlers run, so those handlers still see an active
            // object.
            gameObject.SetActive(false);
        }
        
        public float GetOpenDuration()
        {
            var result = DefaultOpenDuration;
            if (UIAnimations.Length > 0)
            {
                // Example: animations with in-durations 0.3 and 0.8 give 0.8, so the transition
                // ends when the slowest animation does.
                result = UIAnimations.Max(uiAnimation => uiAnimation.GetInDuration());
            }
            return result;
        }
        
        public float GetCloseDuration()
        {
            var result = DefaultCloseDuration;
            if (UIAnimations.Length > 0)
            {
                result = UIAnimations.Max(uiAnimation => uiAnimation.GetOutDuration());
            }
            return result;
        }
    }
}
