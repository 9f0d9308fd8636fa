/*
 * At Start, looks up the type TipEffectFollowUILogic in AssetBundleBoot.mainAssembly and adds it
 * to this object as a component.
 */
using UnityEngine;
using System;

// PS：代码在Lobby里，调用了Level里的代码

/// <summary>
/// 提示元素做一个特效的挂载
/// </summary>
public class TipEffectFollowUI : MonoBehaviour {
    
	public GameObject effect;		// 需要出现的特效
	public GameObject spriteParent;	// 需要跟随的挂载的UI

	void Start () {

		// 反射加挂载
		Type logic = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType ("TipEffectFollowUILogic");
		gameObject.AddComponent (logic);
	}
}
