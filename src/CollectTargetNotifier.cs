/*
 * At Awake, adds CollectTargetNotifierLogic from the loaded main assembly beside the wait duration
 * and animator prefab.
 */
using UnityEngine;

public class CollectTargetNotifier : MonoBehaviour {
  public float waitDuration;
  public GameObject animatorPrefab;

  void Awake () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("CollectTargetNotifierLogic");
    gameObject.AddComponent(logicType);
  }
}
