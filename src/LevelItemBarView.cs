/*
 * At Start, adds LevelItemBarViewLogic from the loaded main assembly beside the board reference,
 * id and effect.
 */
using UnityEngine;

public class LevelItemBarView : Norvotor.View {
  public GameBoardView boardView;
  public int id;
  public GameObject effect;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("LevelItemBarViewLogic");
    gameObject.AddComponent(logicType);
  }
}
