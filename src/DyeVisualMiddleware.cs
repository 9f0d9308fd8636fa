/*
 * At Start, looks up DyeVisualMiddlewareLogic in the main assembly and adds it to this GameObject,
 * next to the prefab and star sounds held here.
 */
using UnityEngine;
using UnityEngine.UI;

public class DyeVisualMiddleware : VisualMiddleware
{
	public GameObject animatorPrefab;
    public AudioClip dyeStarSound;
    public AudioClip dyeStarSpecialSound;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("DyeVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
