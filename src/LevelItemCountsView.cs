/*
 * Holds an id, two flags and a counts parent, and attaches LevelItemCountsViewLogic from the boot
 * assembly on Start.
 */
using UnityEngine;

public class LevelItemCountsView : Norvotor.View {
	public int id;
	public bool selectShow;
	public bool hasSign;
	public GameObject countsParent;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelItemCountsViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
