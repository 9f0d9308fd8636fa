/*
 * Holds replace effects, line effects, an NPC with an animation name and start position, and at
 * Start attaches PartyTimeReplaceVisualMiddlewareLogic from the main assembly to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyTimeReplaceVisualMiddleware : VisualMiddleware
{
	public GameObject replaceEffect;
	public AudioClip replaceSound;
    public GameObject lineEffect;
    public GameObject[] lineEffects;

	public GameObject stepParent;
	public AnimationCurve moveEase;

	public GameObject NPC;
	public string animationName;
	/// <summary>
	/// The 0.15 initializer only seeds a newly added component; a value saved in the scene or
	/// prefab takes precedence.
	/// </summary>
	public float animDuration = 0.15f;

	public GameObject startItemsPos;
	public GameObject lightEffect;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("PartyTimeReplaceVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
