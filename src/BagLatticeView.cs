/*
 * Holds the parents and prop objects for one bag cell, and attaches BagLatticeViewLogic from the
 * boot assembly on Start.
 */
using UnityEngine;

public class BagLatticeView : Norvotor.View {
	/// <summary>
	/// Hidden from the Inspector, so it is not edited there.
	/// </summary>
	[HideInInspector]public int itemId;
	public GameObject propParent;
	public GameObject propsSignParent;
	public GameObject[] props;
	public GameObject propsSign;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType ("BagLatticeViewLogic");
		gameObject.AddComponent (logicComponent);
	}
}
