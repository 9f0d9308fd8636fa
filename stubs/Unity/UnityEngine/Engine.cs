// Not a Unity type: the host driver that stands in for Unity's player loop. Frame() runs one frame
// (Start, Update, Invoke, coroutines, LateUpdate, end of frame, deferred destroys); Reset() clears everything for tests.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances Time by this fixed amount, whereas Unity's deltaTime follows the
        /// real time each frame took.
        /// </summary>
        public const float Step = 1f / 30f;

        internal static readonly List<MonoBehaviour> behaviours = new();
        static readonly List<Coroutine> coroutines = new();
        static List<Coroutine> endOfFrame = new();
        static readonly List<(Object obj, double due)> destroys = new();
        static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new();

        internal static event Action Resetting;

        /// <summary>
        /// FixedUpdate is never sent by this loop, unlike Unity's player loop, which calls it on
        /// its own fixed timestep.
        /// </summary>
        public static void Frame()
        {
            Application.mainThreadId = Environment.CurrentManagedThreadId;
            Time.frameCount++;
            Time.deltaTime = Step;
            Time.now += Step;
            behaviours.RemoveAll(b => b.m_destroyed);
            var snapshot = behaviours.ToArray();
            foreach (var mb in snapshot)
                if (!mb.started && mb.live && !mb.m_destroyed) { mb.started = true; Send(mb, "Start"); }
            foreach (var mb in snapshot)
                if (mb.started && mb.live && !mb.m_destroyed) Send(mb, "Update");
            SceneManagement.SceneManager.RunPending();
            RunInvokes();
            coroutines.RemoveAll(c => c.done);
            foreach (var c in coroutines.ToArray())
                if (!c.done && !(c.waitFor is WaitForEndOfFrame)) Resume(c);
            foreach (var mb in snapshot)
                if (mb.started && mb.live && !mb.m_destroyed) Send(mb, "LateUpdate");
            var eof = endOfFrame;
            endOfFrame = new List<Coroutine>();
            foreach (var c in eof) if (!c.done) { c.waitFor = null; Advance(c); }
            // Deferred destroys run after the end-of-frame coroutines here, while Unity destroys
            // objects before rendering and so ahead of WaitForEndOfFrame resumptions.
            ProcessDestroys();
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Reset()
        {
            foreach (var go in GameObject.AllRoots) DestroyNow(go);
            GameObject.roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            endOfFrame.Clear();
            destroys.Clear();
            invokes.Clear();
            Time.now = 0;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Random.InitState(Random.DefaultSeed);
            Application.mainThreadId = Environment.CurrentManagedThreadId;
            Application.ClearLogHandlers();
            Resetting?.Invoke();
        }

        public static void Quit() => Broadcast("OnApplicationQuit", null);
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

        static void Broadcast(string message, object arg)
        {
            foreach (var mb in behaviours.ToArray()) if (!mb.m_destroyed) Send(mb, message, arg, arg != null);
        }

        static readonly ConcurrentDictionary<(Type, string, bool), (MethodInfo, bool)> methods = new();

        static (MethodInfo method, bool takesArg) FindMethod(Type type, string name, bool withArg) => methods.GetOrAdd((type, name, withArg), key =>
        {
            MethodInfo none = null;
            for (var k = key.Item1; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 1 && withArg) return (m, true);
                    if (n == 0) none ??= m;
                }
            return (none, false);
        });

        internal static void Send(MonoBehaviour mb, string message, object arg = null, bool withArg = false)
        {
            var (m, takesArg) = FindMethod(mb.GetType(), message, withArg);
            if (m == null) return;
            try { m.Invoke(mb, takesArg ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Finish(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
            c.owner.coroutines.Remove(c);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in mb.coroutines.ToArray()) Finish(c);
        }

        static bool Ready(Coroutine c) => c.waitFor switch
        {
            WaitForSeconds => Time.frameCount > c.yieldFrame && Time.now >= c.resumeAt,
            WaitForEndOfFrame => false,
            CustomYieldInstruction y => !y.keepWaiting,
            Coroutine o => o.done,
            AsyncOperation a => a.isDone,
            _ => Time.frameCount > c.yieldFrame,
        };

        static void Resume(Coroutine c)
        {
            bool ready;
            try { ready = Ready(c); }
            catch (Exception e) { Finish(c); Debug.LogException(e); return; }
            if (ready) Advance(c);
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Finish(c); Debug.LogException(e); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    Finish(c);
                    if (c.waiters != null)
                        foreach (var w in c.waiters) if (!w.done && w.waitFor == c) Advance(w);
                    return;
                }
                var y = top.Current;
                c.waitFor = y;
                c.yieldFrame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w: c.resumeAt = Time.now + w.seconds; return;
                    case WaitForEndOfFrame: endOfFrame.Add(c); return;
                    case CustomYieldInstruction or Coroutine or AsyncOperation:
                        bool ready;
                        try { ready = Ready(c); }
                        catch (Exception e) { Finish(c); Debug.LogException(e); return; }
                        if (ready) continue;
                        if (y is Coroutine o) (o.waiters ??= new List<Coroutine>()).Add(c);
                        return;
                    case IEnumerator nested: c.stack.Push(nested); c.waitFor = null; continue;
                    default: return;
                }
            }
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time) => invokes.Add((mb, method, Time.now + time));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.m_destroyed) { invokes.Remove(inv); continue; }
                if (inv.due > Time.now) continue;
                invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.now + t));

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = destroys.FindAll(d => d.due <= Time.now);
                if (due.Count == 0) return;
                destroys.RemoveAll(d => d.due <= Time.now);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) GameObject.Deactivate(go);
                    CallOnDestroy(go);
                    var t = go.transform;
                    if (t.parentT is null) GameObject.roots.Remove(go); else t.parentT.children.Remove(t);
                    MarkDestroyed(go);
                    break;
                case Transform:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        mb.Disable();
                        if (mb.awakened) Send(mb, "OnDestroy");
                        StopAll(mb);
                    }
                    c.gameObject.components.Remove(c);
                    c.m_destroyed = true;
                    break;
                default:
                    obj.m_destroyed = true;
                    break;
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awakened && !mb.m_destroyed) Send(mb, "OnDestroy");
            foreach (var child in go.transform.children.ToArray()) CallOnDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (var c in go.components)
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour mb) StopAll(mb);
            }
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }
}
