// Stand-in for NGUI's UICamera: input switches and the global drag events; nothing reads real input.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public static VoidDelegate onDragStart, onDragEnd;
    public static VectorDelegate onDrag;

    public bool useMouse = true, useTouch = true, useKeyboard = true, useController = true;
}
