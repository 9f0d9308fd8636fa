/*
 * Holds one item offer's id, price and description labels, coin and crystal signs and prop
 * objects, and attaches ItemPropViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class ItemPropView : Norvotor.View {
	public int id;
	public UILabel price;
	public UILabel description;
	public GameObject coinSign;
	public GameObject crystalSign;
	public GameObject propParent;
	public GameObject prop;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("ItemPropViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
