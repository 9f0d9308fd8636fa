/*
 * Runs the login chain from the login button to entering the Main scene. StartLogin checks the
 * channel, the network and the server status. Guest-style channels then go through GuestLogin,
 * which either reuses a cached access token or gets a guest token from the center server at
 * /guests and exchanges it at /auth for account data and an access token. Handshake connects to
 * the game server and authorizes with that token, after which local data is pushed, server data is
 * pulled and applied, and Main is loaded. Each step is an asynchronous callback, and failures
 * after StartLogin close the overlay and call Loading() with its defaults, which loads Main
 * without setting the state to Online.
 */
#define FakeData
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using UnityEngine;
using Norvotor;

public class LoginLogic {
	private static LoginLogic _instance;

	public static bool debug = false;

	/// <summary>
	/// Created on first access and kept from then on. The public constructor still allows other
	/// instances.
	/// </summary>
	public static LoginLogic Instance {
		get {
			if (_instance == null) {
				_instance = new LoginLogic ();
			}
			return _instance;
		}
	}

	public LoginLogic() {}

	/// <summary>
	/// 游戏启动
	/// </summary>
	public bool StartLogin() 
	{
        var para = new Dictionary<string, object>();
		para.Add ("info", "clickLogin");
		TalkingDataGA.OnEvent ("点击登录", para);

        // 这里就直接调用H5login了，不再走SDK的login，如果是H5sdk，会ui闪动一下
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The center address and key are handed to the Android activity before any check, so the
		// native side has them even when one of the early returns below is taken.
		string key = WELTEZA.AssetBundleManager.clientInfo.centerApiKey;
		string url = WELTEZA.AssetBundleManager.clientInfo.centerAddress;
		jo.Call("setVerifyParams", url, key);

		// The state stays Offline unless PullUserDataCallback completes a login.
		App.networkState = NetworkState.Offline;

        // A channel without a center address cannot log in, so the player is only offered the quit
        // dialog, with an empty countDown value.
        if (! string.IsNullOrEmpty(App.gameChannel) && string.IsNullOrEmpty(url)) {
            fsData dataMsg = fsData.CreateDictionary();
            Dictionary<string, fsData> dic = dataMsg.AsDictionary;
            dic ["message"] = new fsData("程序出现异常，需要重启");
            dic ["countDown"] = new fsData();
            App.loadingView.SetLoading(false); // 关闭进度条
            ActivityActionsCreator.Push("QuitAppConfirm", new fsData(dic));

            return true;
        }

		UserdbStore store = App.stores["userdb"] as UserdbStore;
		long playerId = store.playerInfo.id;

		// The method returns false when a known player may go on with local data, or when the
		// server is under maintenance or halted. It returns true after a tip for first-time
		// players and after a login has been started.
		if (Application.internetReachability == NetworkReachability.NotReachable || (string.IsNullOrEmpty(App.gameChannel) && string.IsNullOrEmpty(url))) {	// 如果没网或者没有渠道
			if (playerId == 0) {	// 没有登录过游戏
				App.loadingView.SetLoading(false);	// 关闭进度条
				ActivityActionsCreator.Push("Tip", new fsData("首次登录需要连接网络，请保持网络通畅，重新进入游戏。"));	// 提示框
				return true;
			}
			return false;
		} else if (!App.network.isInited) {	// 如果有外网，没有登录，尝试获取服务器信息

			// InitServer is started, but login is not retried here; a known player goes on with
			// local data.
			App.app.InitServer();

			if (playerId == 0) {	// 没有登录过游戏
				App.loadingView.SetLoading(false);	// 关闭进度条
				ActivityActionsCreator.Push("Tip", new fsData("首次登录必须正常获取服务器列表，请连接网络进入游戏。"));
				return true;
			}
			return false;

		} else {	// 如果这些都没问题，才开始登录
			ServersStore serversStore = App.stores["servers"] as ServersStore;
			// Only the server stored under 1 is checked. A missing server or an empty status lets
			// login go ahead.
			ServerConfig server = serversStore.data.servers[1];
			if (server != null && ! string.IsNullOrEmpty(server.status)) {
				if (server.status == "维护" || server.status == "停机") {
					// 维护提示框
					if (server.status == "维护") {
						NoticeView.Instance.ShowMaintenanceNotice();
					} else if (server.status == "停机") {
						NoticeView.Instance.ShowHaltNotice();
					}
					
					return false;
				}
			}
			
            // Empty, apple and danjiChannels channels use the guest flow. All other channels call
            // login on the Android activity.
            if (string.IsNullOrEmpty(App.gameChannel) || App.gameChannel.Equals("apple") || danjiChannels.Contains(App.gameChannel)) {
				GuestLogin();
			} else {
				AndroidJavaClass loginPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject loginActivity = loginPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
				loginActivity.Call("login");
			}
		}
		
		return true;
	}

