/*
 * Holds a ui Transform; on Start it adds the EffectFollowUILogic type from
 * AssetBundleBoot.mainAssembly as a component.
 */
using UnityEngine;
using WELTEZA.Components;
using System;

public class EffectFollowUI : MonoBehaviour {

	public Transform ui;
	
	void Start () {
		Type type = AssetBundleBoot.mainAssembly.GetType("EffectFollowUILogic");
		gameObject.AddComponent(type);
	}
}
