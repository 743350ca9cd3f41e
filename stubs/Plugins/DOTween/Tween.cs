// Stand-in for DOTween (DG.Tweening): tweens and sequences that the frame loop advances, then OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>
    /// Only two of DOTween's many ease types exist here, and Goto applies OutQuad for every value
    /// other than Linear.
    /// </summary>
    public enum Ease { OutQuad, Linear }
    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween's other rotate modes (FastBeyond360, WorldAxisAdd, LocalAxisAdd) are absent here.
    /// </summary>
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float mDelay, mDuration, mElapsed;
        /// <summary>Times it plays; -1 is for ever.</summary>
        internal int mLoops = 1;
        internal LoopType mLoopType;
        internal Ease mEase = Ease.OutQuad;
        internal TweenCallback mOnComplete;
        internal bool mStarted, mComplete, mKilled;
        /// <summary>The sequence that plays it, if any: then the sequence drives it.</summary>
        internal Sequence mSequence;
        /// <summary>The object it moves: when that is destroyed the tween dies with it.</summary>
        internal UnityEngine.Object mTarget;

        public bool IsComplete() { return mComplete; }
        public bool IsPlaying() { return !mKilled && !mComplete; }

        /// <summary>Stops the tween; with complete, jumps it to its end first (OnComplete runs).</summary>
        public void Kill(bool complete = false)
        {
            if (mKilled) return;
            if (complete && mLoops >= 0) Goto(FullDuration);
            mKilled = true;
        }

        /// <summary>Delay and every loop.</summary>
        internal float FullDuration { get { return mLoops < 0 ? float.PositiveInfinity : mDelay + mDuration * mLoops; } }

        /// <summary>Moves the tween to a time since its start, delay included; at the end it completes.</summary>
        internal virtual void Goto(float time)
        {
            if (mKilled || mComplete) return;
            float t = time - mDelay;
            if (t < 0) return;
            if (!mStarted) { mStarted = true; Startup(); }
            bool done = mLoops >= 0 && t >= mDuration * mLoops;
            int loop;
            float pos;
            if (done) { loop = mLoops - 1; pos = 1f; }
            else if (mDuration <= 0) { loop = 0; pos = 1f; }
            else { loop = (int)(t / mDuration); pos = (t - loop * mDuration) / mDuration; }
            if (mLoopType == LoopType.Yoyo && loop % 2 == 1) pos = 1f - pos;
            Apply(mEase == Ease.Linear ? pos : -pos * (pos - 2f));
            if (!done) return;
            mComplete = true;
            if (mOnComplete != null) mOnComplete();
        }

        internal abstract void Startup();
        internal abstract void Apply(float position);
    }

    /// <summary>A tween of one value from where it is when it starts (after its delay) to an end value.</summary>
    public sealed class Tweener : Tween
    {
        internal Action mCapture;
        internal Action<float> mSet;
        internal Action mFrom;

        internal override void Startup() { mCapture(); }
        internal override void Apply(float position) { mSet(position); }

        /// <summary>Jumps the target to the end value now, and tweens back to where it was.</summary>
        public Tweener From()
        {
            mFrom();
            return this;
        }

        internal static Tweener Make<T>(UnityEngine.Object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T), to = end;
            bool fixedStart = false;
            Tweener tw = new Tweener { mTarget = target, mDuration = duration };
            tw.mCapture = () => { if (!fixedStart) start = get(); };
            tw.mSet = f => set(lerp(start, to, f));
            tw.mFrom = () =>
            {
                to = get();
                start = end;
                fixedStart = true;
                set(end);
            };
            DOTween.Add(tw);
            return tw;
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> mTweens = new List<KeyValuePair<float, Tween>>();
        readonly List<KeyValuePair<float, TweenCallback>> mCallbacks = new List<KeyValuePair<float, TweenCallback>>();
        int mCallbacksFired;
        float mEnd;

        /// <summary>Plays the tween after everything appended so far.</summary>
        public Sequence Append(Tween t)
        {
            t.mSequence = this;
            mTweens.Add(new KeyValuePair<float, Tween>(mEnd, t));
            mEnd += t.FullDuration;
            mDuration = Math.Max(mDuration, mEnd);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(mEnd, callback); }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            mCallbacks.Add(new KeyValuePair<float, TweenCallback>(atPosition, callback));
            mCallbacks.Sort((a, b) => a.Key.CompareTo(b.Key));
            mDuration = Math.Max(mDuration, atPosition);
            return this;
        }

        internal override void Startup() { }
        internal override void Apply(float position) { }

        /// <summary>
        /// Unlike in DOTween, a sequence here ignores SetLoops and SetEase: it plays its timeline
        /// once, unmapped, and completes as soon as the time after its delay reaches mDuration.
        /// </summary>
        internal override void Goto(float time)
        {
            if (mKilled || mComplete) return;
            float t = time - mDelay;
            if (t < 0) return;
            mStarted = true;
            foreach (KeyValuePair<float, Tween> kv in mTweens.ToArray())
                if (t >= kv.Key) kv.Value.Goto(t - kv.Key);
            while (mCallbacksFired < mCallbacks.Count && t >= mCallbacks[mCallbacksFired].Key)
                mCallbacks[mCallbacksFired++].Value();
            if (t < mDuration) return;
            mComplete = true;
            if (mOnComplete != null) mOnComplete();
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> mTweens = new List<Tween>();
        static bool mHooked;

        internal static void Add(Tween t)
        {
            if (!mHooked)
            {
                Engine.PluginUpdate += Update;
                mHooked = true;
            }
            mTweens.Add(t);
        }

        /// <summary>One frame: every tween that plays on its own moves on by the frame's time.</summary>
        static void Update()
        {
            foreach (Tween t in mTweens.ToArray())
            {
                if (t.mSequence != null || t.mKilled || t.mComplete) continue;
                if (!ReferenceEquals(t.mTarget, null) && t.mTarget == null) { t.mKilled = true; continue; }
                t.mElapsed += Time.deltaTime;
                try
                {
                    t.Goto(t.mElapsed);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.mKilled = true;
                }
            }
            mTweens.RemoveAll(t => t.mSequence != null || t.mKilled || t.mComplete);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Tweener.Make<float>(null, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, (a, b, f) => a + (b - a) * f);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.mOnComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.mDelay = delay; return t; }
        /// <summary>-1 loops for ever (it never completes).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.mLoops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            t.mLoopType = loopType;
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.mEase = ease; return t; }
    }
}
