/*
 * Sends click and drag events to the SpineAnimationController components and the first
 * SpineSoundController under this object, all found once in Start. A click both animates and plays
 * a sound; drag start and end only play sounds.
 */
using UnityEngine;
using Spine.Unity;

public class SpineClickController : MonoBehaviour {

	SpineAnimationController[] animationController;
	SpineSoundController soundController;
	/// <summary>
	/// How many click variants PlayClickAnimation cycles through; it must be at least 1.
	/// </summary>
	public int clickAnimationCount = 1;

	// Use this for initialization
	void Start () {
		animationController = GetComponentsInChildren<SpineAnimationController>();
		soundController = GetComponentInChildren<SpineSoundController>();
	}

	public void OnClick()
	{
		foreach(SpineAnimationController controller in animationController)
		{
			controller.PlayClickAnimation(clickAnimationCount);
		}
		if(soundController != null)
		{
			soundController.PlayClickSound();
		}
	}
	public void OnDragStart()
	{
		if(soundController != null)
		{
			soundController.PlayStartDragSound();
		}
	}

	public void OnDragEnd()
	{
		if(soundController != null)
		{
			soundController.PlayEndDragSound();
		}
	}
}
