/*
 * Holds the mail screen's tab, grid and button arrays, row objects, friend lists and fly objects,
 * and attaches MailUIViewLogic from the boot assembly on Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailUIView : Norvotor.View {
	public GameObject[] tabNormal;
	public GameObject[] tabSelect;
	public GameObject[] grids;
	public GameObject[] buttoms;
	public GameObject systemMailNormal;
	public GameObject systemMailSpecail;
	public GameObject friendApplyNormal;
	public GameObject energyMail;
	public GameObject energyRequestMail;
	/// <summary>
	/// friends and requests start as empty lists rather than null.
	/// </summary>
	public List<FriendConfig> friends = new List<FriendConfig>();
	public List<FriendConfig> requests = new List<FriendConfig>();
	public GameObject flyProp;
	public GameObject upFlyStart;
	public GameObject bottomFlyStart;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MailUIViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
