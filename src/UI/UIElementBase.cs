/*
 * Non-generic base for UI elements. It holds the inspector flags, the ID, the connected-element
 * list and the state, and declares the open and close contract and events that UIElement
 * implements. Unity's Awake, Start and OnDestroy are private and forward to virtual hooks. Awake
 * marks the element Closed and deactivates it, so every element starts hidden until it is opened.
 */
using System;
using System.Collections.Generic;
using Assets.Source.Core.Interfaces;
using Assets.Source.Misc;
using UnityEngine;

namespace Assets.Source.UI
{
    public abstract class UIElementBase : MonoBehaviour, IUIElement, IMonoBehaviour, IReleaseTracker
    {
        [SerializeField] protected bool _openedInitially;
        public bool OpenedInitially => _openedInitially;
        
        [SerializeField] protected bool _preventAutoClose;
        public bool PreventAutoClose => _preventAutoClose;
        
        /// <summary>
        /// Elements that keep "default" are found through the layers' type lookup; any other ID is
        /// matched by a search of the element list.
        /// </summary>
        [SerializeField] protected string _explicitID = "default";
        public string ExplicitID => _explicitID;
        
        public List<IUIElement> ConnectedElements { get; } = new List<IUIElement>();

        /// <summary>
        /// Raised from OnDestroy before the subclass hook runs.
        /// </summary>
        public event Action OnRelease;

        public UIElementState State { get; protected set; }

        public abstract event Action OnOpenStart;
        public abstract event Action OnCloseStart;
        public abstract event Action OnOpenEnd;
        public abstract event Action OnCloseEnd;

        [ContextMenu("Open")]
        private void ContextOpen()
        {
            Open();
        }
        
        [ContextMenu("Close")]
        private void ContextClose()
        {
            Close();
        }

        private void Awake()
        {
            State = UIElementState.Closed;
            gameObject.SetActive(false);
            VAwake();
        }

        private void Start()
        {
            VStart();
        }

        private void OnDestroy()
        {
            OnRelease?.Invoke();
            VOnDestroy();
        }

        public abstract void Open(IUIElementProperties properties = null, bool instantly = false);

        public abstract void Close(bool instantly = false);

        protected virtual void VAwake()
        {
        }

        protected virtual void VStart()
        {
        }

        protected virtual void VOnDestroy()
        {
        }

        public void AddConnectedElement(IUIElement e)
        {
            ConnectedElements.Add(e);
        }

        /// <summary>
        /// Explicit implementations expose the component's own transform and gameObject through
        /// IMonoBehaviour.
        /// </summary>
        Transform IMonoBehaviour.transform => transform;
        GameObject IMonoBehaviour.gameObject => gameObject;
    }
}
