/*
 * At Start, adds MermaidViewLogic from the loaded main assembly beside the water, label and
 * energyMax of 30.
 */
using UnityEngine;

public class MermaidView : Norvotor.View {
  public MaskWater water;
  public UILabel label;
  public int energyMax = 30;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("MermaidViewLogic");
    gameObject.AddComponent(logicType);
  }
}
