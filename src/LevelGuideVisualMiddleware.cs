/*
 * Holds guide-screen references (masks, NPCs, hand cues, dialogs and tool icons) plus two timing
 * values, and at Start attaches LevelGuideVisualMiddlewareLogic from the main assembly to this
 * GameObject, where it sits beside these fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGuideVisualMiddleware : VisualMiddleware
{
	public GameObject uiMask;
	public GameObject uiClickMask;

	public GameObject clickGoOn;
	
	public GameObject npcWords;
	public GameObject wordPosition;
	public GameObject npc;
	public GameObject animalSpeak;
	public GameObject desk;
	
	public GameObject bell;
	
	public GameObject animalGuidePos;

	public GameObject monkeyNPC;
	public GameObject bearNpc;
	public GameObject chefNpc;

	public float handMoveDuration = 1.5f;
	public float disAppearDuration = 2f;

	public GameObject stepCount;
	public GameObject stepCountEffect;
	
	public GameObject target ;
	public GameObject targetEffect;
	public GameObject handmove;
	public GameObject handclick;
	public GameObject handanimation;

	public GameObject[] level_dialogs;

	public GameObject teachDialog;

	public GameObject hammer;
	public GameObject magicwand;
	public GameObject swap;
	public GameObject timeCount;

    void Start()
    {
        // Assembly.GetType expects a full type name, so this plain name matches only a type
        // declared outside any namespace; when no such type exists it returns null.
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelGuideVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
