/*
 * Holds the energy item objects and tuning values for fly, scale and shake effects, and attaches
 * EnergyItemUseItemViewsLogic from the boot assembly on Start.
 */
using UnityEngine;

public class EnergyItemUseItemViews : Norvotor.View {
	public EnergyUIView energyUIView;
	public int id;
	public GameObject energyIcon;
	public GameObject bottles;
	public AnimationCurve shakeCurve;
	public GameObject energyui;
	public GameObject shandianEffect;

	/// <summary>
	/// EaseInOut(0, 0, 1, 1) rises from 0 at time 0 to 1 at time 1 with flat tangents at both ends.
	/// </summary>
	public AnimationCurve flyCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public AnimationCurve flyScaleCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public float flyDuration = 0.3f;
	public float scaleEnlargeDuration = 0.05f;
	public float scaleReduceDuration = 0.05f;
	public float shakeDuration = 0.05f;
	/// <summary>
	/// The default shake offset moves along x only, by 3; enlargeScale grows x and y by 1.3 and
	/// keeps z at 1.
	/// </summary>
	public Vector3 shakePower = new Vector3 (3, 0, 0);
	public Vector3 enlargeScale = new Vector3 (1.3f, 1.3f, 1);

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("EnergyItemUseItemViewsLogic");
		gameObject.AddComponent(logicComponent);
	}
}
