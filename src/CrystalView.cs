/*
 * Has no fields; on Start it attaches CrystalViewLogic from the boot assembly.
 */
using UnityEngine;

public class CrystalView : Norvotor.View {
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CrystalViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
