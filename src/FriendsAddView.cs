/*
 * Holds the tab, grid and search widgets plus the friendsAddNormal row object, and attaches
 * FriendsAddViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class FriendsAddView : Norvotor.View {
	public GameObject[] tabNormal;
	public GameObject[] tabSelect;
	public GameObject[] grids;
	public GameObject friendsAddNormal;
	public UIInput searchID;
	public GameObject searchBox;
	public GameObject searchResult;
	public GameObject searchIDInfo;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("FriendsAddViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
