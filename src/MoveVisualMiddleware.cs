/*
 * At Start, adds MoveVisualMiddlewareLogic from the main assembly to this GameObject, which keeps
 * a scale curve and move sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveVisualMiddleware : VisualMiddleware
{
	public AnimationCurve scaleCurve;
	public AudioClip moveSound;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MoveVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
