// Not a Unity type: reads the stand-in's prefab format into an asset GameObject (kept out of the scene, no Awake until
// it is instantiated). A node is {"name", "active", "layer", "components": [{"type", "fields"}], "children": [nodes]};
// a field value is a number, string, bool, enum name, array ([x,y,z] for vectors and colours), object (a nested
// [Serializable] value, or an asset such as an AudioClip), or "@path[:Type]" naming an object or component of the
// same prefab ("" = root, "A/B" = child B of child A). Fields are public or [SerializeField]; public setters also work.
// LoadAsset reads a ScriptableObject asset, {"type", "fields"}, and sends it OnEnable as Unity does on load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Prefab
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> types = new();

        public static GameObject Load(string json)
        {
            var pending = new List<(object, JObject)>();
            var root = Build(JObject.Parse(json), null, pending);
            foreach (var (target, fields) in pending) Populate(target, fields, root);
            return root;
        }

        public static Object LoadAsset(string json)
        {
            var node = JObject.Parse(json);
            var type = FindType((string)node["type"]);
            if (type == null) { Debug.LogError("Asset: unknown type " + node["type"]); return null; }
            var asset = (Object)Value(node["fields"] ?? new JObject(), type, GameObject.CreateAsset(type.Name));
            try { type.GetMethod("OnEnable", Members & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)?.Invoke(asset, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return asset;
        }

        static GameObject Build(JObject node, Transform parent, List<(object, JObject)> pending)
        {
            var go = GameObject.CreateAsset((string)node["name"] ?? "GameObject");
            go.layer = (int?)node["layer"] ?? 0;
            go.activeSelfValue = (bool?)node["active"] ?? true;
            if (!(parent is null)) go.transform.SetParent(parent, false);
            var claimed = new HashSet<Component>();
            foreach (var c in node["components"] ?? new JArray())
            {
                var type = FindType((string)c["type"]);
                if (type == null) { Debug.LogError("Prefab " + go.name + ": unknown component type " + c["type"]); continue; }
                var comp = go.GetComponent(type);
                if (comp is null || comp.GetType() != type || !claimed.Add(comp)) { comp = go.AddComponent(type); claimed.Add(comp); }
                if (comp is not null && c["fields"] is JObject fields) pending.Add((comp, fields));
            }
            foreach (JObject child in node["children"] ?? new JArray()) Build(child, go.transform, pending);
            return go;
        }

        static void Populate(object target, JObject fields, GameObject root)
        {
            foreach (var p in fields.Properties())
            {
                var (type, set) = Member(target.GetType(), p.Name);
                if (type == null) { Debug.LogError("Prefab " + root.name + ": " + target.GetType().Name + " has no field " + p.Name); continue; }
                set(target, Value(p.Value, type, root));
            }
        }

        static (Type, Action<object, object>) Member(Type type, string name)
        {
            for (var k = type; k != null; k = k.BaseType)
            {
                var f = k.GetField(name, Members);
                if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly)
                    return (f.FieldType, f.SetValue);
            }
            var prop = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            return prop?.SetMethod?.IsPublic == true ? (prop.PropertyType, prop.SetValue) : default;
        }

        static object Value(JToken v, Type type, GameObject root)
        {
            if (v.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v.Type == JTokenType.String) return Reference((string)v, type, root);
                var asset = (Object)Activator.CreateInstance(type, true);
                Populate(asset, (JObject)v, root);
                return asset;
            }
            if (type.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(type, (string)v, true) : Enum.ToObject(type, (long)v);
            if (type == typeof(string) || type.IsPrimitive) return v.ToObject(type);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var e in v) list.Add(Value(e, element, root));
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            var inst = type.IsValueType || type.GetConstructor(Members & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            if (v is JArray items)
            {
                if (type == typeof(Color)) inst = new Color(0f, 0f, 0f, 1f);
                var fs = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                for (int i = 0; i < items.Count && i < fs.Length; i++) fs[i].SetValue(inst, Value(items[i], fs[i].FieldType, root));
            }
            else Populate(inst, (JObject)v, root);
            return inst;
        }

        static object Reference(string s, Type type, GameObject root)
        {
            var parts = s.StartsWith("@") ? s.Substring(1).Split(':', 2) : null;
            var t = parts == null ? null : parts[0].Length == 0 ? root.transform : root.transform.Find(parts[0]);
            var want = parts?.Length == 2 ? FindType(parts[1]) : type;
            object found = t is null || want == null ? null : want == typeof(GameObject) ? t.gameObject : t.gameObject.GetComponent(want);
            if (found == null || !type.IsInstanceOfType(found))
            {
                Debug.LogError("Prefab " + root.name + ": cannot resolve " + s + " as " + type.Name);
                return null;
            }
            return found;
        }

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (types.TryGetValue(name, out var found)) return found;
            if (name == "GameObject") return typeof(GameObject);
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var asm in assemblies)
                if (asm.GetType(name) is Type t && typeof(Object).IsAssignableFrom(t)) return types[name] = t;
            foreach (var asm in assemblies)
            {
                Type[] all;
                try { all = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (var t in all)
                    if (t != null && t.Name == name && typeof(Object).IsAssignableFrom(t)) return types[name] = t;
            }
            return null;
        }
    }
}
