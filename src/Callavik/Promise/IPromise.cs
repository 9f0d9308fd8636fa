using System;
using UnityEngine;

namespace Callavik.Promise {
    public interface IPromise {
        bool keepWaiting { get; }
        bool resolved { get; }
        bool rejected { get; }
        object result { get; }
        Exception error { get; }

        CustomYieldInstruction AsYieldInstruction();
        /// <summary>
        /// Only use this callback for memory collect action.
        /// This callback will be invoked once promise resolved or rejected
        /// </summary>
        void Then(Action callback);
    }

    public interface IPromise<T> : IPromise {
        /// <summary>
        /// Hides the base object result with a typed one. Callers holding an IPromise still get
        /// object.
        /// </summary>
        new T result { get; }
    }
}
