/*
 * Holds background, cost and panel objects, an id and a selected flag, and attaches
 * LevelInfoItemSelectViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelInfoItemSelectView : Norvotor.View {
	public GameObject normalBG;
	public GameObject norPropsCost;
	public GameObject selPropsCost;
	public GameObject levelInfoModal;
	public GameObject propPanel;
	public GameObject price;
	public int id;
	public bool selected;
	/// <summary>
	/// Defaults to 1.5, and a value set in the Inspector replaces it.
	/// </summary>
	public float npcDisappearTime = 1.5f;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelInfoItemSelectViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
