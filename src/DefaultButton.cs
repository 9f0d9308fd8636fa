/*
 * Carries only inspector-set button data: per-state atlases, click timing, press scaling and
 * curve, a sound, a scene name and click and double-click event lists. At Awake it looks up the
 * type named DefaultButtonLogic in AssetBundleBoot.mainAssembly and adds it as a component on the
 * same object.
 */
using UnityEngine;
using WELTEZA.Components;
using System;
using System.Collections.Generic;

public class DefaultButton : MonoBehaviour {

	public UIAtlas normalAtlas;
	
	public UIAtlas pressedAtlas;
	
	public UIAtlas disabledAtlas;

	public bool noClickInterval;

	public bool clickIntervalNormal;
	
	public AudioClip audioClip;
	
	public string sceneName;

	public float clickIntervals = 1.5f;
	
	public AnimationCurve animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
	
	public float duration = 0.4f;
	
	public Vector3 pressedScale = 0.85f * Vector3.one;

	public float doubleClickThreshold = 0.2f;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();

	void Awake ()
	{
		Type type = AssetBundleBoot.mainAssembly.GetType("DefaultButtonLogic");
		gameObject.AddComponent(type);
	}
}
