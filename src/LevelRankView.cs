/*
 * Holds the level id, tab index, tab, scroll and grid arrays, row object and player entry, and
 * attaches LevelRankViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelRankView : Norvotor.View {
	public int levelId;
	public int tableIndex;
	public GameObject[] tabNormal;
	public GameObject[] tabSelect;
	public GameObject[] scrolls;
	public GameObject[] grids;
	public GameObject levelRankList;
	public RankItemConfig _player;
	public UILabel myRank;
	public bool hasWeChat = false;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelRankViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
