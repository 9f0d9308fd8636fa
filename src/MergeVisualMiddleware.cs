/*
 * Holds the merge effect objects and a scale curve, and at Start attaches
 * MergeVisualMiddlewareLogic, looked up by name in the main assembly, to this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class MergeVisualMiddleware : VisualMiddleware
{
	public GameObject mergeEffect;
	public GameObject mergeParticleEffect;
	public GameObject mergeGlow;
	public GameObject mergeLight;

	public AnimationCurve scaleCurve;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MergeVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
