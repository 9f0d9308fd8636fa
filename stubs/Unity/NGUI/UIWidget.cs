// Stand-in for NGUI's UIRect and UIWidget: a widget keeps its size, depth, pivot and colour; anchored to another widget, it
// takes that widget's rectangle plus the edge offsets (on SetAnchor, and each frame with OnUpdate); nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;
    public GameObject anchorTarget;
    public Vector4 anchorOffsets;

    public Transform cachedTransform => transform;
    public abstract float alpha { get; set; }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        anchorTarget = go;
        anchorOffsets = new Vector4(left, bottom, right, top);
        UpdateAnchors();
    }

    protected virtual void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100, height = 100, depth;
    public bool autoResizeBoxCollider;

    public override float alpha { get => color.a; set => color.a = Mathf.Clamp01(value); }

    /// <summary>
    /// Checks only this widget's own colour alpha and the nearest parent panel's clip rectangle;
    /// NGUI's isVisible uses the final alpha inherited from parents and panels, plus its cached
    /// visibility flags.
    /// </summary>
    public bool isVisible
    {
        get
        {
            if (!enabled || !gameObject.activeInHierarchy || color.a < 0.001f) return false;
            var p = GetComponentInParent<UIPanel>();
            if (p == null || p.clipping == UIDrawCall.Clipping.None || p.clipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
            GetBounds(p.transform, out var min, out var max);
            var r = p.finalClipRegion;
            return max.x >= r.x - r.z / 2 && min.x <= r.x + r.z / 2 && max.y >= r.y - r.w / 2 && min.y <= r.y + r.w / 2;
        }
    }

    /// <summary>
    /// Empty here; NGUI's ResizeCollider fits an attached BoxCollider to the widget's size.
    /// </summary>
    public void ResizeCollider() { }

    void Update()
    {
        if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
    }

    protected override void UpdateAnchors()
    {
        var target = anchorTarget != null ? anchorTarget.GetComponent<UIWidget>() : null;
        if (target == null) return;
        target.GetBounds(transform.parent, out var min, out var max);
        width = Mathf.RoundToInt(max.x - min.x + anchorOffsets.z - anchorOffsets.x);
        height = Mathf.RoundToInt(max.y - min.y + anchorOffsets.w - anchorOffsets.y);
        transform.localPosition = new Vector3(min.x + anchorOffsets.x + (int)pivot % 3 * 0.5f * width,
            min.y + anchorOffsets.y + (1f - (int)pivot / 3 * 0.5f) * height, transform.localPosition.z);
    }

    internal void GetBounds(Transform relativeTo, out Vector3 min, out Vector3 max)
    {
        float x0 = -((int)pivot % 3) * 0.5f * width, y0 = -(1f - (int)pivot / 3 * 0.5f) * height;
        min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue); max = min * -1f;
        for (int i = 0; i < 4; i++)
        {
            var v = transform.TransformPoint(new Vector3(x0 + (i & 1) * width, y0 + (i >> 1) * height, 0f));
            if (!(relativeTo is null)) v = relativeTo.InverseTransformPoint(v);
            min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
            max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
        }
    }
}
