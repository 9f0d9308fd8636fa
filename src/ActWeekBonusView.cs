/*
 * Attaches the ActWeekBonusViewLogic type, looked up by name in the boot assembly, to this object
 * when Start runs.
 */
using UnityEngine;

public class ActWeekBonusView : Norvotor.View {
	public GameObject icon;
	public GameObject scrollView;
	public UIGrid uiGrid;
	public GameObject actWeekBonusBox;

	void Start() {
		// Assembly.GetType returns null when no type in the assembly has exactly this name.
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType ("ActWeekBonusViewLogic");
		gameObject.AddComponent (logicComponent);
	}
}
