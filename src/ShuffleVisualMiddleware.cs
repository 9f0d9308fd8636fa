/*
 * At Start, adds ShuffleVisualMiddlewareLogic from the main assembly to this GameObject, which
 * stores a text string and shuffle sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShuffleVisualMiddleware : VisualMiddleware
{
	public string words;
	public AudioClip shuffleSound;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("ShuffleVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
