/*
 * Holds the outside width, the board clip panel, water and outside prefab, and at Start adds
 * CameraMoveVisualMiddlewareLogic from the loaded main assembly.
 */
using UnityEngine;
using Callavik.Promise;
using MiniJSON;

public class CameraMoveVisualMiddleware : VisualMiddleware {
  public float outsideWidth = 8f;
  public UIPanel boardClip;
  public GameObject water;
  public GameObject outsidePrefab;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CameraMoveVisualMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
