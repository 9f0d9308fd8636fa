/*
 * Holds the background parent, the default and the per-target background objects, and at Start
 * adds BackgroundInitGameMiddlewareLogic from the loaded main assembly.
 */
using UnityEngine;

public class BackgroundInitGameMiddleware : GameMiddleware {
  public GameObject backgroundParent;
  public GameObject defaultBackground;
  public GameObject[] backgrounds;
  public GameObject[] targetBackgrounds;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("BackgroundInitGameMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
