/*
 * Holds board and mask references and, on Start, attaches a component whose type is found by name
 * in AssetBundleBoot.mainAssembly.
 */
using UnityEngine;
using WELTEZA.Components;

public class LevelGuideActionView : Norvotor.View
{
	public GameBoardView boardView;
	public GameObject maskParent;
	public GameObject maskPrefab;

	void Start()
	{
		var logicType = AssetBundleBoot.mainAssembly.GetType("LevelGuideActionViewLogic");
		gameObject.AddComponent(logicType);
	}
}