    /// <summary>
    /// These channels are handled like an empty channel: they log in through GuestLogin instead of
    /// the native login.
    /// </summary>
    public static string[] danjiChannels = new string[]{
        "uc",
        "vivo_standalone",
        "baidu_standalone",
        "meizu_standalone"
    };

	/// <summary>
	/// 游客登录，自动登录一个游客角色
	/// </summary>
	private void GuestLogin() {
		string url = WELTEZA.AssetBundleManager.clientInfo.centerAddress;
		string apikey = WELTEZA.AssetBundleManager.clientInfo.centerApiKey;
		
		AccessTokenStore store = App.stores["accessToken"] as AccessTokenStore;
		string accessToken = store.data;
		
		// A cached access token skips the center server and goes straight to the game server
		// handshake.
		if (!string.IsNullOrEmpty(accessToken)) {
			Handshake(accessToken);	// 并给游戏服发第一个自定义包
		} else if (!string.IsNullOrEmpty(url)) {  // 其实url在StartLogin已经判断不为空了

            if (string.IsNullOrEmpty(App.gameChannel) || App.gameChannel.Equals("apple") || danjiChannels.Contains(App.gameChannel) ) {

                if (Application.internetReachability != NetworkReachability.NotReachable) {
                    // 绑定回调函数
                    WebHelpers.httpResCallbackHandler += GuestLoginCallback;
                    // 两次捕鱼来中心服登录：第一次以guest角色来获取middlewareToken
                    WebHelpers.CreatHttpRequest(url + "/guests", apikey, string.Empty, "POST");
                }
            }
		}
    }

    /// <summary>
    /// Handles the reply to the /guests request. It removes itself from the shared handler first,
    /// so it does not also receive the /auth reply that CenterAuth subscribes for next. Status 401
    /// or 410 adds a tip before the common fallback, and an empty body is treated as a failure.
    /// </summary>
    void GuestLoginCallback(bool isSuccess, System.Net.HttpStatusCode httpStatusCode, string response) {

        if (debug) {
            Print(string.Format("GuestLoginCallback: {0},{1}", isSuccess, httpStatusCode));
        }

        WebHelpers.httpResCallbackHandler -= GuestLoginCallback;
        
        if (!isSuccess) {
            if (httpStatusCode == System.Net.HttpStatusCode.Unauthorized || httpStatusCode == System.Net.HttpStatusCode.Gone) {
                ActivityActionsCreator.Push ("Tip", new fsData("客户端已经失效，需要重新下载安装新版本"));
            }
            App.loadingView.SetLoading(false); // 关闭进度条
            App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）

            return;
        }
        
        if (string.IsNullOrEmpty(response)) { // 和失败的处理一样
            App.loadingView.SetLoading(false); // 关闭进度条
            App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
            return;
        }
        
        // isSdkInit is set as soon as a guest token arrives, before /auth has answered.
        App.isSdkInit = true;
        
        Dictionary<string, fsData> dic = Json.Parse(response).AsDictionary;
        string token = dic ["token"].AsString; // 获取中心服给的token，accesstoken
        
        CenterAuth("guest", token);
    }
    
