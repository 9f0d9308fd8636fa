// Stand-in for UnityEngine.Object: Unity's fake null (a destroyed object compares equal to null), names,
// Instantiate (deep clone of a GameObject tree by reflection, references remapped into the clone) and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) => o is null || o.m_destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!(obj is null)) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null)) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var r in GameObject.roots)
                if (r.activeInHierarchy) list.AddRange(r.GetComponentsInChildren<T>());
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is null)
            {
                var copy = (Object)original.MemberwiseClone();
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(srcGo, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.name = srcGo.name + "(Clone)";
            root.isAsset = false;
            GameObject.roots.Add(root);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (root.activeInHierarchy) GameObject.Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, true) { layer = src.layer, activeSelfValue = src.activeSelfValue };
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.CopyLocal(src.transform);
            foreach (var c in src.components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                dst.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in src.transform.children)
            {
                var d = CloneTree(child.gameObject, map, pairs);
                d.isAsset = false;
                d.transform.parentT = dst.transform;
                dst.transform.children.Add(d.transform);
            }
            return dst;
        }

        static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new();

        static FieldInfo[] CopyableFields(Type type) => fieldCache.GetOrAdd(type, t =>
        {
            var list = new List<FieldInfo>();
            // Every instance field below the engine base types is copied, private ones without
            // [SerializeField] included; Unity's Instantiate copies only serialized fields and
            // leaves the rest at their initial values.
            for (var k = t; k != null && k != typeof(Object) && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(Transform); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsDefined(typeof(NonSerializedAttribute), false)) list.Add(f);
            return list.ToArray();
        });

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in CopyableFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v is null || v is string || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a && a.Rank == 1)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(Copy(e, map));
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System"))
            {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            // Any other reference value, a Dictionary for example, is shared by the original and
            // the clone; Unity does not serialize such a field, so its clone keeps the field's
            // initial value.
            return v;
        }
    }
}
