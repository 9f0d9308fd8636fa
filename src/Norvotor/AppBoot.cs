/*
 * AppBoot is attached by App.Boot, and its Awake connects process-wide logging and analytics.
 * Unity log messages go to raven, and dispatcher events update raven tags and TDGAMission level
 * tracking. The static InitStore registers the app's data stores, and InitConfig registers the
 * config stores in order, each waiting for its JSON asset before the next. Static flags make both
 * of them one-shot for the whole process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WELTEZA;
using FullSerializer;
using UnityEngine;
using Callavik.Promise;

namespace Norvotor
{
public class AppBoot : MonoBehaviour
{
    /// <summary>
    /// Static, so they outlive the scenes and keep InitConfig and InitStore from running more than
    /// once.
    /// </summary>
    private static bool _configBooted;
    private static bool _configAssetBooted;
    private static bool _storeBooted;

    /// <summary>
    /// Runs inside App.Boot's AddComponent call, so App.raven and App.dispatcher already exist. The
    /// three PlayerPrefs values are reset on every boot. GetDataKey is called for its side effect:
    /// a missing or rejected key clears the files in persistentDataPath here.
    /// </summary>
    private void Awake()
    {
        PlayerPrefs.SetInt("MainStartMove", 1);
        PlayerPrefs.SetInt("StartShowFPS", 0);
        PlayerPrefs.SetInt("ExpandButtonState", 1);

        Application.logMessageReceived += HandleLog;
        App.raven.onEvent += OnRavenEvent;
        App.dispatcher.Register(OnEvent);

        App.GetDataKey();

        SetupTD();

        Dictionary<string, object> advertisingData = new Dictionary<string, object>();
        advertisingData.Add("info", "finishLoadRes");
        TalkingDataGA.OnEvent("登录界面结束资源加载", advertisingData);
    }

    /// <summary>
    /// Each store is built on the global dispatcher. The userdb subscription keeps the TDGAAccount
    /// id and level in step with player data.
    /// </summary>
    public static void InitStore() {
        if (!_storeBooted) {
            _storeBooted = true;

            App.stores["music"] = new MusicStore(App.dispatcher);
            App.stores["sound"] = new SoundStore(App.dispatcher);
            App.stores["clientVersion"] = new ClientVersionStore(App.dispatcher);
            App.stores["servers"] = new ServersStore(App.dispatcher);
            App.stores["userEvents"] = new LogStore(App.dispatcher, "OfflineEvents");
            App.stores["userdb"] = new UserdbStore(App.dispatcher);
            App.stores["userdb"].DidChange += MaxCompletedLevelStoreDidChange;
            App.stores["accessToken"] = new AccessTokenStore(App.dispatcher);
            App.stores["mails"] = new MailsStore(App.dispatcher);
            App.stores["friends"] = new FriendsStore(App.dispatcher);
            App.stores["levelRankFriends"] = new LevelRankFriendsStore(App.dispatcher);
            App.stores["levelRankWorlds"] = new LevelRankWorldsStore(App.dispatcher);
            App.stores["gifts"] = new GiftsStore(App.dispatcher);
            App.stores["crystalShop"] = new CrystalShopStore(App.dispatcher);
            App.stores["actData"] = new ActDataStore(App.dispatcher);
        }
    }

    /// <summary>
    /// A second call yields a single null and ends, so callers can yield on it either way. The Init
    /// steps are yielded in the order written.
    /// </summary>
    public static IEnumerator InitConfig() {
        if (!_configBooted) {
            _configBooted = true;

            yield return InitConstantConfigStore();
            yield return InitLevelConfigStore();
            yield return InitActivityLevelConfigStore();
            yield return InitCoinShopConfigStore();
            yield return InitItemsConfigStore();
            yield return InitLevelGuideConfigStore();
            yield return InitAreaConfigStore();
        } else {
            yield return null;
        }
    }

    /// <summary>
    /// promise.result is read without checking resolved. An empty file leaves "config/constant"
    /// unregistered rather than storing an empty config.
    /// </summary>
    private static IEnumerator InitConstantConfigStore() {
        IPromise<TextAsset> promise = AssetBundleManager.loader.LoadAsset<TextAsset>(
            "configs",
            "constant.json"
        );
        yield return promise;

        string json = promise.result.text;
        if (!string.IsNullOrEmpty(json)) {
            // Unlike most config files, constant.json is parsed as a single object, not an array.
            App.stores["config/constant"] = new ConstantConfigStore(Json.Parse<ConstantConfig>(json));
        }
    }

    private static IEnumerator InitLevelConfigStore() {
        IPromise<TextAsset> promise = AssetBundleManager.loader.LoadAsset<TextAsset>(
            "configs",
            "levels.json"
        );
        yield return promise;

        string json = promise.result.text;
        if (!string.IsNullOrEmpty(json)) {
            // Levels and activity levels share LevelConfigStore. App.GetActivityLevel reads the
            // "config/activity_level" entry.
            App.stores["config/levels"] = new LevelConfigStore(Json.Parse<Level[]>(json));
        }
    }

    private static IEnumerator InitActivityLevelConfigStore() {
        IPromise<TextAsset> promise = AssetBundleManager.loader.LoadAsset<TextAsset>(
            "configs",
            "activity_level.json"
        );
        yield return promise;

        string json = promise.result.text;
        if (!string.IsNullOrEmpty(json)) {
            App.stores["config/activity_level"] = new LevelConfigStore(Json.Parse<Level[]>(json));
        }
    }

    private static IEnumerator InitCoinShopConfigStore() {
        IPromise<TextAsset> promise = AssetBundleManager.loader.LoadAsset<TextAsset>(
            "configs",
            "coin_shop.json"
        );
        yield return promise;

        string json = promise.result.text;
        if (!string.IsNullOrEmpty(json)) {
            App.stores["config/coin_shop"] = new CoinShopConfigStore(Json.Parse<CoinShopConfig[]>(json));
        }
    }

    private static IEnumerator InitItemsConfigStore() {
        IPromise<TextAsset> promise = AssetBundleManager.loader.LoadAsset<TextAsset>(
            "configs",
            "items.json"
        );
        yield return promise;

        string json = promise.result.text;
        if (!string.IsNullOrEmpty(json)) {
            App.stores["config/items"] = new ItemsConfigStore(Json.Parse<ItemsConfig[]>(json));
        }
    }

    private static IEnumerator InitLevelGuideConfigStore() {
        IPromise<TextAsset> promise = AssetBundleManager.loader.LoadAsset<TextAsset>(
            "configs",
            "level_guide.json"
        );
        yield return promise;

        string json = promise.result.text;
        if (!string.IsNullOrEmpty(json)) {
            App.stores["config/level_guide"] = new LevelGuideConfigStore(Json.Parse<LevelGuideConfig[]>(json));
        }
    }

    private static IEnumerator InitAreaConfigStore() {
        IPromise<TextAsset> promise = AssetBundleManager.loader.LoadAsset<TextAsset>(
            "configs",
            "area.json"
        );
        yield return promise;

        string json = promise.result.text;
        if (!string.IsNullOrEmpty(json)) {
            // area.json is parsed as a single AreaConfig object.
            App.stores["config/area"] = new AreaConfigStore(Json.Parse<AreaConfig>(json));
        }
    }

	/// <summary>
	/// Keeps raven tags on the current activity and level, and reports level start, win and loss to
	/// TDGAMission keyed by level id as a string. LEVEL_START data must be a boxed int. LEVEL_WIN
	/// and LEVEL_LOSE data are fsData with an int64 "level", plus "reason" for a loss. For example,
	/// a win with level 12 calls OnCompleted("12"). Data of another shape throws.
	/// </summary>
	private static void OnEvent(int actionType, object data) {
		switch (actionType) {
            case ActionType.ACTIVITY_DID_MOUNT:
            case ActionType.ACTIVITY_WILL_MOUNT:
                Activity activityWithData = (data as Activity);
                if (activityWithData != null) {
                    App.raven.SetTag("activity", activityWithData.name);
                }
                break;
            case ActionType.LEVEL_START:
                int levelId = (int)data;
                App.raven.SetTag("gamelevel", levelId.ToString());
                TDGAMission.OnBegin(levelId.ToString());
                break;
            case ActionType.LEVEL_WIN:
                fsData message = (fsData)data;
                TDGAMission.OnCompleted(message.AsDictionary["level"].AsInt64.ToString());
                break;
            case ActionType.LEVEL_LOSE:
                fsData loseMessage = (fsData)data;
                string level = loseMessage.AsDictionary["level"].AsInt64.ToString();
                string reason = loseMessage.AsDictionary["reason"].AsString;
                TDGAMission.OnFailed(level, reason);
                break;
            case ActionType.APP_WILL_QUIT:
                TalkingDataGA.OnEnd();
                break;
            default:
                break;

		}
	}

    private static void OnRavenEvent(Raven.Event ev) {
    }

    /// <summary>
    /// Every log message goes to raven. Exceptions also open QuitAppConfirm with a message and an
    /// empty countDown, unless captureAITestLog sends them to CaptureAiTestLog instead.
    /// </summary>
    private static void HandleLog(string message, string stackTrace, LogType type) {
        App.raven.CaptureLog(message, stackTrace, type);

        if (type == LogType.Exception) {
            if (App.captureAITestLog) {
                CaptureAiTestLog(message, stackTrace);
            } else {
                Dictionary<string, FullSerializer.fsData> dict = new Dictionary<string, fsData>();
                dict.Add("message",new FullSerializer.fsData("程序出现异常，需要重启"));
                dict.Add("countDown", new fsData());

                ActivityActionsCreator.Push("QuitAppConfirm", new FullSerializer.fsData(dict));
            }
        }
    }

    private static void CaptureAiTestLog(string message, string stackTrace) {}

    /// <summary>
    /// Reads the current Android activity through UnityPlayer and calls its getChannel,
    /// getPhoneModel and getAndroidVersion methods. isStartWebOk records whether the network was
    /// reachable at this moment.
    /// </summary>
    private static void SetupTD() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        App.gameChannel = jo.Call<string>("getChannel");
        App.raven.SetTag("channel", App.gameChannel);

        App.isStartWebOk = Application.internetReachability != NetworkReachability.NotReachable;

        string tdAppId = AssetBundleManager.clientInfo.tdAppId;

        //TD初始化，其他函数需要等TD初始化完了才能调用
        TalkingDataGA.OnStart(tdAppId, App.gameChannel);

        //增加一些设备信息，手机型号和操作系统版本
        string phoneModel = jo.Call<string>("getPhoneModel");
        string androidVersion = jo.Call<string>("getAndroidVersion");
        Dictionary<string, object> deviceData = new Dictionary<string, object> {
            { "phoneModel", phoneModel },
            { "androidVersion", androidVersion },
        };
        TalkingDataGA.OnEvent("td初始化时的设备信息", deviceData);
    }

    /// <summary>
    /// Ignores payloads that are not a Dictionary&lt;string, fsData&gt;. The first change that
    /// carries "id" creates tdAccount from it. Any change that carries "completedLevel" then sets
    /// the level, so one change with both fields creates the account and sets its level together.
    /// </summary>
    private static void MaxCompletedLevelStoreDidChange(object dict) {
        if (dict != null)
        {
            Dictionary<string, fsData> userdbData = dict as Dictionary<string, fsData>;
            if (userdbData == null) {
                return;
            }
            fsData value;
            if (App.tdAccount == null && userdbData.TryGetValue("id", out value)) {
                App.tdAccount = TDGAAccount.SetAccount(value.ToString());
            }
            if (App.tdAccount != null && userdbData.TryGetValue("completedLevel", out value)) {
                App.tdAccount.SetLevel((int)value.AsInt64);
            }
        }
    }
}

}
