 /*
  * A TCP client that frames each message as a two-byte big-endian byte count followed by UTF-8
  * text of the form sid,type,body. A request takes a fresh sid from a counter kept in PlayerPrefs
  * and registers a ReceiveCallback and a timeout Timer under that sid. The reply carrying the same
  * sid removes both and is handed on; sid 0 is a server push and sid 1 the authorization. Socket
  * completions and timers run off the main thread, so they queue NetworkClientEvent objects to
  * NetworkClientHelper.Instance, which must exist, and that component runs them in Update. Init
  * must come before connecting, and replies are read only after AuthorizeAsync has started the
  * receive loop.
  */
 using System;
 using System.Collections.Generic;
 using System.Net.Sockets;
 using System.Text;
 using System.Threading;
 using FullSerializer;
 using UnityEngine;

 namespace Norvotor {

     //-1 系统消息
     //0  服务器推送
     //1  授权
     //2+ 普通网络请求

     public class NetworkClient {
         //push协议号0(系统保留)
         public const int PUSH_SID = 0;

         //授权协议号1(系统保留)和协议名
         public const int AUTHORIZE_SID = 1;
         /// <summary>
         /// Type sent with the authorization request on sid 1.
         /// </summary>
         public const string AUTHORIZE_TYPE = "0";

         //网络连接时timer id
         private const int CONNECT_TIMER_ID = -1;

         //网络断开时timer id
         private const int DISCONNECT_TIMER_ID = -2;

         //连接timeout时长
         private const int CONNECT_TIMEOUT = 5000;

         //断开连接timeout时长
         private const int DISCONNECT_TIMEOUT = 5000;

         //发送timeout时长
         private const int SEND_TIMEOUT = 5000;

         //接收timeout时长
         private const int RECEIVE_TIMEOUT = 5000;

         //请求timeout时长
         private const int SR_TIMEOUT = 5000;

         //请求额外加的字节数
         private const int EXTRA_BYTE_SIZE = 2;

         //buffer长度
         private const int BUFFER_SIZE = 4096;

         //打印测试信息
         public static bool debug = false;

         /// <summary>
         /// Set by Init; an empty host means isInited is false.
         /// </summary>
         private string host = string.Empty;
         private int port;
         /// <summary>
         /// Shared by every call. Connect may replace it, and Close or the zero-byte read path may
         /// null it, so each async state object keeps its own reference.
         /// </summary>
         private Socket clientSocket;

         //按照BUFFER_SIZE初始化
         private byte[] receiveBuffer = new byte[BUFFER_SIZE];

         /// <summary>
         /// Each lock guards one dictionary, which the caller's thread, socket completion threads
         /// and timer threads all touch.
         /// </summary>
         private object _callbackLock = new object();
         private object _timerLock = new object();
         /// <summary>
         /// Receive callbacks by sid, each waiting for the reply with that sid.
         /// </summary>
         private Dictionary<int, ReceiveCallback> _receiveCallbacks = new Dictionary<int, ReceiveCallback>();
         /// <summary>
         /// One-shot timeout timers by sid. CONNECT_TIMER_ID and DISCONNECT_TIMER_ID are negative,
         /// so they never share a key with a request's sid.
         /// </summary>
         private Dictionary<int, Timer> _timers = new Dictionary<int, Timer>();

         //连接状态对象
         private class ConnectStateObject {
             public Socket workSocket;
             public ConnectCallback connectCallback;
         }

         //断开连接状态对象
         private class DisConnectStateObject {
             public Socket workSocket;
             public DisConnectCallback disConnectCallback;
         }

         //发送状态对象
         private class SendStateObject {
             public Socket workSocket;
             public byte[] buffer;
             /// <summary>
             /// Bytes sent so far and bytes to send, both counted in the framed buffer including
             /// the two-byte prefix.
             /// </summary>
             public ushort currentLength;
             public ushort targetLength;
             /// <summary>
             /// Kept so the send and timeout reports can name the request.
             /// </summary>
             public int sid;
             public string type;
             public string body;
             public SendCallback sendCallback;
         }

         //接收状态对象
         private class ReceiveStateObject {
             //接收socket
             public Socket workSocket;
             //缓冲区
             public byte[] buffer;
             //当前缓冲位置
             public ushort currentLength;
             //目标长度
             public ushort targetLength;
             //消息缓冲
             public StringBuilder sb;
             //跨读取的UTF-8解码
             public Decoder decoder;
             //是否读过头
             public bool hasRead;
         }

         /// <summary>
         /// Each read advances and stores the counter, so a request must read it only once. A
         /// stored 7 gives 8, and a stored value of 1 or less, or Int32.MaxValue, restarts at 2.
         /// The value survives restarts through PlayerPrefs.
         /// </summary>
         private int clientSid {
             get {
                 var sid = PlayerPrefs.GetInt("NetworkSid");
                 if (sid <= 1 || sid == Int32.MaxValue) {
                     sid = 2;
                 }
                 else {
                     sid++;
                 }
                 PlayerPrefs.SetInt("NetworkSid", sid);
                 return sid;
             }
         }

         //是否已经连接
         public bool isConnected {
             // Connected reflects the last socket operation rather than a live check;
             // IsRealConnected refreshes it.
             get { return clientSocket != null && clientSocket.Connected; }
         }

         public bool isInited {
             get
             {
                 return !String.IsNullOrEmpty(host);
             }
         }

         /// <summary>
         /// Does a non-blocking zero-byte send so that Connected reflects a fresh I/O attempt. A
         /// SocketException is ignored, and the blocking mode is put back. A socket must exist, so
         /// call this only after a connect.
         /// </summary>
         public bool IsRealConnected()
         {
             bool wasBlocking = clientSocket.Blocking;
             try
             {
                 clientSocket.Blocking = false;
                 clientSocket.Send(new byte[1], 0, 0);
             }
             catch (SocketException)
             {
             }
             finally
             {
                 clientSocket.Blocking = wasBlocking;
             }
             return clientSocket.Connected;
         }

         //初始化只需说明ip和端口
         public void Init(string host, int port) {
             this.host = host;
             this.port = port;
             if (debug)
                 Print(String.Format("Init: Host[{0}], Port[{1}]", host, port));
         }

         //连接到服务器上就可以通讯了，必须确保完成以后才可以请求，否则会报错
         //sync
         public void Connect() {
             if (debug)
                 Print(String.Format("Connect: Host[{0}], Port[{1}]", host, port));
             // .NET, unlike Mono, refuses a blocking connect on a socket that DisConnect has
             // disconnected, so that socket is replaced by a new one.
             var old = clientSocket;
             // CompareExchange lets only one of Connect and the zero-byte path of ReceiveCallback
             // take the old socket and close it.
             if (old != null && !old.Connected && Interlocked.CompareExchange(ref clientSocket, null, old) == old)
             {
                 old.Close();
             }
             if (clientSocket == null)
             {
                 clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
             }
             // Both apply to the blocking Send and Receive calls, in milliseconds.
             clientSocket.SendTimeout = SEND_TIMEOUT;
             clientSocket.ReceiveTimeout = RECEIVE_TIMEOUT;
             // Failure is only logged; callers check isConnected afterwards.
             try {
                 clientSocket.Connect(host, port);
             }
             catch (Exception ex) {
                 if (debug)
                     Print(String.Format("Connect: {0}", ex.Message));
             }
             if (debug)
                 Print(String.Format("Connect: {0}", isConnected));
         }

         //async
         public void ConnectAsync(ConnectCallback connectCallback) {
             if (debug)
                 Print(String.Format("Connect: Host[{0}], Port[{1}]", host, port));
             if (clientSocket == null)
             {
                 clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
             }
             var state = new ConnectStateObject();
             state.workSocket = clientSocket;
             state.connectCallback = connectCallback;
             // One-shot timer, due once after CONNECT_TIMEOUT ms. Whichever of it and
             // ConnectCallback first removes it from _timers reports the result.
             var timer = new Timer(ConnectTimeOutCallback, state, CONNECT_TIMEOUT, Timeout.Infinite);
             RegisterTimer(CONNECT_TIMER_ID, timer);
             try
             {
                 clientSocket.BeginConnect(host, port, ConnectCallback, state);
             }
             catch (Exception ex)
             {
                 if (debug)
                 {
                     Print(String.Format("Connect: {0}", ex.Message));
                     Print(String.Format("Connect: {0}", false));
                 }
                 // When BeginConnect throws, no completion will come, so the timer is dropped and
                 // the callback runs at once on the calling thread, not through the queue.
                 UnRegisterTimer(CONNECT_TIMER_ID, false);
                 if (connectCallback != null)
                     connectCallback(false);
             }
         }

         //断开连接(不会关闭socket，可以重连)
         //sync
         public void DisConnect() {
             try {
                 // The true flag lets the socket be reused; a null socket throws into the catch
                 // and is only logged.
                 clientSocket.Disconnect(true);
             }
             catch (Exception ex) {
                 if (debug)
                     Print(String.Format("DisConnect: {0}", ex.Message));
             }
             if (debug)
                 Print(String.Format("DisConnect: {0}", !isConnected));
         }

         //async
         public void DisConnectAsync(DisConnectCallback disConnectCallback) {
             var state = new DisConnectStateObject();
             state.workSocket = clientSocket;
             state.disConnectCallback = disConnectCallback;
             // Same timer race as ConnectAsync, under DISCONNECT_TIMER_ID.
             var timer = new Timer(DisConnectTimeOutCallback, state, DISCONNECT_TIMEOUT, Timeout.Infinite);
             RegisterTimer(DISCONNECT_TIMER_ID, timer);
             try
             {
                 clientSocket.BeginDisconnect(true, DisConnectCallback, state);
             }
             catch (Exception ex)
             {
                 if (debug)
                 {
                     Print(String.Format("DisConnect: {0}", ex.Message));
                     Print(String.Format("DisConnect: {0}", false));
                 }
                 // As in ConnectAsync, an immediate failure is reported directly with false.
                 UnRegisterTimer(DISCONNECT_TIMER_ID, false);
                 if (disConnectCallback != null)
                     disConnectCallback(false);
             }
         }

         //断开连接(会关闭socket，不能重连，注意资源释放时才调用!!)
         public void Close() {
             if (clientSocket != null) {
                 // After this, Connect and ConnectAsync create a new socket.
                 clientSocket.Close();
                 clientSocket = null;
                 if (debug)
                     Print(String.Format("Close: Host[{0}], Port[{1}]", host, port));
             }
         }

         //验证授权
         //async
         public void AuthorizeAsync(
             string formData,
             ReceiveCallback receiveCallback,
             SendCallback sendCallback) {
             // Starts the receive loop so the authorization reply can be read. The callback is
             // registered before the send so that a quick reply finds it.
             ReceiveAsync();
             RegisterCallback(AUTHORIZE_SID, receiveCallback);
             SendAsync(AUTHORIZE_SID, AUTHORIZE_TYPE, formData, sendCallback, true);
         }

         //push协议
         public void PushAsync(
             string type,
             fsData body,
             SendCallback sendCallback
         ) {
             // A push uses sid 0 and sets no timer and no receive callback, so no reply is waited
             // for.
             SendAsync(PUSH_SID, type, Json.Generate(body), sendCallback, false);
         }

         //push协议
         public void PushAsync(
             string type,
             string body,
             SendCallback sendCallback
         ) {
             SendAsync(PUSH_SID, type, body, sendCallback, false);
         }

         //send协议，注册callback
         //async
         public void SendAsync(
             string type,
             fsData body,
             ReceiveCallback receiveCallback,
             SendCallback sendCallback) {
             // The sid is read once and used for both the callback and the frame, so the reply's
             // sid finds this callback.
             var sid = clientSid;
             RegisterCallback(sid, receiveCallback);
             SendAsync(sid, type, Json.Generate(body), sendCallback, true);
         }

         //send协议
         public void SendAsync(
             string type,
             string body,
             ReceiveCallback receiveCallback,
             SendCallback sendCallback) {
             var sid = clientSid;
             RegisterCallback(sid, receiveCallback);
             SendAsync(sid, type, body, sendCallback, true);
         }

         private void SendAsync(
             int sid,
             string type,
             string body,
             SendCallback sendCallback, bool setTimer) {
             // For sid 5, type login and body {} the text is 5,login,{}. The body may contain
             // commas, because GetPayload splits only at the first two.
             string content = string.Format("{0},{1},{2}", sid, type, body);
             var sendBuffer = GetSendBuffer(content);
             var state = new SendStateObject();
             state.workSocket = clientSocket;
             state.buffer = sendBuffer;
             state.currentLength = 0;
             // Lengths are held as ushort to match the two-byte prefix, so a framed payload fits
             // up to 65535 bytes.
             state.targetLength = (ushort)sendBuffer.Length;
             state.sid = sid;
             state.type = type;
             state.body = body;
             state.sendCallback = sendCallback;
             if (setTimer) {
                 // The timer runs from the send until ReceiveCallback takes a reply with this sid.
                 // With no reply after SR_TIMEOUT ms, ReceiveTimeOutCallback reports failure.
                 var timer = new Timer(ReceiveTimeOutCallback, state, SR_TIMEOUT, Timeout.Infinite);
                 RegisterTimer(sid, timer);
             }
             // The completion may come on another thread; SendCallback continues any partial send.
             clientSocket.BeginSend(sendBuffer, 0, sendBuffer.Length, SocketFlags.None, SendCallback, state);
         }

         //send协议，注册callback
         //sync
         public void Send(
             string type,
             fsData body,
             ReceiveCallback receiveCallback,
             SendCallback sendCallback) {
             var sid = clientSid;
             RegisterCallback(sid, receiveCallback);
             Send(sid, type, Json.Generate(body), sendCallback);
         }

         //send协议，注册callback
         //sync
         public void Send(
             string type,
             string body,
             ReceiveCallback receiveCallback,
             SendCallback sendCallback) {
             var sid = clientSid;
             RegisterCallback(sid, receiveCallback);
             Send(sid, type, body, sendCallback);
         }

         /// <summary>
         /// Blocking send with no timer. The reply still reaches the callback registered under sid,
         /// through the receive loop.
         /// </summary>
         private void Send(
             int sid,
             string type,
             string body,
             SendCallback sendCallback) {
             string content = string.Format("{0},{1},{2}", sid, type, body);
             var sendBuffer = GetSendBuffer(content);
             int count = 0;
             bool hasError = false;
             try {
                 count = clientSocket.Send(sendBuffer);
             }
             catch (Exception) {
                 // A failed send gets no reply, so its callback is removed.
                 UnRegisterCallback(sid);
                 hasError = true;
             }
             if (sendCallback != null) 
             {
                 fsData data = null;
                 // The authorization body is passed on as a plain string fsData; other bodies are
                 // parsed as JSON.
                 if (sid == AUTHORIZE_SID)
                 {
                     data = new fsData(body);
                 }
                 else
                 {
                     data = Json.Parse(body);
                 }
                 // Called directly on the calling thread. Success requires no exception and every
                 // framed byte sent.
                 sendCallback(!hasError && count == sendBuffer.Length, sid, type, data);
             }
         }

         //开启连接的接收通道(间断性多次传输数据的情况，当然可以一直开启)
         //async
         private IAsyncResult ReceiveAsync() {
             return ReceiveAsync(receiveBuffer);
         }

         /// <summary>
         /// Each start of the loop gets new state with an empty StringBuilder and a fresh UTF-8
         /// decoder. The same buffer is reused for every read of the loop.
         /// </summary>
         private IAsyncResult ReceiveAsync(byte[] buffer) {
             var state = new ReceiveStateObject();
             state.workSocket = clientSocket;
             state.buffer = buffer;
             state.sb = new StringBuilder();
             state.decoder = Encoding.UTF8.GetDecoder();
             state.hasRead = false;
             state.currentLength = 0;
             state.targetLength = 0;//第一次接收的时候不知道长度
             return clientSocket.BeginReceive(state.buffer, 0, state.buffer.Length,
                 SocketFlags.None, ReceiveCallback, state);
         }

         //处理接收发送timeout
         private void ConnectTimeOutCallback(object sender) {
             var state = sender as ConnectStateObject;
             var socket = state.workSocket;
             // Whichever of the timeout and the connect result removes the timer reports, once.
             var isFirst = UnRegisterTimer(CONNECT_TIMER_ID, true);
             if (debug)
                 Print("ConnectTimeOut");
             // Runs on a timer thread, so the result is queued, not called. It reports Connected
             // at that moment, which is true if the connect finished just then.
             var connectCallback = state.connectCallback;
             if (connectCallback != null && isFirst) {
                 var e = new NetworkClientEvent(
                             connectCallback,
                             socket.Connected
                         );
                 NetworkClientHelper.Instance.QueueEvent(e);
             }
         }

         private void DisConnectTimeOutCallback(object sender) {
             var state = sender as DisConnectStateObject;
             var socket = state.workSocket;
             // Reports !Connected, so a disconnect that completed just then still counts as
             // success.
             var isFirst = UnRegisterTimer(DISCONNECT_TIMER_ID, true);
             if (debug)
                 Print("DisConnectTimeOut");
             var disConnectCallback = state.disConnectCallback;
             if (disConnectCallback != null && isFirst)
             {
                 var e = new NetworkClientEvent(
                             disConnectCallback,
                             !socket.Connected
                         );
                 NetworkClientHelper.Instance.QueueEvent(e);
             }
         }

         private void ReceiveTimeOutCallback(object sender) {
             var state = sender as SendStateObject;
             int sid = state.sid;
             string type = state.type;
             string body = state.body;
             // With the callback removed, a reply that arrives later finds none and, unless it is
             // a push, NetworkClientHelper drops it.
             UnRegisterTimer(sid, true);
             UnRegisterCallback(sid);
             if (debug)
                 Print(String.Format("ReceiveTimeOut: {0},{1},{2}", sid, type, sid == AUTHORIZE_SID ? "***" : body));
             var sendCallback = state.sendCallback;
             if (sendCallback != null) {
                 fsData data = null;
                 if (sid == AUTHORIZE_SID) {
                     data = new fsData(body);
                 }
                 else {
                     data = Json.Parse(body);
                 }
                 // The send callback also carries the timeout, with success false. A send that
                 // completed earlier has already been reported once with true.
                 var e = new NetworkClientEvent(
                             sendCallback,
                             false,
                             sid,
                             type,
                             data
                         );
                 NetworkClientHelper.Instance.QueueEvent(e);
             }
         }

         //处理发送接收网络请求
         private void ConnectCallback(IAsyncResult ar)
         {
             var state = ar.AsyncState as ConnectStateObject;
             var socket = state.workSocket;
             try
             {
                 // Failure is only logged; the result is read from socket.Connected below.
                 socket.EndConnect(ar);
             }
             catch (Exception ex)
             {
                 if (debug)
                     Print(String.Format("Connect: {0}", ex.Message));
             }
             // The timer is cancelled before the result is reported, so the connect callback is
             // not queued again on timeout when connect already finished; after a timeout has
             // reported, the late result is not reported again.
             var isFirst = UnRegisterTimer(CONNECT_TIMER_ID, false);
             if (debug)
                 Print(String.Format("Connnect: {0}", isConnected));
             var connectCallback = state.connectCallback;
             if (connectCallback != null && isFirst)
             {
                 var e = new NetworkClientEvent(
                             connectCallback,
                             socket.Connected
                         );
                 NetworkClientHelper.Instance.QueueEvent(e);
             }

         }

         private void DisConnectCallback(IAsyncResult ar)
         {
             var state = ar.AsyncState as DisConnectStateObject;
             var socket = state.workSocket;
             try
             {
                 socket.EndDisconnect(ar);
             }
             catch (Exception ex)
             {
                 if (debug)
                     Print(String.Format("DisConnect: {0}", ex.Message));
             }
             // As in ConnectCallback, only the first to remove the timer reports.
             var isFirst = UnRegisterTimer(DISCONNECT_TIMER_ID, false);
             if (debug)
                 Print(String.Format("DisConnnect: {0}", !isConnected));
             var disConnectCallback = state.disConnectCallback;
             if (disConnectCallback != null && isFirst)
             {
                 var e = new NetworkClientEvent(
                             disConnectCallback,
                             !socket.Connected
                         );
                 NetworkClientHelper.Instance.QueueEvent(e);
             }
         }

         private void SendCallback(IAsyncResult ar) {
             var state = ar.AsyncState as SendStateObject;
             var socket = state.workSocket;
             int count = socket.EndSend(ar);
             // A partial send continues from where it stopped: with 100 bytes to send and 60 sent,
             // the next BeginSend starts at offset 60 for 40 bytes.
             state.currentLength += (ushort)count;
             if (state.currentLength < state.targetLength) {
                 socket.BeginSend(
                     state.buffer, state.currentLength, state.targetLength - state.currentLength,
                     SocketFlags.None, SendCallback, state);
             }
             else {
                 int sid = state.sid;
                 string type = state.type;
                 string body = state.body;
                 if (debug)
                     Print(String.Format("Send: {0},{1},{2}", sid, type, sid == AUTHORIZE_SID ? "***" : body));
                 // A completed send is reported through the main-loop queue, as the synchronous
                 // Send reports it.
                 var sendCallback = state.sendCallback;
                 if (sendCallback != null) {
                     var e = new NetworkClientEvent(
                                 sendCallback,
                                 true,
                                 sid,
                                 type,
                                 sid == AUTHORIZE_SID ? new fsData(body) : Json.Parse(body)
                             );
                     NetworkClientHelper.Instance.QueueEvent(e);
                 }
             }
         }

         private void ReceiveCallback(IAsyncResult ar) {
             // The state object carries a partly read prefix, the decoder and the text across
             // reads, so one message may span several callbacks.
             var state = ar.AsyncState as ReceiveStateObject;
             var socket = state.workSocket;
             int count;
             try {
                 count = socket.EndReceive(ar);
             }
             catch (Exception ex) {
                 if (debug)
                     Print(String.Format("Receive: {0}", ex.Message));
                 // An error ends the receive loop, since no new receive is begun.
                 return;
             }
             if (count > 0) {
                 int start = 0;
                 // One read may end one message and begin the next, so each message in it is taken
                 // in turn; the prefix itself may also be split across two reads.
                 while (start < count) {
                     if (!state.hasRead) {
                         // The two prefix bytes are shifted in high byte first: bytes 0x01 then
                         // 0x2C give 0x012C, which is 300. currentLength counts the bytes until
                         // both are in, then restarts at 0 for the body.
                         state.targetLength = (ushort)((state.targetLength << 8) | state.buffer[start++]);
                         if (++state.currentLength < EXTRA_BYTE_SIZE)
                             continue;
                         state.hasRead = true;
                         state.currentLength = 0;
                     }
                     // The decoder keeps a multi-byte UTF-8 character split across two reads until
                     // its last byte arrives.
                     int length = Math.Min(count - start, state.targetLength - state.currentLength);
                     var chars = new char[state.decoder.GetCharCount(state.buffer, start, length)];
                     state.decoder.GetChars(state.buffer, start, length, chars, 0);
                     state.sb.Append(chars);
                     state.currentLength += (ushort)length;
                     start += length;
                     if (state.currentLength >= state.targetLength) {
                         string message = state.sb.ToString();
                         if (debug)
                             Print(String.Format("Receive: {0}", message));
                         int sid;
                         string type;
                         fsData body;
                         // The reply's sid finds its timer and callback. Both are removed, so each
                         // reply is delivered once.
                         GetPayload(message, out sid, out type, out body);
                         UnRegisterTimer(sid, false);
                         var callback = UnRegisterCallback(sid);
                         // A push has no registered callback; isPush lets the helper still raise
                         // its global receive events.
                         var isPush = sid == PUSH_SID;
                         var e = new NetworkClientEvent(callback, sid, type, body, isPush);
                         NetworkClientHelper.Instance.QueueEvent(e);
                         // Resets for the next message, which may start later in this same buffer.
                         state.hasRead = false;
                         state.currentLength = 0;
                         state.targetLength = 0;
                         state.sb.Length = 0;
                     }
                 }
                 // The next receive is armed once every byte of this read is taken, so server
                 // pushes keep arriving.
                 socket.BeginReceive(state.buffer, 0, state.buffer.Length, SocketFlags.None, ReceiveCallback, state);
             }
             else {
                 // A zero-byte read means the server closed the connection, or DisConnect ended it;
                 // the socket is closed unless Connect has already replaced it, and the receive
                 // loop ends.
                 if (Interlocked.CompareExchange(ref clientSocket, null, socket) == socket) {
                     socket.Close();
                 }
                 if (debug)
                     Print("DisConnect: By Server");
             }
         }

         //把发送内容内容编码
         private byte[] GetSendBuffer(string message) {
             // The prefix counts UTF-8 bytes, not characters, because the receiver counts bytes.
             var payload = Encoding.UTF8.GetBytes(message);
             // SwitchEndian then BitConverter puts the high byte first on a little-endian host:
             // 300 (0x012C) becomes bytes 0x01, 0x2C, in the order ReceiveCallback reads them.
             var sizeInfo = BitConverter.GetBytes(SwitchEndian((ushort)payload.Length));
             var sendBuffer = new byte[EXTRA_BYTE_SIZE + payload.Length];
             sizeInfo.CopyTo(sendBuffer, 0);
             payload.CopyTo(sendBuffer, EXTRA_BYTE_SIZE);
             return sendBuffer;
         }

         //把接收的消息解码
         private void GetPayload(string message, out int sid, out string type, out fsData body) {
             // Defaults when a part is missing: sid -1 (~0) and an empty type.
             sid = ~0;
             type = string.Empty;
             var index = message.IndexOf(',');
             // With no comma, index is -1, so the substring below keeps the whole text. A leading
             // comma keeps sid -1 and drops that comma. E.g. 5,login,{} gives 5, login and {}.
             if (index > 0) {
                 try
                 {
                     sid = Int32.Parse(message.Substring(0, index));
                 }
                 catch (Exception)
                 { Print("error:invalid sid"); }
             }
             message = message.Substring(index + 1);
             if (!string.IsNullOrEmpty(message)) {
                 index = message.IndexOf(',');
                 if (index > 0) {
                     type = message.Substring(0, index);
                 }
                 message = message.Substring(index + 1);
             }
             // An empty remaining body becomes an empty dictionary and is not parsed.
             if (!string.IsNullOrEmpty(message)) {
                 body = Json.Parse(message);
             }
             else {
                 body = fsData.CreateDictionary();
             }
         }

         //交换高低字节
         private ushort SwitchEndian(ushort value) {
             // Swaps the two bytes: 0x012C becomes 0x2C01.
             return (ushort)(((value & 0xff) << 8) | ((value & 0xff00) >> 8));
         }

         private void RegisterCallback(int sid, ReceiveCallback receiveCallback) {
             lock (_callbackLock) {

                 // A second registration under the same sid replaces the first callback.
                 if (_receiveCallbacks.ContainsKey(sid)) {
                     _receiveCallbacks[sid] = receiveCallback;
                 }
                 else {
                     _receiveCallbacks.Add(sid, receiveCallback);
                 }
             }
         }

         private ReceiveCallback UnRegisterCallback(int sid) {
             lock (_callbackLock) {

                 // Returns and removes the callback, or returns null when none is registered, so
                 // each callback is taken once.
                 if (_receiveCallbacks.ContainsKey(sid)) {
                     var ret = _receiveCallbacks[sid];
                     _receiveCallbacks.Remove(sid);
                     return ret;
                 }
                 else {
                     return null;
                 }
             }
         }

         private void RegisterTimer(int sid, Timer timer) {
             lock (_timerLock) {

                 // A timer already under this sid is disposed before it is replaced; e.g. a second
                 // ConnectAsync replaces the first's timer.
                 if (_timers.ContainsKey(sid)) {
                     var old = _timers[sid];
                     if (old != null)
                         old.Dispose();
                     _timers[sid] = timer;
                 }
                 else {
                     _timers.Add(sid, timer);
                 }
             }
         }

         /// <summary>
         /// Returns true only to the caller that removed the entry. ConnectCallback and the connect
         /// timeout rely on this to report only once.
         /// </summary>
         private bool UnRegisterTimer(int sid, bool timeOut) {
             lock (_timerLock) {

                 if (_timers.ContainsKey(sid)) {
                     var timer = _timers[sid];
                     if (timer != null)
                         timer.Dispose();
                     _timers.Remove(sid);
                     return true;
                 }
             }
             return false;
         }

         private void Print(string msg) {
             // Wraps the message in Unity rich-text colour tags for the console.
             Debug.Log(
                     "<color=yellow> [Net]" + msg + "</color>"
                 );
         }
     }
 }
