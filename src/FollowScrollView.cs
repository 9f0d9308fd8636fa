/*
 * Moves this object in step with a UIScrollView by handling its panel's onClipMove. Start
 * subscribes and OnDestroy unsubscribes. Each move applies only the change in clip offset since
 * _lastClipOffset. If this object has a soft-clipped UIPanel, the change is scaled by the two view
 * sizes and goes into both position and clip offset. Otherwise it is scaled by ComputeRatio.
 */
using UnityEngine;

public class FollowScrollView : MonoBehaviour {

	public bool reverseX;
	
	public bool reverseY;

	public UIScrollView scrollView;
	
	private Vector2 _size;

	private UIPanel _scrollViewPanel;
	
	private Vector2 _lastClipOffset =  Vector2.zero;
	void Start () {
		_size = GetSize();
		_scrollViewPanel = scrollView.GetComponent<UIPanel>();
		_scrollViewPanel.onClipMove += OnClipMove;
	}

	void OnDestroy()
	{
		if(_scrollViewPanel != null) _scrollViewPanel.onClipMove -= OnClipMove;
	}

	/// <summary>
	/// Shifts the baseline, so the next clip move treats this offset as already applied instead of
	/// moving the object by it.
	/// </summary>
	public void OnStartShow(Vector2 offset)
	{
		_lastClipOffset += offset;
	}

	void OnClipMove(UIPanel panel)
	{
		var scrollViewSize = _scrollViewPanel.GetViewSize();
		var scrollViewViewSize = (Vector2)scrollView.bounds.size;
		var scrollViewOffset = _scrollViewPanel.clipOffset;
		var scrollViewRange = scrollViewViewSize - scrollViewSize;
		var size = _size - scrollViewSize;
		// When this object is smaller than the scroll view, the absolute difference is used, which
		// keeps the ratio positive.
		if(size.x < 0) size.x = scrollViewSize.x - _size.x;
		if(size.y < 0) size.y = scrollViewSize.y - _size.y;
		var detalOffset = scrollViewOffset - _lastClipOffset;
		var selfPanel = base.gameObject.GetComponent<UIPanel>();
		if(selfPanel != null && selfPanel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			var selfViewSize = selfPanel.GetViewSize();
			detalOffset.x *= selfViewSize.x / scrollViewSize.x;
			detalOffset.y *= selfViewSize.y / scrollViewSize.y;
			base.transform.localPosition -= (Vector3) detalOffset;
			selfPanel.clipOffset += detalOffset;
		}
		else
		{
			detalOffset.x *= ComputeRatio(size.x, scrollViewRange.x, reverseX);
			detalOffset.y *= ComputeRatio(size.y, scrollViewRange.y, reverseY);
			base.transform.localPosition -= (Vector3) detalOffset;
		}
		_lastClipOffset = scrollViewOffset;
	}
	
	float ComputeRatio(float a, float b, bool reverse)
	{
		// Zero or negative values give 0, so the object stays put. For example, this object is
		// 1200 wide, the view 800 and the content 1600: the ratio is 400/800 = 0.5. A clip move of
		// 100 then shifts the object 50 the other way, and reverse flips the sign.
		if(a > 0 && b > 0)
		{
			return reverse ? -a/b : a/b;
		}	
		return 0;
	}

	Vector2 GetSize()
	{
		var component_UIPanel = base.GetComponent<UIPanel>();
		if(component_UIPanel != null) return new Vector2(component_UIPanel.width, component_UIPanel.height);
		var component_UIWidget = base.GetComponent<UIWidget>();
		return new Vector2(component_UIWidget.width, component_UIWidget.height);
	}
}
