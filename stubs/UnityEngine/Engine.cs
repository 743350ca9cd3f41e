// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, destruction and levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Plugins")]

namespace UnityEngine
{
    /// <summary>The frame loop that the player stand-in and the tests drive: Step() runs one frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> mBehaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> mCoroutines = new List<Coroutine>();
        static readonly List<Object> mPendingDestroy = new List<Object>();
        static readonly Dictionary<Object, float> mTimedDestroy = new Dictionary<Object, float>();
        static readonly Dictionary<string, MethodInfo> mMethods = new Dictionary<string, MethodInfo>();
        static string mPendingLevel;

        /// <summary>Runs with its name when a level has loaded: scenes are not written, so the player makes what the level holds.</summary>
        public static event Action<string> LevelLoaded;

        /// <summary>Runs once a frame after the behaviours' Update: the plug-ins' own loops (DOTween).</summary>
        internal static event Action PluginUpdate;

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, then the destroys and level load of the frame.</summary>
        public static void Step()
        {
            // 两帧之间（玩家和测试的点击）要求的销毁和换关卡属于上一帧：先做掉，协程下一帧才看到新关卡
            EndOfFrame();
            Time.Advance();
            foreach (MonoBehaviour b in mBehaviours.ToArray())
            {
                if (b.mStarted || !b.isActiveAndEnabled) continue;
                b.mStarted = true;
                Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in mBehaviours.ToArray())
                if (b.mStarted && b.isActiveAndEnabled) Call(b, "Update", null);
            if (PluginUpdate != null) PluginUpdate();
            foreach (Coroutine c in mCoroutines.ToArray())
                if (!c.mDone && c.Ready()) c.MoveNext();
            mCoroutines.RemoveAll(c => c.mDone);
            foreach (MonoBehaviour b in mBehaviours.ToArray())
                if (b.mStarted && b.isActiveAndEnabled) Call(b, "LateUpdate", null);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> kv in new List<KeyValuePair<Object, float>>(mTimedDestroy))
                if (Time.time >= kv.Value) { mTimedDestroy.Remove(kv.Key); Destroy(kv.Key); }
            while (mPendingDestroy.Count > 0)
            {
                Object[] list = mPendingDestroy.ToArray();
                mPendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (mPendingLevel != null)
            {
                string level = mPendingLevel;
                mPendingLevel = null;
                foreach (GameObject go in Roots.ToArray())
                    if (!go.mKeep) DestroyNow(go);
                if (LevelLoaded != null) LevelLoaded(level);
            }
        }

        /// <summary>Sends a message such as OnApplicationFocus or OnApplicationQuit to every live behaviour.</summary>
        public static void Broadcast(string methodName, params object[] args)
        {
            foreach (MonoBehaviour b in mBehaviours.ToArray())
                if (!b.mDestroyed) Call(b, methodName, args);
        }

