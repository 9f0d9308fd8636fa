/*
 * Holds every listed Animator at startSpeed for a random delay of up to delayTime seconds, then
 * sets each one to speed 1. This runs at Start and again each time the level view raises didShow.
 */
using UnityEngine;
using System.Collections;
using Norvotor;

public class AnimationRandomStart : MonoBehaviour
{

    public Animator[] animations;
    public float delayTime = 1f;
    public float startSpeed = 0.8f;

    void Start()
    {
        StartCoroutine(DelayFunc());
        UIHelpers.Bind(App.app.levelView.didShow, DidShow);
    }

    void DidShow()
    {
        // Cancels any delay still pending from an earlier run, so its late switch to speed 1
        // cannot cut the new delay short.
        StopAllCoroutines();
        // Unity cannot start a coroutine on an inactive object, so an inactive one keeps its
        // current speeds.
        if (gameObject.activeInHierarchy) StartCoroutine(DelayFunc());
    }

    IEnumerator DelayFunc()
    {
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i].speed = startSpeed;
        }
        float delay = Random.Range(0f, delayTime);
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i].speed = 1f;
        }
    }
}
