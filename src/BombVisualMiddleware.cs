/*
 * Holds the bomb effects and their sounds, and at Start adds BombVisualMiddlewareLogic from the
 * loaded main assembly.
 */
using UnityEngine;

public class BombVisualMiddleware : VisualMiddleware {
  public GameObject bomb;
  public GameObject bomb5x5;
  public GameObject bombCross;
  public AudioClip bombSound;
  public AudioClip bomb5x5Sound;
  public AudioClip bombCrossSound;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("BombVisualMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
