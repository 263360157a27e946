// Stand-in for DOTween (DG.Tweening): tweens, sequences and their settings, run by the host's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only four eases, while DOTween's Ease has many more, such as InQuad or
    /// OutBounce.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBack, InOutBack }

    /// <summary>A tween or sequence. Time runs on the frame after it is made: its delay, then its loops.</summary>
    public abstract class Tween
    {
        internal const float Eps = 1e-4f; // frame times add up with rounding errors
        internal object target, id;
        internal float delay, duration, elapsed;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onStepComplete, onComplete;
        internal bool alive = true, playing = true, started, done;
        internal Sequence owner;

        protected Tween() { DOTween.Add(this); }

        internal abstract void Startup();               // takes the start values
        internal abstract void Goto(float t); // sets the values at t seconds into one loop
        internal abstract void ToStart();               // back to the start values (nested ones last to first)
        internal abstract bool Dead();                  // a target object was destroyed

        /// <summary>Moves to p seconds after the delay; true when it has completed.</summary>
        internal bool Advance(float p)
        {
            if (!started) { started = true; Startup(); onStart?.Invoke(); if (!alive) return true; }
            int n = loops < 0 ? int.MaxValue : Math.Max(loops, 1);
            while (duration <= 0 || p + Eps >= (loopsDone + 1) * duration)
            {
                Goto(duration);
                loopsDone++;
                onStepComplete?.Invoke();
                if (!alive) return true;
                if (loopsDone >= n || duration <= 0) { onComplete?.Invoke(); return true; }
                ToStart();
            }
            Goto(p - loopsDone * duration);
            return false;
        }

        internal void Update(float dt)
        {
            if (Dead()) { alive = false; return; }
            elapsed += dt;
            if (elapsed + Eps >= delay && Advance(elapsed - delay)) alive = false;
        }

        internal void Rewind()
        {
            if (started) ToStart();
            loopsDone = 0;
            done = false;
        }

        internal void Complete()
        {
            if (!started) { started = true; Startup(); onStart?.Invoke(); }
            Goto(duration);
            alive = false;
            onComplete?.Invoke();
        }
    }

    /// <summary>A tween of one value from its start (taken when it starts) to an end value.</summary>
    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> set;

        internal Tweener(object target, float duration, Action startup, Action<float> set)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.set = set;
        }

        internal override void Startup() { startup(); }

        internal override void Goto(float t)
        {
            set(Eval(ease, duration > 0 ? Mathf.Clamp01(t / duration) : 1f));
        }

        internal override void ToStart() { Goto(0); }

        internal override bool Dead() { return target is UnityEngine.Object o && o == null; }

        static float Eval(Ease e, float x)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (e)
            {
                case Ease.Linear: return x;
                case Ease.OutBack: x -= 1; return x * x * ((s + 1) * x + s) + 1;
                case Ease.InOutBack:
                    x *= 2;
                    if (x < 1) return 0.5f * (x * x * ((s2 + 1) * x - s2));
                    x -= 2;
                    return 0.5f * (x * x * ((s2 + 1) * x + s2) + 2);
                default: return -x * (x - 2);
            }
        }
    }

    /// <summary>Tweens laid out on one time line: Append after all before it, Join beside the last one added.</summary>
    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<float> at = new List<float>();
        float lastAt;

        internal Sequence() { }

        /// <summary>
        /// Only Append and Join are offered here. DOTween's Sequence also has Insert, Prepend,
        /// AppendInterval, AppendCallback and more.
        /// </summary>
        public Sequence Append(Tween t) { return Insert(duration, t); }

        public Sequence Join(Tween t) { return Insert(lastAt, t); }

        Sequence Insert(float time, Tween t)
        {
            if (started) { Debug.LogError("A sequence that has started takes no more tweens"); return this; }
            DOTween.Remove(t);
            t.owner = this;
            if (t.loops < 0) t.loops = 1;
            items.Add(t);
            at.Add(time);
            lastAt = time;
            duration = Math.Max(duration, time + t.delay + t.duration * Math.Max(t.loops, 1));
            return this;
        }

        internal override void Startup() { }

        internal override void Goto(float t)
        {
            for (int i = 0; i < items.Count && alive; i++)
            {
                Tween c = items[i];
                float p = t - at[i] - c.delay;
                if (c.done || p < -Eps) continue;
                if (c.Advance(p)) c.done = true;
            }
        }

        internal override void ToStart()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].Rewind();
        }

        internal override bool Dead()
        {
            foreach (Tween c in items) if (c.Dead()) return true;
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Host.OnTweenUpdate += Update;
                Host.OnReset += Clear;
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.alive || !t.playing || t.owner != null) continue;
                t.Update(Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.alive);
        }

        static bool Match(Tween t, object targetOrId)
        {
            return t.alive && targetOrId != null && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId));
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(null, duration, () => from = getter(), f => setter(from + (endValue - from) * f));
        }

        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(null, duration, () => from = getter(), f =>
            {
                Color c = getter();
                c.a = from.a + (endValue - from.a) * f;
                setter(c);
            });
        }

        /// <summary>Kills the tweens with that target or id; complete jumps them to their end and fires OnComplete.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!Match(t, targetOrId)) continue;
                n++;
                if (complete) t.Complete(); else t.alive = false;
            }
            tweens.RemoveAll(t => !t.alive);
            return n;
        }

        /// <summary>Forgets every tween without callbacks.</summary>
        public static void Clear()
        {
            foreach (Tween t in tweens) t.alive = false;
            tweens.Clear();
        }

        public static bool IsTweening(object targetOrId)
        {
            return tweens.Exists(t => Match(t, targetOrId));
        }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in tweens) if (Match(t, targetOrId)) { t.playing = false; n++; }
            return n;
        }
    }
}
