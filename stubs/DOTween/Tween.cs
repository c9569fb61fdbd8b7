// Stand-in for DOTween (DG.Tweening): tweens, tweeners, sequences, eases and the fluent settings,
// advanced by the engine stand-in's frame loop through the manager in DOTween.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360 }
    // Unset and Linear, then In/Out/InOut of each family from Sine on, keeping DOTween's values (the
    // order Easing relies on); only the eases the game names, and the default, are here.
    public enum Ease { Unset, Linear, OutQuad = 6, InOutQuint = 16 }

    public abstract class Tween
    {
        internal UnityEngine.Object target;   // null: no target to watch
        internal float delay, duration;
        internal int loops = 1;               // -1: forever
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool unscaled, started, active = true, inSequence;
        internal readonly int bornFrame = Time.frameCount;
        internal double waited, elapsed;
        internal TweenCallback onComplete;
        int lastLoop;

        protected Tween() { DOTween.Add(this); }

        protected virtual void Startup() { }
        /// <summary>Shows the tween at fraction t (0..1, before easing) of loop number loop.</summary>
        protected abstract void Apply(int loop, float t);

        /// <summary>Stops the tween; with complete, it first jumps to the end and runs OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete)
            {
                if (!started && !Start()) return;
                Render(loops < 0 ? lastLoop : loops - 1, 1);
                if (!active) return;
                active = false;
                Callback(onComplete);
            }
            active = false;
        }

        /// <summary>Moves the tween on by dt seconds; true once it is finished or killed.</summary>
        internal bool Advance(double dt)
        {
            if (!active) return true;
            if (!ReferenceEquals(target, null) && !target) { active = false; return true; }
            if (waited < delay) { waited += dt; if (waited < delay) return false; dt = waited - delay; waited = delay; }
            if (!started && !Start()) return true;
            elapsed += dt;
            bool done = loops >= 0 && elapsed >= duration * (double)loops - 1e-6;
            int loop = done ? loops - 1 : duration <= 0 ? 0 : (int)(elapsed / duration);
            float t = done || duration <= 0 ? 1 : (float)((elapsed - loop * (double)duration) / duration);
            Render(loop, t);
            if (!active) return true;
            if (done) { active = false; Callback(onComplete); }
            return done;
        }

        /// <summary>Back to the start of the first loop, keeping the start values (a looping sequence).</summary>
        internal void Rewind() { waited = elapsed = 0; active = true; }

        bool Start()
        {
            started = true;
            try { Startup(); return true; }
            catch (Exception ex) { Drop(ex); return false; }
        }

        void Render(int loop, float t)
        {
            lastLoop = loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            try { Apply(loop, t); }
            catch (Exception ex) { Drop(ex); }
        }

        // DOTween's safe mode: a target that breaks kills its tween with a warning.
        void Drop(Exception ex) { active = false; Debug.LogWarning("DOTween: a tween was killed because its target threw " + ex.GetType().Name + ": " + ex.Message); }

        internal static void Callback(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception ex) { Engine.LogException(ex); }
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>A tween of one value read by a getter and written by a setter.</summary>
    sealed class Core<T> : Tweener
    {
        readonly DOGetter<T> get;
        readonly DOSetter<T> set;
        readonly Func<T, T, float, T> lerp;   // unclamped
        internal Func<T, T, T> fixEnd;        // adjusts the end once the start is known
        T start, end;

        internal Core(UnityEngine.Object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration; this.lerp = lerp;
        }

        protected override void Startup() { start = get(); if (fixEnd != null) end = fixEnd(start, end); }

        protected override void Apply(int loop, float t) =>
            set(lerp(start, end, (loopType == LoopType.Incremental ? loop : 0) + Easing.Eval(ease, curve, t)));
    }

    /// <summary>A tween that only waits and calls back (DOVirtual.DelayedCall).</summary>
    sealed class Interval : Tween
    {
        protected override void Apply(int loop, float t) { }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(double at, Tween tween)> items = new List<(double, Tween)>();
        double pos;
        int loop;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { Insert(duration, t); return this; }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.inSequence = true;
            items.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + t.delay + t.duration * Math.Max(t.loops, 1));
            return this;
        }

        protected override void Apply(int l, float t)
        {
            if (l != loop) { loop = l; pos = 0; foreach (var it in items) it.tween.Rewind(); }
            double now = t >= 1 ? duration + 1e-3 : t * (double)duration;
            if (now < pos) return;   // playing backwards (a Yoyo sequence) is not modelled
            foreach (var (at, tw) in items)
                if (tw.active && now >= at) tw.Advance(now - Math.Max(pos, at));
            pos = now;
        }
    }

    static class Easing
    {
        internal static float Eval(Ease e, AnimationCurve curve, float t)
        {
            if (curve != null) return curve.Evaluate(t);
            if (e == Ease.Unset) e = Ease.OutQuad;
            if (e == Ease.Linear) return t;
            int family = ((int)e - 2) / 3, mode = ((int)e - 2) % 3;
            if (mode == 0) return In(family, t);
            if (mode == 1) return 1 - In(family, 1 - t);
            return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }

        // Quad (family 1) to Quint (4): t to the power family + 1.
        static float In(int family, float t) => Mathf.Pow(t, family + 1);
    }

    /// <summary>The chained settings (SetEase, SetUpdate, SetLoops, OnComplete).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.curve = animCurve; return t; }
        /// <summary>true: runs on unscaled time, ignoring Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        { t.loops = loops < 0 ? -1 : Math.Max(loops, 1); t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
