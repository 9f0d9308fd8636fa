using UnityEngine;

/// <summary>
/// Holds the notice, activity and PVP boxes plus a UIGrid, and attaches MainUIRightPanelViewLogic
/// from the boot assembly on Start.
/// </summary>
public class MainUIRightPanelView : Norvotor.View {
	public GameObject noticeBox;
	public GameObject activityBox;
	public GameObject PVPBox;
	public UIGrid uiGrid;

	// Use this for initialization
	void Start () {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MainUIRightPanelViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
