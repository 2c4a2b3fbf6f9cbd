// Stand-in for DOTween (not DOTween's code): Tween, Tweener, Sequence, the DOTween class and its update driver.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal object target;
        internal UpdateType updateType;
        internal Func<float, float> ease;    // normalised time -> progress (null: linear)
        internal float duration, elapsed;   // duration of one loop; elapsed over all loops
        internal int loops = 1, loop, inc;  // loop: loop index last rendered; inc: offset from an outer Incremental loop
        internal LoopType loopType;
        internal bool active = true, playing = true, started, completed, relative;
        internal Sequence parent;

        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool Dead => target is UnityEngine.Object o && o == null;

        public float Duration(bool includeLoops = true) => includeLoops ? Full : duration;
        public bool IsActive() => active;

        // Nested tweens belong to their sequence: Kill/Complete/Restart act on root tweens only.
        public void Kill(bool complete = false)
        {
            if (!active || parent != null) return;
            if (complete) Complete();
            Release();
        }

        public void Complete()
        {
            if (!active || parent != null || loops < 0) return;
            Goto(Full);
            Release();
        }

        public void Restart()
        {
            if (!active || parent != null) return;
            if (started) Goto(0);
            playing = true;
        }

        internal virtual void Release() { active = false; DOTween.tweens.Remove(this); }

        // Driver step for a root tween; its start values are captured on its first step.
        internal void Update(float dt)
        {
            if (Dead) { Release(); return; }
            Goto(elapsed + dt);
            if (elapsed >= Full) Release();
        }

        // Moves to time e (over all loops) and renders it; fires onComplete when the end is reached.
        internal void Goto(float e, int outerInc = 0)
        {
            e = Full - e < 1e-5f ? Full : Math.Max(0, e); // tolerance: 50 steps of 0.02f end a 1 s tween
            if (started && e == elapsed && outerInc == inc) return;
            if (!started) { started = true; Startup(); }
            elapsed = e; inc = outerInc;
            int k = duration > 0 && !float.IsInfinity(e) ? (int)(e / duration) : 0;
            float t = e - k * duration;
            if (loops >= 0 && k >= loops) { k = Math.Max(loops - 1, 0); t = duration; }
            if (k != loop) { Render(loop, k > loop ? duration : 0); loop = k; } // finish the loop left behind
            Render(k, t);
            if (e < Full) completed = false;
            else if (!completed) { completed = true; onComplete?.Invoke(); }
        }

        void Render(int k, float t) => Apply(loopType == LoopType.Yoyo && k % 2 == 1 ? duration - t : t,
                                             inc + (loopType == LoopType.Incremental ? k : 0));

        internal abstract void Startup();
        internal abstract void Apply(float pos, int inc); // pos: time inside one loop
    }

    // A tween of one value; setup runs at startup, captures the start value and returns the setter of progress
    // (0 = start, 1 = end, beyond when the ease leaves 0..1; +n after n Incremental loops).
    public class Tweener : Tween
    {
        readonly Func<Tweener, Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Tweener, Action<float>> setup)
        {
            this.target = target; this.duration = duration; this.setup = setup;
            ease = t => t * (2 - t); // OutQuad, DOTween's default
            DOTween.Add(this);
        }

        internal override void Startup() { if (!Dead) apply = setup(this); }
        internal override void Apply(float pos, int inc)
        {
            if (apply != null && !Dead) apply(inc + ease(duration > 0 ? pos / duration : 1));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(Tween tw, float at)> items = new List<(Tween, float)>();
        float lastAt, pos; // start of the last appended/joined tween; time last rendered

        internal Sequence() => DOTween.Add(this);

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastAt, t);
        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < items.Count; i++) items[i] = (items[i].tw, items[i].at + interval);
            lastAt += interval; duration += interval;
            return this;
        }

        Sequence Insert(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            t.parent = this; lastAt = at;
            items.Add((t, at));
            duration = Math.Max(duration, at + t.Full);
            return this;
        }

        internal override void Startup() { }
        // Nested tweens start when the sequence reaches them; going backwards they are rewound in reverse order.
        internal override void Apply(float p, int inc)
        {
            if (ease != null && duration > 0) p = duration * ease(p / duration);
            bool back = p < pos;
            pos = p;
            for (int n = 0; n < items.Count; n++)
            {
                var (tw, at) = items[back ? items.Count - 1 - n : n];
                if (p >= at || tw.started) tw.Goto(p - at, inc);
            }
        }

        internal override void Release()
        {
            base.Release();
            foreach (var (tw, _) in items) tw.active = false;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>(); // root tweens driven by the driver
        static DOTweenComponent driver;

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                driver = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        public static Sequence Sequence() => new DG.Tweening.Sequence();
        public static int Kill(object targetOrId, bool complete = false) => ForTarget(targetOrId, t => t.Kill(complete));
        public static int Pause(object targetOrId) => ForTarget(targetOrId, t => t.playing = false);

        static int ForTarget(object target, Action<Tween> act)
        {
            if (target == null) return 0;
            var found = tweens.FindAll(t => ReferenceEquals(t.target, target));
            found.ForEach(act);
            return found.Count;
        }

        internal static void Step(bool fixedStep, float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !t.playing || t.updateType == UpdateType.Manual || (t.updateType == UpdateType.Fixed) != fixedStep)
                    continue;
                try { t.Update(dt); }
                catch (Exception e) { t.Release(); Debug.LogWarning("DOTween: tween killed after an error: " + e); }
            }
        }

        internal static void KillAll() { foreach (var t in tweens.ToArray()) t.Release(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.ease = curve.Evaluate; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween { t.updateType = updateType; return t; }
    }
}

namespace DG.Tweening.Core
{
    // The "[DOTween]" object: Normal/Late tweens advance in Update, Fixed ones in FixedUpdate.
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Step(false, Time.deltaTime);
        void FixedUpdate() => DOTween.Step(true, Time.fixedDeltaTime);
        void OnDestroy() => DOTween.KillAll();
    }
}
