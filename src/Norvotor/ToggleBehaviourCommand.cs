/*
 * Perform flips the assigned script's enabled state, so two calls restore it.
 */
using UnityEngine;

namespace Norvotor {
  public class ToggleBehaviourCommand : MonoBehaviour, ICommand {
    public MonoBehaviour script;
    
    public void Perform() {
      script.enabled = !script.enabled;
    }
  }
}
