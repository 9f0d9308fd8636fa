/*
 * Holds the lose modal's title, stars, rank panel, failure info and target labels, and attaches
 * LevelLoseModalViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelLoseModalView : Norvotor.View {
	public UILabel title;
	public GameObject[] stars;
	public GameObject levelRankPanel;
	public GameObject failureInfo;
	public UILabel targetLabel;
	public GameObject targetPictureParent;
	public UILabel scoreTargetLabel;
	public UILabel scoreTargetLabelLeft;
	public UILabel failureLabel;
	public int targetPictureBaseDepth = 1;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelLoseModalViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
