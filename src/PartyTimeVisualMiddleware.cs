/*
 * Holds the party-time path points, prefab, effects, NPCs, animals and timing values, and at Start
 * attaches PartyTimeVisualMiddlewareLogic, found by name in the main assembly, to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyTimeVisualMiddleware : VisualMiddleware
{
	public GameObject startPos;
	public GameObject centerPos;
	public GameObject endPos;
	public GameObject partyTimePrefab;
	public GameObject font;
	public GameObject followEffect;
	public GameObject centerEffect;
	public GameObject centerLineEffect;
	public AnimationCurve curve;
	public AudioClip partyTimeSound;
	public GameObject monkeyNPC;
	public GameObject NPC;
	public GameObject bearNpc;
	public GameObject chefNpc;
	public GameObject lightEffect;

	public GameObject[] animals;
	public string animationName;
	/// <summary>
	/// The 1.2 and 0.3 defaults apply only when the component is first added or reset; values
	/// serialized from the inspector replace them.
	/// </summary>
	public float flyTime = 1.2f;
	public float showEffectTime = 0.3f;

	public GameObject magicWandPos;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("PartyTimeVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
