/*
 * Destroys its own GameObject delay seconds after Start runs.
 */
using UnityEngine;

public class DestroyCountdown : MonoBehaviour {

	public float delay = 1;

	void Start () {
		Destroy(gameObject, delay);
	}
}
