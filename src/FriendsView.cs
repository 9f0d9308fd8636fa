/*
 * Holds friend and suggestion lists, grids, selection widgets and row objects, and attaches
 * FriendsViewLogic from the boot assembly on Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendsView : Norvotor.View {
	/// <summary>
	/// Both lists start empty rather than null, so they can be read or added to before anything
	/// fills them.
	/// </summary>
	public List<FriendConfig> friends = new List<FriendConfig>();
	public List<FriendConfig> suggestions = new List<FriendConfig>();
	public GameObject specialGrid;
	public GameObject[] grids;
	public UILabel selectInAll;
	public GameObject selectTick;
	public GameObject friendsListNormal;
	public GameObject friendsListSpecial;
	public FriendConfig _player;
	/// <summary>
	/// ymd and selected are hidden from the Inspector; selected starts as an empty list of long
	/// values.
	/// </summary>
	[HideInInspector]public int ymd;
	[HideInInspector]public List<long> selected = new List<long>();

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("FriendsViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
