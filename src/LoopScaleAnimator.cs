/*
 * Pulses the object's scale between one and scaleTo in a loop, using NGUI TweenScale with the
 * given curve. Each half of time is spent growing and each other half shrinking. OnEnable restarts
 * the loop. Stop ends it, turns the tween off and sets the scale back to one.
 */
using UnityEngine;
using System.Collections;

public class LoopScaleAnimator : MonoBehaviour {

    public AnimationCurve curve;
    /// <summary>
    /// Handle of the running loop; while it is non-null, Play starts nothing, so only one loop
    /// runs.
    /// </summary>
    Coroutine _co;
    public float time = 2f;
    public Vector3 scaleTo = new Vector3(1.1f, 1.1f, 1f);

    void OnEnable()
    {
        // Deactivation halts the coroutine in Unity, but _co still holds its handle. Clearing it
        // here lets Play start a fresh loop; without this step, Play would see a non-null _co and
        // do nothing.
        Stop();
        Play();
    }

    IEnumerator ContinueScale()
    {		
        while (true)
        {
            if (gameObject.activeInHierarchy)
            {
                var tweenScale = TweenScale.Begin(gameObject, time / 2f, scaleTo);
                tweenScale.animationCurve = curve;
                // Waits as long as the tween lasts, so the shrink begins as the grow ends. A time
                // of 2 gives 1 second each way.
                yield return new WaitForSeconds(time/2f);
                tweenScale = TweenScale.Begin(gameObject, time / 2f, Vector3.one);
                tweenScale.animationCurve = curve;
                yield return new WaitForSeconds(time/2f);
            }
			else
			{
                yield return new WaitForSeconds(time);				
			}
        }
    }

    public void Play()
    {
        if (_co == null && gameObject.activeInHierarchy)
        {
            _co = StartCoroutine(ContinueScale());
        }
    }

    public void Stop()
    {
        if (_co != null)
        {
            StopCoroutine(_co);
            _co = null;
            var comp = GetComponent<TweenScale>();
            if (comp != null) comp.enabled = false;
            transform.localScale = Vector3.one;
        }
    }
}
