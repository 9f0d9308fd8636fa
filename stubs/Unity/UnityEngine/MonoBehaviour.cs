// Stand-in for UnityEngine.MonoBehaviour: lifecycle messages found by name through Engine, coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened, started, live;
        internal readonly List<Coroutine> coroutines = new();

        internal void Wake()
        {
            if (!awakened)
            {
                awakened = true;
                Engine.behaviours.Add(this);
                Engine.Send(this, "Awake");
            }
            if (m_enabled && !m_destroyed && gameObject.activeInHierarchy) Enable();
        }

        internal void Enable()
        {
            if (live) return;
            live = true;
            Engine.Send(this, "OnEnable");
        }

        internal void Disable()
        {
            if (!live) return;
            live = false;
            Engine.Send(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (!(routine is null) && routine.owner == this) Engine.Finish(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray()) if (c.routine == routine) Engine.Finish(c);
        }

        public void StopAllCoroutines() => Engine.StopAll(this);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }
}
