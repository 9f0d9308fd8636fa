/*
 * Has no fields; on Start it attaches CountsSelfAdaptViewLogic from the boot assembly.
 */
using UnityEngine;

public class CountsSelfAdaptView : Norvotor.View {
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CountsSelfAdaptViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
