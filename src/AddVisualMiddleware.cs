/*
 * Adds the AddVisualMiddlewareLogic component, found by name in the loaded main assembly.
 */
using UnityEngine;

public class AddVisualMiddleware : VisualMiddleware {
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("AddVisualMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
