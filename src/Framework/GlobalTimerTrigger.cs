/*
 * Runs delayed and repeating callbacks from one frame loop. The first AddTimerEvent creates a
 * GlobalTimerRunner on an object kept across level loads, and its Update feeds frame time into
 * OnUpdate. Each timer adds up its own elapsed time and fires once that reaches its interval. IDs
 * count up from 1, so 0 is never returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAMETimer
{
    /// <summary>
    /// 时间单位
    /// </summary>
    public enum TimeUnit
    {
        Second = 1,
    }

    /// <summary>
    /// 全局定时器：AddTimerEvent 返回 ID（从 1 起），RemoveTimerEvent 按 ID 删除。
    /// 由一个不随换关卡销毁的物体在每帧 Update 里推进。
    /// </summary>
    public static class GlobalTimerTrigger
    {
        private class TimerEvent
        {
            public int mID;
            public Action mCallback;
            public float mInterval;
            public float mElapsed;
            public bool mRepeat;
        }

        private static List<TimerEvent> mEvents = new List<TimerEvent>();
        private static int mLastID = 0;
        private static GlobalTimerRunner mRunner;

        public static int AddTimerEvent(Action callback, TimeUnit unit, bool repeat = false)
        {
            return AddTimerEvent(callback, (int)unit, repeat);
        }

        /// <summary>
        /// seconds 秒后回调；repeat 为 true 时每隔 seconds 秒回调一次，直到删除
        /// </summary>
        public static int AddTimerEvent(Action callback, int seconds, bool repeat = false)
        {
            // Unity's null test is also true for a destroyed runner, so a new runner is made in
            // that case too.
            if (mRunner == null)
            {
                GameObject go = new GameObject("GlobalTimerTrigger");
                UnityEngine.Object.DontDestroyOnLoad(go);
                mRunner = go.AddComponent<GlobalTimerRunner>();
            }
            TimerEvent e = new TimerEvent();
            e.mID = ++mLastID;
            e.mCallback = callback;
            e.mInterval = seconds;
            e.mRepeat = repeat;
            mEvents.Add(e);
            return e.mID;
        }

        public static void RemoveTimerEvent(int id)
        {
            mEvents.RemoveAll(e => e.mID == id);
        }

        internal static void OnUpdate(float deltaTime)
        {
            // 回调里可能增删定时器，先复制一份
            foreach (TimerEvent e in mEvents.ToArray())
            {
                // Skips timers that an earlier callback in this same pass has removed.
                if (!mEvents.Contains(e))
                {
                    continue;
                }
                e.mElapsed += deltaTime;
                if (e.mElapsed < e.mInterval)
                {
                    continue;
                }
                if (e.mRepeat)
                {
                    // A repeating timer keeps the remainder: interval 2 with 2.5 elapsed leaves
                    // 0.5. After a 5-second frame it fires now with 3 left, and fires again on the
                    // next frame.
                    e.mElapsed -= e.mInterval;
                }
                else
                {
                    // A one-shot timer is removed before its callback runs, so the callback can
                    // add timers or remove others without affecting it.
                    mEvents.Remove(e);
                }
                e.mCallback();
            }
        }
    }

    /// <summary>
    /// 每帧推进 GlobalTimerTrigger
    /// </summary>
    internal class GlobalTimerRunner : MonoBehaviour
    {
        void Update()
        {
            GlobalTimerTrigger.OnUpdate(Time.deltaTime);
        }
    }
}
