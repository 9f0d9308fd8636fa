/*
 * Holds a GameObject array; on Start it adds the ExpandButtonLogic type from
 * AssetBundleBoot.mainAssembly as a component.
 */
using UnityEngine;
using WELTEZA.Components;
using System;

public class ExpandButton : MonoBehaviour {

	public GameObject[] gameObjects;
	void Start () {
		Type type = AssetBundleBoot.mainAssembly.GetType("ExpandButtonLogic");
		gameObject.AddComponent(type);
	}
}
