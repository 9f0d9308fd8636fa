/*
 * Has no fields; on Start it attaches EnergyUIViewLogic from the boot assembly.
 */
using UnityEngine;

public class EnergyUIView : Norvotor.View {
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("EnergyUIViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
