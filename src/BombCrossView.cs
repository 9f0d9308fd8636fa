/*
 * Switches the six line objects of a cross-shaped bomb on and off. Entries 0 to 2 form one group
 * and 3 to 5 the other, so the array needs at least six elements.
 */
using UnityEngine;

public class BombCrossView : MonoBehaviour {
  public GameObject[] line;

  public void RemoveHorizontal(){
    for (int i=0;i<3;i++){
      line[i].SetActive(false);
    }
  }

  public void RemoveVertical(){
    for (int i=3;i<6;i++){
      line[i].SetActive(false);
    }
  }

  public void RemoveHorizontalTop(){
      line[0].SetActive(false);
  }

  public void RemoveHorizontalBottom(){
    line[2].SetActive(false);
  }

  public void RemoveVerticalLeft(){
    line[3].SetActive(false);
  }

  public void RemoveVerticalRight(){
    line[5].SetActive(false);
  }

  /// <summary>
  /// Hides all six lines, then shows only the one at pos; for example, pos 4 leaves just line[4]
  /// visible.
  /// </summary>
  public void ShowOneLine(int pos){
    RemoveHorizontal();
    RemoveVertical();
    // Any pos outside 0 to 5, such as -1, leaves every line hidden.
    if (pos > -1 && pos < 6){
      line[pos].SetActive(true);
    }
  }

  public void ShowAll(){
    for (int i=0;i<6;i++){
      line[i].SetActive(true);
    }
  }
}
