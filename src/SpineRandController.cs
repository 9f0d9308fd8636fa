/*
 * At random intervals of 3 to 10 seconds, asks the first SpineAnimationController under this
 * object to play its rand animation.
 */
using UnityEngine;
using System.Collections;

public class SpineRandController : MonoBehaviour {

	SpineAnimationController animationController;
	float internalMax = 10;
	float internalMin = 3;

	// Use this for initialization
	void Start () {
		animationController = GetComponentInChildren<SpineAnimationController>();
		StartCoroutine(PlayRandDelay());
	}
	void OnEnable () {
		// Restarts the loop after re-enabling. On the first enable the controller is still unset,
		// so Start alone begins it.
		if(animationController != null) Start();
	}
	IEnumerator PlayRandDelay()
	{
		while(true)
		{
			float randAniDelay =  UnityEngine.Random.Range(internalMin, internalMax);
			yield return new WaitForSeconds(randAniDelay);
			animationController.PlayRandAnimation();
		}
	}
}
