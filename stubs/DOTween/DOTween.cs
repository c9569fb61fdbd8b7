// Stand-in for DOTween (DG.Tweening): the manager that steps every live tween once a frame from the
// engine stand-in's FrameTick, DOTween.To/Sequence, DOVirtual, and the shortcut extensions.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.FrameTick += Update;
            Engine.Resetting += () => KillAll();
        }

        internal static void Add(Tween t) => tweens.Add(t);

        // A tween made during a frame starts counting time at the next frame; so does one made by a callback.
        static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.inSequence || !t.active) { tweens.Remove(t); continue; }
                if (t.bornFrame == Time.frameCount) continue;
                if (t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime)) tweens.Remove(t);
            }
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Core<float>(null, getter, setter, endValue, duration, Lerp.F);
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            new Core<Vector2>(null, getter, setter, endValue, duration, Lerp.V2);
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            new Core<Color>(null, getter, setter, endValue, duration, Lerp.C);

        public static Sequence Sequence() => new Sequence();

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            tweens.Clear();
            int n = 0;
            foreach (var t in all) if (t.active && !t.inSequence) { t.Kill(complete); n++; }
            return n;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds (unscaled time unless ignoreTimeScale is false).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new Interval { delay = delay, onComplete = callback, unscaled = ignoreTimeScale };
    }

    static class Lerp
    {
        internal static float F(float a, float b, float t) => a + (b - a) * t;
        internal static Vector2 V2(Vector2 a, Vector2 b, float t) => a + (b - a) * t;
        internal static Vector3 V3(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        internal static Color C(Color a, Color b, float t) =>
            new Color(F(a.r, b.r, t), F(a.g, b.g, t), F(a.b, b.b, t), F(a.a, b.a, t));
        internal static float DeltaAngle(float from, float to) { float d = (to - from) % 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }
    }

    /// <summary>The DO... shortcuts on engine objects; each tween is killed if its target is destroyed.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            new Core<Vector3>(t, () => t.position, v => t.position = v, endValue, duration, Lerp.V3);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            new Core<float>(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration, Lerp.F);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            new Core<float>(t, () => t.localPosition.y, y => t.localPosition.y = y, endValue, duration, Lerp.F);

        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration) =>
            new Core<float>(t, () => t.localPosition.z, z => t.localPosition.z = z, endValue, duration, Lerp.F);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            new Core<Vector3>(t, () => t.localScale, v => t.localScale = v, endValue, duration, Lerp.V3);

        /// <summary>Tweens the world Euler angles: Fast takes the short way round on each axis,
        /// FastBeyond360 goes to the given angles as written.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new Core<Vector3>(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration, Lerp.V3)
            {
                fixEnd = (s, e) => mode == RotateMode.FastBeyond360 ? e
                    : new Vector3(s.x + Lerp.DeltaAngle(s.x, e.x), s.y + Lerp.DeltaAngle(s.y, e.y), s.z + Lerp.DeltaAngle(s.z, e.z))
            };
    }
}
