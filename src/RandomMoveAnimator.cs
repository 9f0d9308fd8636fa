/*
 * Moves the object to random points inside a rectangle of ±horizontalRadius by ±verticalRadius
 * around the local origin, using NGUI TweenPosition at a constant speed. Each leg lasts its
 * distance divided by speed, and the coroutine waits that long before it picks the next point.
 * Stop ends the loop, turns the tween off and puts the object back at the origin.
 */
using UnityEngine;
using System.Collections;

public class RandomMoveAnimator : MonoBehaviour
{
    public float horizontalRadius = 5f;
    public float verticalRadius = 5f;
    public float maxTime = 1f;
    float speed;
    Coroutine _co;
    // Use this for initialization
    void OnEnable()
    {
        // Crossing the longer side from end to end takes maxTime. Radii of 5 and 3 with maxTime 1
        // give a speed of 10 units per second.
        speed = Mathf.Max(horizontalRadius * 2f, verticalRadius * 2f) / maxTime;
        // Unity halts the coroutine on disable but leaves _co set, so it is cleared first;
        // otherwise Play would do nothing.
        Stop();
        Play();
    }

    IEnumerator RandomMove()
    {
        Vector3 targetPos = Vector3.zero;
        while (true)
        {
            float x = Random.Range(-horizontalRadius, horizontalRadius);
            float y = Random.Range(-verticalRadius, verticalRadius);
            targetPos.x = x;
            targetPos.y = y;
            // Measured from the current position, so a short hop gets a short tween. A target
            // equal to the current position gives a time of 0.
            float time = Vector3.Distance(transform.localPosition, targetPos) / speed;
            TweenPosition.Begin(gameObject, time, targetPos);
            yield return new WaitForSeconds(time);
        }
    }

    public void Play()
    {
        if (_co == null)
        {
            _co = StartCoroutine(RandomMove());
        }
    }

    public void Stop()
    {
        if (_co != null)
        {
            StopCoroutine(_co);
            _co = null;
            var comp = GetComponent<TweenPosition>();
            if (comp != null) comp.enabled = false;


            transform.localPosition = Vector3.zero;
        }
    }
}
