/*
 * Holds a label object and an isUIpanel flag, and attaches EnergyRestoreViewLogic from the boot
 * assembly on Start.
 */
using UnityEngine;

public class EnergyRestoreView : Norvotor.View {
	public GameObject showLabel;
	public bool isUIpanel;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("EnergyRestoreViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
