/*
 * On Start, scales this transform's x by fitScreenAspect over the screen's height-to-width ratio,
 * and y and z too when keepAspect is set. This happens only when the ratio lies beyond delta on
 * the chosen strategy's side.
 */
using UnityEngine;

namespace Norvotor
{
	public class FitWidthToScreenAspect : MonoBehaviour {

		public enum FitStrategy
		{
			Shrink = 0,
			Expand = 1,
		}
		
		public FitStrategy strategy;
		public float fitScreenAspect = 1.7777778f;
		public float delta = 0.01f;
		public bool keepAspect = true;
		void Start () {
			Vector3 rawScale = transform.localScale;
			bool execute = false;
			float screenAspect = (float)Screen.height / Screen.width;
			switch(strategy)
			{
			case FitStrategy.Shrink:
				// Shrink acts on taller screens: with the default target, a ratio of 2.0
				// multiplies the scale by about 0.889.
				if(screenAspect > fitScreenAspect + delta)
				{
					execute = true;
					float expand = fitScreenAspect / screenAspect;
					rawScale.x *= expand;
					if(keepAspect)
					{
						rawScale.y *= expand;
						rawScale.z *= expand;
					}
				}
				break;
			case FitStrategy.Expand:
				// Expand acts on wider screens: a ratio of 1.5 multiplies the scale by about
				// 1.185.
				if(screenAspect < fitScreenAspect - delta)
				{
					execute = true;
					float shrink = fitScreenAspect / screenAspect;
					rawScale.x *= shrink;
					if(keepAspect)
					{
						rawScale.y *= shrink;
						rawScale.z *= shrink;
					}
				}
				break;
			}
			if(execute == true)
			{
				transform.localScale = rawScale;
			}
		}
	}
}
