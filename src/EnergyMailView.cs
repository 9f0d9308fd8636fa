/*
 * Holds one mail's config and its display widgets, and attaches EnergyMailViewLogic from the boot
 * assembly on Start.
 */
using UnityEngine;

public class EnergyMailView : Norvotor.View {
	/// <summary>
	/// Hidden from the Inspector, so it is not edited there.
	/// </summary>
	[HideInInspector]public MailUIView mailUIView;
	public MailConfig mail;
	public UISprite avatar;
	public UILabel from;
	public UILabel expireAt;
	public GameObject rejectInfo;
	public GameObject agreeInfo;
	public GameObject energyTimeOver;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("EnergyMailViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
