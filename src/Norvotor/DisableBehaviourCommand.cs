/*
 * Perform disables the assigned script, which must be set beforehand.
 */
using UnityEngine;

namespace Norvotor {
  public class DisableBehaviourCommand : MonoBehaviour, ICommand {
    public MonoBehaviour script;
    
    public void Perform() {
      script.enabled = false;
    }
  }
}
