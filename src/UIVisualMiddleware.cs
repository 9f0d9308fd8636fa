/*
 * Links the level, collect-store and moon views and three NPC objects, and at Start attaches
 * UIVisualMiddlewareLogic from the main assembly to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVisualMiddleware : VisualMiddleware
{

	public LevelView levelView;
	public CollectStoreView collectStoreView;
	public AnimMoonView animMoonView;

	public GameObject monkeyNPC;
	public GameObject chefNpc;
	public GameObject bearNpc;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("UIVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
