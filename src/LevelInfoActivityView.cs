/*
 * Holds the prop, day, week and score objects for an activity panel plus an ActDataStore
 * reference, and attaches LevelInfoActivityViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelInfoActivityView : Norvotor.View {
	public GameObject[] props;
	public GameObject crystalProp;
	public GameObject coinProp;
	public GameObject propParentScale;
	public GameObject propParent;
	public GameObject propCount;
	/// <summary>
	/// The day and week groups each have a needs parent, a needs count, a can-claim object and a
	/// time object; only the day group has a claimed-all object.
	/// </summary>
	public GameObject dayNeedsParent;
	public GameObject dayNeedsCount;
	public GameObject dayCanClaim;
	public GameObject dayClaimedAll;
	public GameObject dayTime;
	public string[] weekIcons;
	public GameObject weekIconSpriteScale;
	public GameObject weekIconSprite;
	public GameObject weekNeedsParent;
	public GameObject weekNeedsCount;
	public GameObject weekCanClaim;
	public GameObject weekTime;
	public GameObject myScore;
	public ActDataStore _actData;
	public GameObject levelRankPanel;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelInfoActivityViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
