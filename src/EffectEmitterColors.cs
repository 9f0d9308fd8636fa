/*
 * Holds settings like EffectEmitter's, but the origin, line and target effects are arrays. It adds
 * a parabola power, an extra target light object, an integer color and two arrival clips. Its one
 * piece of code runs in Awake. It adds the type named EffectEmitterColorsLogic, found in
 * AssetBundleBoot.mainAssembly, as a component.
 */
using System;
using UnityEngine;
using WELTEZA.Components;

/// <summary>
/// 粒子发射器 - 染料出征使用
/// </summary>
public class EffectEmitterColors : MonoBehaviour
{
#region 起始粒子

	[Header("起始粒子")]
	
	public GameObject[] originEffect;
	
	public GameObject originEndEffect;

	public Vector3 parabolaHeight = new Vector3(0, 8, 0);
	
	public float parabolaCenter  = 0.5f;

	public float parabolaPower = 0.3f;

#endregion 起始粒子

#region 连线粒子

	[Space]
	
	[Header("连线粒子")]
	
	public GameObject[] lineEffect;
	
	public float lineLeaveDuration = 0.1f;
	
	public AnimationCurve moveEase;
	
	public float moveDuration = 1.0f;

#endregion 连线粒子

#region 落点粒子

	[Space]
	
	[Header("落点粒子")]
	
	public GameObject[] targetEffect;

	[Space]
	[Header("附加粒子")]
	public GameObject dyeTargetLight;
#endregion 落点粒子

#region 目标对象列表

	[Space]
	public Transform[] targets;

#endregion 目标对象列表

#region 延迟设置

	[Space]
	
	public float minDelay;

	public float delayInterval = 0.1f;

#endregion 延迟设置

	public bool autoPlay = false;

	/// <summary>
	/// A plain int that defaults to 0; nothing in this class ties its range to the lengths of the
	/// effect arrays.
	/// </summary>
	public int color = 0;

	public AudioClip dyeArriveSound;

	public AudioClip dyeArriveSpecialSound;
#region Unity lifecycle

	void Awake () {
		Type type = AssetBundleBoot.mainAssembly.GetType("EffectEmitterColorsLogic");
		gameObject.AddComponent(type);
	}

#endregion Unity lifecycle
}
