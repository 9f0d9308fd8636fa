/*
 * When no drag is active, snaps a horizontally scrolled grid to the nearest whole multiple of its
 * panel's view width. Each LateUpdate works out the signed distance to that point and starts
 * StartMove. The move takes ten steps of a tenth of the width, with the remainder added last.
 * isMove stops a second move from starting while one runs.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class GoNearScrollView : MonoBehaviour
{
	Vector2 size;
	private bool isMove;

	#region Unity lifecycle

	void LateUpdate()
	{
		if (base.gameObject.GetComponent<UIScrollView>().isDragging) return;
		size = base.gameObject.GetComponent<UIPanel>().GetViewSize();
		var x = base.gameObject.transform.localPosition.x;
		x %= size.x;
		if (x < 0) x += size.x;
		// With width 100, position 130 leaves 30 and moves -30 to 100; position 170 leaves 70 and
		// moves +30 to 200.
		if (x > size.x / 2)
		{
			x = size.x - x;
		}
		else  x = -x;
		base.StartCoroutine(StartMove(x));
	}

	// Deactivation stops a running move, so the next one may start.
	void OnDisable()
	{
		isMove = false;
	}

	#endregion Unity lifecycle
	/// <summary>
	/// Stops stepping before it would overshoot x; the final MoveRelative covers the remainder,
	/// which is all of x when x is under one step.
	/// </summary>
	IEnumerator StartMove(float x, int n  = 10,float t = 0.01f)
	{
		if (isMove) yield break;
		
		isMove = true;
		float move = Mathf.Sign(x) * size.x / n;
		float movedX = 0;
		while (Mathf.Abs(movedX + move) <= Mathf.Abs(x))
		{
			movedX += move;
			base.gameObject.GetComponent<UIScrollView>().MoveRelative(new Vector3(move, 0, 0));
			yield return new WaitForSeconds(t);
		}
		base.gameObject.GetComponent<UIScrollView>().MoveRelative(new Vector3(x - movedX, 0, 0));
		isMove = false;
	}

}
