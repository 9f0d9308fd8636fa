/*
 * Holds a label and its parent object, and attaches MailsCountViewLogic from the boot assembly on
 * Start.
 */
using UnityEngine;

public class MailsCountView : Norvotor.View {
	public GameObject labelParent;
	public UILabel label;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MailsCountViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
