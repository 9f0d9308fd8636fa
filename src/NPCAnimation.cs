/*
 * Holds the NPC's spine animation and effect positions, and at Start adds NPCAnimationLogic from
 * the loaded main assembly.
 */
using UnityEngine;

public class NPCAnimation : MonoBehaviour {
  /// <summary>
  /// Hidden runtime state, set while the animation plays rather than in the Inspector.
  /// </summary>
  [HideInInspector]
  public int specialTimes;
  [HideInInspector]
  public string playName;
  public SkeletonAnimation skeletonAnimation;
  public GameObject magicWandPos;
  public GameObject monkeyCatchEffect;
  public GameObject monkeyCatchStartPos;
  public GameObject monkeyCatchEndPos;
  public float flyEndDuration;
  // Use this for initialization
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("NPCAnimationLogic");
    gameObject.AddComponent(logicType);
  }
}
