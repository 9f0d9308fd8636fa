/*
 * Has no fields; it only attaches CoinViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class CoinView : Norvotor.View {
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CoinViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
