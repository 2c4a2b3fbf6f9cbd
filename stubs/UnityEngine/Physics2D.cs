// Stand-in for Unity's 2D physics (not Unity's code): box and circle colliders with bounds, and trigger enter/exit detection.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        // World bounds from the transform position and lossyScale (rotation ignored), zero depth.
        public abstract Bounds bounds { get; }
        internal Vector3 Center => transform.position + Vector3.Scale(offset, transform.lossyScale);

        internal static HashSet<(Collider2D a, Collider2D b)> touching = new HashSet<(Collider2D, Collider2D)>();

        // One fixed step: pairs of active colliders, at least one a trigger, that begin or stop overlapping.
        internal static void Step()
        {
            var cols = Engine.objects.Where(g => g.activeInHierarchy && Engine.Live(g)).SelectMany(g => g.comps.OfType<Collider2D>()).Where(c => c.on).ToList();
            var now = new HashSet<(Collider2D a, Collider2D b)>();
            for (var i = 0; i < cols.Count; i++)
                for (var j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if ((a.isTrigger || b.isTrigger) && Overlap(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var old = touching;
            touching = now;
            foreach (var p in old.Where(p => !now.Contains(p)))
            {
                Tell(p.a, "OnTriggerExit2D", p.b);
                Tell(p.b, "OnTriggerExit2D", p.a);
            }
            foreach (var p in now.Where(p => !old.Contains(p)))
            {
                Tell(p.a, "OnTriggerEnter2D", p.b);
                Tell(p.b, "OnTriggerEnter2D", p.a);
            }
        }
        // Only a side still active receives the message (to every component of its GameObject).
        static void Tell(Collider2D c, string msg, Collider2D other)
        {
            if (!c.on || c.destroyed) return;
            foreach (var k in c.go.comps.ToArray()) Engine.Send(k, msg, other);
        }
        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (b is CircleCollider2D && !(a is CircleCollider2D)) (a, b) = (b, a);
            Bounds A = a.bounds, B = b.bounds;
            Vector2 d = A.center - B.center;
            if (!(a is CircleCollider2D)) return Mathf.Abs(d.x) <= A.extents.x + B.extents.x && Mathf.Abs(d.y) <= A.extents.y + B.extents.y;
            if (b is CircleCollider2D) return d.magnitude <= A.extents.x + B.extents.x;
            var q = new Vector2(Mathf.Clamp(d.x, -B.extents.x, B.extents.x), Mathf.Clamp(d.y, -B.extents.y, B.extents.y));
            return (d - q).magnitude <= A.extents.x; // circle centre to the box's closest point
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds { get { var s = transform.lossyScale; return new Bounds(Center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0)); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get { var s = transform.lossyScale; var r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); return new Bounds(Center, new Vector3(2 * r, 2 * r, 0)); }
        }
    }
}
