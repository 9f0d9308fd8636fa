/*
 * Attaches GetPropNotifierViewLogic in Awake rather than Start, so the logic component is already
 * present when this object wakes, before any Start runs.
 */
using UnityEngine;

public class GetPropNotifierView : Norvotor.View {

    /// <summary>
    /// 获得道具动画.
    /// </summary>
    public GameObject getPropAnimator;
    public GameObject sprite;

	void Awake() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("GetPropNotifierViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
