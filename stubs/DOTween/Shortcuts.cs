// Stand-in for DOTween (not DOTween's code): the shortcut extension methods (DOFade, DOColor, DOMove..., DOBlendable..., DOShakePosition).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To(object target, float d, Func<Tweener, Action<float>> setup) => new Tweener(target, d, setup);

        // From the value at startup to end (or to start + end with SetRelative).
        static Tweener Float(object target, float d, Func<float> get, Action<float> set, float end) =>
            To(target, d, tw => { float s = get(), e = tw.relative ? s + end : end; return p => set(s + (e - s) * p); });

        static Color A(Color c, float a) { c.a = a; return c; }
        static Vector3 At(Vector3 v, int axis, float x) { v[axis] = x; return v; }

        public static Tweener DOFade(this Graphic g, float end, float d) => Float(g, d, () => g.color.a, a => g.color = A(g.color, a), end);
        public static Tweener DOFade(this CanvasGroup g, float end, float d) => Float(g, d, () => g.alpha, a => g.alpha = a, end);
        public static Tweener DOFade(this SpriteRenderer r, float end, float d) => Float(r, d, () => r.color.a, a => r.color = A(r.color, a), end);
        public static Tweener DOFade(this Material m, float end, float d) => Float(m, d, () => m.color.a, a => m.color = A(m.color, a), end);

        public static Tweener DOColor(this Graphic g, Color end, float d) =>
            To(g, d, tw => { var s = g.color; var e = tw.relative ? s + end : end; return p => g.color = s + (e - s) * p; });

        /// <summary>
        /// No snapping parameter here or on the move shortcuts below; DOTween's DOAnchorPos, DOMove
        /// and DOLocalMove methods take an optional one that rounds values to integers.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform r, Vector2 end, float d) =>
            To(r, d, tw => { var s = r.anchoredPosition; var e = tw.relative ? s + end : end; return p => r.anchoredPosition = s + (e - s) * p; });

        public static Tweener DOMoveX(this Transform t, float end, float d) => Move(t, 0, end, d);
        public static Tweener DOMoveY(this Transform t, float end, float d) => Move(t, 1, end, d);
        public static Tweener DOMoveZ(this Transform t, float end, float d) => Move(t, 2, end, d);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d) => LocalMove(t, 0, end, d);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d) => LocalMove(t, 1, end, d);
        public static Tweener DOLocalMoveZ(this Transform t, float end, float d) => LocalMove(t, 2, end, d);
        static Tweener Move(Transform t, int axis, float end, float d) =>
            Float(t, d, () => t.position[axis], x => t.position = At(t.position, axis, x), end);
        static Tweener LocalMove(Transform t, int axis, float end, float d) =>
            Float(t, d, () => t.localPosition[axis], x => t.localPosition = At(t.localPosition, axis, x), end);

        // Blendable: each update adds the change of by * progress since the last update, so tweens on one
        // transform add up, and a curve going back to 0 returns the value to where it was.
        static Tweener By(Transform t, Vector3 by, float d, Action<Vector3> add) =>
            To(t, d, _ => { float last = 0; return p => { add(by * (p - last)); last = p; }; });

        public static Tweener DOBlendableScaleBy(this Transform t, Vector3 by, float d) => By(t, by, d, v => t.localScale += v);
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 by, float d) => By(t, by, d, v => t.localPosition += v);
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 by, float d) => By(t, by, d, v => t.position += v);
        public static Tweener DOBlendableLocalRotateBy(this Transform t, Vector3 by, float d) =>
            By(t, by, d, v => t.localRotation = t.localRotation * Quaternion.Euler(v));

        /// <summary>
        /// DOTween's DOShakePosition also takes snapping and fadeOut; here there are neither, and
        /// the shake always fades out, as DOTween's default does.
        /// </summary>
        public static Tweener DOShakePosition(this Camera c, float duration, float strength = 3, int vibrato = 10, float randomness = 90) =>
            Shake(c, c.transform, duration, strength, vibrato, randomness);
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90) =>
            Shake(t, t, duration, strength, vibrato, randomness);

        // Goes through vibrato*duration random offsets in the XY plane, each roughly opposite the previous one
        // (randomness: degrees of deviation) and shrinking to nothing, then ends exactly at the start position.
        static Tweener Shake(object target, Transform tr, float d, float strength, int vibrato, float randomness)
        {
            var tw = To(target, d, _ =>
            {
                var start = tr.localPosition;
                int n = Math.Max(2, (int)(vibrato * d));
                var pts = new Vector3[n + 1];
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 1; i < n; i++, angle += 180 + UnityEngine.Random.Range(-randomness, randomness))
                    pts[i] = Quaternion.Euler(0, 0, angle) * Vector3.right * (strength * (n - i) / n);
                return p =>
                {
                    float x = Mathf.Clamp01(p) * n;
                    int i = Math.Min((int)x, n - 1);
                    tr.localPosition = start + Vector3.LerpUnclamped(pts[i], pts[i + 1], x - i);
                };
            });
            tw.ease = p => p;
            return tw;
        }
    }
}
