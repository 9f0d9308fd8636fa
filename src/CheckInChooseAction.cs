/*
 * Holds two scene references, finish and normal, and has no behaviour of its own.
 */
using UnityEngine;

public class CheckInChooseAction : MonoBehaviour {

    public GameObject finish;
    public GameObject normal;
}
