// Stand-in for UnityEngine.GameObject: components, active state with OnEnable/OnDisable, hierarchy search,
// SendMessage. Keeps the list of live scene roots (GameObject.AllRoots) for scenes, Find and tree printing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new();
        public static IEnumerable<GameObject> AllRoots => roots.ToArray();

        internal readonly List<Component> components = new();
        internal bool activeSelfValue = true, isAsset, dontDestroyOnLoad;

        public Transform transform { get; }
        /// <summary>
        /// No tag or CompareTag exists here, and layer stores any number without a range check,
        /// whereas Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { roots.Add(this); }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            Attach(transform);
        }

        internal static GameObject CreateAsset(string name) => new GameObject(name, true);

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parentT is null ? !isAsset : transform.parentT.gameObject.activeInHierarchy);
        internal bool activeInTree => activeSelfValue && (transform.parentT is null || transform.parentT.gameObject.activeInTree);

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) is null) AddComponent(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            ActiveChanged(before);
        }

        internal void ActiveChanged(bool before)
        {
            bool after = activeInHierarchy;
            if (before && !after) Deactivate(this);
            else if (!before && after) Activate(this);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed && go.activeInHierarchy) mb.Wake();
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) { mb.Disable(); Engine.StopAll(mb); }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfValue) Deactivate(child.gameObject);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInTree) Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            foreach (var c in go.components) if (c is T t) list.Add(t);
            foreach (var child in go.transform.children)
                if (includeInactive || child.gameObject.activeSelfValue) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; !(t is null); t = t.parentT)
                if (t.gameObject.activeInTree && t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var r in roots)
                    if (r.name == parts[0] && r.activeInHierarchy)
                    {
                        var t = parts.Length == 1 ? r.transform : r.transform.Find(parts[1]);
                        if (!(t is null) && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var r in roots) if (FindIn(r, name) is GameObject g) return g;
            return null;
        }

        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (var child in go.transform.children) if (FindIn(child.gameObject, name) is GameObject g) return g;
            return null;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>
        /// A method name with no receiver is silently ignored here, whereas Unity's default
        /// RequireReceiver option logs an error; there is also no SendMessageOptions overload.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) Engine.Send(mb, methodName, value, true);
        }
    }
}
