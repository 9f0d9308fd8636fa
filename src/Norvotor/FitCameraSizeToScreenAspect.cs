/*
 * On Start, changes the main camera's orthographic size by comparing the screen's height-to-width
 * ratio with fitScreenAspect. delta is a dead band around that ratio, and perspective cameras are
 * left alone.
 */
using UnityEngine;

namespace Norvotor
{
	// 适配摄像机的尺寸
	public class FitCameraSizeToScreenAspect : MonoBehaviour {

		public enum FitStrategy
		{
			Shrink = 0,
			Expand = 1,
		}

		public FitStrategy strategy;
		public float fitScreenAspect = 1.7777778f;
		public float delta = 0.01f;
		void Start () {
			Camera cam = Camera.main;
			if(cam.orthographic)
			{
				float size = cam.orthographicSize;
				bool execute = false;
				// With 1.7777778 as the target: Shrink on a 2.0 screen divides size by 0.889,
				// about 1.125 times larger. Expand on a 1.5 screen divides it by 1.185, about
				// 0.844 times.
				float screenAspect = (float)Screen.height / Screen.width;
				switch(strategy)
				{
				case FitStrategy.Shrink:
					if(screenAspect > fitScreenAspect + delta)
					{
						execute = true;
						float expand = fitScreenAspect / screenAspect;
						size = size / expand;
					}
					break;
				case FitStrategy.Expand:
					if(screenAspect < fitScreenAspect - delta)
					{
						execute = true;
						float shrink = fitScreenAspect / screenAspect;
						size = size / shrink;
					}
					break;
				}
				if(execute == true)
				{
					cam.orthographicSize = size;
				}
			}
		}
	}
}
