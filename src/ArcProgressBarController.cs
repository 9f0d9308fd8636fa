/*
 * Shows progress by rotating this object about the center object's position: each SetPercent turns
 * it by the change in percent times spanAngle, so rotations add up from the pose held at Awake.
 */
using UnityEngine;

public class ArcProgressBarController : MonoBehaviour {

	public float percent = 1f;

	public GameObject center;
	
	public Vector3 rotateAxis;
	
	public float spanAngle = 180;
	
	private float _lastPercent;

	void Awake()
	{
		_lastPercent = percent;
	}
	
	public void SetPercent(float p)
	{
		percent = p;
		// Only the difference from the last applied value is turned; for example, with spanAngle
		// 180, going from 1 to 0.5 rotates by -90 degrees.
		var detalAngle = (percent - _lastPercent) * spanAngle;
		transform.RotateAround(center.transform.position, rotateAxis, detalAngle);
		_lastPercent = percent;
	}

	[ContextMenu("Apply Percent")]
	void Execute()
	{
		SetPercent(percent);
	}

	[ContextMenu("Reset Percent")]
	void ResetPercent()
	{
		// Sets the field back to the last applied value without rotating anything.
		percent = _lastPercent;
	}
	
}
