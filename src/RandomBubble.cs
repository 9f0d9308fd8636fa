/*
 * Flashes one randomly chosen bubble at a time. OnEnable hides all bubbles and starts a loop that,
 * every 3 seconds, shows the chosen bubble for half a second, hides it and picks another.
 */
using UnityEngine;
using System.Collections;

public class RandomBubble : MonoBehaviour {

	public GameObject[] bubbles;
	int randomChoice;
	// Use this for initialization
	void OnEnable () {
		// The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
		// Length - 1.
		randomChoice = UnityEngine.Random.Range(0,bubbles.Length);
		for(int i = 0; i < bubbles.Length; i++)
		{
			bubbles[i].SetActive(false);
		}
		StartCoroutine(PlayBubbleAnimation(3));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	IEnumerator PlayBubbleAnimation(float tTime)
	{
		while(true)
		{
			yield return new WaitForSeconds(tTime);
			bubbles[randomChoice].SetActive(true);
			yield return new WaitForSeconds(0.5f);
			bubbles[randomChoice].SetActive(false);
			randomChoice = UnityEngine.Random.Range(0,bubbles.Length);
		}
	}
}
