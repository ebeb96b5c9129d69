// Stand-in for the Unity engine (UnityEngine.Object): destroyed-is-null identity, Destroy, Instantiate (serializer-style clone), Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public string name
        {
            get { var c = this as Component; return c != null ? c.gameObject.name : objName; }
            set { var c = this as Component; if (c != null) c.gameObject.name = value; else objName = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        /// <summary>
        /// Equals compares references only, so a destroyed object's Equals(null) is false here,
        /// while in Unity, whose Equals follows the same null rule as ==, it is true.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.DeferDestroy(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            var g = obj as GameObject;
            var c = obj as Component;
            // An asset object is destroyed here, and a Transform is skipped without a message,
            // unlike Unity, which refuses both with a logged error (assets unless
            // allowDestroyingAssets is passed).
            if (g != null) DestroyTree(g);
            else if (c != null && !(c is Transform))
            {
                // The component is removed even when another component on the object requires it,
                // unlike Unity, which logs that the other component depends on it and keeps it.
                Unhook(c);
                c.gameObject.comps.Remove(c);
            }
            else if (c == null) obj.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            var p = g.transform.parent;
            if (p != null) p.children.Remove(g.transform);
            g.transform.parentT = null;
            // OnDisable first, while every component of the tree still exists (a script may touch its renderer).
            foreach (var x in Tree(g).ToList())
                foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !x.isAsset) Engine.Disable(mb);
            Kill(g);
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) Unhook(c);
            foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
            g.destroyed = true;
            Engine.scene.Remove(g); Engine.assets.Remove(g);
        }

        // OnDisable (if enabled on an active object) and OnDestroy (if awoken), then dead.
        static void Unhook(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && mb.awoken && !c.gameObject.isAsset)
            {
                Engine.Disable(mb);
                Engine.Send(mb, "OnDestroy");
            }
            if (mb != null) Engine.StopRoutines(mb, null);
            c.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.dontDestroy = true;
        }

        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var g in Engine.Live())
            {
                if (type.IsInstanceOfType(g)) found.Add(g);
                foreach (var c in g.comps) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            var arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

        // ---- Instantiate: copy the hierarchy as Unity's serializer would ----
        static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
            var srcComp = original as Component;
            var src = original as GameObject ?? srcComp?.gameObject;
            if (src == null)
            {
                // An object that is neither a GameObject nor a component gets a shallow
                // MemberwiseClone, so lists and other reference fields stay shared with the
                // original, unlike Unity, which copies such objects through serialization.
                var o = (Object)original.MemberwiseClone();
                o.objName = original.objName + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>();
            Engine.quiet++;
            GameObject root;
            try
            {
                root = CloneTree(src, null, map);
                foreach (var kv in map.ToArray()) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
            }
            finally { Engine.quiet--; }
            root.name = src.name + "(Clone)";
            var t = root.transform;
            t.localPosition = pos ?? src.transform.position;
            t.localRotation = rot ?? src.transform.rotation;
            if (Engine.quiet == 0 && !root.isAsset) Engine.AwakeAll(Tree(root).ToList());
            return srcComp != null ? map[srcComp] : root;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var t in g.transform.children.ToArray()) foreach (var x in Tree(t.gameObject)) yield return x;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g; g.comps.Add(n); map[c] = n;
            }
            foreach (var t in src.transform.children) CloneTree(t.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (t.Namespace == "UnityEngine") f.SetValue(to, Remap(f.GetValue(from), map));
                    else if (Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, 0));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object, c;
            return o != null && map.TryGetValue(o, out c) ? c : v;
        }

        // Unity's serializer gives a new script empty lists, arrays and [Serializable] objects for its null serialized fields.
        internal static void InitSerialized(object o, int depth)
        {
            if (depth > 6) return;
            for (var t = o.GetType(); t != null && t != typeof(Object) && t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!Serialized(f) || f.GetValue(o) != null || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (!f.FieldType.IsValueType && f.FieldType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) { var v = Activator.CreateInstance(f.FieldType, true); f.SetValue(o, v); if (!(v is IList)) InitSerialized(v, depth + 1); }
                }
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType, true);
        }

        static bool SerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
            if (t.IsGenericType) return allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0], false);
            if (t.Namespace == "UnityEngine") return true;
            return !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;
        }

        static object Copy(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || type.IsPrimitive || type.IsEnum || (type.IsValueType && type.Namespace == "UnityEngine")) return v;
            if (v is Object) return Remap(v, map);
            if (v is Array a)
            {
                var et = type.GetElementType();
                var n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), et, map, depth), i);
                return n;
            }
            if (v is IList l && type.IsGenericType)
            {
                var et = type.GetGenericArguments()[0];
                var n = (IList)Activator.CreateInstance(type);
                foreach (var x in l) n.Add(Copy(x, et, map, depth));
                return n;
            }
            if (depth >= 7) return null;
            var o = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type, true);
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (type.Namespace == "UnityEngine" || Serialized(f)) f.SetValue(o, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
            return o;
        }
    }
}
