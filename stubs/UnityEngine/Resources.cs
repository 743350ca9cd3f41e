// Stand-in for the Unity engine's assets: Resources.Load from src/Resources, prefab files and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub's TextAsset.bytes does not return the raw bytes of the file; it
    /// re-encodes the text as UTF-8, so a file in another encoding or with a byte-order mark gives
    /// different bytes than it would in Unity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> mCache = new Dictionary<string, Object>();

        /// <summary>The folder that stands for Assets/Resources: UNITY_RESOURCES_PATH, or Resources beside the program.</summary>
        public static string RootPath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>A TextAsset from .xml/.txt/.json, a prefab from .prefab, else a blank placeholder.</summary>
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type;
            Object o;
            if (mCache.TryGetValue(key, out o)) return o;
            string file = Path.Combine(RootPath, path);
            string name = Path.GetFileName(path);
            if (type == null || type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in new[] { ".xml", ".txt", ".json" })
                    if (File.Exists(file + ext)) o = new TextAsset { name = name, text = File.ReadAllText(file + ext) };
            }
            if (o == null && (type == null || type == typeof(GameObject) || type == typeof(Object)))
            {
                // Even when no .prefab file exists, a GameObject request still gets a built prefab
                // with an empty spec, whereas Unity's Resources.Load gives null for a path with no
                // asset.
                o = Prefabs.Build(name, File.Exists(file + ".prefab") ? PrefabSpec.Parse(File.ReadAllLines(file + ".prefab")) : new PrefabSpec());
            }
            // Unlike Unity, this stub creates a fresh placeholder instance for any other
            // non-component Object type, where Unity would return null when no asset exists. For a
            // component type, the stub gives null, whereas Unity returns that component from the
            // root of the prefab.
            if (o == null && type != typeof(TextAsset) && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
            {
                o = (Object)Activator.CreateInstance(type);
                o.name = name;
            }
            mCache[key] = o;
            return o;
        }

        /// <summary>
        /// Unlike Unity, this stub has an empty body that returns nothing; Unity's
        /// UnloadUnusedAssets frees unreferenced assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>
    /// A prefab file: one line per component type on the root, "field N" for a list or array field that needs
    /// N entries, "field Type ..." for the component types that the child made for that field carries
    /// ("inactive" among them makes that child start inactive, "member=value" sets that serialized field of its components), and "field = name ..." for a field that refers to
    /// the object(s) held by the fields of those names on its own object or the nearest one above it
    /// ("Type.field = name ..." for that field of that component type only; "Type.field Type ..." likewise).
    /// </summary>
    internal class PrefabSpec
    {
        internal readonly List<Type> Components = new List<Type>();
        internal readonly Dictionary<string, int> Counts = new Dictionary<string, int>();
        internal readonly Dictionary<string, List<Type>> FieldTypes = new Dictionary<string, List<Type>>();
        internal readonly HashSet<string> Inactive = new HashSet<string>();
        internal readonly Dictionary<string, List<string[]>> Values = new Dictionary<string, List<string[]>>();
        internal readonly Dictionary<string, string[]> Aliases = new Dictionary<string, string[]>();
        internal readonly Dictionary<string, Vector3> Positions = new Dictionary<string, Vector3>();

        /// <summary>The alias of a field, named "field" or "ComponentType.field".</summary>
        internal bool TryAlias(Component c, FieldInfo f, out string[] names)
        {
            return Aliases.TryGetValue(c.GetType().Name + "." + f.Name, out names) || Aliases.TryGetValue(f.Name, out names);
        }

        void Value(string field, string[] memberValue)
        {
            if (!Values.ContainsKey(field)) Values[field] = new List<string[]>();
            Values[field].Add(memberValue);
        }

        internal static PrefabSpec Parse(string[] lines)
        {
            PrefabSpec spec = new PrefabSpec();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // "..." 把带空格的名字当一个词（mPaoMaDengObj/"Scroll View"/Label）
                string[] parts = Regex.Matches(line, "(?:\"[^\"]*\"|\\S)+").Select(m => m.Value.Replace("\"", "")).ToArray();
                int n;
                if (parts.Length == 1) spec.Components.Add(Prefabs.FindType(parts[0]));
                else if (parts.Length == 2 && int.TryParse(parts[1], out n)) spec.Counts[parts[0]] = n;
                else if (parts[1] == "=") spec.Aliases[parts[0]] = parts.Skip(2).ToArray();
                else if (parts[1] == "@") spec.Positions[parts[0]] = new Vector3(float.Parse(parts[2]), float.Parse(parts[3]), 0);
                else
                {
                    List<Type> types = new List<Type>();
                    for (int i = 1; i < parts.Length; i++)
                        if (parts[i] == "inactive") spec.Inactive.Add(parts[0]);
                        else if (parts[i].Contains("=")) spec.Value(parts[0], parts[i].Split(new[] { '=' }, 2));
                        else types.Add(Prefabs.FindType(parts[i]));
                    List<Type> known;
                    if (spec.FieldTypes.TryGetValue(parts[0], out known)) known.AddRange(types);
                    else spec.FieldTypes[parts[0]] = types;
                }
            }
            return spec;
        }
    }

    internal static class Prefabs
    {
        static readonly Dictionary<string, Type> mTypes = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            Type t;
            if (mTypes.TryGetValue(name, out t)) return t;
            for (int pass = 0; pass < 2 && t == null; pass++)
            {
                // 第二遍先载入各程序集引用的程序集
                if (pass == 1)
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                        foreach (AssemblyName r in a.GetReferencedAssemblies())
                            try { Assembly.Load(r); } catch (Exception) { }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (Type x in SafeTypes(a))
                        if (t == null && (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x)) t = x;
            }
            if (t == null) throw new UnityException("prefab: no component type " + name);
            mTypes[name] = t;
            return t;
        }

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, x => x != null); }
        }

        internal static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (comp != null) go = comp.gameObject;
            // Unlike Unity, this stub returns the original object itself for anything that is
            // neither a GameObject nor a Component; Unity's Instantiate returns a separate clone
            // of any Object.
            if (go == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(go, null, map);
            copy.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
            Engine.AwakenTree(copy);
            // When the original object has several components of the same type, this stub returns
            // the first one on the copy. Unity instead returns the copy of the exact component
            // that was passed in.
            if (comp != null) return copy.GetComponent(comp.GetType());
            return copy;
        }

        /// <summary>The prefab asset: its components and wired children, outside the scene and never awake.</summary>
        internal static GameObject Build(string name, PrefabSpec spec)
        {
            GameObject go = new GameObject(name, false);
            go.mPrefab = spec;
            foreach (Type t in spec.Components) go.AddComponentInternal(t, false);
            Wire(go, spec, new List<Type>(spec.Components));
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    string[] names;
                    if (!f.IsPublic || !spec.TryAlias(c, f, out names)) continue;
                    Type ft = f.FieldType;
                    if (!ft.IsArray && !ft.IsGenericType) { f.SetValue(c, Lookup(c.gameObject, names[0], ft)); continue; }
                    Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                    IList list = ft.IsArray ? Array.CreateInstance(et, names.Length) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < names.Length; i++)
                        if (ft.IsArray) list[i] = Lookup(c.gameObject, names[i], et); else list.Add(Lookup(c.gameObject, names[i], et));
                    f.SetValue(c, list);
                }
            return go;
        }

        /// <summary>The object held by a field of that name on this object or the nearest one above it; "field/child/..." is a child under it.</summary>
        static object Lookup(GameObject go, string name, Type type)
        {
            int slash = name.IndexOf('/');
            if (slash > 0)
            {
                GameObject holder = Lookup(go, name.Substring(0, slash), typeof(GameObject)) as GameObject;
                Transform t = holder == null ? null : holder.transform.Find(name.Substring(slash + 1));
                if (t == null || type == typeof(Transform)) return t;
                return type == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(type);
            }
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.mComponents)
                {
                    FieldInfo f = c.GetType().GetField(name);
                    object v = f == null ? null : f.GetValue(c);
                    if (v is Component && type == typeof(GameObject)) return ((Component)v).gameObject;
                    if (v != null && type.IsInstanceOfType(v)) return v;
                    if (v is Component && typeof(Component).IsAssignableFrom(type) && ((Component)v).GetComponent(type) != null) return ((Component)v).GetComponent(type);
                }
            return null;
        }

        static bool Wireable(Type t)
        {
            return t == typeof(GameObject) || t == typeof(Transform)
                || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component));
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
        }

        /// <summary>Fills every null reference field of the object's components with a new child, as the editor's wiring would.</summary>
        static void Wire(GameObject go, PrefabSpec spec, List<Type> chain)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is Transform) continue;
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    string[] alias;
                    if (!f.IsPublic || spec.TryAlias(c, f, out alias)) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(c);
                    if (ft == typeof(string))
                    {
                        if (value == null) f.SetValue(c, "");
                    }
                    else if (Wireable(ft))
                    {
                        string typed = c.GetType().Name + "." + f.Name;   // "Type.field ..." for that component's field only
                        if (value == null) f.SetValue(c, MakeChild(go, f.Name, ft, spec, chain, spec.FieldTypes.ContainsKey(typed) ? typed : null));
                    }
                    else if (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        IList list = value as IList;
                        if (list != null && list.Count > 0) continue;
                        int n;
                        spec.Counts.TryGetValue(f.Name, out n);
                        if (ft.IsArray) list = Array.CreateInstance(et, n);
                        else { list = list ?? (IList)Activator.CreateInstance(ft); for (int i = 0; i < n; i++) list.Add(et.IsValueType ? Activator.CreateInstance(et) : null); }
                        if (Wireable(et))
                            for (int i = 0; i < n; i++) list[i] = MakeChild(go, f.Name + i, et, spec, chain, f.Name);
                        f.SetValue(c, list);
                    }
                }
            }
        }

        static object MakeChild(GameObject parent, string name, Type type, PrefabSpec spec, List<Type> chain, string specName = null)
        {
            List<Type> types = new List<Type>();
            List<Type> extra;
            if (spec.FieldTypes.TryGetValue(specName ?? name, out extra)) types.AddRange(extra);
            if (type != typeof(GameObject) && type != typeof(Transform) && !types.Exists(t => type.IsAssignableFrom(t))) types.Insert(0, type);
            foreach (Type t in types) if (chain.Contains(t)) return null;
            GameObject child = new GameObject(name, false);
            child.mActiveSelf = !spec.Inactive.Contains(specName ?? name);
            Attach(child.transform, parent.transform);
            Vector3 at;
            if (spec.Positions.TryGetValue(specName ?? name, out at)) child.transform.localPosition = at;
            foreach (Type t in types) child.AddComponentInternal(t, false);
            List<string[]> values;
            if (spec.Values.TryGetValue(specName ?? name, out values))
                foreach (string[] mv in values)
                    foreach (Object c in child.mComponents.Prepend<Object>(child))
                    {
                        FieldInfo f = c.GetType().GetField(mv[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) f.SetValue(c, Convert.ChangeType(mv[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                    }
            chain.AddRange(types);
            Wire(child, spec, chain);
            // "field/name/... Type ..."：这个字段的物体下面按路径的子物体
            foreach (KeyValuePair<string, List<Type>> kv in spec.FieldTypes)
            {
                if (!kv.Key.StartsWith((specName ?? name) + "/")) continue;
                Transform sub = child.transform;
                foreach (string part in kv.Key.Substring(kv.Key.IndexOf('/') + 1).Split('/'))
                {
                    Transform next = sub.Find(part);
                    if (next == null) Attach((next = new GameObject(part, false).transform), sub);
                    sub = next;
                }
                foreach (Type t in kv.Value) sub.gameObject.AddComponentInternal(t, false);
            }
            chain.RemoveRange(chain.Count - types.Count, types.Count);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            return child.GetComponent(type);
        }

        static void Attach(Transform child, Transform parent)
        {
            Engine.Roots.Remove(child.gameObject);
            child.mParent = parent;
            parent.mChildren.Add(child);
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, parent == null);
            if (parent != null) Attach(go.transform, parent);
            go.mActiveSelf = src.mActiveSelf;
            go.tag = src.tag;
            Transform st = src.transform, dt = go.transform;
            dt.localPosition = st.localPosition;
            dt.localScale = st.localScale;
            dt.localEulerAngles = st.localEulerAngles;
            map[src] = go;
            map[st] = dt;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component n = go.AddComponentInternal(c.GetType(), false);
                if (c is Behaviour) ((Behaviour)n).mEnabled = ((Behaviour)c).mEnabled;
                map[c] = n;
            }
            foreach (Transform t in st.mChildren) CloneTree(t.gameObject, dt, map);
            return go;
        }

        /// <summary>
        /// What Unity's serializer keeps: Unity objects, primitives, strings, enums, the engine's own types (Vector3, Color,
        /// AnimationCurve), [Serializable] classes outside the system library (NGUI's EventDelegate), and arrays or lists of those.
        /// </summary>
        static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            return !typeof(Delegate).IsAssignableFrom(t) && (t.Assembly == typeof(Object).Assembly || (t.IsSerializable && t.Assembly != typeof(object).Assembly));
        }

        /// <summary>Copies the serialized fields; any other field keeps the copy's own value.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (f.IsInitOnly || !Serialized(f.FieldType)) continue;
                // Unlike Unity, a [Serializable] class value, and each element of such a list, is
                // shared by reference with the original; Unity's Instantiate gives the clone its
                // own deserialized copy of those values.
                object v = f.GetValue(src);
                if (v is Object)
                {
                    Object mapped;
                    f.SetValue(dst, map.TryGetValue((Object)v, out mapped) ? mapped : v);
                }
                else if (v is IList && (f.FieldType.IsArray || f.FieldType.IsGenericType))
                {
                    IList from = (IList)v;
                    IList to = f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), from.Count) : (IList)Activator.CreateInstance(f.FieldType);
                    for (int i = 0; i < from.Count; i++)
                    {
                        object e = from[i];
                        Object mapped;
                        if (e is Object && map.TryGetValue((Object)e, out mapped)) e = mapped;
                        if (f.FieldType.IsArray) to[i] = e; else to.Add(e);
                    }
                    f.SetValue(dst, to);
                }
                else f.SetValue(dst, v);
            }
        }
    }
}
