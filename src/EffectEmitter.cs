/*
 * Holds inspector settings only, grouped under headers for the origin, line and landing effects, a
 * parabola offset and centre, movement easing and duration, a target list, delay values and an
 * autoPlay flag. Its one piece of code runs in Awake. It looks up the type named
 * EffectEmitterLogic in AssetBundleBoot.mainAssembly and adds it as a component on the same
 * GameObject.
 */
using System;
using UnityEngine;
using WELTEZA.Components;

/// <summary>
/// 粒子发射器
/// </summary>
public class EffectEmitter : MonoBehaviour
{
#region 起始粒子

	[Header("起始粒子")]
	public GameObject originEffect;
	
	public GameObject originEndEffect;

	public Vector3 parabolaHeight = new Vector3(0, 1, 0);
	
	public float parabolaCenter  = 0.5f;

#endregion 起始粒子

#region 连线粒子

	[Space]
	
	[Header("连线粒子")]
	public GameObject lineEffect;
	
	public float lineLeaveDuration = 0.2f;
	
	public AnimationCurve moveEase;
	
	public float moveDuration = 1.0f;

#endregion 连线粒子

#region 落点粒子

	[Space]
	
	[Header("落点粒子")]
	public GameObject targetEffect;
	
	public GameObject targetWaitEffect;

#endregion 落点粒子

#region 目标对象列表

	[Space]
	
	public Transform[] targets;

#endregion 目标对象列表

#region 延迟设置

	[Space]
	
	public float minDelay;

	public float delayInterval;

#endregion 延迟设置

	public bool autoPlay = false;

#region Unity lifecycle

	void Awake () {
		Type type = AssetBundleBoot.mainAssembly.GetType("EffectEmitterLogic");
		gameObject.AddComponent(type);
	}

#endregion Unity lifecycle
}
