// Stand-in for the WeChat share component: only used as the type of inspector fields.
using UnityEngine;

public class WeChatShares : MonoBehaviour { }
