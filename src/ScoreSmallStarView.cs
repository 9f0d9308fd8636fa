/*
 * At Start, adds ScoreSmallStarViewLogic from the loaded main assembly beside the score and
 * one-second delay.
 */
using UnityEngine;

public class ScoreSmallStarView : Norvotor.View {
  public LevelView levelView;
  public int score;
  public float delay = 1;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("ScoreSmallStarViewLogic");
    gameObject.AddComponent(logicType);
  }
}
