/*
 * At Start, adds MatchScannersInitGameMiddlewareLogic from the loaded main assembly.
 */
using UnityEngine;

public class MatchScannersInitGameMiddleware : GameMiddleware {
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MatchScannersInitGameMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
