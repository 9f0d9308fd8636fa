/*
 * Drives the login screen. When online it checks for asset bundle updates and either offers a
 * download or shows the start button; offline it shows the start button at once. Starting the game
 * loads the main assembly that the other views' logic lookups depend on, then config, store and
 * server, then login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Callavik.Promise;
using WELTEZA;

public class LoginView : Norvotor.View {
  public UILabel versionLabel;
  public GameObject download;
  public GameObject startButton;

  GameObject downloadCancelButton;
  GameObject downloadStartButton;
  ProgressBarController progressBarController;
  AssetBundleUpdate update;

  /// <summary>
  /// Static so it outlives this view: ApplyUpdate sets it before a restart and CheckUpdate clears
  /// it, skipping one check.
  /// </summary>
  static bool _skipNextUpdate = false;

  public void Start () {
    progressBarController = download.GetComponent<ProgressBarController>();
    startButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnStartGame));
    startButton.SetActive(false);

    // The download buttons are found by GameObject name, so the names must match these cases
    // exactly.
    var buttons = GetComponentsInChildren<UIButton>();
    foreach (var b in buttons) {
      switch (b.name){
        case "DownloadStartButton":
          downloadStartButton = b.gameObject;
          b.onClick.Add(new EventDelegate(OnDownloadStart));
          break;
        case "DownloadCancelButton":
          downloadCancelButton = b.gameObject;
          b.onClick.Add(new EventDelegate(OnDownloadCancel));
          break;
      }
    }

    if (Norvotor.App.isStartWebOk && Application.internetReachability != NetworkReachability.NotReachable){
      var dict = new System.Collections.Generic.Dictionary<string, object>();
      dict.Add("info", "showLoginPanel");
      TalkingDataGA.OnEvent("显示登录界面", dict);
    }

    // Without network no update check runs, and play can start directly.
    if (Application.internetReachability != NetworkReachability.NotReachable){
      StartCoroutine(CheckUpdate());
    }else {
      startButton.SetActive(true);
      download.SetActive(false);
    }

    versionLabel.text = AssetBundleManager.clientInfo.versionLabel;
  }

  public void OnStartGame () {
    StartCoroutine(StartGame());
  }

  /// <summary>
  /// The assembly is loaded first, and config initialisation is awaited before the store and server
  /// are set up; if StartLogin returns false, loading goes straight to "Main".
  /// </summary>
  IEnumerator StartGame () {
    yield return LoadAssembly();

    Norvotor.App.loadingView.SetLoading(true, true, true);
    yield return new WaitForSeconds(Norvotor.App.loadingView.delayTime);

    yield return Norvotor.AppBoot.InitConfig();
    Norvotor.AppBoot.InitStore();
    Norvotor.App.app.InitServer();
    if (!LoginLogic.Instance.StartLogin()){
      Norvotor.App.loadingView.Loading("Main");
    }
  }

  /// <summary>
  /// Loads the Assembly-CSharp text asset from the assembly-csharp bundle and loads its bytes as
  /// the mainAssembly used by every type-name lookup.
  /// </summary>
  IEnumerator LoadAssembly () {
    var loader = AssetBundleManager.loader;
    var promise = loader.LoadAsset<TextAsset>("assembly-csharp", "Assembly-CSharp");
    yield return promise;
    WELTEZA.Components.AssetBundleBoot.mainAssembly = System.Reflection.Assembly.Load(promise.result.bytes);
  }

  IEnumerator CheckUpdate () {
    yield return new WaitForEndOfFrame();

    // After an update restart, the check is skipped once and play is offered at once.
    if (_skipNextUpdate){
      _skipNextUpdate = false;
      download.SetActive(false);
      startButton.SetActive(true);
      yield break;
    }

    progressBarController.Info("检查更新");
    var downloader = AssetBundleManager.downloader;
    var checkPromise = downloader.CheckForUpdate(progressBarController.Progress);
    yield return checkPromise;

    // On a failed check only a message is shown, and the start button stays hidden.
    if (checkPromise.rejected){
      progressBarController.Info("无法连接更新服务");
      yield break;
    }

    update = checkPromise.result;
    if (downloader.isUpdatable(update)){
      progressBarController.Info("检测到有新资源，立即更新？");
      download.SetActive(true);
      startButton.SetActive(false);
    }else {
      download.SetActive(false);
      startButton.SetActive(true);
    }
  }

  public IEnumerator ApplyUpdate () {
    var downloader = AssetBundleManager.downloader;
    var updatePromise = downloader.ApplyUpdate(update);
    progressBarController.BindAssetBundleUpdate(update);
    yield return updatePromise;

    if (updatePromise.rejected){
      yield break;
    }

    // A restart sets the skip flag; otherwise play begins without restarting.
    if (update.shouldRestart){
      _skipNextUpdate = true;
      Norvotor.App.Restart();
    }else {
      download.SetActive(false);
      startButton.SetActive(true);
    }
  }

  /// <summary>
  /// Hides both buttons first, so a second click cannot start another ApplyUpdate.
  /// </summary>
  public void OnDownloadStart () {
    downloadCancelButton.SetActive(false);
    downloadStartButton.SetActive(false);
    StartCoroutine(ApplyUpdate());
  }

  public void OnDownloadCancel () {
    download.SetActive(false);
    startButton.SetActive(true);
  }
}
