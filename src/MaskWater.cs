/*
 * Holds water level and wave tuning, and at Awake adds MaskWaterLogic from the loaded main
 * assembly to the same GameObject.
 */
using UnityEngine;

public class MaskWater : MonoBehaviour {
  public float secondsPerLevel = 0.2f;
  public float increaseHeightPower = 1.0f;
  public float increaseWidthtPower = 1.0f;
  public int waveClamMax = 100;

  /// <summary>
  /// Awake runs as soon as the object is instantiated, so the logic exists before any Start.
  /// </summary>
  void Awake () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MaskWaterLogic");
    gameObject.AddComponent(logicType);
  }
}
