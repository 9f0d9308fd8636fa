/*
 * Caches the local position, rotation and scale of one child sprite object so they can be restored
 * later. Reset picks the first direct child with a UISprite, and Start caches that child's
 * transform once, guarded by _init.
 */
using UnityEngine;

public class ElementSprite : MonoBehaviour {	
    public GameObject elementSprite;

    void Reset()
    {
	    for( int i =0;i<transform.childCount;i++){
            Transform child = transform.GetChild(i);
            UISprite sprite = child.GetComponent<UISprite>();
            if(sprite != null){
                elementSprite = sprite.gameObject;
                break;
            }
        }
    }

    private Vector3 _cachedPosition;
	private Quaternion _cachedRotation;
	private Vector3 _cachedScale;
    void Start () {
        if(!_init)
        {
            _init = true;
            if(elementSprite != null)
            {
                _cachedPosition = elementSprite.transform.localPosition;
                _cachedRotation = elementSprite.transform.localRotation;
                _cachedScale = elementSprite.transform.localScale;
            }
        }
    }

	private bool _init;
    public void ResetTransform()
	{
		// Calling Start here fills the cache if ResetTransform runs before Unity's Start. Because
		// of _init, a later Start cannot overwrite the saved values.
		Start();
	    if (base.gameObject.activeInHierarchy) StopAllCoroutines();
	    if (elementSprite != null)
	    {
	        elementSprite.transform.localPosition = _cachedPosition;
	        elementSprite.transform.localRotation = _cachedRotation;
	        elementSprite.transform.localScale    = _cachedScale;
	    }
        
        
	}

}
