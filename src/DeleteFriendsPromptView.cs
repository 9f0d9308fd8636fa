/*
 * Has no fields; on Start it attaches DeleteFriendsPromptViewLogic from the boot assembly.
 */
using UnityEngine;

public class DeleteFriendsPromptView : Norvotor.View {
	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("DeleteFriendsPromptViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
