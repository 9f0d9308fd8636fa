/*
 * Holds the score parent, label and two color arrays, and at Start attaches
 * ScoreVisualMiddlewareLogic from the main assembly to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreVisualMiddleware : VisualMiddleware
{
	public GameObject scoreParent;

	public GameObject scoreLabel;

    public Color[] scoreColors;

    public Color[] scoreEffectColors;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("ScoreVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
