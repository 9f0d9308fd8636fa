/*
 * Queues game events locally and keeps player data in step with a game server. SendCachableEvent
 * only appends events to the userEvents log. TrySynchronize connects when needed (fetching a
 * server list over HTTP and authorizing with the stored access token), pushes the log in batches
 * of up to 50, then pulls player data, and the returned version decides how local stores change.
 * Non-cachable events and RPCs go out at once when connected and report unreachability otherwise.
 * App.networkState is read and rewritten throughout, offlineEvents and pushIndex hold the push in
 * progress, and each sync flow ends through Sychronized, which fires the one pending completion
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Net;
using System.Text.RegularExpressions;
using WELTEZA;
using FullSerializer;
using MongoDB.Bson;

namespace Norvotor
{
    public class EventHelper
    {
        /// <summary>
        /// Upper bound on events per push message; ProcessOfflineEvents starts a new batch once a
        /// list holds this many.
        /// </summary>
        private const int MAX_SEND_EVENTS = 50;

        /// <summary>
        /// Static switch shared by all instances; when set, most entry points log the network state
        /// and reachability through Debug.Log.
        /// </summary>
        public static bool debug = false;
        /// <summary>
        /// Key in offlineEvents of the batch being built or sent; ProcessOfflineEvents advances it
        /// while batching and the push callbacks advance it after each acknowledged batch.
        /// </summary>
        private int pushIndex = 0;
        /// <summary>
        /// Completion callback of the current sync flow; only one is held, so starting another flow
        /// replaces it, and Sychronized clears it after calling.
        /// </summary>
        private Action<bool> onSynchronizeFinish = null;

        /// <summary>
        /// Batches of logged events keyed 0, 1, 2 and so on; the sorted keys let
        /// RestoreOfflineEvents re-append them in their original order.
        /// </summary>
        private SortedDictionary<int, List<fsData>> offlineEvents = new SortedDictionary<int, List<fsData>>();

        public  EventHelper()
        {
            // Each registered handler sees every incoming message and filters by sid or type
            // itself; if Instance is null, none are registered.
            if (NetworkClientHelper.Instance != null)
            {
                NetworkClientHelper.Instance.receiveWillHandle += GlobalAuthorizeCallback;
                NetworkClientHelper.Instance.receiveWillHandle += GlobalEventCallback;
                NetworkClientHelper.Instance.receiveWillHandle += GlobalPullCallback;
                NetworkClientHelper.Instance.receiveWillHandle += GlobalPushCallback;
            }
        }

        /// <summary>
        /// Builds {id, e, a}, where id is a newly generated BSON ObjectId string, so each created
        /// event carries its own id.
        /// </summary>
        public fsData CreateEvent(string e, Dictionary<string, fsData> a)
        {
            string objectId = ObjectId.GenerateNewId().ToString();

            // body
            Dictionary<string, fsData> body = new Dictionary<string, fsData>();
            body.Add("id", new fsData(objectId));
            body.Add("e", new fsData(e));
            body.Add("a", new fsData(a));

            return new fsData(body);
        }


        /// <summary>
        /// Events wait in the userEvents log until a later PushData reads them out and sends them.
        /// </summary>
        public void CacheEvent(fsData e)
        {
            LogStore userEventsStore = App.stores["userEvents"] as LogStore;
            userEventsStore.Append(e);
        }

        public bool HasCacheEvent()
        {
            // Reports whether the userEvents log holds anything, i.e. whether a push would have
            // events to send.
            LogStore userEventsStore = App.stores["userEvents"] as LogStore;
            return userEventsStore.HasData();
        }

        /// <summary>
        /// Returns the "id" string, or an empty string when e is not a dictionary or "id" is
        /// missing or not a string; GetEventType does the same for "e".
        /// </summary>
        public string GetEventId(fsData e)
        {
            string objectId = string.Empty;
            if (e.IsDictionary)
            {
                Dictionary<string, fsData> bodyAsDic = e.AsDictionary;

                if (bodyAsDic.ContainsKey("id") && bodyAsDic["id"].IsString)
                {
                    objectId = bodyAsDic["id"].AsString;
                }
            }

            return objectId;
        }

        public string GetEventType(fsData e)
        {
            string type = string.Empty;
            if (e.IsDictionary)
            {
                Dictionary<string, fsData> bodyAsDic = e.AsDictionary;

                if (bodyAsDic.ContainsKey("e") && bodyAsDic["e"].IsString)
                {
                    type = bodyAsDic["e"].AsString;
                }
            }

            return type;
        }

        /// <summary>
        /// True only when type is all digits, so reply types such as "409" count as codes while
        /// "push" or "pull" do not; an empty string fails because the pattern needs at least one
        /// digit.
        /// </summary>
        public bool IsErrorCode(string type)
        {
            return Regex.IsMatch(type, @"^(\d+)$");
        }

        //==========================================================
        // cachable & non-cachable
        //==========================================================
        public void SendCachableEvent(fsData e)
        {
            if (debug)
            {
                Print(string.Format("{0},{1},{2},{3},{4}", "SendCachableEvent", GetEventType(e),
                    App.networkState.ToString(),
                    Application.internetReachability.ToString(),
                    App.network.isConnected? "Connected": "DisConnected"));
            }
           
            // Every state caches the event, so nothing is sent here; the event leaves the device
            // only in a later PushData.
            switch (App.networkState)
            {
                case NetworkState.Visitor:
                case NetworkState.Offline:
                    {
                        CacheEvent(e);
                        break;
                    }
                case NetworkState.Online:
                    {                       
                        CacheEvent(e);
                        break;
                    }
            }
        }


        /// <summary>
        /// On a failed send the state becomes Offline and the event goes back into the log, so the
        /// next push includes it.
        /// </summary>
        private void CachableEventSendCallback(bool success, int sid, string type, fsData body)
        {
            if (!success)
            {
                App.networkState = NetworkState.Offline;
               
                CacheEvent(body);
            }
        }

        private void CachableEventCallback(int sid, string type, fsData body)
        {
            
        }


        
        public void SendNonCachableEvent(fsData e,ReceiveCallback receiveCallback, SendCallback sendCallback,NotReachableCallback notReachableCallback)
        {
            if (debug)
            {
                Print(string.Format("{0},{1},{2},{3}", "SendNonCachableEvent",
                    App.networkState.ToString(),
                    Application.internetReachability.ToString(),
                    App.network.isConnected ? "Connected" : "DisConnected"));
            }
           
            // Visitor never touches the network and reports unreachable. Offline is retried like
            // Online: with reachability and an open connection the state is promoted to Online and
            // the event sent, otherwise the connection is dropped, the state becomes Offline and
            // notReachableCallback fires.
            switch (App.networkState)
            {
                case NetworkState.Visitor:
                    {
                        if (notReachableCallback != null)
                        {
                            notReachableCallback();
                        }
                        break;
                    }

                case NetworkState.Offline:
                case NetworkState.Online:
                    {
                        // Both checks must pass: device reachability alone is not enough without
                        // an open client connection.
                        if (Application.internetReachability != NetworkReachability.NotReachable && App.network.isConnected)
                        {
                            App.networkState = NetworkState.Online;
                            App.network.SendAsync("event", e, receiveCallback, sendCallback);
                        }
                        else
                        {
                            App.networkState = NetworkState.Offline;
                            App.network.DisConnect();

                            if (notReachableCallback != null)
                            {
                                notReachableCallback();
                            }
                        }
                        break;
                    }

            }
        }

        //==========================================================
        // send RPC anytime, return result immediately
        //==========================================================
        public void SendRPC(string type, fsData content, ReceiveCallback receiveCallback, SendCallback sendCallback, NotReachableCallback notReachableCallback)
        {
            if (debug)
            {
                Print(string.Format("{0},{1},{2},{3},{4}", "SendRPC", type,
                    App.networkState.ToString(),
                    Application.internetReachability.ToString(),
                    App.network.isConnected ? "Connected" : "DisConnected"));
            }
                   
                // Same state handling as SendNonCachableEvent, but the caller chooses the message
                // type instead of "event".
                switch (App.networkState)
                {
                    case NetworkState.Visitor:
                        {
                            if (notReachableCallback != null)
                            {
                                notReachableCallback();
                            }
                            break;
                        }

                    case NetworkState.Offline:
                    case NetworkState.Online:
                        {
                            if (Application.internetReachability != NetworkReachability.NotReachable && App.network.isConnected)
                            {
                                App.networkState = NetworkState.Online;
                                App.network.SendAsync(type, content, receiveCallback, sendCallback);
                            }
                            else
                            {
                                App.networkState = NetworkState.Offline;
                                App.network.DisConnect();

                                if (notReachableCallback != null)
                                {
                                    notReachableCallback();
                                }
                            }
                            break;
                        }

                }
            
        }
        //==========================================================
        // pull data from center

        public void PullData(bool full, Action<bool> synchronizeCallback)
        {
            // The public overloads store the caller's completion callback and wire in the private
            // callbacks, which end by calling Sychronized.
            onSynchronizeFinish = synchronizeCallback;
            PullData(full, new ReceiveCallback(PullDataCallback), new SendCallback(PullDataSendCallback), null);
        }

        public void PushData(Action<bool> synchronizeCallback)
        {
            onSynchronizeFinish = synchronizeCallback;
            PushData(new ReceiveCallback(PushDataCallback), new SendCallback(PushDataSendCallback), null);
        }

        //==========================================================
        // pull full data from center, will fill the full client data
        private void PullData(bool full, ReceiveCallback receiveCallback, SendCallback sendCallback, NotReachableCallback notReachableCallback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable && App.network.isConnected)
            {
                UserdbStore userdbStore = App.stores["userdb"] as UserdbStore;
                // A full pull sends version 0; otherwise the local player version is sent, and
                // PullDataCallback compares it with the version in the reply.
                long v = full ? 0 : userdbStore.playerInfo.v;

                Dictionary<string, fsData> content = new Dictionary<string, fsData>();
                content.Add("v", new fsData(v));
             
                App.network.SendAsync("pull", new fsData(content), receiveCallback, sendCallback);
            }
            else
            {
                // Without a connection the pending sync completes as failed before any request is
                // made.
                Sychronized(false);

                if (notReachableCallback != null)
                {
                    notReachableCallback();
                }
            }
        }

        //==========================================================
        // push data when session recreated, flush cached events
        private void PushData(ReceiveCallback receiveCallback, SendCallback sendCallback, NotReachableCallback notReachableCallback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable && App.network.isConnected)
            {
                // Batching starts at key 0.
                pushIndex = 0;

                LogStore userEventsStore = App.stores["userEvents"] as LogStore;

                // The log store hands each logged event to ProcessOfflineEvents, which sorts them
                // into batches of at most MAX_SEND_EVENTS.
                userEventsStore.ProcessAndDestroy(ProcessOfflineEvents);

                if (offlineEvents.Count > 0)
                {
                    // Batching leaves pushIndex on the last batch, so it is reset to send batch 0
                    // first; the callbacks then walk the keys upward.
                    pushIndex = 0;

                    UserdbStore userdbStore = App.stores["userdb"] as UserdbStore;

                    Dictionary<string, fsData> content = new Dictionary<string, fsData>();
                    // Each push message carries one batch plus the local player version.
                    content.Add("events", new fsData(offlineEvents[pushIndex]));
                    content.Add("v", new fsData(userdbStore.playerInfo.v));


                    App.network.SendAsync("push", new fsData(content), receiveCallback, sendCallback);
                }
                else
                {
                    // An empty log reports success at once without any pull, even when
                    // TrySynchronize asked for push then pull.
                    Sychronized(true);
                }
            }
            else
            {
                Sychronized(false);

                if (notReachableCallback != null)
                {
                    notReachableCallback();
                }
            }
        }


        /// <summary>
        /// Worked example with 120 logged events: key 0 fills to 50, the 51st finds it full so
        /// pushIndex becomes 1 with a new list, and the run ends with 0:50, 1:50, 2:20 and
        /// pushIndex at 2. Returns true for every event.
        /// </summary>
        private bool ProcessOfflineEvents(fsData e)
        {
            if (offlineEvents.ContainsKey(pushIndex))
            {
                if (offlineEvents[pushIndex].Count < MAX_SEND_EVENTS)
                {
                    offlineEvents[pushIndex].Add(e);
                }
                else
                {
                    pushIndex++;
                    offlineEvents.Add(pushIndex, new List<fsData>());
                    offlineEvents[pushIndex].Add(e);
                }

            }
            else
            {
                offlineEvents.Add(pushIndex, new List<fsData>());
                offlineEvents[pushIndex].Add(e);
            }

            return true;
        }

        /// <summary>
        /// Acknowledged batches were already removed, so only unsent events return to the log, in
        /// key order; the map is then emptied.
        /// </summary>
        private void RestoreOfflineEvents()
        {
            LogStore userEventsStore = App.stores["userEvents"] as LogStore;

            foreach (var item in offlineEvents)
            {
                List<fsData> eventLogs = item.Value;

                for (int i = 0, imax = eventLogs.Count; i < imax; ++i)
                {
                    userEventsStore.Append(eventLogs[i]);
                }
            }

            offlineEvents.Clear();
        }


        //==========================================================
        // synchronizing

        public void TrySynchronize(Action<bool> synchronizeCallback,string currentActivity)
        {
            if (debug)
            {
                Print(string.Format("{0},{1},{2},{3},{4}", "TrySynchronize", currentActivity,App.networkState.ToString(),
                   Application.internetReachability.ToString(),
                   App.network.isConnected ? "Connected" : "DisConnected"));
            }

            onSynchronizeFinish = synchronizeCallback;

            // Visitor fails at once. No internet sets Offline and fails. Internet without a
            // connection drops any stale connection, then reconnects if the client was initialised
            // or fetches the server list through InitServer; both reach ConnectCallback. A live
            // connection goes straight to push then pull.
            switch (App.networkState)
            {
                case NetworkState.Visitor:
                    Sychronized(false);
                    break;
                case NetworkState.Offline:
                case NetworkState.Online:
                    {
                        if (Application.internetReachability == NetworkReachability.NotReachable)
                        {
                            App.networkState = NetworkState.Offline;

                            Sychronized(false);
                        }
                        else if (!App.network.isConnected)
                        {
                            App.network.DisConnect();

                            if (App.network.isInited)
                            {
                                App.network.ConnectAsync(ConnectCallback);
                            }
                            else
                            {
                                InitServer();
                            }

                        }
                        else
                        {
                            PushData(new ReceiveCallback(PushDataThenPullCallback), new SendCallback(PushDataSendThenPullCallback),null);
                        }

                        break;
                    }

            }
        }

        /// <summary>
        /// Fires and clears the pending callback, so a flow reports at most once; later calls
        /// without a new callback do nothing.
        /// </summary>
        private void Sychronized(bool success)
        {
            if (onSynchronizeFinish != null)
            {
                onSynchronizeFinish(success);
                onSynchronizeFinish = null;
            }
        }

        //==========================================================
        // login step1:
        // ConnectCallback => AuthorizeCallback => PushDataThenPullCallback | PullDataCallback
        //==========================================================
        private void ConnectCallback(bool success)
        {
            if (success)
            {
                AccessTokenStore accessTokenStore = App.stores["accessToken"] as AccessTokenStore;
                // The stored access token is URL-escaped into a "token=..." form body for
                // AuthorizeAsync.
                string token = accessTokenStore.data;
                string authorizeContent = "token=" + WWW.EscapeURL(token);

                App.network.AuthorizeAsync(authorizeContent, new ReceiveCallback(AuthorizeCallback), new SendCallback(AuthorizeSendCallback));
            }
            else
            {
                // A failed connect sets Offline and fails the sync.
                App.networkState = NetworkState.Offline;
                Sychronized(false);
            }

        }

        /// <summary>
        /// A failed authorize send disconnects and fails the sync; a successful send leaves the
        /// outcome to AuthorizeCallback.
        /// </summary>
        private void AuthorizeSendCallback(bool success, int sid, string type, fsData body)
        {
            if (!success)
            {
                App.network.DisConnect();

                App.networkState = NetworkState.Offline;
                Sychronized(false);
            }
        }


        private void AuthorizeCallback(int sid, string type, fsData body)
        {
            // Only reply type "200" counts as authorized, after which logged events are pushed and
            // data pulled.
            if (type.Equals("200"))
            {
                PushData(new ReceiveCallback(PushDataThenPullCallback), new SendCallback(PushDataSendThenPullCallback), null);
            }
            else
            {
                App.networkState = NetworkState.Offline;
                Sychronized(false);
            }
        }

        private void PullDataSendCallback(bool success, int sid, string type, fsData body)
        {
            if (!success)
            {
                App.networkState = NetworkState.Offline;
                Sychronized(false);
            }
        }

        private void PullDataCallback(int sid, string type, fsData body)
        {
            if (type.Equals("pull"))
            {
                UserdbStore userdbStore = App.stores["userdb"] as UserdbStore;
                long v = userdbStore.playerInfo.v;

                Dictionary<string, fsData> content = body.AsDictionary;

                // A missing or non-Int64 "v" falls back to the local version, so such a reply is
                // treated as already up to date unless "f" is set.
                long serverV = content.ContainsKey("v") && content["v"].IsInt64 ? content["v"].AsInt64 : v;
                bool f = content.ContainsKey("f") && content["f"].IsBool ? content["f"].AsBool : false;


                // Worked example with local v = 10: server 8 clears all player stores (event log
                // included) and applies the reply; server 10 applies nothing; server 11 applies
                // the reply as the next version; server 12 or more starts a full pull. All but the
                // last end Online and successful. The f check comes before the equality checks.
                if (serverV < v)
                {
                    ClearPlayerData();
                    SettingActionsCreator.SetPlayerInfoFromServer(body);
                    App.networkState = NetworkState.Online;
                    Sychronized(true);
                }
                else if (f)
                {
                    // When the reply sets f, only userdb is cleared before applying; the event log
                    // and other stores are kept.
                    userdbStore.Clear();
                    SettingActionsCreator.SetPlayerInfoFromServer(body);
                    App.networkState = NetworkState.Online;
                    Sychronized(true);
                }
                else if (serverV == v)
                {
                    App.networkState = NetworkState.Online;
                    Sychronized(true);
                }
                else if (serverV == v + 1)
                {
                    SettingActionsCreator.SetPlayerInfoFromServer(body);
                    App.networkState = NetworkState.Online;
                    Sychronized(true);
                }

                else if (serverV > v + 1)
                {
                    PullData(true, new ReceiveCallback(PullDataCallback), new SendCallback(PullDataSendCallback), null);
                }
            }
            else
            {
                // Any reply type other than "pull", such as an error code, fails the sync.
                App.networkState = NetworkState.Offline;
                Sychronized(false);
            }
        }

        private void PushDataSendCallback(bool success, int sid, string type, fsData body)
        {
            if (!success)
            {
                // If the connection still looks usable, the same body is resent with the same
                // callbacks, and each further send failure repeats this.
                if (Application.internetReachability != NetworkReachability.NotReachable && App.network.isConnected)
                {
                  
                    App.network.SendAsync("push",body, new ReceiveCallback(PushDataCallback), new SendCallback(PushDataSendCallback));
                }
                else
                {
                    // Otherwise the unsent batches return to the log so a later sync can send them
                    // again.
                    RestoreOfflineEvents();

                    App.networkState = NetworkState.Offline;
                    Sychronized(false);
                }
            }

        }

        /// <summary>
        /// Matches PushDataSendCallback but keeps the push-then-pull callbacks, so a resent batch
        /// still ends with a pull.
        /// </summary>
        private void PushDataSendThenPullCallback(bool success, int sid, string type, fsData body)
        {
            if (!success)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable && App.network.isConnected)
                {
                  
                    App.network.SendAsync("push", body, new ReceiveCallback(PushDataThenPullCallback), new SendCallback(PushDataSendThenPullCallback));
                }
                else
                {
                    RestoreOfflineEvents();

                    App.networkState = NetworkState.Offline;
                    Sychronized(false);
                }
            }
        }

        private void PushDataCallback(int sid, string type, fsData body)
        {
            if (type.Equals("push"))
            {
                // A "push" reply acknowledges the current batch, which is dropped before the next
                // key is sent. Keys are contiguous from 0, so pushIndex + 1 exists whenever a
                // batch is left.
                offlineEvents.Remove(pushIndex);
                if (offlineEvents.Count > 0)
                {
                    pushIndex++;
                    UserdbStore userdbStore = App.stores["userdb"] as UserdbStore;

                    Dictionary<string, fsData> content = new Dictionary<string, fsData>();
                    content.Add("events", new fsData(offlineEvents[pushIndex]));
                    content.Add("v", new fsData(userdbStore.playerInfo.v));

                    App.network.SendAsync("push", new fsData(content), new ReceiveCallback(PushDataCallback), new SendCallback(PushDataSendCallback));
                }
                else
                {
                    // All batches acknowledged: the sync succeeds without pulling.
                    App.networkState = NetworkState.Online;
                    Sychronized(true);
                }
            }
            else
            {
                // On any non-push reply the remaining batches go back to the log; 409 and 410 then
                // wipe it with the rest of the local player data and trigger a full pull.
                RestoreOfflineEvents();

                if (type.Equals("409"))
                {
                    ClearPlayerData();
                    PullData(true, new ReceiveCallback(PullDataCallback), new SendCallback(PullDataSendCallback), null);
                }
                else if (type.Equals("410"))
                {

                    ClearPlayerData();
                    PullData(true, new ReceiveCallback(PullDataCallback), new SendCallback(PullDataSendCallback), null);
                }
                else
                {
                    // Other replies leave the state Online but report the sync as failed.
                    App.networkState = NetworkState.Online;
                    Sychronized(false);
                }
            }
        }

        private void PushDataThenPullCallback(int sid, string type, fsData body)
        {
            if (type.Equals("push"))
            {
                // Same batch walk as PushDataCallback; after the last batch an incremental pull
                // decides the outcome.
                offlineEvents.Remove(pushIndex);
                if (offlineEvents.Count > 0)
                {
                    pushIndex++;
                    UserdbStore userdbStore = App.stores["userdb"] as UserdbStore;

                    Dictionary<string, fsData> content = new Dictionary<string, fsData>();
                    content.Add("events", new fsData(offlineEvents[pushIndex]));
                    content.Add("v", new fsData(userdbStore.playerInfo.v));


                    App.network.SendAsync("push", new fsData(content), new ReceiveCallback(PushDataThenPullCallback), new SendCallback(PushDataSendThenPullCallback));
                }
                else
                {
                    PullData(false, new ReceiveCallback(PullDataCallback), new SendCallback(PullDataSendCallback), null);
                }
            }
            else
            {
                // Unlike PushDataCallback, a reply other than 409 or 410 still goes on to an
                // incremental pull, so the pull decides the sync result.
                RestoreOfflineEvents();

                if (type.Equals("409"))
                {
                    ClearPlayerData();
                    PullData(true, new ReceiveCallback(PullDataCallback), new SendCallback(PullDataSendCallback), null);
                }
                else if (type.Equals("410"))
                {
                    ClearPlayerData();
                    PullData(true, new ReceiveCallback(PullDataCallback), new SendCallback(PullDataSendCallback), null);
                }
                else
                {
                    PullData(false, new ReceiveCallback(PullDataCallback), new SendCallback(PullDataSendCallback), null);
                }
            }
        }

        //==========================================================
        // get center infomations
        //==========================================================
        
        private void InitServer()
        {
            // Center address and API key come from AssetBundleManager.clientInfo; an empty address
            // or no internet fails the sync without a request.
            string address = AssetBundleManager.clientInfo.centerAddress;
            string apiKey = AssetBundleManager.clientInfo.centerApiKey;

            if (debug)
            {
                Print(string.Format("InitServer: {0}",address));
            }

            if (Application.internetReachability == NetworkReachability.NotReachable || string.IsNullOrEmpty(address))
            {
                App.networkState = NetworkState.Offline;
                Sychronized(false);
            }
            else
            {
                // The handler is attached before the request, and DecodeServerResponse detaches
                // itself first, so each InitServer call handles one response.
                WebHelpers.httpResCallbackHandler += DecodeServerResponse;

				WebHelpers.CreatHttpRequest(address + "/servers", apiKey, string.Empty,"GET");
            }
        }

        private void DecodeServerResponse(bool isSuccess, HttpStatusCode httpStatusCode, string response )
        {
            WebHelpers.httpResCallbackHandler -= DecodeServerResponse;
            if (debug)
            {
                Print(string.Format("DecodeServerResponse: {0},{1}", isSuccess, response));
            }

            if (!isSuccess)
            {
                // A 401 or 410 from the center also pushes a "Tip" activity with a fixed message
                // before the sync fails.
                if (httpStatusCode == HttpStatusCode.Unauthorized || httpStatusCode == HttpStatusCode.Gone)
                {
                    ActivityActionsCreator.Push("Tip", new fsData("客户端已经失效，需要重新下载安装新版本"));
                }

                App.networkState = NetworkState.Offline;
                Sychronized(false);
            }
            else
            {
                // The response must parse as a JSON array; the whole list is stored under
                // "servers" through SetDataFromCenter before one entry is chosen.
                List<fsData> items = Json.Parse(response).AsList;

                fsData serversData = fsData.CreateDictionary();
                Dictionary<string, fsData> serversMap = serversData.AsDictionary;
                serversMap["servers"] = new fsData(items);

                SettingActionsCreator.SetDataFromCenter(serversData);

                // Only the first server is used; an empty list or a missing or empty "addr" fails
                // the sync.
                Dictionary<string, fsData> targetServerMap = items != null && items.Count > 0 ? items[0].AsDictionary : null;

                if (targetServerMap!=null && targetServerMap.ContainsKey("addr") && !string.IsNullOrEmpty(targetServerMap["addr"].AsString))
                {
                    string addr = targetServerMap["addr"].AsString;
                    // addr is read as host:port: the text before the first colon is the host and
                    // the text between the first and second colon is parsed as the port.
                    string[] ip = addr.Split(':');

                    string host = ip[0];
                    int port = int.Parse(ip[1]);

                    // The client is initialised with that host and port, and ConnectCallback then
                    // carries on the login chain.
                    App.network.Init(host, port);
                    App.network.ConnectAsync(ConnectCallback);
                    
                }
                else
                {
                    App.networkState = NetworkState.Offline;
                    Sychronized(false);
                }
            }
        }

        /// <summary>
        /// Empties five player stores, the userEvents log among them, so unsent cached events are
        /// discarded too.
        /// </summary>
        public void ClearPlayerData()
        {
            if (debug)
            {
                Print("ClearPlayerData");
            }

            UserdbStore userdbStore = App.stores["userdb"] as UserdbStore;
            LogStore userEventsStore = App.stores["userEvents"] as LogStore;
            FriendsStore friendsStore = App.stores["friends"] as FriendsStore;
            LevelRankFriendsStore levelRankFriendsStore = App.stores["levelRankFriends"] as LevelRankFriendsStore;
            MailsStore mailsStore = App.stores["mails"] as MailsStore;

            userdbStore.Clear();
            userEventsStore.Clear();
            friendsStore.Clear();
            levelRankFriendsStore.Clear();
            mailsStore.Clear();

           
        }

        /// <summary>
        /// Every "event" reply updates player info from its body, whichever call sent the event.
        /// </summary>
        private void GlobalEventCallback(int sid, string type, fsData body)
        {
            if (type.Equals("event"))
            {
                SettingActionsCreator.SetPlayerInfoFromServer(body);
            }
        }

        private void GlobalPullCallback(int sid, string type, fsData body)
        {
            if (type.Equals("pull"))
            {
            }
        }

        /// <summary>
        /// Every "push" acknowledgement also updates player info from its body, in addition to the
        /// push callbacks moving on to the next batch.
        /// </summary>
        private void GlobalPushCallback(int sid, string type, fsData body)
        {
            if (type.Equals("push"))
            {
                SettingActionsCreator.SetPlayerInfoFromServer(body);
            }
        }

        //==========================================================
        // timestamp
        //==========================================================

        private void GlobalAuthorizeCallback(int sid, string type, fsData body)
        {
            // Only the authorize reply (AUTHORIZE_SID with type "200") updates the client-server
            // time difference.
            if (sid == NetworkClient.AUTHORIZE_SID && type.Equals("200"))
            {
                SettingActionsCreator.SetTimeDiffFromServer(body);
            }
        }

        private void Print(string msg)
        {
            Debug.Log(msg);
        }


    }




}
