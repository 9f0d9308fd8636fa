/*
 * Holds one friend-add row's FriendConfig, avatar, labels and sent marker, and attaches
 * FriendsAddNormalViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class FriendsAddNormalView : Norvotor.View {
	[HideInInspector]public FriendsAddView friendsAddView;
	public FriendConfig friend;
	public UISprite avatar;
	public UILabel nameLabel;
	public UILabel completedLevel;
	public GameObject sended;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("FriendsAddNormalViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
