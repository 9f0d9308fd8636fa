/*
 * Declares callback signatures for connecting, disconnecting, sending and receiving messages whose
 * bodies are fsData values, plus a no-argument not-reachable notice.
 */
using UnityEngine;
using FullSerializer;

namespace Norvotor {
    public delegate void ConnectCallback(bool success);
    public delegate void DisConnectCallback(bool success);
    public delegate void SendCallback (bool success, int sid, string type, fsData body);
    public delegate void ReceiveCallback (int sid, string type, fsData body);
    public delegate void NotReachableCallback ();
}
