/*
 * Two commands whose Perform activates or deactivates the game object they are attached to.
 */
using UnityEngine;

namespace Norvotor {
  public class ActiveGameObjectCommand : MonoBehaviour, ICommand {
    public void Perform() {
      gameObject.SetActive(true);
    }
  }
  
  public class DeactiveGameObjectCommand : MonoBehaviour, ICommand {
    public void Perform() {
      gameObject.SetActive(false);
    }
  }
}
