// Stand-in for UnityEngine.Component, Behaviour and Transform: components attached to a GameObject,
// the enabled flag, and a parent/child tree with local position/rotation/scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        public override string name { get => m_gameObject?.name; set { if (!(m_gameObject is null)) m_gameObject.name = value; } }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && mb.awakened && !mb.m_destroyed && gameObject.activeInHierarchy)
                {
                    if (value) mb.Enable(); else mb.Disable();
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new();
        Vector3 lp = Vector3.zero, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 position
        {
            get => parentT is null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        public Quaternion rotation
        {
            get => parentT is null ? lr : parentT.rotation * lr;
            set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        internal void CopyLocal(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }

        /// <summary>
        /// Read-only in this stub; Unity's Transform.parent also has a setter, so here reparenting
        /// only goes through SetParent.
        /// </summary>
        public Transform parent => parentT;

        public Transform root
        {
            get
            {
                var t = this;
                while (!(t.parentT is null)) t = t.parentT;
                return t;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                var next = t.children.Find(c => c.gameObject.name == part);
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>
        /// Only the two-argument form exists here; Unity also has SetParent(Transform), which keeps
        /// the world position.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is null || p.m_destroyed) p = null;
            if (ReferenceEquals(p, parentT)) return;
            for (var t = p; !(t is null); t = t.parentT) if (ReferenceEquals(t, this)) return;
            var go = gameObject;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool before = go.activeInHierarchy;
            if (parentT is null) GameObject.roots.Remove(go); else parentT.children.Remove(this);
            parentT = p;
            if (p is null) { if (!go.isAsset) GameObject.roots.Add(go); }
            else p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var s = p is null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            go.ActiveChanged(before);
        }
    }
}
