/*
 * Holds buy and use sprites, a price label and an id, and attaches
 * LevelFailurePromptItemCountsViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelFailurePromptItemCountsView : Norvotor.View {
	public GameObject BuySprite;
	public GameObject UseSprite;
	public UILabel price;
	public int id;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelFailurePromptItemCountsViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
