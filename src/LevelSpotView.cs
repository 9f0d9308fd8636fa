/*
 * Holds a level spot's label, number, stars, effects, sounds and fly tuning values, and attaches
 * LevelSpotViewLogic from the boot assembly on Start.
 */
using UnityEngine;

public class LevelSpotView : Norvotor.View {
	public UILabel label;
	public int level;
	public GameObject[] stars;
	public GameObject starBg;
	public GameObject spotEffect;
	public GameObject energyBottle;
	public GameObject flyIcon;
	public AudioClip deblockSound;
	public AudioClip iconSound;
	
	/// <summary>
	/// Both curves start as EaseInOut from 0 at time 0 to 1 at time 1, and the Inspector can
	/// reshape them.
	/// </summary>
	public AnimationCurve flyCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public AnimationCurve flyScaleCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public float flyDuration = 0.6f;
	public float flyWaitTime = 1.5f;
	public float propMoveDuration = 0.5f;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelSpotViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
