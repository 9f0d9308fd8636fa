using UnityEngine;
using System.Collections;

public class DragonRandomMove : MonoBehaviour
{

    public float minSpan;
    public float maxSpan;

    private Animator anim;
    private float currentDuration;
    private bool isPausing;
    

    void Start()
    {
        currentDuration = Random.Range(minSpan, maxSpan);
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (!isPausing) StartCoroutine(PlayAnimation(currentDuration));
    }

    // Deactivation stops a running pause, so the next one may start.
    void OnDisable()
    {
        isPausing = false;
    }

    /// <summary>
    /// At or beyond either x bound the Animator is disabled for tTime. After that it is re-enabled
    /// and a new duration is picked. isPausing keeps one pause at a time.
    /// </summary>
    IEnumerator PlayAnimation(float tTime)
    {
        isPausing = true;
        if (transform.localPosition.x <= 1595)
        {
            anim.enabled = false;
            yield return new WaitForSeconds(tTime);
        }
        if (transform.localPosition.x >= 1959)
        {
            anim.enabled = false;
            yield return new WaitForSeconds(tTime);
        }
        anim.enabled = true;
        currentDuration = Random.Range(minSpan, maxSpan);
        isPausing = false;
    }
}
