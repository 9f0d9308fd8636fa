/*
 * Carries the id, sprite name, labels and icon offset for one coin offer, and attaches
 * CoinPropViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class CoinPropView : Norvotor.View {
	public int id;
	public UISprite sprite;
	public string spriteName;
	public UILabel price;
	public UILabel amount;
	public GameObject bonusParent;
	public UILabel bonus;
	public GameObject icon;
	public Vector3 iconIncreasePos;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CoinPropViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
