/*
 * Holds the last-level and effect objects, two timing values and an isfront flag, and attaches
 * MainConveyorViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class MainConveyorView : Norvotor.View {
	public GameObject lastLevel;
	public GameObject normalEffect;
	public GameObject clickEffect;
	public float flyWaitTime = 1.5f;
	public float delayTime = 0.5f;
	
	public bool isfront = true;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MainConveyorViewLogic");
		gameObject.AddComponent(logicComponent);
	}
	
}
