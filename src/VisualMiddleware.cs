/*
 * Base component: Reset fills boardView, and Start repeats that only when boardView is still
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisualMiddleware : MonoBehaviour
{
    public string visualMiddleLogicName;

    public GameBoardView boardView;

    void Reset()
    {
        // Searches this GameObject first, then its ancestors; stays null if none has a
        // GameBoardView.
        boardView = GetComponentInParent<GameBoardView>();
    }

    void Start()
    {
		if (boardView == null)
		{
			Reset();
		}
    }
}
