// Stand-in for NGUI's UILabel and UIInput: a label keeps its text (and the widget's colour); nothing is drawn or typed.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIInput : MonoBehaviour { }
