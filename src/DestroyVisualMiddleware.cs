/*
 * Holds the transforms that collected items are sent to, and at Start adds
 * DestroyVisualMiddlewareLogic from the loaded main assembly.
 */
using UnityEngine;

public class DestroyVisualMiddleware : VisualMiddleware {
  public Transform[] targetAreas;
  public Transform[] fruitCollectAreas;
  public Transform snailCollectArea;
  public Transform monkeyTargetArea;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("DestroyVisualMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
