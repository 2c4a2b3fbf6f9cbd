/*
 * Base asset for a worker with no data of its own: each lifecycle method forwards to a protected
 * virtual hook that subclasses override. Unity calls OnEnable and OnDisable on the asset, but it
 * doesn't call Update or FixedUpdate on a ScriptableObject, so other code has to call those along
 * with Init and ClearContent.
 */
using Assets.Source.Core.Interfaces;
using UnityEngine;

namespace Assets.Source.Patterns.ScriptableObjects
{
    public class Worker : ScriptableObject, IScriptableWorker
    {
        public void Init()
        {
            VInit();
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

        public void ClearContent()
        {
            VClearContent();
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

        protected virtual void VClearContent()
        {
        }
    }
}
