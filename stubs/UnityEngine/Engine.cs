// Stand-in for Unity's engine (not Unity's code): the runtime - object registry, lifecycle messages, frame loop,
// coroutines, destroy queue, scene loading and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>(); // live, non-prefab, creation order
        internal static readonly Dictionary<int, (string name, Action build)> builders = new Dictionary<int, (string, Action)>();
        internal static readonly List<SceneData> scenes = new List<SceneData>(); // loaded, load order
        internal static readonly List<(SceneData s, LoadSceneMode m)> loads = new List<(SceneData, LoadSceneMode)>();
        internal static SceneData active, building, ddol = Ddol();
        internal static bool playing;
        internal static int frame, prefabDepth;
        internal static double time;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object o, double t)> doomed = new List<(Object, double)>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static SceneData Ddol() => new SceneData("DontDestroyOnLoad", -1) { loaded = true };

        // Prefab-build objects belong to no scene; scene-build objects (and objects made before Host.Start, which join
        // the first scene) wait (pending) for the load's Awake pass.
        internal static void Register(GameObject g)
        {
            if (prefabDepth > 0) { g.prefab = true; return; }
            g.scene_ = building ?? active;
            g.pending = building != null || !playing;
            objects.Add(g);
        }
        internal static bool Live(GameObject g) => playing && !g.prefab && !g.pending && !g.destroyed;

        // ---- messages (found by name, private included, first match walking up the base types)
        static readonly Dictionary<(Type, string), (MethodInfo m, bool arg)> cache = new Dictionary<(Type, string), (MethodInfo, bool)>();
        internal static void Send(Object target, string msg, object arg = null)
        {
            var t = target.GetType();
            if (!cache.TryGetValue((t, msg), out var e))
            {
                for (var k = t; e.m == null && k != null && k != typeof(Object); k = k.BaseType)
                    e.m = k.GetMethods(All).FirstOrDefault(x => x.Name == msg && x.GetParameters().Length <= (arg == null ? 0 : 1));
                cache[(t, msg)] = e = (e.m, e.m != null && e.m.GetParameters().Length == 1);
            }
            if (e.m == null) return;
            try { e.m.Invoke(target, e.arg ? new[] { arg } : null); }
            catch (Exception x) { Debug.LogError(x is TargetInvocationException ti ? ti.InnerException : x); } // Unity logs and keeps running
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed || c.go.dying) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!c.on && c.Enabled && !c.destroyed && !c.go.dying && c.go.activeInHierarchy) { c.on = true; Send(c, "OnEnable"); }
        }
        internal static void Activate(GameObject g, bool deep)
        {
            foreach (var c in g.comps.ToArray()) { if (!g.activeInHierarchy || g.dying) return; Wake(c); }
            if (deep) foreach (var t in g.transform.children.ToArray()) if (t.go.activeInHierarchy) Activate(t.go, true);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) { Disable(c); if (c is MonoBehaviour m) StopAll(m); }
            foreach (var t in g.transform.children.ToArray()) if (t.go.act) Deactivate(t.go);
        }
        static void Disable(Component c) { if (c.on) { c.on = false; Send(c, "OnDisable"); } }
        internal static void Changed(GameObject g, bool was)
        {
            if (!Live(g)) return;
            var now = g.activeInHierarchy;
            if (now && !was) Activate(g, true); else if (was && !now) Deactivate(g);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || !Live(b.go)) return;
            if (b.enabled) Wake(b); else Disable(b);
        }

        // ---- frame
        internal static void Frame()
        {
            frame++;
            // Each frame advances time by a fixed 0.02 and runs exactly one FixedUpdate pass,
            // unlike Unity, where frame length varies and a frame can run zero or several fixed
            // steps.
            time += 0.02;
            Starts();
            Each("FixedUpdate");
            Collider2D.Step();
            Resume(r => r.wait is WaitForFixedUpdate);
            Starts();
            // Update is the last per-object update message here: no LateUpdate is sent, unlike
            // Unity, which calls LateUpdate after Update and its coroutines.
            Each("Update");
            Resume(r => r.wait is Coroutine w ? w.done : !(r.wait is WaitForFixedUpdate) && r.frame < frame && (!(r.wait is WaitForSeconds) || time >= r.due - 1e-6));
            GUI.BeginFrameInternal();
            // OnGUI is sent once per frame here, unlike Unity, which calls it several times per
            // frame, once for each GUI event such as layout, repaint and input.
            Each("OnGUI");
            GUI.EndFrameInternal();
            EndOfFrame();
        }
        static IEnumerable<Component> Running() => objects.ToArray().Where(g => g.activeInHierarchy && Live(g)).SelectMany(g => g.comps.ToArray());
        static void Starts() { foreach (var c in Running()) if (c.on && !c.started) { c.started = true; Send(c, "Start"); } }
        static void Each(string msg) { foreach (var c in Running()) if (c.on && c.started) Send(c, msg); }

        // Destroys that are due, then pending scene loads (and destroys asked for while loading).
        internal static void EndOfFrame()
        {
            for (;;)
            {
                var due = doomed.Where(d => d.t <= time + 1e-6).Select(d => d.o).ToList();
                doomed.RemoveAll(d => d.t <= time + 1e-6);
                foreach (var o in due) DestroyNow(o);
                if (due.Count > 0) continue;
                if (loads.Count == 0) return;
                var l = loads[0];
                loads.RemoveAt(0);
                Load(l.s, l.m);
            }
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator e)
        {
            if (e == null) throw new NullReferenceException("routine is null");
            if (!Live(m.go) || !m.go.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the game object '{m.name}' is inactive!"); return null; }
            var r = new Coroutine { owner = m };
            r.stack.Push(e);
            routines.Add(r);
            Advance(r);
            return r;
        }
        internal static void StopAll(MonoBehaviour m) { foreach (var r in routines) if (ReferenceEquals(r.owner, m)) r.done = true; }
        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var r in routines.ToArray()) if (!r.done && ready(r)) Advance(r);
            routines.RemoveAll(r => r.done);
        }
        static void Advance(Coroutine r)
        {
            while (!r.done)
            {
                if (r.stack.Count == 0)
                {
                    r.done = true; // a routine waiting on this one goes on at once, as in Unity
                    foreach (var o in routines.ToArray()) if (!o.done && o.wait == r) Advance(o);
                    return;
                }
                var e = r.stack.Peek();
                bool more;
                try { more = e.MoveNext(); } catch (Exception x) { Debug.LogError(x); r.done = true; return; }
                if (!more) { r.stack.Pop(); continue; }
                if (e.Current is IEnumerator n) { r.stack.Push(n); continue; }
                r.wait = e.Current;
                r.frame = frame;
                if (r.wait is WaitForSeconds w) r.due = time + w.seconds;
                return;
            }
        }

        // ---- destroy
        internal static void Destroy(Object o, float t) { if (o != null) doomed.Add((o, time + t)); }
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is Transform) { Debug.LogError($"Can't destroy Transform component of '{o.name}'. Destroy the game object instead."); return; }
            if (o is GameObject g)
            {
                if (g.dying) return;
                var all = new List<GameObject>();
                Walk(g, all);
                all.ForEach(x => x.dying = true);
                foreach (var x in all) foreach (var c in x.comps.ToArray()) Disable(c);
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c.awoken) Send(c, "OnDestroy");
                foreach (var x in all)
                {
                    x.destroyed = true;
                    foreach (var c in x.comps) { c.destroyed = true; if (c is MonoBehaviour m) StopAll(m); }
                    objects.Remove(x);
                }
                var p = g.transform.p;
                if ((object)p != null) p.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                Disable(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.comps.Remove(c);
                if (c is MonoBehaviour m) StopAll(m);
            }
            else { Send(o, "OnDisable"); Send(o, "OnDestroy"); o.destroyed = true; }
        }
        static void Walk(GameObject g, List<GameObject> all) { all.Add(g); foreach (var t in g.transform.children) Walk(t.go, all); }

        // ---- scenes
        internal static void Load(SceneData s, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) { active = s; foreach (var o in scenes.ToArray()) Unload(o); }
            scenes.Add(s);
            building = s;
            try { builders[s.index].build?.Invoke(); } finally { building = null; }
            s.loaded = true;
            var built = objects.Where(g => g.pending).ToArray();
            foreach (var g in built) { g.pending = false; g.scene_ = g.scene_ ?? s; }
            foreach (var g in built) if (!g.destroyed && g.activeInHierarchy) Activate(g, false);
            SceneManager.Raise(new Scene(s), mode);
        }
        static void Unload(SceneData s)
        {
            s.loaded = false;
            scenes.Remove(s);
            foreach (var g in objects.ToArray()) if ((object)g.transform.p == null && g.scene_ == s) DestroyNow(g);
        }

        internal static void Start(int first)
        {
            if (playing) throw new InvalidOperationException("Host.Start: already playing (call Host.Reset first)");
            if (!builders.TryGetValue(first, out var b)) throw new ArgumentException($"Host.Start: no scene registered with build index {first}");
            playing = true;
            active = new SceneData(b.name, first);
            RunInitializers(true);
            Load(active, LoadSceneMode.Single);
            RunInitializers(false);
            EndOfFrame();
        }

        internal static void Reset()
        {
            foreach (var g in objects.ToArray()) if ((object)g.transform.p == null) DestroyNow(g);
            foreach (var s in scenes.Concat(new[] { active, ddol })) if (s != null) s.loaded = false;
            objects.Clear(); routines.Clear(); doomed.Clear(); loads.Clear(); scenes.Clear(); builders.Clear();
            active = building = null;
            ddol = Ddol();
            playing = false;
            frame = 0;
            time = 0;
            Collider2D.touching.Clear();
            SceneManager.ClearInternal();
        }

        // [RuntimeInitializeOnLoadMethod] statics of the loaded assemblies (and the ones they reference) that use UnityEngine:
        // BeforeSceneLoad-like types before the first scene loads, AfterSceneLoad (the default) after it.
        static void RunInitializers(bool before)
        {
            var seen = new Dictionary<string, Assembly>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                var a = queue.Dequeue();
                if (a.IsDynamic || seen.ContainsKey(a.FullName)) continue;
                seen[a.FullName] = a;
                if (UsesEngine(a)) foreach (var n in a.GetReferencedAssemblies()) try { queue.Enqueue(Assembly.Load(n)); } catch { }
            }
            foreach (var a in seen.Values.Where(UsesEngine))
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types.Where(t => !t.ContainsGenericParameters))
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var at = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (at == null || (at.loadType == RuntimeInitializeLoadType.AfterSceneLoad) == before) continue;
                        try { m.Invoke(null, null); } catch (TargetInvocationException x) { Debug.LogError(x.InnerException); }
                    }
            }
        }
        static bool UsesEngine(Assembly a) => a.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine");

        // ---- Instantiate
        internal static Object Clone(Object original, Transform parent, bool stay, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                var so = (Object)New(original.GetType());
                map[original] = so;
                CopyAll(map);
                so.name = original.name + "(Clone)";
                Send(so, "Awake");
                Send(so, "OnEnable");
                return so;
            }
            var root = CloneTree(src, map);
            CopyAll(map);
            root.name = src.name + "(Clone)";
            Transform t = root.transform, st = src.transform;
            if (pos.HasValue) { t.lp = pos.Value; t.lr = rot.Value; }
            else if (st.p != null && (parent == null || stay)) { t.lp = st.position; t.lr = st.rotation; }
            if (parent != null) t.SetParent(parent, stay);
            if (Live(root) && root.activeInHierarchy) Activate(root, true);
            return map[original];
        }
        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, s.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { act = s.act };
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (var c in s.comps.Skip(1)) { var n = (Component)New(c.GetType()); g.Add(n); map[c] = n; }
            foreach (var ch in s.transform.children)
            {
                var k = CloneTree(ch.go, map).transform;
                k.p = g.transform;
                g.transform.children.Add(k);
            }
            return g;
        }
        static object New(Type t) => t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);

        static void CopyAll(Dictionary<Object, Object> map)
        {
            foreach (var k in map.Keys) if (k is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
            foreach (var kv in map) if (!(kv.Key is GameObject)) CopyFields(kv.Key, kv.Value, map, 0);
            foreach (var v in map.Values) if (v is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        }
        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(s.GetType())) f.SetValue(d, Copy(f.GetValue(s), f.FieldType, map, depth));
        }
        // Object references inside the clone point at the clones; [Serializable] classes, lists and arrays are copied deep.
        static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || depth > 8) return v;
            if (t.IsArray)
            {
                var e = t.GetElementType();
                var a = v as Array;
                var n = Array.CreateInstance(e, a?.Length ?? 0);
                for (var i = 0; i < n.Length; i++) n.SetValue(Copy(a.GetValue(i), e, map, depth + 1), i);
                return n;
            }
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                if (v is IList l) foreach (var x in l) n.Add(Copy(x, t.GetGenericArguments()[0], map, depth + 1));
                return n;
            }
            var r = New(v?.GetType() ?? t); // null serialisable class -> default instance, as Unity's serialiser does
            if (v != null) CopyFields(v, r, map, depth + 1);
            return r;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        // Serialised fields: public or [SerializeField], not static/readonly/[NonSerialized], of a serialisable type.
        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var k = t; k != null && k != typeof(Object); k = k.BaseType)
                l.AddRange(k.GetFields(All).Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serialisable(f.FieldType, true)));
            return fieldCache[t] = l.ToArray();
        }
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool Serialisable(Type t, bool container) =>
            typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string) ||
            (t.IsArray ? container && t.GetArrayRank() == 1 && Serialisable(t.GetElementType(), false)
            : IsList(t) ? container && Serialisable(t.GetGenericArguments()[0], false)
            : t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));
    }
}
