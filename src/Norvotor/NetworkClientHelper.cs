 /*
  * Carries network results from socket and timer threads to Unity's main thread.
  * NetworkClientEvent bundles one callback with its arguments, and each of its constructors fills
  * one callback field. NetworkClientHelper collects the events under a lock in QueueEvent and runs
  * them in Update, in the order they were queued. Instance is set in Awake, so the component must
  * be awake before any network result arrives. Four public events let other code observe each send
  * and receive report before and after its own callback.
  */
 using System;
 using System.Collections.Generic;
 using FullSerializer;
 using UnityEngine;

 namespace Norvotor {
     public class NetworkClientEvent {
         public ConnectCallback connectCallback;
         public DisConnectCallback disConnectCallback;
         public SendCallback sendCallback;
         public ReceiveCallback receiveCallback;
         //如果是DisConnect成功为!Online ,如果是Connect成功为Online
         public bool success;
         //如果是推送走receiveCallback统一回调
         public bool isPush;
         public int sid;
         public string type;
         public fsData body;

         public NetworkClientEvent(ConnectCallback connectCallback, bool success) {
             this.connectCallback = connectCallback;
             this.disConnectCallback = null;
             this.sendCallback = null;
             this.receiveCallback = null;
             this.success = success;
         }

         public NetworkClientEvent(DisConnectCallback disConnectCallback, bool success) {
             this.connectCallback = null;
             this.disConnectCallback = disConnectCallback;
             this.sendCallback = null;
             this.receiveCallback = null;
             this.success = success;
         }

         public NetworkClientEvent(SendCallback sendCallback, bool success, int sid, string type, fsData body) {
             this.connectCallback = null;
             this.disConnectCallback = null;
             this.sendCallback = sendCallback;
             this.receiveCallback = null;
             this.success = success;
             Init(sid, type, body);
         }

         /// <summary>
         /// success stays false here; the receive path reads only sid, type, body and isPush.
         /// </summary>
         public NetworkClientEvent(ReceiveCallback receiveCallback, int sid, string type, fsData body, bool isPush) {
             this.connectCallback = null;
             this.disConnectCallback = null;
             this.sendCallback = null;
             this.receiveCallback = receiveCallback;
             this.isPush = isPush;
             Init(sid, type, body);
         }

         void Init(int sid, string type, fsData body) {
             this.sid = sid;
             this.type = type;
             this.body = body;
         }
     }

     public class NetworkClientHelper : MonoBehaviour {

         public static bool debug = false;

         private object _queueLock = new object();
         /// <summary>
         /// Filled by any thread under _queueLock.
         /// </summary>
         private Queue<NetworkClientEvent> _queuedEvents = new Queue<NetworkClientEvent>();

         //消息可能有顺序性
         private Queue<NetworkClientEvent> _executingEvents = new Queue<NetworkClientEvent>();

         public static NetworkClientHelper Instance = null;

         public event SendCallback sendWillHandle;
         public event SendCallback sendDidHandled;
         public event ReceiveCallback receiveWillHandle;
         public event ReceiveCallback receiveDidHandled;

         void Awake() {
             Instance = this;
         }

         void Update() {
             // Moves the events out under the lock first, so callbacks run without holding it.
             // Events they queue are run in the next frame.
             FetchEvents();
             // The queue is a field, so if a callback throws, the remaining events stay and run in
             // the next frame ahead of newer ones.
             while (_executingEvents.Count > 0) {
                 var e = _executingEvents.Dequeue();
                 // Each branch checks its own field, so an event runs only the callback it was
                 // built with.
                 if (e.connectCallback != null) {
                     e.connectCallback(e.success);
                 }
                 if (e.disConnectCallback != null) {
                     e.disConnectCallback(e.success);
                 }
                 if (e.sendCallback != null) {
                     if (debug)
                         Print(String.Format("MainThread SendCallback: {0},{1},{2},{3}", e.success, e.sid, e.type, e.body));
                     if (sendWillHandle != null)
                         sendWillHandle(e.success, e.sid, e.type, e.body);//notify others if have too
                     if (e.sendCallback != null)
                         e.sendCallback(e.success, e.sid, e.type, e.body);
                     if (sendDidHandled != null)
                         sendDidHandled(e.success, e.sid, e.type, e.body);//notify others if have too
                 }
                 // A push runs this branch even without a callback, so the global receive events
                 // still fire. A reply with no callback that is not a push, such as one after a
                 // timeout, runs nothing.
                 if (e.receiveCallback != null || e.isPush) {
                     if (debug)
                         Print(String.Format("MainThread ReceiveCallback: {0},{1},{2}", e.sid, e.type, e.body));
                     if (receiveWillHandle != null)
                         receiveWillHandle(e.sid, e.type, e.body);//notify others if have too
                     if (e.receiveCallback != null)
                         e.receiveCallback(e.sid, e.type, e.body);
                     if (receiveDidHandled != null)
                         receiveDidHandled(e.sid, e.type, e.body);//notify others if have too
                 }
             }
         }

         void FetchEvents() {
             lock (_queueLock) {
                 // Drains every pending event in one pass, keeping their order.
                 while (_queuedEvents.Count > 0) {
                     var e = _queuedEvents.Dequeue();
                     _executingEvents.Enqueue(e);
                 }
             }
         }

         public void QueueEvent(NetworkClientEvent e) {
             lock (_queueLock) {
                 _queuedEvents.Enqueue(e);
             }
         }

         void Print(string msg) {
             // Logs without the colour tags that NetworkClient adds.
             Debug.Log(msg);
         }
     }
 }
