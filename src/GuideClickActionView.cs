/*
 * Exposes scene references for a click guide (board, level, hand, marker and character objects)
 * and, on Start, attaches a component whose type is looked up by name in
 * AssetBundleBoot.mainAssembly.
 */
using UnityEngine;
using WELTEZA.Components;

public class GuideClickActionView : Norvotor.View
{
	public LevelView levelView;
	public GameBoardView boardView;
	public GameObject handMove;
	public GameObject handClick;
	public GameObject npc;
	public GameObject target;
	public GameObject targetEffect;
	public GameObject firstStar;
	public GameObject stepCount;
	public GameObject stepEffect;
	public GameObject animalSpeak;
	public GameObject desk;
	public GameObject bell;
	public GameObject bearNpc;


	void Start()
	{
		var logicType = AssetBundleBoot.mainAssembly.GetType("GuideClickActionViewLogic");
		gameObject.AddComponent(logicType);
	}

}
