/*
 * Holds the tile, glow and hole references and tile names, and at Start adds
 * BoardInitGameMiddlewareLogic from the loaded main assembly.
 */
using UnityEngine;

public class BoardInitGameMiddleware : GameMiddleware {
  public LevelView levelView;
  public UIWidget tile;
  public UIWidget glow;
  public GameObject holePrefab;
  public string defaultTileName;
  public string[] tileNames;
  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("BoardInitGameMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
