/*
 * Holds a mail's prop, grid and item objects and its normal and special body labels, and attaches
 * MailContainerViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class MailContainerView : Norvotor.View {
	public GameObject propsParent;
	public GameObject grid;
	public GameObject mailItem;
	public GameObject[] props;
	public GameObject coinProp;
	public GameObject crystalProp;
	/// <summary>
	/// Hidden from the Inspector, so it is not edited there.
	/// </summary>
	[HideInInspector]public MailConfig mail;
	public UILabel from;
	public UILabel sendAt;
	public GameObject normal;
	public UILabel bodyNormal;
	public GameObject specail;
	public UILabel bodySpecail;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MailContainerViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
