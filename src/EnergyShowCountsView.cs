/*
 * Has no fields; on Start it attaches EnergyShowCountsViewLogic from the boot assembly.
 */
using UnityEngine;

public class EnergyShowCountsView : Norvotor.View {
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("EnergyShowCountsViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
