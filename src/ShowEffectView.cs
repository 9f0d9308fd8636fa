/*
 * At Start, adds ShowEffectViewLogic from the loaded main assembly beside the effect, delay and
 * sound.
 */
using UnityEngine;

public class ShowEffectView : Norvotor.View {
  public GameObject effect;
  public float delay;
  public AudioClip starSound;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("ShowEffectViewLogic");
    gameObject.AddComponent(logicType);
  }
}
