/*
 * Holds the big bomb effects and sound, and at Start adds BigBombVisualMiddlewareLogic from the
 * loaded main assembly.
 */
using UnityEngine;

public class BigBombVisualMiddleware : VisualMiddleware {
  public GameObject bigBombEffect;
  public GameObject bigBombDoubleEffect;
  public AudioClip superColorBombSound;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("BigBombVisualMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
