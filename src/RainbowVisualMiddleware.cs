/*
 * Holds rainbow prefab, sounds, effects, a move curve plus rotation and parabola settings, and at
 * Start attaches RainbowVisualMiddlewareLogic from the main assembly to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class RainbowVisualMiddleware : VisualMiddleware
{
	public GameObject animatorPrefab;
	public AudioClip rainbowSound;
	public AudioClip rainbowFinishSound;
	public AudioClip rainbowSpecialSoundA;
	public AudioClip rainbowSpecialSoundB;
	public GameObject originEffect;
	public GameObject targetDestroyEffect;
	public AnimationCurve moveEase;

	public float rotateAngle = 10.0f;
    public float rotatePerTime = 0.1f;
    
	/// <summary>
	/// Starts at half size on every axis; like the other initialized fields here, this is only the
	/// starting value for a newly added component.
	/// </summary>
	public Vector3 parabolaEndScale = new Vector3(0.5f, 0.5f, 0.5f);
	public float parabolaEndAlpha = 0.3f;
	public float parabolaEndRotate = -360f;
	public float parabolaCenter = 0.5f;
	public float parabolaPower = 0.3f;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("RainbowVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
