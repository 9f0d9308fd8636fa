/*
 * Holds the board's size, slot prefabs and middleware lists, and at Start adds GameBoardViewLogic
 * from the loaded main assembly. An editor menu command fills both middleware arrays from
 * children.
 */
using UnityEngine;
using Callavik.Promise;
using Callavik;
using MiniJSON;
using Norvotor;

public class GameBoardView : Norvotor.View {
  public LevelView levelView;
  public GameObject selectBox;
  public GameObject slotPrefab;
  public GameObject slotNumPrefab;
  public GameMiddleware[] gameMiddlewares;
  public VisualMiddleware[] visualMiddlewares;
  public int logsLimit = 80;
  /// <summary>
  /// The defaults give a 9 by 9 grid of 78 by 78 slots.
  /// </summary>
  public int rows = 9;
  public int columns = 9;
  public Vector3 slotSize = new Vector3(78, 78, 0);

  public SwapHintAnimator swapHint;

  public BoardWater boardWater;

  public bool camerawide;
  public int cameraExtraWide = 2;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("GameBoardViewLogic");
    gameObject.AddComponent(logicType);
  }

  /// <summary>
  /// Run from the component's context menu: it collects every GameMiddleware and VisualMiddleware
  /// in this object and its children and points each one back at this board.
  /// </summary>
  [ContextMenu("Sync Middlewares")]
  void SyncMiddlewares () {
    gameMiddlewares = GetComponentsInChildren<GameMiddleware>();
    visualMiddlewares = GetComponentsInChildren<VisualMiddleware>();
    foreach (var middleware in gameMiddlewares){
      middleware.boardView = this;
    }
    foreach (var middleware in visualMiddlewares){
      middleware.boardView = this;
    }
  }
}
