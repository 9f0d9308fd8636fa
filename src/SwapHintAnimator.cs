/*
 * Holds inspector settings for swap hints on a game board. At Start it adds a component whose type
 * is looked up by name in AssetBundleBoot.mainAssembly.
 */
using UnityEngine;
using WELTEZA.Components;

public class SwapHintAnimator : MonoBehaviour
{
    public GameBoardView boardView;

    public bool disable;

    public AudioClip swapHintSound;

    public GameObject matchGlow;

    public AnimationCurve animationCurve = AnimationCurve.Linear(0, 0, 1, 0.2f);
    public float wait = 3f;
    public float duration = 1f;

    public float interval = 1f;

    protected void Start()
    {
        var scriptType = AssetBundleBoot.mainAssembly.GetType("SwapHintAnimatorLogic");
        gameObject.AddComponent(scriptType);
        if (boardView == null) Reset();
    }

    /// <summary>
    /// Unity also calls Reset in the editor when the component is added or reset, so boardView is
    /// filled from a parent GameBoardView there too.
    /// </summary>
    void Reset()
    {
        boardView = GetComponentInParent<GameBoardView>();
    }

}