    private void CenterAuth(string provider, string token) {
        // 手机连入中心服
        fsData data = fsData.CreateDictionary();
        Dictionary<string, fsData> dic = data.AsDictionary;
        dic ["token"] = new fsData(token);
        dic ["provider"] = new fsData(provider);
        string json = Json.Generate(dic);
        
        string url = WELTEZA.AssetBundleManager.clientInfo.centerAddress;
        string apikey = WELTEZA.AssetBundleManager.clientInfo.centerApiKey;
        WebHelpers.httpResCallbackHandler += CenterAuthCallback;
        WebHelpers.CreatHttpRequest(url + "/auth", apikey, json, "POST");
    }
    
    /// <summary>
    /// Uses the same failure handling as GuestLoginCallback. A non-empty reply is the account JSON
    /// whose id, username, nickname, provider and access_token are read later.
    /// </summary>
    void CenterAuthCallback(bool isSuccess, System.Net.HttpStatusCode httpStatusCode, string response) {
        
        if (debug) {
            Print(string.Format("CenterAuthCallback: {0},{1}", isSuccess, httpStatusCode));
        }

        WebHelpers.httpResCallbackHandler -= CenterAuthCallback;
        
        if (!isSuccess) {
            if (httpStatusCode == System.Net.HttpStatusCode.Unauthorized || httpStatusCode == System.Net.HttpStatusCode.Gone) {
                ActivityActionsCreator.Push ("Tip", new fsData("客户端已经失效，需要重新下载安装新版本"));
            }
            App.loadingView.SetLoading(false); // 关闭进度条
            App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）

            return;
        }
        
        if (string.IsNullOrEmpty(response)) { // 和失败的处理一样
            App.loadingView.SetLoading(false); // 关闭进度条
            App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
            return;
        }
        
        // 再次根据游戏类型（单机、多机），向游戏服务器，拿客户端数据
        StartServerAuth(response);
	}

	/// <summary>
	/// 判断具体如何分流数据，用网上老账号id找，如找到老账号，将当前设备的数据清除。
	/// </summary>
	/// <param name="response">Response.</param>
	public void StartServerAuth(string response) { 
		
		if (debug) {
			Print("StartServerAuth");
		}
		
		Dictionary<string, fsData> dic = Json.Parse(response).AsDictionary; // 获取客户端信息（用userName判断数据库信息）
        // LastID holds the account id of the previous login on this device. When a different
        // account logs in, local data is synchronized, then cleared, and only then is the new
        // account written. The callback runs whether or not the sync succeeded.
        long accid = dic["id"].AsInt64;
		
		// 数据缓存的中心服
		if (PlayerPrefs.HasKey("LastID") && long.Parse(PlayerPrefs.GetString("LastID")) != accid) {
            App.eventHelper.TrySynchronize((bool success) => {
                App.eventHelper.ClearPlayerData();
                CoverDataFromData(dic);
            }, "StartServerAuth");
		} else {
			CoverDataFromData(dic);
		}
	}

	/// <summary>
	/// 更新数据
	/// </summary>
	private void CoverDataFromData(Dictionary<string, fsData> dic) {
		// 获取access_token, 手机连捕鱼来服的入场券
		string accessToken = dic["access_token"].AsString;

		// 将捕鱼来服的入场券（accessToken）缓存到本地
		SettingActionsCreator.SetAccessToken(new fsData(accessToken));

		// 账号的信息, 用id更新也是可以的
		long guestId = dic["id"].AsInt64;
		string guestName = dic["username"].AsString;
		string guestNick = dic["nickname"].AsString;
		string guestProvider = dic["provider"].AsString;

		// 账号的信息，要持久化缓存到本地
		fsData data = fsData.CreateDictionary();
		Dictionary<string, fsData> info = data.AsDictionary;
		info ["id"] = new fsData(guestId);
		info ["username"] = new fsData(guestName);
		info ["nickname"] = new fsData(guestNick);
		info ["provider"] = new fsData(guestProvider);

		// 缓存到本地
		SettingActionsCreator.SetDataFromCenter(data);

		// 角色id发生变化，设定最后一次服务器guid，方便查看数据
		UserdbStore userdb = App.stores ["userdb"] as UserdbStore;
		// LastID is read from the userdb store after SetDataFromCenter, not from dic, so it
		// records whatever id the store holds at this point.
		PlayerPrefs.SetString ("LastID", userdb.playerInfo.id.ToString ());

        App.app.InitTdData();
        
		// The access token from the reply is used directly, not reread from the copy cached above.
		Handshake(accessToken); // 并给游戏服发第一个自定义包
	}

