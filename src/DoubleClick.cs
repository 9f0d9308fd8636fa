/*
 * Holds two activity names and a double-click threshold; on Start it adds the DoubleClickLogic
 * type from AssetBundleBoot.mainAssembly as a component.
 */
using System;
using WELTEZA.Components;
using UnityEngine;

public class DoubleClick : MonoBehaviour
{
#region Unity lifecycle

	public string acitivtyName;

	public string doubleActivityName;

	public float doubleClickThreshold = 0.2f;

	void Start()
	{
		Type type = AssetBundleBoot.mainAssembly.GetType("DoubleClickLogic");
		gameObject.AddComponent(type);
	}

#endregion Unity lifecycle
}
