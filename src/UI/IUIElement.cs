/*
 * Contract for an element that is opened, optionally with properties or instantly, and closed,
 * optionally instantly, with events for the start and end of each; State holds Closed, Opened or
 * one of the two transitions between them. An element also carries an explicit ID, flags for
 * opening initially and for preventing auto-close, and a list of connected elements.
 */
using System;
using System.Collections.Generic;
using Assets.Source.Core.Interfaces;

namespace Assets.Source.UI
{
    /// <summary>
    /// What the layers and the canvas call on an element.
    /// </summary>
    public interface IUIElement : IMonoBehaviour
    {
        UIElementState State { get; }
        string ExplicitID { get; }
        bool OpenedInitially { get; }
        bool PreventAutoClose { get; }
        List<IUIElement> ConnectedElements { get; }

        event Action OnOpenStart;
        event Action OnCloseStart;
        event Action OnOpenEnd;
        event Action OnCloseEnd;

        void Open(IUIElementProperties properties = null, bool instantly = false);
        void Close(bool instantly = false);
        void AddConnectedElement(IUIElement e);
    }

    public interface IUIElementProperties
    {
    }

    public enum UIElementState
    {
        Closed,
        TransitionOpen,
        Opened,
        TransitionClose
    }

    public enum UIAnimationTrigger
    {
        Open,
        Close
    }
}
