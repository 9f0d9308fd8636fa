/*
 * Plays idle, click, drag and rand animations on the SkeletonAnimation of the same object. The has
 * flags, set by Reset from which animations the skeleton data contains, gate most Play methods. A
 * coroutine replays idle on track 0, while click, drag and rand go on track 1 so they play over
 * it. SpineClickController calls PlayClickAnimation, SpineDragController the drag methods and
 * SpineRandController PlayRandAnimation.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

public class SpineAnimationController : MonoBehaviour {

	SkeletonAnimation skeletonAnimation;
	[ContextMenu("Reset Animation Info")]
	void Reset(){
		skeletonAnimation = this.GetComponent<SkeletonAnimation>();
		SkeletonData skeletonData = skeletonAnimation.Skeleton.Data;
		hasClick = !(skeletonData.FindAnimation(clickAnimation) == null);
		hasIdle = !(skeletonData.FindAnimation(idleAnimation) == null);
		hasStartDrag = !(skeletonData.FindAnimation(startDragAnimation) == null);
		hasStartDragLeft = !(skeletonData.FindAnimation(startDragLeftAnimation) == null);
		hasStartDragRight = !(skeletonData.FindAnimation(startDragRightAnimation) == null);
		hasEndDrag = !(skeletonData.FindAnimation(endDragAnimation) == null);
		hasEndDragLeft = !(skeletonData.FindAnimation(endDragLeftAnimation) == null);
		hasEndDragRight = !(skeletonData.FindAnimation(endDragRightAnimation) == null);
	}
	/// <summary>
	/// Pause after each idle play. Both 0 replays idle back to back, equal positive values give a
	/// fixed pause, and a min below max gives a random pause.
	/// </summary>
	public float intervalMin;
	public float intervalMax;

	/// <summary>
	/// Only when this is false can a side play its own drag animation.
	/// </summary>
	public bool imageEnabled = true;
	string idleAnimation = "idle";

	[HideInInspector]
	public bool hasIdle;

	/// <summary>
	/// PlayClickAnimation chooses among this name and the next two by loopController.
	/// </summary>
	string clickAnimation = "click";

	string clickAnimation_02 = "click2";

	string clickAnimation_03 = "click3";

	string chooseAnimation;

	[HideInInspector]
	public bool hasClick;

	string startDragAnimation = "start drag";

	[HideInInspector]
	public bool hasStartDrag;

	string startDragLeftAnimation = "start drag left";

	[HideInInspector]
	public bool hasStartDragLeft;

	string startDragRightAnimation = "start drag right";

	[HideInInspector]
	public bool hasStartDragRight;

	string endDragAnimation = "end drag";

	[HideInInspector]
	public bool hasEndDrag;

	string endDragLeftAnimation = "end drag left";

	[HideInInspector]
	public bool hasEndDragLeft;

	string endDragRightAnimation = "end drag right";

	[HideInInspector]
	public bool hasEndDragRight;

	string randAnimation = "rand";

	[HideInInspector]
	public bool hasRand;

	/// <summary>
	/// A 1-based counter for click variants; it wraps back to 1 after reaching the click count.
	/// </summary>
	int loopController;

	// Use this for initialization
	void Start () {
		skeletonAnimation = this.GetComponent<SkeletonAnimation>();
		if(skeletonAnimation != null)
		{
			skeletonAnimation.loop = false;
			loopController = 1;
			if(hasIdle)
			{
				Spine.Animation idleAnim = skeletonAnimation.Skeleton.Data.FindAnimation(idleAnimation);
				if(idleAnim != null)
					StartCoroutine (PlayIdleAnimationCoroutine(0, idleAnim.Duration, intervalMin, intervalMax));
			}
			
		}
	}
	/// <summary>
	/// OnEnable runs before the first Start, while skeletonAnimation is still null, so this re-runs
	/// Start only on later enables. That restarts the idle loop.
	/// </summary>
	void OnEnable () {
		if(skeletonAnimation != null) Start();
	}
	IEnumerator PlayIdleAnimationCoroutine( float delay, float idleAnimDuration, float intervalMin, float intervalMax)
	{
		// For example, min 2 and max 2 give a constant 2 s pause, min 2 and max 5 a random one.
		// Any other pair, such as min 0 and max 3, leaves interval at 0.
		bool isLoop = Mathf.Approximately(intervalMin, 0) && Mathf.Approximately(intervalMax, 0);
		bool isConstant = intervalMin > 0 && Mathf.Approximately(intervalMin, intervalMax);
		bool isRandom = intervalMin > 0 && intervalMax > intervalMin;


		float interval = 0;
		yield return new WaitForSeconds(delay);
		while(true)
		{
			if(isLoop)
			{
				interval = 0;
			}
			else if(isConstant)
			{
				interval = intervalMin;
			}
			else if(isRandom)
			{
				interval = UnityEngine.Random.Range(intervalMin, intervalMax);
			}
			// Restarts idle on track 0 each cycle; the wait below covers the animation's length
			// plus the pause.
			skeletonAnimation.state.SetAnimation(0, idleAnimation, false);

			yield return new WaitForSeconds(idleAnimDuration + interval);
		}
	}

	public void PlayClickAnimation(int clickAnimationCount)
	{
		if(hasClick)
		{
			// With a count of 3, loopController runs 1, 2, 3, which picks click2, click3, then
			// click; a count of 1 always gives click. Remainders above 2 match no case and leave
			// chooseAnimation as it was. The count must be at least 1, because int modulo by 0
			// throws.
			switch (loopController % clickAnimationCount)
			{
				case 0:
					chooseAnimation = clickAnimation;
					break;
				case 1:
					chooseAnimation = clickAnimation_02;
					break;
				case 2:
					chooseAnimation = clickAnimation_03;
					break;
			}

			// The chosen name must exist in the skeleton data. Its duration tells PlayClickDelay
			// when to allow clicks again.
			float clickAnimDuration = skeletonAnimation.Skeleton.Data.FindAnimation(chooseAnimation).Duration;
			// Clearing the flag ignores further clicks until PlayClickDelay sets it back after the
			// clip's length.
			hasClick = false;
			skeletonAnimation.state.SetAnimation(1, chooseAnimation, false);
			StartCoroutine(PlayClickDelay( clickAnimDuration));

			if(loopController == clickAnimationCount) loopController = 1;
			else loopController ++ ;
		}
	}

	public void PlayStartDragAnimation()
	{
		if(hasStartDrag)
		{
			skeletonAnimation.state.SetAnimation(1, startDragAnimation, false);
		}
	}
	/// <summary>
	/// Left and right are swapped unless imageEnabled is false and this side's animation exists.
	/// The other side's animation then plays only if it exists. The drag-end methods follow the same rule.
	/// </summary>
	public void PlayStartDragLeftAnimation()
	{
		if(hasStartDragLeft && imageEnabled == false)
		{
			skeletonAnimation.state.SetAnimation(1, startDragLeftAnimation, false);
		}
		else if(hasStartDragRight){
			skeletonAnimation.state.SetAnimation(1, startDragRightAnimation, false);
		}
	}
	public void PlayStartDragRightAnimation()
	{
		if(hasStartDragRight && imageEnabled == false)
		{
			skeletonAnimation.state.SetAnimation(1, startDragRightAnimation, false);
		}
		else if(hasStartDragLeft){
			skeletonAnimation.state.SetAnimation(1, startDragLeftAnimation, false);
		}
	}
	
	public void PlayEndDragAnimation()
	{
		if(hasEndDrag)
		{
			skeletonAnimation.state.SetAnimation(1, endDragAnimation, false);
		}
	}
	public void PlayEndDragLeftAnimation()
	{
		if(hasEndDragLeft && imageEnabled == false)
		{
			skeletonAnimation.state.SetAnimation(1, endDragLeftAnimation, false);
		}
		else if(hasEndDragRight){
			skeletonAnimation.state.SetAnimation(1, endDragRightAnimation, false);
		}
	}
	public void PlayEndDragRightAnimation()
	{
		if(hasEndDragRight && imageEnabled == false)
		{
			skeletonAnimation.state.SetAnimation(1, endDragRightAnimation, false);
		}
		else if(hasEndDragLeft){
			skeletonAnimation.state.SetAnimation(1, endDragLeftAnimation, false);
		}
	}

	/// <summary>
	/// Unlike the others, this does not check hasRand, so the skeleton must contain an animation
	/// named randAnimation.
	/// </summary>
	public void PlayRandAnimation()
	{
		skeletonAnimation.state.SetAnimation(1, randAnimation, false);
	}
	IEnumerator PlayClickDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		hasClick = true;
	}

}
