// Stand-in for NGUI's UIPanel, UIDrawCall and UIScrollView: a panel keeps depth, alpha and its clip region; moving a scroll view shifts its transform and its panel's clip offset, raising onClipMove.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    /// <summary>
    /// NGUI's Clipping also has TextureMask, which is missing here.
    /// </summary>
    public enum Clipping { None = 0, SoftClip = 3, ConstrainButDontClip = 4 }
}

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    public int depth, sortingOrder;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Vector2 mClipOffset;

    public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }

    public Vector2 clipOffset
    {
        get => mClipOffset;
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            onClipMove?.Invoke(this);
        }
    }

    public Vector4 finalClipRegion => new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, baseClipRegion.z, baseClipRegion.w);
    public float width => GetViewSize().x;
    public float height => GetViewSize().y;

    public Vector2 GetViewSize() => clipping != UIDrawCall.Clipping.None
        ? new Vector2(baseClipRegion.z, baseClipRegion.w) : new Vector2(Screen.width, Screen.height);
}

public class UIScrollView : MonoBehaviour
{
    public bool isDragging;

    public UIPanel panel => GetComponent<UIPanel>();
    public Bounds bounds => NGUIMath.CalculateRelativeWidgetBounds(transform);

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        var p = panel;
        if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
    }
}
