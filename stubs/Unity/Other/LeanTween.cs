// Stand-in for LeanTween: only init is called; there are no tweens to run.
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    public static void init(int maxSimultaneousTweens) { }
}
