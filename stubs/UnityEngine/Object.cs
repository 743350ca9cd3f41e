// Stand-in for the Unity engine (UnityEngine): objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool mDestroyed;

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && IsNull(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
        /// <summary>
        /// Only the name is returned; Unity's ToString also appends the type in parentheses, such
        /// as "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj) { Engine.KeepOnLoad(obj); }
        public static Object Instantiate(Object original) { return Prefabs.Instantiate(original); }
        /// <summary>
        /// The rotation argument is ignored and only the position is set, whereas Unity sets both
        /// on the new object.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Prefabs.Instantiate(original);
            GameObject go = o as GameObject;
            if (go != null) go.transform.position = position;
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Prefabs.Instantiate(original); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        /// <summary>A prefab asset from Resources.Load: not in the scene, no lifecycle.</summary>
        internal PrefabSpec mPrefab;
        internal bool mKeep;
        /// <summary>
        /// Any string can be assigned here; Unity throws when a tag that is not defined in the
        /// project's tag list is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponentInternal(typeof(Transform), false);
            if (inScene) Engine.Roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)mComponents[0]; } }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (mPrefab != null || mDestroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.mActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return AddComponentInternal(type, true); }

        internal Component AddComponentInternal(Type type, bool awake)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.mGameObject = this;
            c.name = name;
            mComponents.Add(c);
            if (awake && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.mComponents)
                if (!c.mDestroyed && c is T) list.Add((T)(object)c);
            foreach (Transform child in go.transform.mChildren.ToArray())
                Collect(child.gameObject, list, includeInactive);
        }

        /// <summary>Calls the method on every component of this object that has it.</summary>
        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        /// <summary>
        /// A method name that no component has is skipped silently; Unity's SendMessage, whose
        /// default option requires a receiver, logs an error in that case.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in mComponents.ToArray())
            {
                if (c.mDestroyed) continue;
                Behaviour b = c as Behaviour;
                System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
                object r = m.Invoke(c, args);
                MonoBehaviour mb = c as MonoBehaviour;
                if (r is IEnumerator && mb != null) mb.StartCoroutine((IEnumerator)r);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (mGameObject != null && mGameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;
        internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            System.Reflection.MethodInfo m = Engine.FindMethod(GetType(), methodName);
            // When no method has that name, FindMethod gives null and this line throws a
            // NullReferenceException; Unity logs that the coroutine couldn't be started instead.
            Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, null));
            c.mMethodName = methodName;
            return c;
        }
        /// <summary>Stops the coroutines started by name with StartCoroutine(methodName).</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in mCoroutines) if (c.mMethodName == methodName) c.mDone = true;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in mCoroutines) if (c.mRoutines.Count > 0 && c.mRoutines[0] == routine) c.mDone = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in mCoroutines) c.mDone = true; }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == mParent) return;
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (mParent != null) mParent.mChildren.Remove(this);
            else Engine.Roots.Remove(gameObject);
            mParent = p;
            if (p != null) p.mChildren.Add(this);
            else if (gameObject.mPrefab == null) Engine.Roots.Add(gameObject);
            // Only the world position is kept: the local Euler angles and scale stay as they were,
            // so world rotation and scale change with the new parent, whereas Unity keeps all
            // three.
            if (worldPositionStays) position = world;
            bool now = gameObject.activeInHierarchy;
            if (was != now) Engine.ActiveChanged(gameObject, now);
        }

        public Vector3 lossyScale
        {
            get { Vector3 s = mParent != null ? mParent.lossyScale : Vector3.one; return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z); }
        }
        /// <summary>World position; rotation is not taken into account.</summary>
        public Vector3 position
        {
            get
            {
                if (mParent == null) return localPosition;
                Vector3 s = mParent.lossyScale;
                return mParent.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
            }
            set
            {
                if (mParent == null) { localPosition = value; return; }
                Vector3 s = mParent.lossyScale, d = value - mParent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        /// <summary>A world point in this transform's local space; rotation is not taken into account.</summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale, d = point - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
        public Vector3 eulerAngles
        {
            get { return mParent == null ? localEulerAngles : mParent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = mParent == null ? value : value - mParent.eulerAngles; }
        }
        public Quaternion localRotation { get { return Quaternion.Euler(localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }

        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public void DetachChildren() { foreach (Transform c in mChildren.ToArray()) c.SetParent(null); }
        /// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.mChildren) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
    }
}
