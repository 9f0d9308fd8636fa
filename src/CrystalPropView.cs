/*
 * Carries the id, sprite name, labels and parents for one crystal offer, and attaches
 * CrystalPropViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class CrystalPropView : Norvotor.View {
	public int id;
	public UISprite sprite;
	public string spriteName;
	public GameObject priceParent;
	public UILabel price;
	public UILabel amount;
	public GameObject bonusParent;
	public UILabel bonus;
	public GameObject firstGainParent;
	public UILabel firstGain;
	/// <summary>
	/// Two price positions are kept, one plain and one named for the first-gain layout.
	/// </summary>
	public Vector3 pricePosition;
	public Vector3 pricePositionFirstGain;
	public GameObject icon;
	public Vector3 iconIncreasePos;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CrystalPropViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
