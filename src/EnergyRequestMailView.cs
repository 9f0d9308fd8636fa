/*
 * Holds one mail's config, avatar, labels and reject and agree objects, and attaches
 * EnergyRequestMailViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class EnergyRequestMailView : Norvotor.View {
	[HideInInspector]public MailUIView mailUIView;
	public MailConfig mail;
	public UISprite avatar;
	public UILabel from;
	public UILabel expireAt;
	public GameObject rejectInfo;
	public GameObject agreeInfo;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("EnergyRequestMailViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
