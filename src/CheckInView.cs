/*
 * Keeps check-in grid, prefab and prop references plus a sound clip, and attaches CheckInViewLogic
 * from the boot assembly on Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckInView : Norvotor.View {
	public GameObject grid;
	public GameObject checkInPrefab;
	public GameObject retroActiveLabel;
	/// <summary>
	/// Unity does not serialize nested lists, so this never shows in the Inspector and stays null
	/// until code assigns it.
	/// </summary>
	public List<List<int>> items;
	public GameObject[] props;
	public GameObject crystalProp;
	public GameObject coinProp;
	public AudioClip checkInSound;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CheckInViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
