/*
 * Holds one friend request's FriendConfig, avatar, info label and reject and agree objects, and
 * attaches FriendsApplyNormalViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class FriendsApplyNormalView : Norvotor.View {
	/// <summary>
	/// Hidden from the Inspector, so it is not edited there.
	/// </summary>
	[HideInInspector]public MailUIView mailUIView;
	public FriendConfig friend;
	public UISprite avatar;
	public UILabel info;
	public GameObject rejectInfo;
	public GameObject agreeInfo;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("FriendsApplyNormalViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