        /// <summary>Destroys every object; for a fresh start in tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots.ToArray()) DestroyNow(go);
            mCoroutines.Clear();
            mPendingDestroy.Clear();
            mTimedDestroy.Clear();
            mPendingLevel = null;
        }

        /// <summary>The root objects of the scene, for the player's 'show'.</summary>
        public static IList<GameObject> RootObjects { get { return Roots.AsReadOnly(); } }

        internal static void LoadLevel(string name) { mPendingLevel = name; }

        /// <summary>
        /// Unlike Unity, which keeps an object through a level load only when it is a root object
        /// and otherwise warns, this stub walks up from a child to its root and keeps that whole
        /// hierarchy.
        /// </summary>
        internal static void KeepOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.mKeep = true;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (mMethods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            }
            mMethods[key] = m;
            return m;
        }

        static void Call(MonoBehaviour b, string name, object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.mAwoken) return;
            b.mAwoken = true;
            mBehaviours.Add(b);
            Call(b, "Awake", null);
            if (b.mEnabled && !b.mDestroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
        }

        /// <summary>Awakes every component of a new hierarchy, parents first.</summary>
        internal static void AwakenTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.mComponents.ToArray()) Awaken(c);
            foreach (Transform t in go.transform.mChildren.ToArray()) AwakenTree(t.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.mDestroyed) continue;
                if (active)
                {
                    if (!b.mAwoken) Awaken(b);
                    else if (b.mEnabled) Call(b, "OnEnable", null);
                }
                else if (b.mAwoken)
                {
                    if (b.mEnabled) Call(b, "OnDisable", null);
                    foreach (Coroutine co in b.mCoroutines) co.mDone = true;
                }
            }
            foreach (Transform t in go.transform.mChildren.ToArray())
                if (t.gameObject.mActiveSelf) ActiveChanged(t.gameObject, active);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.mAwoken) return;
            Call(mb, enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !mPendingDestroy.Contains(obj)) mPendingDestroy.Add(obj);
        }

        /// <summary>Destroys the object at the end of the first frame that ends t seconds from now.</summary>
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            if (t <= 0) Destroy(obj);
            else mTimedDestroy[obj] = Time.time + t;
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.mDestroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform t in go.transform.mChildren.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in go.mComponents.ToArray()) DestroyComponent(c);
                if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
                Roots.Remove(go);
                go.mDestroyed = true;
                return;
            }
            Component comp = obj as Component;
            // Destroying a Transform destroys its whole GameObject in this stub, whereas Unity
            // refuses to destroy a Transform component and logs an error instead.
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp != null) { DestroyComponent(comp); comp.gameObject.mComponents.Remove(comp); }
            else obj.mDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.mAwoken && !b.mDestroyed)
            {
                if (b.mEnabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
                Call(b, "OnDestroy", null);
                foreach (Coroutine co in b.mCoroutines) co.mDone = true;
                mBehaviours.Remove(b);
            }
            c.mDestroyed = true;
        }

        /// <summary>
        /// The owner is not checked for being active: Unity will not start a coroutine on an
        /// inactive GameObject and logs an error, while this stub starts it, runs it to its first
        /// yield and keeps stepping it in later frames.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            owner.mCoroutines.RemoveAll(x => x.mDone);
            owner.mCoroutines.Add(c);
            mCoroutines.Add(c);
            c.MoveNext();
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    /// <summary>
    /// Nothing treats this yield specially, so a coroutine waiting on it resumes in the next
    /// frame's coroutine pass, like after a null yield; in Unity it resumes at the end of the same
    /// frame, after rendering.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly List<IEnumerator> mRoutines = new List<IEnumerator>();
        internal readonly MonoBehaviour mOwner;
        internal bool mDone;
        /// <summary>Set when it was started by name.</summary>
        internal string mMethodName;
        object mWait;
        float mResumeTime;
        int mYieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mRoutines.Add(routine);
        }

        internal bool Ready()
        {
            // 和 Unity 一样，yield 之后最早下一帧才继续
            if (Time.frameCount == mYieldFrame) return false;
            if (mWait is WaitForSeconds) return Time.time >= mResumeTime;
            if (mWait is WWW) return ((WWW)mWait).isDone;
            if (mWait is Coroutine) return ((Coroutine)mWait).mDone;
            return true;
        }

        internal void MoveNext()
        {
            while (!mDone)
            {
                IEnumerator top = mRoutines[mRoutines.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    mDone = true;
                    return;
                }
                if (!more)
                {
                    mRoutines.RemoveAt(mRoutines.Count - 1);
                    if (mRoutines.Count == 0) { mDone = true; return; }
                    continue;
                }
                mWait = top.Current;
                mYieldFrame = Time.frameCount;
                if (mWait is IEnumerator) { mRoutines.Add((IEnumerator)mWait); mWait = null; continue; }
                WaitForSeconds w = mWait as WaitForSeconds;
                if (w != null) mResumeTime = Time.time + w.mSeconds;
                return;
            }
        }
    }
}
