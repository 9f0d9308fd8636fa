/*
 * Holds the level info modal's activity, labels, star, lock, prop, NPC, target and rank
 * references, and attaches LevelInfoModalViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelInfoModalView : Norvotor.View {
	public Norvotor.Activity activity;
	public UILabel title;
	public GameObject[] stars;
	public GameObject[] locks;
	public GameObject[] itemProps;
	/// <summary>
	/// Static, so every instance shares it and Unity neither serializes it nor shows it in the
	/// Inspector; it starts as the keys 1, 2 and 3.
	/// </summary>
	public static int[] itemKeys = { 1, 2, 3 };
	public GameObject[] lightEffects;
	public GameObject[] hands;
	public GameObject[] propsBg;
	public GameObject mask;
	public GameObject startButtonPanel;
	public GameObject speakNpc;
	public GameObject speakLabel;
	public GameObject npcWords;
	public GameObject forbidNpcArea;
	public GameObject forbidNpcWords;
	public GameObject forbidSpeakLabel;
	public GameObject forbidArrow;
	public UILabel targetLabel;
	public GameObject targetPictureParent;
	public GameObject targetPicturesParent;
	public GameObject flyBottle;
	public GameObject targetBottle;
	public GameObject levelRankPanel;
	public UIPanelView uiPanelView;
	/// <summary>
	/// Hidden from the Inspector, so it is not edited there.
	/// </summary>
	[HideInInspector]public int levelId;
	public int targetPictureBaseDepth = 1;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelInfoModalViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
