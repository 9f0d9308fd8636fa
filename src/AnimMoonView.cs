/*
 * Holds the moon animation's tuning values and scene references, and at Start adds the
 * AnimMoonViewLogic component from the loaded main assembly to the same GameObject, where it can
 * reach these public fields.
 */
using UnityEngine;

public class AnimMoonView : Norvotor.View {
  public LevelView levelView;
  public float targetPercent = 0.2f;
  public float increaseDuration = 1f;
  /// <summary>
  /// The default start and end positions differ only in x, 2.55 to 1.85, with y fixed at 1.25.
  /// </summary>
  public Vector3 moonStartPos = new Vector3(2.55f, 1.25f, 0f);
  public Vector3 moonEndPos = new Vector3(1.85f, 1.25f, 0f);
  public GameObject moonArea;
  public GameObject moonLightEffect;
  public GameObject moonIncreaseLightEffect;
  public GameObject moon;
  public UILabel label;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("AnimMoonViewLogic");
    gameObject.AddComponent(logicType);
  }
}
