/*
 * Implements a single-assignment promise that Unity coroutines can also yield on. A promise starts
 * awaiting, and the first Resolve or Reject settles it and runs the queued Then callbacks once; a
 * second call throws. While it is awaiting, keepWaiting stays true, so a coroutine yielding it
 * resumes once it settles. AsPromise turns any yield instruction into a promise that resolves
 * after a coroutine has yielded it.
 */
using System;
using System.Collections;

namespace Callavik.Promise
{
    public class Promise<T> : UnityEngine.CustomYieldInstruction, IPromise<T>, IPromise
    {
        private enum Status
        {
            AWAITING,
            RESOLVED,
            REJECTED,
        }

        private Status _status;

        public T result { get; private set; }
        public Exception error { get; private set; }

        public Promise()
        {
            result = default(T);
        }

        /// <summary>
        /// The default becomes the result that the parameterless Resolve keeps; AsPromise stores
        /// its instruction here.
        /// </summary>
        public Promise(T def)
        {
            result = def;
        }

        object IPromise.result { get { return result; } }

        public static IPromise<T> Just(T result)
        {
            var promise = new Promise<T>();
            promise.Resolve(result);
            return promise;
        }

        public static IPromise<T> Throw(Exception ex)
        {
            var promise = new Promise<T>();
            promise.Reject(ex);
            return promise;
        }

        public override bool keepWaiting
        {
            get { return _status == Status.AWAITING; }
        }

        public bool resolved { get { return _status == Status.RESOLVED; } }
        public bool rejected { get { return _status == Status.REJECTED; } }

        public UnityEngine.CustomYieldInstruction AsYieldInstruction()
        {
            return this;
        }

        public void Resolve()
        {
            Resolve(result);
        }

        public void Resolve(T result)
        {
            if (!keepWaiting)
                throw new InvalidOperationException(
                    "Cannot resolve completed promise.");
            _status = Status.RESOLVED;
            this.result = result;
            if (OnDone != null)
            {
                OnDone();
                OnDone = null;
            }
        }

        public void Reject(Exception error)
        {
            if (!keepWaiting)
                throw new InvalidOperationException(
                    "Cannot reject completed promise.");
            _status = Status.REJECTED;
            // result keeps its earlier value after rejection.
            this.error = error;
            if (OnDone != null)
            {
                OnDone();
                OnDone = null;
            }
        }

        public void Catch(Exception error)
        {
            // Unlike Reject, this does not throw on a settled promise; a late exception is only
            // logged.
            if (keepWaiting)
                Reject(error);
            else
            {
                UnityEngine.Debug.LogException(error);
            }
        }

        private Action OnDone;

        public void Then(Action callback)
        {
            if (keepWaiting)
                OnDone += callback;
            else
                callback();
        }

        public void Then(Promise<T> promise)
        {
            if (keepWaiting)
            {
                this.OnDone += delegate
                {
                    // The target must still be awaiting, or its Resolve or Reject will throw.
                    if (resolved)
                        promise.Resolve(result);
                    else
                        promise.Reject(error);
                };
            }
            else if (resolved)
            {
                promise.Resolve(result);
            }
            else
            {
                promise.Reject(error);
            }
        }
    }

    public class Promise : Promise<object>
    {
        public Promise() : base() { }
    }

    public static class PromiseExtensions
    {
        public static IPromise<T> AsPromise<T>(this T yieldInstruction)
        {
            var promise = new Promise<T>(yieldInstruction);
            CoroutineScheduler.Run(AsPromiseCoroutine(promise));
            return promise;
        }

        private static IEnumerator AsPromiseCoroutine<T>(Promise<T> promise)
        {
            // Unity waits on the stored instruction before the promise resolves with that same
            // instruction as its result.
            yield return promise.result;
            promise.Resolve();
        }
    }
}
