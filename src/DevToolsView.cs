/*
 * Holds a WeChatShares reference and four status labels, and attaches DevToolsViewLogic from the
 * boot assembly on Start.
 */
using UnityEngine;

public class DevToolsView : Norvotor.View {
	public WeChatShares weChatShares;
	public UILabel label_FPS;
	public UILabel label_connect;
	public UILabel weChatInit;
	public UILabel weChatMoment;

	void Start() {
		System.Type logicComponent = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("DevToolsViewLogic");
		gameObject.AddComponent(logicComponent);
	}
}
