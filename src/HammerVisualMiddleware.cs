/*
 * Holds the hammer prefab, effects and sound, and at Start adds HammerVisualMiddlewareLogic, found
 * by name in the main assembly, to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class HammerVisualMiddleware : VisualMiddleware
{
	public GameObject hammerPrefab;
    public GameObject destroyEffect;
    public GameObject xuLiEffect;
	public AudioClip hammerSound;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("HammerVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
