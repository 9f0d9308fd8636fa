/*
 * Plays drag animations on every SpineAnimationController under targets during any UICamera drag.
 * Start collects the controllers and passes DidShow and WillHide to UIHelpers.Bind with the
 * Activity's didShow and willHide. These add and remove the static drag handlers. The first drag
 * delta picks left or right by the sign of x. Drag end plays that side's end animation, then the
 * plain one.
 */
using UnityEngine;
using System.Collections.Generic;
using Norvotor;

public class SpineDragController : MonoBehaviour {

	public GameObject[] targets;
	private List<SpineAnimationController> animationControllers = new List<SpineAnimationController>();

	void Start() {
		for(int i = 0 ; i < targets.Length; i ++ ){
			if(targets[i] != null)
			{
				SpineAnimationController[] tempAnimationControllers = targets[i].GetComponentsInChildren<SpineAnimationController>();
				if(tempAnimationControllers != null)
				{
					for(int j = 0 ; j < tempAnimationControllers.Length; j ++)
					{
						animationControllers.Add(tempAnimationControllers[j]);
					}
				}
			}
		}
		Activity activity = GetComponent<Activity>();
		UIHelpers.Bind(activity.didShow, DidShow);
		UIHelpers.Bind(activity.willHide, WillHide);
		// Subscribes now rather than waiting for the next didShow.
		DidShow();
	}
	void OnDestroy()
	{
		// isClosed makes any handler still reached after destruction do nothing. WillHide removes
		// the static subscriptions, which would otherwise keep this destroyed object referenced.
		isClosed = true;
		WillHide();
	}

	void DidShow(){
		UICamera.onDragStart += OnDragStart;
		UICamera.onDrag += OnDrag;
		UICamera.onDragEnd += OnDragEnd;
	}

	void WillHide(){
		UICamera.onDragStart -= OnDragStart;
		UICamera.onDrag -= OnDrag;
		UICamera.onDragEnd -= OnDragEnd;
	}

	private bool isStartDrag;
	
	private bool isEndDragLeft;
	
	private bool isEndDragRight;
	private bool isClosed;
	void OnDragStart(GameObject obj)
	{
		if(this.isClosed == false)
		{
			StartDrag();
			isStartDrag = true;
		}
	}
	
	void OnDragEnd(GameObject obj)
	{
		if(this.isClosed == false)
		{
			// The side flag is cleared when used, so a later drag with no direction does not
			// replay that side's end animation.
			if(isEndDragLeft){
				isEndDragLeft = false;
				EndDragLeft();
			}else if(isEndDragRight){
				isEndDragRight = false;
				EndDragRight();
			}
			EndDrag();
		}
	}
	
	void OnDrag(GameObject obj, Vector2 delta)
	{
		if(this.isClosed == false)
		{
			// Only the first OnDrag after a start decides the direction. A zero x delta picks
			// neither side, so no side end animation follows.
			if(isStartDrag)
			{
				isStartDrag = false;
				if(delta.x < 0)
				{
					StartDragLeft();
					isEndDragLeft = true;
				}
				else if(delta.x > 0)
				{
					StartDragRight();
					isEndDragRight = true;
				}
			}
		}
	}
	
	
	void StartDrag()
	{
		for(int  i = 0; i < animationControllers.Count; i ++ ){
			animationControllers[i].PlayStartDragAnimation();
		}
	}
	void StartDragLeft()
	{
		for(int i = 0 ; i < animationControllers.Count; i ++ ){
			animationControllers[i].PlayStartDragLeftAnimation();
		}
	}
	void StartDragRight()
	{
		for(int  i = 0; i < animationControllers.Count; i ++ ){
			animationControllers[i].PlayStartDragRightAnimation();
		}
	}
	void EndDrag()
	{
		for(int i = 0 ; i < animationControllers.Count; i ++ ){
			animationControllers[i].PlayEndDragAnimation();
		}
	}
	void EndDragLeft()
	{
		for(int i = 0 ; i < animationControllers.Count; i ++ ){
			animationControllers[i].PlayEndDragLeftAnimation();
		}
	}
	void EndDragRight()
	{
		for(int  i = 0; i < animationControllers.Count; i ++ ){
			animationControllers[i].PlayEndDragRightAnimation();
		}
	}

}
