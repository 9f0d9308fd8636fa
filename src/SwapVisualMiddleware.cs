/*
 * Holds swap timing, scale, effect and sound settings, and at Start attaches
 * SwapVisualMiddlewareLogic, found by name in the main assembly, to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapVisualMiddleware : VisualMiddleware
{
	public float playSoundAt = 0.15f;
	public float scaleTo = 1.5f;
	public AnimationCurve scaleCurve;

	public GameObject effect;
	/// <summary>
	/// Starts at 1; like the other initializers, only a fresh component gets it.
	/// </summary>
	public float effectPlaybackSpeed = 1;

	public AudioClip swapNormalSound;
    public AudioClip swapForceSound;
    public AudioClip negativeSwapSound;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("SwapVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
