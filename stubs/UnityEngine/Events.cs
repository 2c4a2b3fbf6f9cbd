// Stand-in for Unity's UnityEvent (not Unity's code): serialised persistent calls plus runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Inspector-style wiring: serialised, so Instantiate copies it and points target at the clone.
        [Serializable] class PersistentCall { public Object target; public string methodName; }
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentInternal(Object target, string methodName) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

        // Persistent calls first (named parameterless method, skipped when the target is destroyed), as Unity does.
        protected void InvokePersistent()
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                for (var t = call.target.GetType(); t != null; t = t.BaseType)
                {
                    var m = t.GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m == null) continue;
                    ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.target, m))();
                    break;
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> _runtime; // runtime listeners are not copied by Instantiate
        List<UnityAction> _listeners => _runtime ??= new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in _listeners.ToArray()) call();
        }
    }
}
