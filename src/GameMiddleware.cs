/*
 * Base for the board setup steps: it keeps a reference to the GameBoardView above it and looks it
 * up again at Start if none was set.
 */
using UnityEngine;

public class GameMiddleware : MonoBehaviour {
  public string gameMiddleLogicName;
  public GameBoardView boardView;

  /// <summary>
  /// Unity calls Reset when the component is added or reset in the editor, so boardView is filled
  /// from the nearest GameBoardView in the parents.
  /// </summary>
  void Reset () {
    boardView = GetComponentInParent<GameBoardView>();
  }

  /// <summary>
  /// Looks up the board only when none was assigned, so an Inspector value is never replaced.
  /// </summary>
  void Start () {
    if (boardView == null){
      Reset();
    }
  }
}
