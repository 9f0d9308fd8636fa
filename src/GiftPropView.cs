/*
 * Holds one gift offer's id, number, icons, labels, layout arrays and colour tables, and attaches
 * GiftPropViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class GiftPropView : Norvotor.View {
	public int id;
	public int no;
	public UISprite icon;
	public UILabel price;
	public UILabel originPrice;
	public UISprite giftBackground;
	public UILabel giftName;
	public GameObject[] arrange3;
	public GameObject[] arrange4;
	public GameObject[] props;
	public Color[] iconColor;
	public Color[] iconEffectColor;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("GiftPropViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
