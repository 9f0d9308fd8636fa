/*
 * Holds the target labels and a waitDuration that defaults to 1.5, and attaches
 * GameStartTargetDisplayViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class GameStartTargetDisplayView : Norvotor.View {
	public UILabel targetLabel;
	public GameObject targetParent;
	public UILabel label;
	public float waitDuration = 1.5f;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("GameStartTargetDisplayViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
