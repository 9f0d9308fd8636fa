// Stand-in for Unity's yield instructions: Coroutine handles, WaitForSeconds, WaitForEndOfFrame, AsyncOperation
// (completed by whoever creates it) and CustomYieldInstruction. Engine steps them each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new();
        internal object waitFor;
        internal int yieldFrame;
        internal double resumeAt;
        internal bool done;
        internal List<Coroutine> waiters;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this one has no completed event, allowSceneActivation or
    /// priority, and isDone and progress can only be set from inside this assembly.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        public virtual float progress { get; internal set; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
}
