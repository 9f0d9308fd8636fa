/*
 * Holds the NPC, prop panel, prop item and price objects, and attaches FailurePromptUIViewLogic
 * from the boot assembly on Start.
 */
using UnityEngine;

public class FailurePromptUIView : Norvotor.View {
	public GameObject npc;
	public GameObject propPanel;
	public GameObject propItem;
	public GameObject[] propExtra;
	public GameObject priceLabel;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("FailurePromptUIViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
