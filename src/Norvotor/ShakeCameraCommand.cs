/*
 * Perform shakes the camera through App.ShakeCamera, with intensity 30 and count 6 by default.
 */
using UnityEngine;

namespace Norvotor {
  public class ShakeCameraCommand : MonoBehaviour, ICommand {
    public float speed;
    public float intensity = 30;
    public int count = 6;
    
    public void Perform() {
      App.ShakeCamera(intensity, count, speed);
    }
  }
}