	/// <summary>
	///  (1)手机连入捕鱼来服务器（离线情况下，不连，以后发送的消息直接进入队列中）
	///  (2)握手
	/// </summary>
	private void Handshake(string accessToken) {
		
		UserdbStore userdbStore = App.stores["userdb"] as UserdbStore;
		string deviceId = userdbStore.playerInfo.guid;

        var para = new Dictionary<string, object>();
		para.Add ("deviceId", deviceId);
		para.Add ("channel", App.gameChannel);
		TalkingDataGA.OnEvent ("请求登录", para);

		// Any existing connection is dropped, so authorization runs on a fresh one. isConnected is
		// read right after Connect, so if the connection is not up by then, the login falls back
		// to offline Main.
		if (App.network.isConnected) {
			App.network.DisConnect();
		}
        App.network.Connect();

		if (App.network.isConnected) {
			// The token is URL-escaped because it is sent inside a token=... form string.
			App.network.AuthorizeAsync("token=" + WWW.EscapeURL(accessToken), AuthorizeCallback, null);	// 依赖于Token，识别我是谁，甚至账号是否到期
		} else {
            App.loadingView.SetLoading(false); // 关闭进度条
            App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
        }
	}

	void AuthorizeCallback(int sid, string type, fsData body) { 

		if (debug) {
			Print(string.Format("AuthorizeCallback: {0},{1},{2}", sid, type, body));
		}
		
		// Only the type "200" counts as success. Local data is then pushed before the pull,
		// through PushUserDataCallback.
		if (type.Equals("200")) {
			App.eventHelper.PushData(PushUserDataCallback);
		} else {
            App.loadingView.SetLoading(false); // 关闭进度条
            App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
        }
	}

    /// <summary>
    /// 拿服务器数据
    /// </summary>
	void PullUserData() {
		if (App.network.isConnected) {
			// The version sent is always 0. The reply carries the account under c and may carry
			// the server version v and an overwrite flag f.
			App.network.SendAsync("pull", "{\"v\":0}", PullUserDataCallback, null); // 异步方式
        } else {
            App.loadingView.SetLoading(false); // 关闭进度条
            App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
        }
    }

