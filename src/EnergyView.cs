/*
 * Has no fields; on Start it attaches EnergyViewLogic from the boot assembly.
 */
using UnityEngine;

public class EnergyView : Norvotor.View {
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("EnergyViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
