/*
 * Holds one rank row's rank, RankItemConfig, rank widgets, avatar and labels, and attaches
 * LevelRankListViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelRankListView : Norvotor.View {
	public int rank;
	public RankItemConfig player;
	public GameObject[] rankLevels;
	public GameObject rankPanel;
	public UILabel rankNumber;
	public UISprite avatar;
	public UILabel nameLabel;
	public UILabel score;
	public UISprite bg;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelRankListViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
