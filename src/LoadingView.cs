/*
 * Drives a full-screen loading overlay. SetLoading fades it in and out with the TweenAlpha on this
 * object, picks a random decoration when a background is shown, and starts coroutines for a
 * timeout and a minimum display time. Loading shows the overlay and loads a scene after delayTime,
 * which Start sets to the fade length, so the load begins once the fade-in ends. Show requests
 * without a background are counted in loadingLayer, and a hide only goes through when that count
 * is back at zero.
 */
#define FakeData

using System.Collections;
using System.Collections.Generic;
using FullSerializer;
using UnityEngine;
using Norvotor;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class LoadingView : MonoBehaviour {
	public GameObject bgParent, tipParent, plane;
	public GameObject[] merges, mergesEffect;
	public ParticleSystem[] mergesPS;
	public GameObject BG, boxParent; // 只和手机屏幕比例关系有关
	public GameObject backdrop, reloadPanel, reloadButton;
	public float delayTime; // 隐藏BG的延迟时间

    private int loadingLayer = 0;
    public float waitDuration = 15;
	public float minShowDuration = 3;
	private float lastShowTime;

	/// <summary>
	/// Index of the merges entry shown last, or -1 before any has been shown. mergesEffect is read
	/// with the same index, so it must be at least as long as merges.
	/// </summary>
	private int mergeIndex = -1;

	public bool isLoading {
		get {
			return bgParent.activeSelf;
		}
	}

	void Start() {
		float fitRatio = (float)Screen.height / (float)Screen.width;
        FitWidthToScreenAspect fitter = boxParent.GetComponent<FitWidthToScreenAspect> ();
        // Only screens taller than the fitter's aspect plus delta are adjusted. For example, a
        // 1080x2160 screen gives fitRatio 2.0, and with fitScreenAspect 1.5 every particle start
        // size is scaled by 0.75.
        if (fitRatio > fitter.fitScreenAspect + fitter.delta) {
            float ratio = fitter.fitScreenAspect / fitRatio;
            // 微调mergesPS的size
            foreach (ParticleSystem element in mergesPS) {
                if (element != null) {
                    element.startSize *= ratio;
                }
            }
        }

		reloadButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnReload));

		// This overwrites any inspector value, so DelayLoading, DelayShow and DelayHide all time
		// themselves from the fade length.
		delayTime = GetComponent<TweenAlpha> ().duration;	// use Tween and custom animation carve for each scene
    }

	/// <summary>
	/// Sets the loading. If was loaded, then not again.
    /// 只区分有无BG的layer的变化；前一种情况进入Login界面，后一种情况进入Game界面
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void SetLoading(bool value, bool hasBG = true, bool isLogin = false) {
        if (!hasBG) {
            // Counts nested show requests without a background. Two shows give 2; the first hide
            // brings it to 1 and is ignored below, and the second reaches 0 and hides. Max keeps
            // extra hides from going negative.
            loadingLayer = Mathf.Max(0, loadingLayer + (value ? 1 : -1));
        }

        // A show is ignored while bgParent is active, and bgParent stays active until DelayHide
        // reaches its last step.
        if (value && isLoading || !value && loadingLayer != 0) {
            return;
        }

        // Any pending show, retry or hide coroutine is cancelled on every call that goes through,
        // so only the newest request decides the overlay state; an ignored call leaves them running.
        StopAllCoroutines();

        reloadPanel.SetActive(false);
		if (value) {
			App.EnableInput(false);

			lastShowTime = Time.time;

			if (BG.GetComponent<UISprite>() != null) {
				BG.GetComponent<UISprite>().enabled = hasBG;
			}
            if (BG.GetComponent<UITexture>() != null) {
                BG.GetComponent<UITexture>().enabled = hasBG;
            }
            
            tipParent.SetActive(hasBG);

			// show and hide, control play
			GetComponent<UIPanel> ().alpha = 0;	// SetActive无法实现淡变的效果
			bgParent.SetActive (true);				
			GetComponent<TweenAlpha> ().PlayForward();
			
			StartCoroutine(DelayShow(hasBG));

            if (! isLogin) {
				StartCoroutine(ShowRetry(waitDuration, hasBG));
			}
		} else {
            // A hide that comes inside the minimum display time is postponed to its end. For
            // example, with minShowDuration 3 and the overlay shown at t=10, a hide at t=11 waits
            // 2 seconds. Login hides and hides without a background go at once.
            float showDuration = hasBG ? minShowDuration : minShowDuration / 2f;

			if (!isLogin && hasBG && Time.time > lastShowTime && Time.time < lastShowTime + showDuration) {
				StartCoroutine (DelayHide(lastShowTime + showDuration - Time.time));
			} else {
				StartCoroutine(DelayHide());
			}
		}
	}

    void OnApplicationPause(bool ispause) {
        // Only on resume, and only if a userdb store is registered and is a UserdbStore,
        // SetRestoreEnergy is run on it.
        if (!ispause) {
            Store userdbStore;
            if (App.stores.TryGetStore ("userdb", out userdbStore)) {
                UserdbStore userdb = userdbStore as UserdbStore;
                if (userdb != null) {
                    userdb.SetRestoreEnergy ();
                }
            }
        }
	}

	/// <summary>
	/// 点击菜单时的入口，根据关卡不同有所不同
	/// </summary>
	/// <param name="loadingName">Loading name.</param>
	/// <param name="props">Properties.</param>
	public void Loading(string loadingName = "Main", fsData props = null, bool setLoading = true) {
		if (setLoading) {
			// 会划底部的圆圈
			SetLoading(setLoading);
		}

		// Run apart from this view, so that the StopAllCoroutines of a later overlay request does
		// not cancel the scene load.
		Callavik.CoroutineScheduler.Run(DelayLoading(loadingName, props));
	}

	IEnumerator DelayLoading(string loadingName = "Main", fsData props = null) {
		yield return new WaitForSeconds(delayTime);
		ActivityActionsCreator.LoadLevel(loadingName, props);
	}

	IEnumerator ShowRetry(float delay, bool hasBG) {
		yield return new WaitForSeconds(delay);
		// Clears the counter, so this hide or a later one is not held back by show requests that
		// never got their matching hide.
		loadingLayer = 0;
		if (hasBG) {
			reloadPanel.SetActive(true);
			tipParent.SetActive(false);
			App.EnableInput(true);
		} else {
			App.ShowFlapWords("加载失败了，请重新连接!");
			SetLoading(false, false);
		}
	}
	
	IEnumerator DelayShow(bool hasBG) {
		if (hasBG) {
			// Hides the previous decoration before choosing. With several candidates, the loop
			// redraws until the new index differs from the last one.
			if (mergeIndex != -1) {
				merges [mergeIndex].SetActive (false);
			}

			if (merges.Length == 1) {
				mergeIndex = 0;
				merges [mergeIndex].SetActive (true);
			} else if (merges.Length > 1) {
				int nextIndex = mergeIndex;
				while (nextIndex == mergeIndex) { // 保证下一个和上一个不一样
					nextIndex = Random.Range (0, merges.Length);
				}
				mergeIndex = nextIndex;
				merges [mergeIndex].SetActive (true);
			}

			if (mergeIndex != -1 && mergesEffect[mergeIndex] != null) {
				mergesEffect[mergeIndex].SetActive(false);
			}
		}
		// The effect or the plane only appears halfway through the fade-in.
		yield return new WaitForSeconds(delayTime / 2);

		if (hasBG) {
			if (mergeIndex != -1 && mergesEffect[mergeIndex] != null) {
				mergesEffect[mergeIndex].SetActive(true);
			}
		} else {
			plane.SetActive(true);
		}
	}

	/// <summary>
	/// 一般都是由于超时导致
	/// </summary>
	IEnumerator DelayHide(float delay = 0) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		
		// Fades out over delayTime. Input returns and the effects go off at the midpoint, while
		// bgParent, which isLoading reads, is deactivated only at the end.
		GetComponent<TweenAlpha> ().PlayReverse();
		yield return new WaitForSeconds(delayTime / 2);

		if (mergeIndex != -1 && mergesEffect[mergeIndex] != null) {
			mergesEffect [mergeIndex].SetActive (false);
		}

		plane.SetActive(false);

		App.EnableInput(true);
		yield return new WaitForSeconds(delayTime / 2);
		
		bgParent.SetActive (false); // SetActive无法实现淡变
	}

	//// 重新加（配置）载入当前界面
	public void OnReload()
	{
        // On the Login scene the overlay is closed and Login is reloaded without showing it again.
        // Elsewhere, Main is reloaded with the overlay.
        if (SceneManager.GetActiveScene().name == "Login") {
            SetLoading(false, true);
            Loading("Login", null, false);
            return;
        }

        Loading ("Main");
	}
}
