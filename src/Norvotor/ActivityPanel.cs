/*
 * When the component is added or reset in the editor, its UIPanel is anchored with zero offsets on
 * every side to the first UIPanel found under the parent, or else under the root.
 */
using UnityEngine;

namespace Norvotor {
  [AddComponentMenu("Norvotor/Activity Panel")]
  [RequireComponent(typeof(UIPanel))]
  public class ActivityPanel : MonoBehaviour {
    void Reset() {
      if (transform.parent != null) {
        var parentPanel = transform.parent.GetComponentInChildren<UIPanel>() ?? transform.root.GetComponentInChildren<UIPanel>();
        if (parentPanel != null) {
          var panel = GetComponent<UIPanel>();
          panel.updateAnchors = UIRect.AnchorUpdate.OnStart;
          panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
          panel.SetAnchor(parentPanel.gameObject, 0, 0, 0, 0);
        }
      }
    }
  }
}
