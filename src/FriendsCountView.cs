/*
 * Holds a label and its parent object, and attaches FriendsCountViewLogic from the boot assembly
 * on Start.
 */
using UnityEngine;

public class FriendsCountView : Norvotor.View {
	public GameObject labelParent;
	public UILabel label;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("FriendsCountViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
