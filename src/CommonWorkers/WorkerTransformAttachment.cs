/*
 * Makes transforms follow other transforms on every physics step. Each AttachedObject pins its
 * ThisTransform to the target's position plus an offset, and can also copy the target's rotation.
 * Links live in the RuntimeSet's Items. FixedUpdate drops a link once its target is missing or
 * inactive, or its follower is missing. An inactive follower also drops the link, but only when
 * UnattachIfTransformDisabled is set. Removals are queued and applied after the loop so Items is
 * never changed while it is enumerated. When the pool manager releases an object, the links that
 * target it are queued and removed on the next physics step.
 */
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using Assets.Source.Patterns.ScriptableObjects;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Source.CommonWorkers
{
    [System.Serializable]
    public class AttachedObject
    {
        public Transform ThisTransform;
        public Transform TargetTransform;
        public Vector3 Offset;
        public bool CopyRotation;
        /// <summary>
        /// Defaults to true, so a follower that goes inactive loses its link unless told otherwise.
        /// </summary>
        public bool UnattachIfTransformDisabled = true;
    }

    public class WorkerTransformAttachment : RuntimeSet<AttachedObject>
    {
        /// <summary>
        /// Removal queue shared by VFixedUpdate and UnattachAllFrom; it is filled during
        /// enumeration of Items and drained only after the loop ends.
        /// </summary>
        private readonly List<AttachedObject> _objectsToRemove = new List<AttachedObject>();

        protected override void VInit()
        {
            base.VInit();
            Singleton<PoolManager>.Instance.OnAfterRelease += HandlePoolObjectRelease;
        }

        protected override void VFixedUpdate()
        {
            base.VFixedUpdate();
            foreach (var attachedObj in Items)
            {
                var thisTransform = attachedObj.ThisTransform;
                // Unity's == null also reports destroyed objects, so a destroyed follower or
                // target ends the link instead of throwing.
                if (thisTransform == null || (attachedObj.UnattachIfTransformDisabled && !thisTransform.gameObject.activeInHierarchy) || attachedObj.TargetTransform == null || !attachedObj.TargetTransform.gameObject.activeInHierarchy)
                {
                    _objectsToRemove.Add(attachedObj);
                    continue;
                }

                // The offset is added in world space and does not rotate with the target: a target
                // at (2,0,0) with offset (0,1,0) puts the follower at (2,1,0).
                var position = attachedObj.TargetTransform.position + attachedObj.Offset;
                thisTransform.position = position;
                if (attachedObj.CopyRotation)
                {
                    thisTransform.rotation = attachedObj.TargetTransform.rotation;
                }
            }

            foreach (var objToRemove in _objectsToRemove)
            {
                Remove(objToRemove);
            }
            _objectsToRemove.Clear();
        }

        public void AttachTransform(AttachedObject attachedObj)
        {
            // Attaching to an inactive target is ignored silently; otherwise the next physics step
            // would drop the link anyway.
            if (!attachedObj.TargetTransform.gameObject.activeInHierarchy)
            {
                return;
            }

            // The transform's earlier link is removed first, so re-attaching it, to the same or a new
            // target, leaves one link.
            UnattachTransform(attachedObj.ThisTransform);
            Add(attachedObj);
        }

        /// <summary>
        /// CopyRotation is left false, so only position follows the target.
        /// </summary>
        public void AttachTransform(Transform thisTransform, Transform targetTransform, Vector3 offset, bool unattachOnDisable = true)
        {
            var obj = new AttachedObject()
            {
                ThisTransform = thisTransform,
                TargetTransform = targetTransform,
                Offset = offset,
                UnattachIfTransformDisabled = unattachOnDisable
            };

            AttachTransform(obj);
        }

        /// <summary>
        /// No offset is given, so the follower sits exactly on the target's position.
        /// </summary>
        public void AttachTransform(Transform thisTransform, Transform targetTransform, bool unattachOnDisable = true)
        {
            var obj = new AttachedObject()
            {
                ThisTransform = thisTransform,
                TargetTransform = targetTransform,
                UnattachIfTransformDisabled = unattachOnDisable
            };
            AttachTransform(obj);
        }

        public void Unattach(AttachedObject attachedObj)
        {
            Remove(attachedObj);
        }

        public void UnattachTransform(Transform t)
        {
            // Removes only the first link for this transform; because AttachTransform unlinks
            // first, a transform has at most one link through those overloads.
            var attachedObject = Items.FirstOrDefault(o => o.ThisTransform == t);
            if (attachedObject != null)
            {
                Remove(attachedObject);
            }
        }

        public void UnattachAllFrom(Transform from)
        {
            // Links are only queued here, not removed, so they keep updating until the next
            // VFixedUpdate drains the queue.
            foreach (var attachedObject in Items)
            {
                if (attachedObject.TargetTransform == from)
                {
                    _objectsToRemove.Add(attachedObject);
                }
            }
        }

        private void HandlePoolObjectRelease(IPoolObject poolObj)
        {
            // Called when the pool manager releases an object, so nothing keeps following a
            // released object.
            UnattachAllFrom(poolObj.gameObject.transform);
        }
    }
}
