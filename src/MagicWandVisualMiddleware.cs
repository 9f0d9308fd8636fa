/*
 * At Start, adds MagicWandVisualMiddlewareLogic from the main assembly to this GameObject, beside
 * the effect and sound set here.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicWandVisualMiddleware : VisualMiddleware
{
	public GameObject magicEffect;
	public AudioClip magicwandSound;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MagicWandVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
