/*
 * Holds bag screen references and a lattice limit, and attaches BagUIViewLogic from the boot
 * assembly on Start.
 */
using UnityEngine;

public class BagUIView : Norvotor.View {
	public GameObject grid;
	public GameObject bagLattice;
	public GameObject propColloder;
	public GameObject tooltip;
	/// <summary>
	/// Defaults to 24, and a value set in the Inspector replaces it.
	/// </summary>
	public int minLatticeLimit = 24;
	[HideInInspector]public bool useItem;
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType ("BagUIViewLogic");
		gameObject.AddComponent (logicComponent);
	}
}
