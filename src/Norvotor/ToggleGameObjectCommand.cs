/*
 * Perform flips this object's own active flag, activeSelf, regardless of its parents' state.
 */
using UnityEngine;

namespace Norvotor {
  public class ToggleGameObjectCommand : MonoBehaviour, ICommand {
    public void Perform() {
      gameObject.SetActive(!gameObject.activeSelf);
    }
  }
}
