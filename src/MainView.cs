/*
 * Has no fields; on Start it attaches MainViewLogic from the boot assembly.
 */
using UnityEngine;

public class MainView : Norvotor.View {
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MainViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
