/*
 * Holds a pool name, a delay, a hidden despawned flag and a shared static OutScreen vector. Awake
 * adds the SelfDespawnerLogic type from AssetBundleBoot.mainAssembly.
 */
using System;
using UnityEngine;
using WELTEZA.Components;

public class SelfDespawner : MonoBehaviour
{
#region Unity lifecycle

	public static Vector3 OutScreen = new Vector3(1000, 1000, 1000);

	public string poolName;

	public float delay;

	[HideInInspector]
	public bool despawned;

	private void Awake()
	{
		Type type = AssetBundleBoot.mainAssembly.GetType("SelfDespawnerLogic");
		gameObject.AddComponent(type);
	}

#endregion Unity lifecycle
}
