// Stand-in for NGUI's NGUITools and NGUIMath: child creation, camera lookup (a UICamera draws the layer its GameObject is on) and widget bounds.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            var t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static Camera FindCameraForLayer(int layer)
    {
        // Cameras are matched by their GameObject's layer; NGUI tests each camera's culling mask
        // instead.
        foreach (var uc in Object.FindObjectsOfType<UICamera>())
        {
            var cam = uc.gameObject.layer == layer ? uc.GetComponent<Camera>() : null;
            if (cam != null) return cam;
        }
        var main = Camera.main;
        return main != null && main.gameObject.layer == layer ? main : null;
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (var w in trans.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            w.GetBounds(trans, out var a, out var b);
            min = any ? new Vector3(Mathf.Min(min.x, a.x), Mathf.Min(min.y, a.y), Mathf.Min(min.z, a.z)) : a;
            max = any ? new Vector3(Mathf.Max(max.x, b.x), Mathf.Max(max.y, b.y), Mathf.Max(max.z, b.z)) : b;
            any = true;
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
