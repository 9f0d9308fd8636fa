/*
 * Holds the collect store's water, label, button, spine animation, effects and sounds, and at
 * Start adds CollectStoreViewLogic from the loaded main assembly.
 */
using UnityEngine;

public class CollectStoreView : Norvotor.View {
  public LevelView levelView;
  public MaskWater water;
  public UILabel label;
  public DefaultButton defaultButton;
  public GameObject prefab;
  public int energyMax = 30;
  public SkeletonAnimation skeletonAnimation;
  public GameObject backDrop;
  public GameObject circleLight;
  public GameObject star;
  public AnimationCurve moveEase;
  /// <summary>
  /// The defaults give a scale range of 0.1 to 0.25 and a one-second move, with energyMax 30.
  /// </summary>
  public float minScaling = 0.1f;
  public float maxScaling = 0.25f;
  public float moveTime = 1f;
  public AudioClip mermainMoanSound;
  public AudioClip mermainBigPostureSound;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CollectStoreViewLogic");
    gameObject.AddComponent(logicType);
  }
}
