/*
 * Holds timings, curves, effects and sounds for one collect-target animation, and adds
 * BaseCollectTargetAnimatorLogic from the loaded main assembly beside these fields.
 */
using UnityEngine;

public class BaseCollectTargetAnimator : Norvotor.View {
  public float zoomInDuration = 0.3f;

  public GameObject poseEffectPrefab;

  public float poseDuration = 0.6f;

  public float flyDuration = 0.6f;
  public float rotateDuration;
  public float flyEndWait;

  public Vector3 rotation;
  public Vector3 flyRotation;

  public bool effectFollow = true;
  public GameObject followEffectPrefab;

  /// <summary>
  /// By default the scale goes up to 1.5 and then down to 0.2 in x and y, with z left at 1.
  /// </summary>
  public Vector3 zoomInTo = new Vector3(1.5f, 1.5f, 1f);
  public Vector3 zoomOutTo = new Vector3(0.2f, 0.2f, 1f);

  /// <summary>
  /// All three curves default to a 0-to-1 mapping over 0 to 1: linear for zoom-in, ease in-out for
  /// flight and flight scale.
  /// </summary>
  public AnimationCurve zoomInCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
  public AnimationCurve flyCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
  public AnimationCurve flyScaleCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
  public GameObject endEffectPrefab;
  public AudioClip collectStartFly;
  public AudioClip collectEndFly;

  public TweenRotation childTweenRotation;

  /// <summary>
  /// Uses Awake rather than Start, so the logic component is added as soon as the object is
  /// instantiated.
  /// </summary>
  void Awake () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("BaseCollectTargetAnimatorLogic");
    gameObject.AddComponent(logicType);
  }

}
