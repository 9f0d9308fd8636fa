/*
 * Carries only an includeChildren flag and has no methods of its own.
 */
using UnityEngine;

public class SortingLayerExposed : MonoBehaviour {
  public bool includeChildren;
}
