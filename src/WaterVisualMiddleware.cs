/*
 * At Start, adds WaterVisualMiddlewareLogic from the main assembly to this GameObject, which
 * references the board water and rise sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterVisualMiddleware : VisualMiddleware
{
	public BoardWater water;
	public AudioClip waterRiseSound;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("WaterVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
