/*
 * When Start runs, adds the AreaUpdateViewLogic type from the boot assembly as a component on this
 * object.
 */
using UnityEngine;

public class AreaUpdateView : Norvotor.View {
	public UILabel progressLabel;
	public GameObject progressBar;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("AreaUpdateViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
