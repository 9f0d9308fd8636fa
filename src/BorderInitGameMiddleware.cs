/*
 * Holds the border piece objects for the board edges, and at Start adds
 * BorderInitGameMiddlewareLogic from the loaded main assembly, which can reach these fields on the
 * same GameObject.
 */
using UnityEngine;

public class BorderInitGameMiddleware : GameMiddleware {
  /// <summary>
  /// Eight outside pieces: four corners and four edges.
  /// </summary>
  public GameObject outsideTopLeft;
  public GameObject outsideTopRight;
  public GameObject outsideBottomLeft;
  public GameObject outsideBottomRight;
  public GameObject outsideTop;
  public GameObject outsideBottom;
  public GameObject outsideLeft;
  public GameObject outsideRight;

  /// <summary>
  /// Sixteen inside pieces, with extra L, R, T and B variants alongside each edge.
  /// </summary>
  public GameObject insideTopLeft;
  public GameObject insideTopRight;
  public GameObject insideBottomLeft;
  public GameObject insideBottomRight;
  public GameObject insideTop;
  public GameObject insideTopL;
  public GameObject insideTopR;
  public GameObject insideBottom;
  public GameObject insideBottomL;
  public GameObject insideBottomR;
  public GameObject insideLeft;
  public GameObject insideLeftT;
  public GameObject insideLeftB;
  public GameObject insideRight;
  public GameObject insideRightT;
  public GameObject insideRightB;

  void Start () {
    var logicType = WELTEZA.Components.AssetBundleBoot.mainAssembly.GetType("BorderInitGameMiddlewareLogic");
    gameObject.AddComponent(logicType);
  }
}
