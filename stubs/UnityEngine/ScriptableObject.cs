// Stand-in for Unity's engine (not Unity's code): ScriptableObject and CreateInstance (sends Awake and OnEnable).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var s = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(s, "Awake");
            Engine.Send(s, "OnEnable");
            return s;
        }
    }
}
