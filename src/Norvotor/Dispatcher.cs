 /*
  * Runs every registered callback once per dispatched action, with the action type and data held
  * in fields for the length of the dispatch. Register hands out increasing IDs from 1. Dispatch
  * resets each handler's flags, invokes each handler not yet run, and clears the dispatch state in
  * finally. A callback may call WaitFor with another ID to make that handler run first; the
  * pending and handled flags keep each handler to one run per dispatch and expose a wait cycle.
  */
 using System.Collections.Generic;

 namespace Norvotor {
     public class Dispatcher {
         /// <summary>
         /// Pending is set just before the callback runs and handled just after it returns, so
         /// pending without handled means the callback is still on the stack.
         /// </summary>
         class Handler {
             public bool isPending;
             public bool isHandled;

             public DispatchCallback callback;

             public Handler(DispatchCallback callback) {
                 this.callback = callback;
                 this.Reset();
             }

             public void Reset() {
                 isPending = false;
                 isHandled = false;
             }
         }

         private int _pendingActionType;
         private object _pendingData;

         private int _lastID = 1;
         private Dictionary<int, Handler> _handlers = new Dictionary<int, Handler>();

         public Dispatcher() {
         }

         public bool isDispatching { get; private set; }

         public int Register(DispatchCallback callback) {
             int id = _lastID;
             ++_lastID;
             _handlers.Add(id, new Handler(callback));
             return id;
         }

         public void Unregister(int handlerID) {
             // Remove runs as the argument, so the entry is gone whatever DevHelpers.Invariant
             // then does with the result; an unknown ID gives false.
             DevHelpers.Invariant(_handlers.Remove(handlerID), "Dispatcher.Unregister: " + handlerID + " does not map to a registered callback.");
         }

         public void WaitFor(int handlerID) {
             DevHelpers.Invariant(this.isDispatching, "Dispatcher.WaitFor must be invoked while dispatching");
             Handler h;
             DevHelpers.Invariant(_handlers.TryGetValue(handlerID, out h), "Dispatcher.WaitFor: " + handlerID + " does not map to a registered callback.");

             // A pending handler that has returned is skipped; one still running means the wait
             // chain came back to it, e.g. A waits for B and B waits for A.
             if (h.isPending) {
                 DevHelpers.Invariant(h.isHandled,
                     ()=>"Dispatcher.WaitFor: Circular dependency detected while waiting for " + handlerID);
                 return;
             }
             InvokeHandler(h);
         }

         public void Dispatch(int actionType, object data) {
             DevHelpers.Invariant(!this.isDispatching, "Dispatcher.dispatcher: Cannot dispatch in the middle of a dispatch");

             StartDispatching(actionType, data);
             try {
                 foreach (var h in _handlers.Values) {
                     // Skips handlers already run earlier in this loop through WaitFor.
                     if (!h.isPending) {
                         InvokeHandler(h);
                     }
                 }
             } finally {
                 // Clears the action and the flag even when a callback throws, so a later Dispatch
                 // is not refused.
                 StopDispatching();
             }
         }

         public void Dispatch(int actionType) {
             this.Dispatch(actionType, null);
         }

         void StartDispatching(int actionType, object data) {
             foreach (var kvp in _handlers)
                 kvp.Value.Reset();

             this.isDispatching = true;
             _pendingActionType = actionType;
             _pendingData = data;
         }

         void StopDispatching() {
             _pendingActionType = 0;
             _pendingData = null;
             this.isDispatching = false;
         }

         void InvokeHandler(Handler h) {
             // Pending is set before the call, so a WaitFor that reaches this handler again during
             // the call sees the cycle.
             h.isPending = true;
             h.callback(_pendingActionType, _pendingData);
             h.isHandled = true;
         }
     }
 }
