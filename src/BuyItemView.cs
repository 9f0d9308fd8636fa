/*
 * Exposes purchase widgets, among them the count input, cost label and the coin and crystal signs,
 * and attaches BuyItemViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class BuyItemView : Norvotor.View {
	public UIInput buyCounts;
	public UILabel totalCost;
	public GameObject coinSign;
	public GameObject crystalSign;
	public GameObject propPanel;
	public UILabel buyTitle;
	public GameObject[] props;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("BuyItemViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