	void PullUserDataCallback(int sid, string type, fsData body) {

		if (debug) {
			Print(string.Format("PullUserDataCallback: {0},{1},{2}", sid, type, body));
		}
		
		// 当结果是error的情况下(比如带着huawei账号进来)
		if (App.eventHelper.IsErrorCode(type)) {
			App.loadingView.SetLoading(false); // 关闭进度条
			App.loadingView.Loading(); // 登录失败，默认进入主界面（单机）
			return;
		}

		Dictionary<string, fsData> dic = body.AsDictionary;

		// A reply with c.id means the account exists. Otherwise GetAccount creates one and the
		// pull is repeated.
		if (dic.ContainsKey("c") && dic["c"].AsDictionary.ContainsKey("id")) {
			Dictionary<string, fsData> account = dic ["c"].AsDictionary;

			string userName = string.Empty;
			string nickName = string.Empty;

			if (account.ContainsKey("username")) {
				userName = account["username"].AsString;
			}
			if (account.ContainsKey("nickname")) {
				nickName = account["nickname"].AsString;
			}
			
			UserdbStore userdb = App.stores ["userdb"] as UserdbStore;
			string oldName = userdb.playerInfo.username;
			string oldNick = userdb.playerInfo.nickname;
			
			// If the server's non-empty username or nickname differs from the local one, the local
			// names are sent through ModifyProfileName and data is pulled again once that
			// succeeds, instead of entering the game now.
			if ((!string.IsNullOrEmpty(userName) && userName != oldName) || (!string.IsNullOrEmpty(nickName) && nickName != oldNick)) {
				ModifyProfileName(oldName, oldNick); // 使用了另一个设备的account，没有因为昵称变更成功而导致的问题
			} else {
				long oldVersion = userdb.playerInfo.v;
				// A missing or non-integer v counts as equal to the local version. For example,
				// local 12 with server 10 clears all local player data, and server 12 with f true
				// clears only the userdb store. Otherwise nothing is cleared before
				// SetPlayerInfoFromServer applies the body.
				long version = dic.ContainsKey("v") && dic["v"].IsInt64 ? dic["v"].AsInt64 : oldVersion;
				bool fullOverwrite = dic.ContainsKey("f") && dic["f"].IsBool ? dic["f"].AsBool : false; // true:全覆盖 false:部分覆盖

				if (version < oldVersion) {
					App.eventHelper.ClearPlayerData();
				} else if (fullOverwrite) {
					userdb.Clear();
				}

				#region 获取服务器昵称、默认昵称（没有账号的情况）
				long accId = userdb.playerInfo.id;
				string guid = userdb.playerInfo.guid;
				// Empty fields are sent to analytics as the text null.
				string userNameTemp = string.IsNullOrEmpty(userdb.playerInfo.username) ? "null" : userdb.playerInfo.username;
				string nickNameTemp = string.IsNullOrEmpty(userdb.playerInfo.nickname) ? "null" : userdb.playerInfo.nickname;
				string providerTemp = string.IsNullOrEmpty(userdb.playerInfo.provider) ? "null" : userdb.playerInfo.provider;
                var para = new Dictionary<string, object>();
				para.Add ("deviceId", guid);
				para.Add ("id", accId.ToString());
                para.Add ("username", userNameTemp);
                para.Add ("nickname", nickNameTemp);
                para.Add ("provider", providerTemp);
                para.Add ("channel", App.gameChannel);
				TalkingDataGA.OnEvent ("登录成功", para);
				#endregion
				
				App.networkState = NetworkState.Online;
				
				// flag 为false, 将服务器的数据交换到本地的json，用新封包
				SettingActionsCreator.SetPlayerInfoFromServer (body); // setplayerinfo。每次登录有可能会变化。 

				// Mails and friends are requested with their local versions but not awaited. Main
				// loads right away, and the callbacks apply the replies when they arrive.
				TryGetMails();
                TryGetFriends();

				App.loadingView.Loading (); // 登录成功，进入主界面游戏
			}
		} else {
			GetAccount();	// 第一次登录游戏会找不到account，这里先GET一个，一个用户不能有两个account，就是第一次玩，变成两个人
		}
	}

	void TryGetMails() {
		MailsStore mailsStore = App.stores ["mails"] as MailsStore;
		fsData data = fsData.CreateDictionary ();
		Dictionary<string, fsData> dic = data.AsDictionary;
		dic ["v"] = new fsData(mailsStore.data.v);
		App.eventHelper.SendRPC ("mails", new fsData(dic), RPCmailsReceiveCallback, null, null);
	}

	void RPCmailsReceiveCallback(int sid, string type, fsData body) {
		// Replies of any other type are dropped.
		if (type.Equals ("mails")) {
			SettingActionsCreator.SetMailsFromServer (body);
		}
	}

	void TryGetFriends() {
		FriendsStore friendsStore = App.stores ["friends"] as FriendsStore;
		fsData data = fsData.CreateDictionary ();
		Dictionary<string, fsData> dic = data.AsDictionary;
		dic ["v"] = new fsData(friendsStore.data.v);
		App.eventHelper.SendRPC ("friends", new fsData(dic), RPCfriendsReceiveCallback, null, null);
	}

	void RPCfriendsReceiveCallback(int sid, string type, fsData body) {
		if (type.Equals ("friends")) {
			SettingActionsCreator.SetFriendsFromServer (body);
		}
	}

    /// <summary>
    /// 创建账户
    /// </summary>
	void GetAccount() {
		Dictionary<string, fsData> data = new Dictionary<string, fsData>();
		
		// The account event has an empty payload. AccountCallback records analytics and pulls
		// again whatever the reply type.
		fsData dataMsg = App.eventHelper.CreateEvent("account", data);

		if (App.network.isConnected) {
            App.network.SendAsync ("event", dataMsg, AccountCallback, null);
        } else {
            App.loadingView.SetLoading(false); // 关闭进度条
            App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
        }
    }

