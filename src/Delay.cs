/*
 * Hides its game object on Start, then schedules DelayFunc to re-activate it after delayTime
 * seconds.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
    public float delayTime = 1f;

    void Start()
    {
        this.gameObject.SetActive(false);
        Invoke("DelayFunc",delayTime);
    }

    private void DelayFunc()
    {
        this.gameObject.SetActive(true);
    }
}
