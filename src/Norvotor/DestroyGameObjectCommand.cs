/*
 * Perform destroys this game object after delay seconds; zero destroys it this frame.
 */
using UnityEngine;

namespace Norvotor {
  public class DestroyGameObjectCommand : MonoBehaviour, ICommand {
    public float delay;
    
    public void Perform() {
      Destroy(gameObject, delay);
    }
  }
}
