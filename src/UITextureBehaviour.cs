/*
 * On Awake, in the editor too, sets a sibling UITexture's uvRect to uiRect.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITextureBehaviour : MonoBehaviour {
	public Rect uiRect = new Rect(0, 0, 1, 1);

	void Awake() {
		UITexture uiTexture = GetComponent<UITexture> ();
		if (uiTexture != null) {
			uiTexture.uvRect = uiRect;
		}
	}
}
