/*
 * Shows status text, error text and a fill-amount progress bar. It can follow an asset bundle
 * update by polling it each frame in a coroutine, showing per-file progress until the update
 * completes or fails.
 */
using System;
using System.Collections;
using UnityEngine;

public class ProgressBarController : MonoBehaviour {
  public UILabel infoLabel;
  public UILabel errorLabel;

  public UISprite indicator;

  Coroutine _updateCoroutine;

  /// <summary>
  /// Info and Error each hide the other's label, so only one message shows at a time.
  /// </summary>
  public void Info (object message) {
    errorLabel.gameObject.SetActive(false);
    infoLabel.gameObject.SetActive(true);
    infoLabel.text = message.ToString();
  }

  /// <summary>
  /// Sets the sprite's fill amount, expected in 0 to 1.
  /// </summary>
  public void Progress (float percent) {
    indicator.fillAmount = percent;
  }

  public void Progress (object message, float percent){
    Info(message);
    Progress(percent);
  }

  public void Error (object message) {
    infoLabel.gameObject.SetActive(false);
    errorLabel.gameObject.SetActive(true);
    errorLabel.text = message.ToString();
  }

  public void UnbindAssetBundleUpdate () {
    if (_updateCoroutine != null){
      StopCoroutine(_updateCoroutine);
    }
  }

  /// <summary>
  /// Stops any earlier polling first, so only one coroutine follows an update at a time.
  /// </summary>
  public void BindAssetBundleUpdate (WELTEZA.AssetBundleUpdate update) {
    UnbindAssetBundleUpdate();
    _updateCoroutine = StartCoroutine(BindAssetBundleUpdateCoroutine(update));
  }

  /// <summary>
  /// Polls once per frame until the update completes or reports an error, and shows progress only
  /// while it is running.
  /// </summary>
  IEnumerator BindAssetBundleUpdateCoroutine (WELTEZA.AssetBundleUpdate update) {
    while (!update.completed && update.error == null){
      if (update.running){
        Progress(BuildAssetBUndleUpdateInfo(update), update.currentFileProgress);
      }
      yield return null;
    }

    // The file index is 0-based, so index 2 of 5 files shows as [3/5]; on success the bar is set
    // full.
    if (update.error != null){
      var file = update.Current;
      Error(string.Format("[{0}/{1}] {2}: {3}",
        update.currentFileIndex + 1,
        update.updateList.Length,
        file.name,
        "下载失败"
      ));
    }else {
      Progress("更新完成", 1);
    }
  }

  /// <summary>
  /// Bytes done are floor(progress × size): a 2048-byte file at 0.5 shows 1024 of 2048, both in
  /// readable form.
  /// </summary>
  string BuildAssetBUndleUpdateInfo (WELTEZA.AssetBundleUpdate update) {
    var file = update.Current;
    return string.Format("[{0}/{1}] {2}: {3}/{4}",
      update.currentFileIndex + 1,
      update.updateList.Length,
      file.name,
      Norvotor.StringHelpers.ToReadableSize(Mathf.FloorToInt(update.currentFileProgress * file.size)),
      Norvotor.StringHelpers.ToReadableSize(file.size)
    );
  }
}
