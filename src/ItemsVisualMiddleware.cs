/*
 * Holds the assets and parabola settings for item visuals, and at Start attaches
 * ItemsVisualMiddlewareLogic, found by name in the main assembly, to the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsVisualMiddleware : VisualMiddleware
{
	public GameObject stepParent;
	public AnimationCurve moveEase;
    public GameObject targetEffect;
	public AudioClip targetSound;
    public GameObject lineEffect;
	public float parabolaCenter = 0.333f;
	public float parabolaPower = 0.1f;
    public PropShowView propShowView;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("ItemsVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
