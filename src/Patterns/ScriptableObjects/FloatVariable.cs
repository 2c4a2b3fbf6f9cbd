/*
 * A float asset whose non-serialized RuntimeValue is reset to the designer-set InitialValue every
 * time the asset is deserialized.
 */
using Assets.Source.Misc;
using UnityEngine;

namespace Assets.Source.Patterns.ScriptableObjects
{
    public class FloatVariable : ScriptableObject, ISerializationCallbackReceiver
    {
        public float InitialValue;

        [System.NonSerialized]
        public float RuntimeValue;

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            RuntimeValue = InitialValue;
        }
    }
}
