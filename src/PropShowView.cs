/*
 * At Start, adds PropShowViewLogic from the loaded main assembly beside the prop references.
 */
using UnityEngine;

public class PropShowView : Norvotor.View {
  public LevelView levelView;
  public GameObject[] props;
  public GameObject[] propExtra;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("PropShowViewLogic");
    gameObject.AddComponent(logicType);
  }
}
