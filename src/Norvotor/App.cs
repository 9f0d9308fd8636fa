/*
 * The App component starts the game and gives the rest of the code static access to shared
 * services. Awake calls StartApp, which stores this instance in the static app property and builds
 * a scheduler, dispatcher and store registry for the scene. On the first scene only, it also runs
 * Boot, which creates services that live for the whole process. StartApp then loads the persistent
 * loading view and the scene's music, dispatches SCENE_DID_LOAD and drains the next-update queue.
 * Most static helpers read app, uiCamera or the Boot services, so they assume StartApp has already
 * run.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using Callavik;
using Callavik.Promise;
using WELTEZA;
using FullSerializer;

namespace Norvotor
{
public class App : MonoBehaviour
{
    /// <summary>
    /// Created once and then reused. It comes either from InitTdData or from AppBoot when the
    /// userdb store reports an id, whichever runs first.
    /// </summary>
    public static TDGAAccount tdAccount = null;
    /// <summary>
    /// Holds actions queued by OnNextUpdate. Update clears the whole list and then runs them once.
    /// </summary>
    private event Action _nextUpdate;

    /// <summary>
    /// Boot tags raven with whatever value this has at that moment. AppBoot.SetupTD then reads the
    /// channel from the Android activity, stores it here and tags raven again.
    /// </summary>
    public static string gameChannel = string.Empty;
    public static AssetBundle configBundle = null;

    public string mainActivity = null;
    public bool autoStart = true;
    [HideInInspector]
    public GameObject backdropWidget = null;
    public Camera uiCamera = null;
    public Camera guideCamera = null;
    public Camera aboveEffectCamera = null;
    public GameObject aboveEffectFitScreen = null;

    [HideInInspector]
    public object gameView = null;
    /// <summary>
    /// Casts gameView on every read, so it throws InvalidCastException when gameView holds some
    /// other type.
    /// </summary>
    public GameBoardView boardView { get { return (GameBoardView)gameView; } }

    [HideInInspector]
    public LevelView levelView = null;

    [HideInInspector]
    public static LoadingView loadingView = null;

    [HideInInspector]
    public static AsyncOperation async = null;

    /// <summary>
    /// StartApp points this at the newest App, so after a scene load it is that scene's instance.
    /// The scene* properties below read through it.
    /// </summary>
    public static App app { get; private set; }
    public static Raven raven { get; private set; }
    public static StoreRegistrar stores { get; private set; }
    public static Dispatcher dispatcher { get; private set; }
    public static AssetsStore assets { get; private set; }
    public static TimeScheduler globalScheduler { get; private set; }
    public static NetworkClient network { get; private set; }
    public static NetworkState networkState { get; set; }
    public static EventHelper eventHelper { get; private set; }

    /// <summary>
    /// Created in Boot. Restart clears it and topActivity peeks it, so both need Boot to have run.
    /// </summary>
    public static ActivityStack _stack;

    public static bool showConnectivity = false;
    public static bool autoRun = false;
    public static bool captureAITestLog = false;
    public static bool isStartWebOk = false;
    public static bool isSdkInit = false;

    /// <summary>
    /// Per-scene counterparts of dispatcher, stores and globalScheduler. StartApp rebuilds them for
    /// every scene's App.
    /// </summary>
    public static Dispatcher sceneDispatcher { get { return app._sceneDispatcher; } }
    public static StoreRegistrar sceneStores { get { return app._sceneStores; } }
    public static TimeScheduler sceneScheduler { get { return app._sceneScheduler; } }
    /// <summary>
    /// Static, so it survives scene loads. Boot therefore creates the process-wide services only
    /// once, even though StartApp runs for each scene.
    /// </summary>
    public static bool booted { get; private set; }

    public static Activity topActivity { get { return _stack.Peek(); } }

    /// <summary>
    /// Stays null until the first successful load in ShowFlapWordsCoroutine. After that it caches
    /// the prefab for later calls.
    /// </summary>
    private static GameObject flapWordsPrefab = null;

    /// <summary>
    /// Adds to the current app's queue. Every action queued before the next Update runs in that
    /// Update, in the order added.
    /// </summary>
    public static void OnNextUpdate(Action action) { app._nextUpdate += action; }

    /// <summary>
    /// Does nothing when there is no app yet or no UI camera is set.
    /// </summary>
    public static void ShakeCamera(float intensity, int count, float speed) {
        if (app != null && app.uiCamera != null) {
            ShakeGameObjectAnimator.Shake(app.uiCamera.gameObject, intensity, count, speed);
        }
    }

    public static void ShakeCamera() {
        if (app != null && app.uiCamera != null) {
            ShakeGameObjectAnimator.Shake(app.uiCamera.gameObject);
        }
    }

    /// <summary>
    /// Converts through viewport coordinates that both cameras share. A point at the centre of the
    /// UI view gives viewport (0.5, 0.5), which becomes the world point at the centre of
    /// Camera.main's view. z is set to 0 so the result lies on the 2D plane and not at the viewport
    /// depth.
    /// </summary>
    public static Vector3 UIToMain(Vector3 pos) {
        Camera uiCamera = app.uiCamera;

        pos = uiCamera.WorldToViewportPoint(pos);
        pos = Camera.main.ViewportToWorldPoint(pos);
        pos.z = 0f;

        return pos;
    }

    /// <summary>
    /// Inverse of UIToMain: a main-camera world point is mapped to the same viewport spot in UI
    /// world space, with z set to 0.
    /// </summary>
    public static Vector3 MainToUI(Vector3 pos) {
        pos = Camera.main.WorldToViewportPoint(pos);
        pos = app.uiCamera.ViewportToWorldPoint(pos);
        pos.z = 0f;
        return pos;
    }

    /// <summary>
    /// A transform on the UI camera's layer is taken as UI space and converted. Any other layer is
    /// taken as already in main-camera space.
    /// </summary>
    public static Vector3 MainPosition(Transform t) {
        Camera uiCamera = app.uiCamera;
        return t.gameObject.layer == uiCamera.gameObject.layer ? UIToMain(t.position) : t.position;
    }

    /// <summary>
    /// Switches controller, keyboard, mouse and touch input together on the UICamera component of
    /// each of the three cameras. Cameras or components that are missing are skipped.
    /// </summary>
    public static void EnableInput(bool enable) {
        if (app.uiCamera != null) {
            UICamera uiCameraComponent = app.uiCamera.GetComponent<UICamera>();
            if (uiCameraComponent != null) {
                uiCameraComponent.useController = enable;
                uiCameraComponent.useKeyboard = enable;
                uiCameraComponent.useMouse = enable;
                uiCameraComponent.useTouch = enable;
            }
        }
        if (app.aboveEffectCamera != null) {
            UICamera aboveEffectUICameraComponent = app.aboveEffectCamera.GetComponent<UICamera>();
            if (aboveEffectUICameraComponent != null) {
                aboveEffectUICameraComponent.useController = enable;
                aboveEffectUICameraComponent.useKeyboard = enable;
                aboveEffectUICameraComponent.useMouse = enable;
                aboveEffectUICameraComponent.useTouch = enable;
            }
        }
         if (app.guideCamera != null) {
            UICamera guideUICameraComponent = app.guideCamera.GetComponent<UICamera>();
            if (guideUICameraComponent != null) {
                guideUICameraComponent.useController = enable;
                guideUICameraComponent.useKeyboard = enable;
                guideUICameraComponent.useMouse = enable;
                guideUICameraComponent.useTouch = enable;
            }
		}
    }

    private TimeScheduler _sceneScheduler;
    private Dispatcher _sceneDispatcher;
    private StoreRegistrar _sceneStores;
    private bool _isQuitting;
    private Coroutine _volumnChange;

    /// <summary>
    /// Destroys the persistent loading view and empties the activity stack before the asset bundle
    /// manager restarts. A destroyed loadingView compares equal to null, so the next StartApp loads
    /// a fresh one.
    /// </summary>
    public static void Restart() {
        if (loadingView != null) {
            Destroy(loadingView.gameObject);
        }
        _stack.Clear();
        CoroutineScheduler.Run(AssetBundleManager.Restart());
    }

    /// <summary>
    /// The first call loads the prefab and shows the text once the load finishes. Later calls add
    /// the cached prefab under the UI camera at once. Calls made while the first load is still
    /// pending each start a load of their own.
    /// </summary>
    public static void ShowFlapWords(string str) {
        if (flapWordsPrefab == null) {
            CoroutineScheduler.Run(ShowFlapWordsCoroutine(str));
        } else if (flapWordsPrefab != null && app.uiCamera != null) {
            GameObject go = NGUITools.AddChild(app.uiCamera.gameObject, flapWordsPrefab);
            UILabel label = go.GetComponentInChildren<UILabel>();
            label.text = str;
        }
    }

    /// <summary>
    /// If the promise is not resolved, the text is dropped and the cache stays empty, so the next
    /// call tries the load again.
    /// </summary>
    private static IEnumerator ShowFlapWordsCoroutine(string str) {
        string name = "FlapWords";
        IPromise<GameObject> promise = assets.LoadPrefab(name);
        yield return promise;

        if (promise.resolved) {
            flapWordsPrefab = promise.result;
            if (flapWordsPrefab != null && app.uiCamera != null) {
                GameObject label = NGUITools.AddChild(app.uiCamera.gameObject, flapWordsPrefab);
                label.GetComponentInChildren<UILabel>().text = str;
            }
        }
    }

    /// <summary>
    /// Returns the stored 16-character key when HasDataKey accepts it. Otherwise it deletes every
    /// file directly in persistentDataPath (not subfolders) and makes a new key. It stores the key
    /// followed by its base64 form, which HasDataKey checks later. For the 16 ASCII characters from
    /// RandString, the 16 bytes encode to 24 base64 characters, so the stored value is 40
    /// characters long.
    /// </summary>
    public static string GetDataKey() {
        string dataKey = string.Empty;

        if (HasDataKey()) {
            dataKey = PlayerPrefs.GetString("DataKey").Substring(0, 16);

        } else {
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
            FileInfo[] finfo = dir.GetFiles();
            foreach (FileInfo f in finfo) {
                f.Delete();
            }

            // 先创建一个序列号 在设置key
            dataKey = RandString();

            byte[] bytes = System.Text.Encoding.Default.GetBytes(dataKey);
            string base64Key = Convert.ToBase64String(bytes);
            PlayerPrefs.SetString("DataKey", dataKey + base64Key);
        }

        return dataKey;
    }

    /// <summary>
    /// Accepts the stored value only when its first 16 characters re-encode to exactly the rest of
    /// the string and that rest is not empty. A stored value shorter than 16 characters makes
    /// Substring throw.
    /// </summary>
    public static bool HasDataKey() {
        if (PlayerPrefs.HasKey("DataKey")) {
            string rds = PlayerPrefs.GetString("DataKey");
            string key = rds.Substring(0, 16);
            string base64Key = rds.Substring(16);
            byte[] bytes = System.Text.Encoding.Default.GetBytes(key);
            string checkKey = Convert.ToBase64String(bytes);

            if (!string.IsNullOrEmpty(base64Key) && checkKey.Equals(base64Key)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Picks each character from 36 symbols (0-9, a-z), using a fresh 4-byte value from the
    /// cryptographic generator reduced modulo 36. For example, a value of 40 gives index 4, which
    /// is "4". A length of 0 returns an empty string.
    /// </summary>
    private static string RandString(int length = 16) {
        string mChar = "0,1,2,3,4,5,6,7,8,9,a,b,c,d,e,f,g,h,i,j,k,l,m,n,o,p,q,r,s,t,u,v,w,x,y,z";
        string[] mCharArry = mChar.Split(',');
        string result = string.Empty;

        using (RandomNumberGenerator ro = RandomNumberGenerator.Create()) {
            byte[] buffer = new byte[4];
            for (var i = 0; i < length; i++) {
                ro.GetBytes(buffer);
                uint value = BitConverter.ToUInt32(buffer, 0);
                result += mCharArry[value % (uint)mCharArry.Length];
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the first Level that data.Values yields, so which level comes back follows the
    /// store's enumeration order. Returns null when the store is empty.
    /// </summary>
    public static Level GetActivityLevel() {
        LevelConfigStore levelStore = (LevelConfigStore)stores["config/activity_level"];
        int levelCount = levelStore.data.Count;

        if (levelCount == 0) {
            return null;
        }

        foreach (Level level in levelStore.data.Values) {
            return level;
        }

        return null;
    }

    /// <summary>
    /// Matches the three level test and preview scenes by exact, case-sensitive name.
    /// </summary>
    public static bool IsTestScene()
    {
        Scene scene = SceneManager.GetActiveScene();
        return scene.name == "LevelTest" || scene.name == "LevelAutoRun" || scene.name == "LevelPreview";
    }

    /// <summary>
    /// Setting booted first makes a second call do nothing. Services made here are kept across
    /// scene loads, while App itself belongs to one scene. Order matters: assets needs dispatcher,
    /// and stores registers assets under "assets". AddComponent runs AppBoot's Awake at once,
    /// before _stack, network and eventHelper exist, so that Awake may use only raven, dispatcher,
    /// assets and stores.
    /// </summary>
    private void Boot() {
        if (!booted) {
			booted = true;
			//初始化SDK
			U8SDKCallback callback = U8SDKCallback.InitCallback();
			DontDestroyOnLoad(callback);

			// The SDK's login-success and logout callbacks are routed to LoginLogic.
			U8SDKInterface.Instance.OnLoginSuc = LoginLogic.Instance.StartServerAuth;
			U8SDKInterface.Instance.OnLogout = LoginLogic.Instance.Relogin;

            //初始化raven
            raven = new Raven(AssetBundleManager.clientInfo);
            raven.SetTag("channel", gameChannel);

            GameObject tsGo = new GameObject("Global Scheduler");
            DontDestroyOnLoad(tsGo);
            globalScheduler = tsGo.AddComponent<TimeScheduler>();

            dispatcher = new Dispatcher();
            assets = new AssetsStore(dispatcher);

            stores = new StoreRegistrar();
            stores["assets"] = assets;

            gameObject.AddComponent<AppBoot>();

            _stack = new ActivityStack(dispatcher, assets);

            GameObject networkClientHelperGo = new GameObject("NetworkClientHelper");
            DontDestroyOnLoad(networkClientHelperGo);
            networkClientHelperGo.AddComponent<NetworkClientHelper>();

            network = new NetworkClient();
            networkState = NetworkState.Visitor;

            eventHelper = new EventHelper();

            // LeanTween.init sets how many tweens may run at the same time, here 5000.
            LeanTween.init(5000);
        }
    }

    private void Awake() {
        StartApp();
    }

    /// <summary>
    /// Asks the center server for the server list. It skips when offline, when no center address is
    /// configured, or when network is already initialised. The handler is subscribed before the
    /// request is sent, and DecodeServerResponse removes one subscription per response.
    /// </summary>
    public void InitServer() {
        string serverAddress = AssetBundleManager.clientInfo.centerAddress;
        string centerApiKey = AssetBundleManager.clientInfo.centerApiKey;

        if (Application.internetReachability == NetworkReachability.NotReachable || string.IsNullOrEmpty(serverAddress) || network.isInited) {
            return;
        }

        WebHelpers.httpResCallbackHandler += DecodeServerResponse;
        WebHelpers.CreatHttpRequest(serverAddress + "/servers", centerApiKey, string.Empty, "GET");
    }

    /// <summary>
    /// On failure, only 401 and 410 push a Tip asking for a new install; other failures are silent.
    /// On success the whole list goes to SettingActionsCreator under "servers". The first server's
    /// addr is split at ':', so "x:9000" gives host "x" and port 9000 for network.Init. An addr
    /// without a colon makes values[1] throw.
    /// </summary>
    private void DecodeServerResponse(bool isSuccess, HttpStatusCode httpStatusCode, string response) {
        WebHelpers.httpResCallbackHandler -= DecodeServerResponse;

        if (!isSuccess) {
            if (httpStatusCode == HttpStatusCode.Unauthorized || httpStatusCode == HttpStatusCode.Gone) {
                ActivityActionsCreator.Push("Tip", new FullSerializer.fsData("客户端已经失效，需要重新下载安装新版本"));
            }
            return;
        }

        List<fsData> servers = Json.Parse(response).AsList;
        fsData serverData = fsData.CreateDictionary();
        Dictionary<string, fsData> serverDict = serverData.AsDictionary;
        serverDict["servers"] = new fsData(servers);
        SettingActionsCreator.SetDataFromCenter(serverData);

        Dictionary<string, fsData> firstServer = servers.Count > 0 ? servers[0].AsDictionary : null;
        if (firstServer != null && firstServer.ContainsKey("addr") && !string.IsNullOrEmpty(firstServer["addr"].AsString)) {
            string addr = firstServer["addr"].AsString;
            string[] values = addr.Split(':');
            string serverAddr = values[0];
            int serverPort = int.Parse(values[1]);

            network.Init(serverAddr, serverPort);
        }
    }

    /// <summary>
    /// Runs on every scene's App. The scene-level objects are created before Boot and the
    /// dispatches so that handlers can already use them. The final Update call runs actions queued
    /// during boot or SCENE_DID_LOAD right away instead of on the next frame.
    /// </summary>
    private void StartApp() {
        Application.targetFrameRate = 30;

        app = this;

        if (uiCamera == null) {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        if (string.IsNullOrEmpty(mainActivity)) {
            mainActivity = SceneManager.GetActiveScene().name;
        }

        _sceneScheduler = gameObject.AddComponent<TimeScheduler>();
        _sceneDispatcher = new Dispatcher();
        _sceneStores = new StoreRegistrar();

        if (!booted) {
            Boot();
            dispatcher.Dispatch(ActionType.APP_DID_BOOT);
        }

        if (loadingView == null) {
			CoroutineScheduler.Run(CreateLoadingPrefab());
        }

        SetupBGM();
        SetupBackdrop();
        dispatcher.Dispatch(ActionType.SCENE_DID_LOAD);
        Update();
    }

	/// <summary>
	/// Instantiated once and kept across scene loads. StartApp starts this only while loadingView
	/// is still null.
	/// </summary>
	static IEnumerator CreateLoadingPrefab() {
		string name = "Loading";
		IPromise<GameObject> promise = assets.LoadPrefab(name);
		yield return promise;
		if (promise.resolved) {
			GameObject go = UnityEngine.Object.Instantiate(promise.result);
			UnityEngine.Object.DontDestroyOnLoad(go);
			loadingView = go.GetComponent<LoadingView>();
			loadingView.SetLoading(false, false, true);
		}
	}

    private void OnApplicationPause(bool paused) {
    }

    /// <summary>
    /// Unity calls this before OnDestroy when the app quits. Setting _isQuitting here makes
    /// OnDestroy also dispatch APP_WILL_QUIT. The userEvents store is closed only if it is
    /// registered and is a LogStore.
    /// </summary>
    private void OnApplicationQuit() {
        _isQuitting = true;

        Store store;
        if (stores.TryGetStore("userEvents", out store)) {
            LogStore userEventsStore = store as LogStore;
            if (userEventsStore != null) {
                userEventsStore.Close();
            }
        }
        network.Close();
    }

    /// <summary>
    /// Runs on every scene unload as well as on quit. Music stops without a fade, and APP_WILL_QUIT
    /// follows SCENE_WILL_CLOSE only when quitting.
    /// </summary>
    private void OnDestroy() {
        StopBGMImmediate();

        dispatcher.Dispatch(ActionType.SCENE_WILL_CLOSE);

        if (_isQuitting) {
            dispatcher.Dispatch(ActionType.APP_WILL_QUIT);
        }
    }

    /// <summary>
    /// The list is taken and cleared before it runs, so actions queued from inside a running action
    /// run on the next update, and an action that throws is not run again.
    /// </summary>
    private void Update() {
        if (_nextUpdate != null) {
            Action actions = _nextUpdate;
            _nextUpdate = null;
            actions();
        }
    }

    /// <summary>
    /// Skipped when offline. Needs the userdb store to be registered. A null or empty username is
    /// sent as the literal "null". The account is made from the player id only if none exists yet,
    /// then its level, name and type are updated on every call.
    /// </summary>
    public void InitTdData() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            return;
        }

        UserdbStore store = (UserdbStore)stores["userdb"];
        long userid = store.playerInfo.id;
        string user = string.IsNullOrEmpty(store.playerInfo.username) ? "null" : store.playerInfo.username;

        if (tdAccount == null) {
            tdAccount = TDGAAccount.SetAccount (userid.ToString ());
        }

        TDGAAccount account = tdAccount;
        account.SetLevel (store.playerInfo.completedLevel);
        account.SetAccountName (user);
        account.SetAccountType (AccountType.ANONYMOUS);
        //获取的serverId暂时不明，暂时赋值为1
        account.SetGameServer ("1");
    }

    private void SetupBackdrop() {}

    /// <summary>
    /// The source starts looping and silent, at volume 0, so PlayBGM's fade begins from silence.
    /// The clip arrives later from SetupBGMCoroutine.
    /// </summary>
    private void SetupBGM() {
        AudioSource bgmSource = gameObject.GetComponent<AudioSource>();
        if (bgmSource == null) {
            bgmSource = gameObject.AddComponent<AudioSource>();
        }
        bgmSource.playOnAwake = false;
        bgmSource.loop = true;
        bgmSource.volume = 0;

        CoroutineScheduler.Run(SetupBGMCoroutine());
    }

    /// <summary>
    /// The prefab name follows the active scene, so a scene named "Main" loads "MusicMain". Only
    /// the prefab's clip is copied onto this object's AudioSource. CheckAndPlayBGM then decides
    /// whether to play it.
    /// </summary>
    private IEnumerator SetupBGMCoroutine() {
        string name = "Music" + SceneManager.GetActiveScene().name;
        IPromise<GameObject> promise = assets.LoadPrefab(name);
        yield return promise;

        if (promise.resolved) {
            GameObject prefab = promise.result;
            if (prefab != null) {
                AudioSource musicSource = prefab.GetComponent<AudioSource>();
                AudioSource bgmSource = gameObject.GetComponent<AudioSource>();
                bgmSource.clip = musicSource.clip;
                CheckAndPlayBGM();
            }
        }
    }

    /// <summary>
    /// Starts playback if it is stopped, then fades the volume up to 1.
    /// </summary>
    public void PlayBGM() {
        AudioSource bgmSource = gameObject.GetComponent<AudioSource>();
        if (bgmSource != null) {
            if (!bgmSource.isPlaying) {
                bgmSource.Play();
            }
            // A fade still running is stopped first, so only the newest one sets the volume.
            if (_volumnChange != null) {
                StopCoroutine(_volumnChange);
            }
            _volumnChange = StartCoroutine(VolumnChangeCoroutine(bgmSource, 1.0f));
        }
    }

    /// <summary>
    /// Fades the volume to 0 but never calls Stop, so the source keeps playing silently until
    /// PlayBGM fades it back in.
    /// </summary>
    public void StopBGM() {
        AudioSource bgmSource = gameObject.GetComponent<AudioSource>();
        if (bgmSource != null) {
            if (_volumnChange != null) {
                StopCoroutine(_volumnChange);
            }
            _volumnChange = StartCoroutine(VolumnChangeCoroutine(bgmSource, 0.0f));
        }
    }

    /// <summary>
    /// Stops at once with no fade and leaves the volume as it was.
    /// </summary>
    public void StopBGMImmediate() {
        AudioSource bgmSource = gameObject.GetComponent<AudioSource>();
        if (bgmSource != null && bgmSource.isPlaying) {
            bgmSource.Stop();
        }
    }

    /// <summary>
    /// Plays only outside the scenes named "Login" or "login", and only when the music store's data
    /// is true.
    /// </summary>
    public void CheckAndPlayBGM() {
        if (!SceneManager.GetActiveScene().name.Equals("Login")) {
            if (!SceneManager.GetActiveScene().name.Equals("login")) {
                MusicStore musicStore = (MusicStore)stores["music"];
                if (musicStore.data) {
                    PlayBGM();
                }
            }
        }
    }

    /// <summary>
    /// Moves the volume 0.1 every 0.1 s, writing it after each wait, so a fade from 0 to 1 takes
    /// about ten steps, roughly one second. The value is clamped to [0, 1] before the loop test, so
    /// it reaches the limit and ends. When start and target are equal, the loop does not run.
    /// </summary>
    private IEnumerator VolumnChangeCoroutine(AudioSource source, float targetVolumn) {
        float startVolumn = source.volume;
        float deltaVolumn = 0.1f;
        float deltaTime = 0.1f;
        if (startVolumn < targetVolumn) {
            while (startVolumn < targetVolumn) {
                startVolumn += deltaVolumn;
                yield return new WaitForSeconds(deltaTime);
                startVolumn = Mathf.Clamp(startVolumn, 0.0f, 1.0f);
                source.volume = startVolumn;
            }
        } else {
            while (startVolumn > targetVolumn) {
                startVolumn -= deltaVolumn;
                yield return new WaitForSeconds(deltaTime);
                startVolumn = Mathf.Clamp(startVolumn, 0.0f, 1.0f);
                source.volume = startVolumn;
            }
        }
    }

    /// <summary>
    /// Waits 5 s, then sends "pull" with v set to 0 only if network is connected; otherwise nothing
    /// is sent.
    /// </summary>
    public void PullUserData() {
        StartCoroutine(PullUserDataCoroutine());
    }

    private IEnumerator PullUserDataCoroutine() {
        yield return new WaitForSeconds(5);
        if (network.isConnected) {
            network.SendAsync("pull", "{\"v\":0}", PullUserDatatCallback, null);
        }
    }

    /// <summary>
    /// An error type hides the loading view and offers Relogin. A body is accepted only if "c"
    /// holds an "id"; otherwise Relogin is offered as well.
    /// </summary>
    private void PullUserDatatCallback(int sid, string type, fsData body) {
        if (eventHelper.IsErrorCode(type)) {
            loadingView.SetLoading(false, true);
            ActivityActionsCreator.Push("Relogin", new FullSerializer.fsData("支付后拉取数据失败，请保持网络通畅，重新进入游戏。是否重新登录？"));
            return;
        }

        Dictionary<string, fsData> dict = body.AsDictionary;
        if (dict.ContainsKey("c") && dict["c"].AsDictionary.ContainsKey("id")) {
            SettingActionsCreator.SetPlayerInfoFromServer(body);
        } else {
            ActivityActionsCreator.Push("Relogin", new FullSerializer.fsData("支付后拉取数据失败，请保持网络通畅，重新进入游戏。是否重新登录？"));
        }
    }
}
}
