/*
 * Perform pops popAmount activities, one by default, through ActivityActionsCreator.Pop.
 */
using UnityEngine;

namespace Norvotor {
  public class PopActivityCommand : MonoBehaviour, ICommand {
    public int popAmount = 1;
    
    public void Perform() {
      ActivityActionsCreator.Pop(popAmount);
    }
  }
}
