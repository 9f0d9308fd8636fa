/*
 * Holds star spread, scaling and score marks, and at Start adds ScoreProduceStarsViewLogic from
 * the loaded main assembly.
 */
using UnityEngine;

public class ScoreProduceStarsView : MonoBehaviour {
  public GameObject scoreParent;
  public GameObject[] starsLight;
  /// <summary>
  /// The defaults give a scale range of 0.2 to 0.8 and a spread of 30 to 50.
  /// </summary>
  public float minScaling = 0.2f;
  public float maxScaling = 0.8f;
  public float minSpread = 30;
  public float maxSpread = 50;
  public GameObject star;
  public float moveSpeed = 1;

  public GameObject progressParent;
  public GameObject progress;
  public int[] markStarsScore;
  public LevelView levelView;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("ScoreProduceStarsViewLogic");
    gameObject.AddComponent(logicType);
  }
}
