/*
 * Holds the path, scales, effects, sounds and per-combo settings for combo feedback, and at Start
 * adds ComboVisualMiddlewareLogic from the loaded main assembly to the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboVisualMiddleware : VisualMiddleware {
  /// <summary>
  /// Serializable, so the configs list can be edited per entry in the Inspector, each entry pairing
  /// a combo count with its audio, sprite and spine name.
  /// </summary>
  [System.Serializable]
  public class ComboConfig{
    public int combos;
    public AudioClip audio;
    public string sprite;
    public string npcSpineName;
  }
  public GameObject startPos;
  public GameObject centerPos;
  public GameObject endPos;
  public Vector3 scaleStart = new Vector3(1.0f, 1.0f, 1.0f);
  /// <summary>
  /// By default the scale goes from 1 up to 1.2 and back to 1 in x and y, with z kept at 1.
  /// </summary>
  public Vector3 scaleCenter = new Vector3(1.2f, 1.2f, 1.0f);
  public Vector3 scaleEnd = new Vector3(1.0f, 1.0f, 1.0f);
  public GameObject comboPrefab;
  public GameObject followEffect;
  public GameObject centerEffect;
  public float flyTime = 1.2f;
  public float showEffectTime = 0.4f;
  public float scaleDuration = 0.1f;
  public AudioClip[] combosSound;
  public AnimationCurve curve;
  public List<ComboConfig> configs;
  public GameObject NPC;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("ComboVisualMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
