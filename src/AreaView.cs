/*
 * On Start, attaches AreaViewLogic from the boot assembly, then sets alpha to zero on the first
 * BackdropView found on this object or its children.
 */
using UnityEngine;

public class AreaView : Norvotor.View {
	public GameObject scrollView;
	public GameObject scrollGrid;
	public GameObject levels;
	public GameObject[] conveyorParks;
	public GameObject uiPanel;
	public AnimationCurve moveCurve;
	[HideInInspector]public bool clickOneTime = true;
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("AreaViewLogic");
		gameObject.AddComponent(logicComponent);

		// GetComponentInChildren checks this object first, then active children, and returns null
		// if none match; the null check skips the alpha step then.
		var backdrop = GetComponentInChildren<Norvotor.BackdropView>();
		if(backdrop != null){
			backdrop.alpha = 0;
		}
	}
}
