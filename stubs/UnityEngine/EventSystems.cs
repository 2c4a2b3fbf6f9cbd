// Stand-in for Unity's UI event system (not Unity's code): raycasts over UI graphics and host clicks.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { public GameObject gameObject; }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }

        // Graphics of screen-space overlay canvases: world position is in pixels, rect centred on it.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var p = eventData.position;
            var hits = FindObjectsOfType<Graphic>().Where(g =>
            {
                if (!g.raycastTarget || !g.isActiveAndEnabled || !(g.transform is RectTransform rt)) return false;
                Vector3 c = rt.position, k = rt.lossyScale;
                return Mathf.Abs(p.x - c.x) <= Mathf.Abs(rt.sizeDelta.x * k.x) / 2 && Mathf.Abs(p.y - c.y) <= Mathf.Abs(rt.sizeDelta.y * k.y) / 2;
            });
            // Topmost first: nearest parent canvas' sortingOrder, then later in hierarchy draw order.
            raycastResults.AddRange(hits.OrderByDescending(g => g.GetComponentInParent<Canvas>()?.sortingOrder ?? 0)
                .ThenByDescending(g => DrawOrder(g.transform), Comparer<List<int>>.Create(CompareOrder))
                .Select(g => new RaycastResult { gameObject = g.gameObject }));
        }

        static List<int> DrawOrder(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }

        static int CompareOrder(List<int> a, List<int> b)
        {
            for (var i = 0; i < a.Count && i < b.Count; i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count); // a parent is drawn before its children
        }

        // Host click: the topmost hit gets OnPointerDown, then (unless held) OnPointerUp and Button.onClick, each searched up through its parents.
        internal static void ClickInternal(Vector2 position, bool release)
        {
            if (current == null) { Debug.LogWarning("Click ignored: no EventSystem"); return; }
            var hits = new List<RaycastResult>();
            var data = new PointerEventData(current) { position = position };
            current.RaycastAll(data, hits);
            if (hits.Count == 0) return;
            Handlers<IPointerDownHandler>(hits[0].gameObject).ForEach(h => h.OnPointerDown(data));
            if (!release) return;
            Handlers<IPointerUpHandler>(hits[0].gameObject).ForEach(h => h.OnPointerUp(data));
            Handlers<Button>(hits[0].gameObject).ForEach(b => { if (b.interactable) b.onClick.Invoke(); });
        }

        // The handlers on the nearest object (the hit or a parent) that has any active and enabled ones.
        static List<T> Handlers<T>(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var found = t.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
                if (found.Count > 0) return found;
            }
            return new List<T>();
        }
    }
}