	void AccountCallback(int sid, string type, fsData body) {
		if (debug) {
			Print(string.Format("AccountCallback: {0},{1},{2}", sid, type, body));
		}
		
        var para = new Dictionary<string, object>();
		para.Add ("info", "finishAccount");
		TalkingDataGA.OnEvent ("后端创建新用户成功", para);

		PullUserData ();
    }

    /// <summary>
    /// 在进入游戏之前修改昵称
    /// </summary>
	void ModifyProfileName(string newUsername, string newNickname) {
		Dictionary<string, fsData> data = new Dictionary<string, fsData>();
		
		// The values are written as passed. PullUserDataCallback passes the locally stored names,
		// so the server is set back to them.
		data["username"] = new fsData(newUsername);
		data["nickname"] = new fsData(newNickname);
		
		fsData dataMsg = App.eventHelper.CreateEvent("profile",data);

		if (App.network.isConnected) {
			App.network.SendAsync ("event", dataMsg, ModifyProfileNameCallback, null);
        } else {
            App.loadingView.SetLoading(false); // 关闭进度条
            App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
        }
	}

	void ModifyProfileNameCallback(int sid, string type, fsData body) {
		
		if (debug) {
			Print(string.Format("ModifyProfileNameCallback: {0},{1},{2}", sid, type, body));
		}
		
		if (App.eventHelper.IsErrorCode(type)) {
			// On error the player gets a tip, the overlay closes and the game goes on offline, as on
			// the other login failures.
			ActivityActionsCreator.Push ("Tip", new fsData("登录同步信息失败，请保持网络通畅，需要进入游戏。"));
			App.loadingView.SetLoading(false); // 关闭进度条
			App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
		} else {
			PullUserData ();
		}
	}

	/// <summary>
	/// 用当前设备的id，登录服务器
	/// </summary>
	void OneMachineBindAccount() { 
		
		// Binding needs both reachability and an open connection; if either is missing, the common
		// fallback is taken.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			App.loadingView.SetLoading(false); // 关闭进度条
			App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
			return;
		}

		if (App.network.isConnected) {
			App.network.Send ("bind", new fsData (), BindCallback, null);
		} else {
			App.loadingView.SetLoading(false); // 关闭进度条
			App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
		}
	}

	void BindCallback(int sid, string type, fsData body) {

		if (debug) {
			Print(string.Format("BindCallback: {0}, {1}, {2}", sid, type, body));
		}
		
		Dictionary<string, fsData> data = body.AsDictionary;

		// 绑定失败
		if (App.eventHelper.IsErrorCode(type) && data.ContainsKey ("msg") && !data["msg"].AsDictionary.ContainsKey("Already binded")) {
			App.loadingView.SetLoading(false); // 关闭进度条
			App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
		} else { // 绑定成功或已绑定
			App.eventHelper.PushData(PushUserDataCallback);
		}
	}

	void PushUserDataCallback(bool isPushSuccess) { // 这边的push，是为了在登录Lobby场景之前，绑定onReset的动作

		if (debug) {
			Print(string.Format("PushUserDataCallback: {0}", isPushSuccess ? "success" : "failure"));
		}
	
		// A successful push leads to the pull that settles the account data, and a failed one
		// takes the common fallback.
		if (isPushSuccess) {
			PullUserData();
		} else {
			App.loadingView.SetLoading(false); // 关闭进度条
			App.loadingView.Loading (); // 登录失败，默认进入主界面（单机）
		}
	}

    /// <summary>
    /// 开始登录前的对话框
    /// </summary>
	public void Relogin() {
		// Login is loaded without the overlay after the fade delay. LastID is written first with
		// the current id, so StartServerAuth can tell whether a different account logs in next.
		App.loadingView.Loading ("Login", null, false);

		UserdbStore store = App.stores["userdb"] as UserdbStore;
		long lastId = store.playerInfo.id;
		PlayerPrefs.SetString ("LastID", lastId.ToString ());
	}

	/// <summary>
	/// Every call to this is guarded by the static debug flag.
	/// </summary>
	void Print(object message) {
		Debug.Log(message);
	}
}
