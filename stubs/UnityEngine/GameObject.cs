// Stand-in for Unity's engine (not Unity's code): GameObject - components, activation, hierarchy queries, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool act = true, prefab, pending, dying;
        internal SceneData scene_; // meaningful on roots; a child is in its root's scene

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            comps.Add(new Transform { go = this });
            Engine.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public Scene scene => new Scene(transform.root.gameObject.scene_);
        public bool activeSelf => act;
        public bool activeInHierarchy => act && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (act == value) return;
            var was = activeInHierarchy;
            act = value;
            Engine.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                // Adding a RectTransform replaces the Transform, as in Unity.
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.Swap(new RectTransform());
                return transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1 }) if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            Add(c);
            if (Engine.Live(this) && activeInHierarchy) Engine.Wake(c);
            return c;
        }
        internal void Add(Component c) { c.go = this; comps.Add(c); }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var r = new List<T>(); Collect(transform, includeInactive, r); return r.ToArray(); }
        static void Collect<T>(Transform t, bool all, List<T> r)
        {
            if (!all && !t.gameObject.activeInHierarchy) return;
            r.AddRange(t.gameObject.comps.OfType<T>());
            foreach (var c in t.children) Collect(c, all, r);
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// <summary>
        /// Only an exact whole-name match is found here, unlike Unity, where a name containing '/'
        /// is read as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => !g.destroyed && !g.pending && g.name == name && g.activeInHierarchy);
    }
}
