/*
 * Holds rocket objects, sounds, skin name arrays, timing, launch settings and a curve, and at
 * Start attaches RocketVisualMiddlewareLogic from the main assembly to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class RocketVisualMiddleware : VisualMiddleware
{
	public GameObject prefab = null;

    public GameObject horizontal;
    public GameObject vertical;
    public GameObject bomb;
	public AudioClip rocketFlySound;
	public AudioClip rocketAndRocketStartSound;
	public AudioClip rocketAndNormalStartSound;
	public AudioClip rocketAndSpecialStartSound;
	public AudioClip rocketArriveSound;
	public AudioClip rocketLineSound;

	public string[] skins;
    public string[] bombSkins;
    public string[] lineSkins;

	public float spawnDuration = 0.15f;
    
    public float flyDuration = 0.7f;
    public float exposionDuration = 0.2f;

	/// <summary>
	/// Initial value points up and to the left in equal parts; an inspector-saved vector replaces
	/// it.
	/// </summary>
	public Vector3 launchDirection = new Vector3(-1, 1, 0);
	public int minDistance = 2;

	/// <summary>
	/// Starts as the identity curve, linear from (0,0) to (1,1), so evaluating it at 0.4 returns
	/// 0.4 until the inspector changes it.
	/// </summary>
	public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("RocketVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
