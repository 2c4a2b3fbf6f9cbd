/*
 * Wrappers for Object.Instantiate that place a clone, name it after its source, parent it and
 * raise OnInstantiate, so listeners see every object made this way. Outside play mode they also
 * try to link the clone to its source prefab through UnityFakeEditorUtils, and keep the unlinked
 * clone when that returns null. InstantiateGO(GameObject) is a plain Object.Instantiate call, with
 * no placement, renaming or event.
 */
using System;
using Object = UnityEngine.Object;
using Transform = UnityEngine.Transform;
using UnityEngine;

namespace Assets.Source.Utils
{
    public static class Instantiator
    {
        public static event Action<Object, Transform> OnInstantiate;
        
        public static GameObject InstantiateGO(string name)
        {
            var prefab = new GameObject(name);
            // An empty object made by name raises the event too, with itself as the instance.
            OnInstantiate?.Invoke(prefab, prefab.transform);
            return prefab;
        }
        
        public static GameObject InstantiateGO(GameObject prefab)
            => Object.Instantiate(prefab);
        
        public static T Instantiate<T>(T prefab) where T : Object
            => Instantiate(prefab, Vector3.zero, Quaternion.identity, null);

        public static T Instantiate<T>(T prefab, Vector3 position) where T : Object
            => Instantiate(prefab, position, Quaternion.identity, null);

        public static T Instantiate<T>(T prefab, Vector3 position, Quaternion rotation) where T : Object
            => Instantiate(prefab, position, rotation, null);

        public static T Instantiate<T>(T prefab, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var instance = Object.Instantiate(prefab);
            // The prefab must be a GameObject or a Component. For any other Object type both casts
            // give null, and the next line throws.
            var tr = instance is GameObject ? (instance as GameObject).transform : (instance as Component).transform;
            tr.position = position;
            tr.rotation = rotation;
            // Reusing the prefab name drops the "(Clone)" suffix that Unity adds.
            tr.name = prefab.name;
            // SetParent keeps world position by default, so the placement set above holds after
            // parenting.
            tr.SetParent(parent);
            OnInstantiate?.Invoke(instance, tr);

            // Edit mode only. A null result from ConnectToPrefab leaves the plain clone as the
            // return value.
            if (!Application.isPlaying)
            {
                var obj = ConnectToPrefab(prefab, instance, tr.gameObject);
                if (obj != null)
                    instance = obj;
            }

            return instance;
        }
        
        private static T ConnectToPrefab<T>(T prefab, T obj, GameObject cloneGO) where T : Object
        {
            var sourceGO = prefab is GameObject ? prefab as GameObject : (prefab as Component).gameObject;
            obj = UnityFakeEditorUtils.ConnectToPrefab(cloneGO.gameObject, sourceGO)?.GetComponent<T>();
            return obj;
        }
    }
}
