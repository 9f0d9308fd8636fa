/*
 * Exposes the gift icon, info label, count input and cost object, and attaches BuyGiftViewLogic
 * from the boot assembly on Start.
 */
using UnityEngine;

public class BuyGiftView : Norvotor.View {
	public UISprite icon;
	public UILabel info;
	public UIInput buyCounts;
	public GameObject totalCost;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("BuyGiftViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
