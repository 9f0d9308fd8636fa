/*
 * Moves this object along an ellipse in step with a scroll view. Each time the panel's clip moves,
 * the sum of the clip offset's x and y becomes an angle from startAngle. The object is then
 * shifted by how far the ellipse point moved since the last call. Because only that difference is
 * applied, the object's scene position stays the reference point.
 */
using UnityEngine;

public class EllipseFollowScrollView : MonoBehaviour
{
    public Vector2 ellipseSize;
    public float speed = 1f;
    public float startAngle;
    public UIScrollView scrollView;

    Vector3 _lastEllipsePosition;
    Vector3 _ellipsePosition = Vector3.zero;

    UIPanel _scrollViewPanel;
    float _angleSpeed;

    void Start()
    {
        _lastEllipsePosition = ComputeEllipsePosition(startAngle);
        _scrollViewPanel = scrollView.GetComponent<UIPanel>();
        // Radians per unit of scroll offset. With ellipseSize (100, 100) and speed 1 this is
        // π/200, so 200 units of scrolling carry the object half way round.
        _angleSpeed = Mathf.PI / (ellipseSize.x + ellipseSize.y) * speed;
        _scrollViewPanel.onClipMove += OnClipMove;
    }

    void OnDestroy()
    {
        // Stays null if Start never ran, for example when the object was never enabled.
        if (_scrollViewPanel != null)
            _scrollViewPanel.onClipMove -= OnClipMove;
    }

    void OnClipMove(UIPanel panel)
    {
        Vector2 offset = panel.clipOffset;

        var offsetSum = offset.x + offset.y;

        float angle = startAngle + offsetSum * _angleSpeed;
        Vector3 currentEllipsePosition = ComputeEllipsePosition(angle);
        transform.localPosition += (currentEllipsePosition - _lastEllipsePosition);
        _lastEllipsePosition = currentEllipsePosition;
    }

    Vector3 ComputeEllipsePosition(float angle)
    {
        _ellipsePosition.x = ellipseSize.x == 0f ? 0f : ellipseSize.x * Mathf.Cos(angle);
        _ellipsePosition.y = ellipseSize.y == 0f ? 0f : ellipseSize.y * Mathf.Sin(angle);
        return _ellipsePosition;
    }

}
