/*
 * Holds the swap, reverse and scale curves and the combine effect, and at Start adds
 * CombineVisualMiddlewareLogic from the loaded main assembly.
 */
using UnityEngine;

public class CombineVisualMiddleware : VisualMiddleware {
  public AnimationCurve swapCurve;
  public AnimationCurve reverseCurve;
  public AnimationCurve scaleCurve;
  public GameObject combineEffect;

  public float scaleTo = 1.5f;
  public float bigBombSwapExtra = 0.1f;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CombineVisualMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
