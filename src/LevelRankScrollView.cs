/*
 * Holds a parent modal, scroll items and scroll tuning values, and attaches
 * LevelRankScrollViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelRankScrollView : Norvotor.View {
	public GameObject parentModal;
	public GameObject[] scrollItems;
	public int itemId;
	/// <summary>
	/// All four tuning values are public, so values set per instance in the Inspector replace these
	/// defaults.
	/// </summary>
	public Vector3 moveBottomPos = new Vector3(0,550,0);
	public float verticalSpeed = 640f;
	public float dragPrecision = 0.001f;
	public float dragDistance = 0.03f;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelRankScrollViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
