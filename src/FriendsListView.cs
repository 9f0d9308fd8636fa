/*
 * Holds one friend row's FriendConfig, rank widgets, avatar, labels and selection objects, and
 * attaches FriendsListViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class FriendsListView : Norvotor.View {
	/// <summary>
	/// friendsView and rank are hidden from the Inspector, so they are not edited there.
	/// </summary>
	[HideInInspector]public FriendsView friendsView;
	[HideInInspector]public int rank;
	public FriendConfig friend;
	public GameObject[] rankLevels;
	public GameObject rankPanel;
	public UILabel rankNumber;
	public UISprite avatar;
	public UILabel nameLabel;
	public UILabel completedLevel;
	public UILabel totalStars;
	public GameObject selectBox;
	public GameObject selectBtm;
	public GameObject demanded;
	/// <summary>
	/// Starts true on every new row unless the Inspector changes it.
	/// </summary>
	public bool selected = true;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("FriendsListViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
