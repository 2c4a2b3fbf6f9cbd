// Stand-in for Unity's engine (not Unity's code): Transform hierarchy maths and sibling order, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 lp;
        [SerializeField] internal Quaternion lr = Quaternion.identity;
        [SerializeField] internal Vector3 ls = Vector3.one;
        internal Transform p;
        internal List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position { get => p ? p.Point(lp) : lp; set => lp = p ? p.InversePoint(value) : value; }
        public Quaternion rotation { get => p ? p.rotation * lr : lr; set => lr = p ? Quaternion.Inverse(p.rotation) * value : value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// This stub multiplies parent and local scale axis by axis and ignores rotation. Unity's
        /// lossyScale comes from the full world matrix, so the two differ once a rotated child sits
        /// under a parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => p ? Vector3.Scale(p.lossyScale, ls) : ls;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        // local -> world: parent(lp + lr * (ls * v))
        internal Vector3 Point(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return p ? p.Point(v) : v; }
        internal Vector3 InversePoint(Vector3 w)
        {
            if (p) w = p.InversePoint(w);
            w = Quaternion.Inverse(lr) * (w - lp);
            return Div(w, ls);
        }
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent { get => p; set => SetParent(value); }
        public Transform root => p ? p.root : this;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == p) return;
            Vector3 wp = position, ws = lossyScale;
            var wr = rotation;
            var was = go.activeInHierarchy;
            var scene = root.go.scene_;
            if (p) p.children.Remove(this);
            p = parent;
            if (p) p.children.Add(this);
            else go.scene_ = scene; // an unparented object stays in its scene
            if (worldPositionStays) { position = wp; rotation = wr; ls = Div(ws, p ? p.lossyScale : Vector3.one); }
            Engine.Changed(go, was);
        }

        // Roots are ordered among the roots of their scene by the engine's object list.
        List<Transform> Siblings => p ? p.children : Engine.objects.Where(g => g.transform.p == null && g.scene_ == go.scene_).Select(g => g.transform).ToList();
        public int GetSiblingIndex() => Math.Max(0, Siblings.IndexOf(this));
        public void SetAsLastSibling()
        {
            if (p) { p.children.Remove(this); p.children.Add(this); }
            else if (Engine.objects.Remove(go)) Engine.objects.Add(go);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/')) if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        // AddComponent<RectTransform>: the new transform takes this one's place, pose and hierarchy.
        internal void Swap(Transform n)
        {
            n.go = go; n.lp = lp; n.lr = lr; n.ls = ls; n.p = p; n.children = children;
            foreach (var c in children) c.p = n;
            if (p) p.children[p.children.IndexOf(this)] = n;
            go.comps[0] = n;
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        /// <summary>
        /// This stub has no anchors or pivot, so anchoredPosition is just the x and y of
        /// localPosition. In Unity it is the pivot's offset from the anchor reference point, which
        /// matches localPosition only when that point coincides with the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    }
}
