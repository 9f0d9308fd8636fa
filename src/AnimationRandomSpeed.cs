/*
 * Sets the Animator's playback speed once, at start, to a random value between minSpan and maxSpan
 * divided by 30.
 */
using UnityEngine;

public class AnimationRandomSpeed : MonoBehaviour {

    //每一轮动画的时长
    public float minSpan;
    public float maxSpan;

    private Animator anim;
    private float currentDuration;

    void Start()
    {
        currentDuration = Random.Range(minSpan, maxSpan);
        anim = GetComponent<Animator>();
        anim.speed = currentDuration / 30;
    }
}
