/*
 * Holds water and bubble tuning for the board, and at Start adds BoardWaterLogic from the loaded
 * main assembly to the same GameObject.
 */
using UnityEngine;

public class BoardWater : MonoBehaviour {
  public float secondsPerLevel = 0.3f;
  public float bubbleAppearChance = 0.1f;
  public float bubbleAppearChange = 2;
  /// <summary>
  /// With the defaults, bubble scale ranges from 0.5 to 3.
  /// </summary>
  public float bubbleScaleMin = 0.5f;
  public float bubbleScaleMax = 3;
  public GameBoardView boardView;
  public GameObject bubbleParent;
  public float increaseHeightPower;
  public float increaseWidthtPower;
  public int waveClamMax;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("BoardWaterLogic");
    gameObject.AddComponent(logicType);
  }
}
