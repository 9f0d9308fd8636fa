/*
 * Holds snail, mermaid and target assets, area objects, curves and parabola settings, and at Start
 * attaches ReplaceVisualMiddlewareLogic, looked up by name in the main assembly, to this
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplaceVisualMiddleware : VisualMiddleware
{
	public AudioClip snailSound;
	public GameObject snailEatEffect;
	public AnimationCurve snailEatCurve;

	public GameObject stepArea;
	public GameObject targetArea;
	public GameObject[] lineEffects;
	public AnimationCurve moveEase;

	public GameObject targetEffect;
	public AudioClip targetSound;
	public AudioClip MermainbubbleSound;
	public AudioClip mermainDropSound;

	public float snailTargetDuration = 0.4f;
	/// <summary>
	/// This and the neighbouring initializers only seed a new component; whatever is saved in the
	/// scene or prefab overrides them.
	/// </summary>
	public Vector3 snailTargetScaleTo = new Vector3(-16, -12, 0);

	public float parabolaCenter = 0.333f;
	public float parabolaPower = 0.1f;

    void Start()
    {
        var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("ReplaceVisualMiddlewareLogic");
        this.gameObject.AddComponent(logicType);
    }
}
