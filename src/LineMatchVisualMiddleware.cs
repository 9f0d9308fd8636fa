/*
 * Holds the horizontal, vertical and cross line objects and their sounds, and at Start adds
 * LineMatchVisualMiddlewareLogic from the main assembly to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineMatchVisualMiddleware : VisualMiddleware
{
	public GameObject horizontal;
	public GameObject vertical;
	public GameObject cross;
	public AudioClip lineNormalSound;
	public AudioClip lineCrossSound;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LineMatchVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
