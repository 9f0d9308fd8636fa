using UnityEngine;

/// <summary>
/// Panel component referenced from LevelInfoModalView's inspector.
/// </summary>
public class UIPanelView : MonoBehaviour
{
}
