/*
 * Holds spine, fly-effect and explosion objects, a pool name and two timings. On Start it adds the
 * RocketBehaviourLogic type from AssetBundleBoot.mainAssembly.
 */
using UnityEngine;
using WELTEZA.Components;
using System;

public class RocketBehaviour : MonoBehaviour {
	
	public GameObject spine;
	public GameObject flyEffect;
	public GameObject explosion;
	public string poolName;
	public float deactiveRocketDelay = 0.15f;
	public float exposionDuration = 0.5f;
	
	void Start () {

		Type type = AssetBundleBoot.mainAssembly.GetType("RocketBehaviourLogic");
		gameObject.AddComponent(type);
	}

}
