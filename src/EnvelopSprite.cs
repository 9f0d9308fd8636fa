/*
 * On Start, sizes this object's UISprite to the widget bounds under targetRoot plus padding. It
 * can swap width and height, and either side can be left unchanged.
 */
using UnityEngine;

public class EnvelopSprite : MonoBehaviour {

	public Transform targetRoot;

	public bool transpose;

	public float paddingWidth;
	
	public float paddingHeight;

	public bool resizeHeight = true;

	public bool resizeWidth = true;
	
	void Start () {
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(targetRoot);
		UISprite sprite = GetComponent<UISprite>();
		Vector3 size = bounds.size;
		float sizeX = size.x + paddingWidth;
		float sizeY = size.y + paddingHeight;
		if(transpose)
		{
			// Transposed case: bounds of 100 by 40 with padding 10 and 20 give width 60 and height
			// 110. The int casts drop any fraction.
			if(resizeWidth) sprite.width = (int)sizeY;
			if(resizeHeight) sprite.height = (int)sizeX;
		}
		else
		{
			if(resizeWidth) sprite.width = (int)sizeX;
			if(resizeHeight) sprite.height = (int)sizeY;
		}
	}
	
}
