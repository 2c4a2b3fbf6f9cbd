/*
 * Base asset holding a list of items without duplicates, plus lifecycle methods that forward to
 * protected virtual hooks for subclasses to override. Unity calls OnEnable and OnDisable itself;
 * Update, FixedUpdate, Init and ClearContent are public and are driven by other code.
 */
using System.Collections.Generic;
using Assets.Source.Core.Interfaces;
using UnityEngine;

namespace Assets.Source.Patterns.ScriptableObjects
{
    public abstract class RuntimeSet<T> : ScriptableObject, ISerializationCallbackReceiver, IScriptableWorker
    {
        public List<T> Items = new List<T>();

        /// <summary>
        /// The Contains check makes a repeated add of the same item a no-op; each check is a linear
        /// scan.
        /// </summary>
        public void Add(T item)
        {
            if (!Items.Contains(item))
                Items.Add(item);
        }

        public void Remove(T item)
        {
            if (Items.Contains(item))
                Items.Remove(item);
        }
	
        private void OnEnable()
        {
            VOnEnable();
        }

        private void OnDisable()
        {
            VOnDisable();
        }

        public void Update()
        {
            VUpdate();
        }

        public void FixedUpdate()
        {
            VFixedUpdate();
        }

        public void OnBeforeSerialize()
        {
            VOnBeforeSerialize();
        }

        public void OnAfterDeserialize()
        {
            // The list is replaced after every deserialization, which drops serialized entries, so
            // the set only holds items added at runtime.
            Items = new List<T>();
            VOnAfterDeserialize();
        }

        public void ClearContent()
        {
            VClearContent();
        }

        public void Init()
        {
            VInit();
        }

        protected virtual void VInit()
        {
        }

        protected virtual void VOnEnable()
        {
        }

        protected virtual void VOnDisable()
        {
        }

        protected virtual void VUpdate()
        {
        }

        protected virtual void VFixedUpdate()
        {
        }

        protected virtual void VOnBeforeSerialize()
        {
        }

        protected virtual void VOnAfterDeserialize()
        {
        }

        protected virtual void VClearContent()
        {
        }
    }
}
