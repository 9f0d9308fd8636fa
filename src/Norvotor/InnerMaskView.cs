/*
 * Builds the same anchored NGUI widget as the backdrop, but adds its box collider disabled and
 * hides its own object in Start right after sizing. The mask is therefore neither seen nor takes
 * clicks until something turns it on, and WillDestroy fades its alpha to zero.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvotor
{
    public class InnerMaskView : View
    {
    	[HideInInspector]
        public GameObject anchorTarget;
    	private bool _initialized;
    	
    	[HideInInspector]
    	public bool popActivityOnClick = true;
    	
    	public bool use2DCollider = true;
    	
    	public int depth = -99;
    	public AnimationCurve fadeCurve = AnimationCurve.EaseInOut(0,0,1,1);
    	public float fadeDuration = 0.4f;
    	public float alpha = 0.65f;
        public readonly List<EventDelegate> onClick = new List<EventDelegate>();
    	
		/// <summary>
		/// You should set up the NGUI anchor after this call.
		/// </summary>
		public void Setup()
        {
			if (_initialized == false)
            {
				if (use2DCollider)
                {
					gameObject.AddComponent<BoxCollider2D>();
					// The collider starts disabled, so even while the object is active it blocks
					// no clicks until enabled.
					gameObject.GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
					gameObject.AddComponent<BoxCollider>();
					gameObject.GetComponent<BoxCollider>().enabled = false;
                }

                var widget = gameObject.GetComponent<UIWidget>();
                if (widget == null) widget = gameObject.AddComponent<UIWidget>();
                widget.depth = depth;
                
                if (anchorTarget != null)
                {
	                widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
	                widget.SetAnchor(anchorTarget, -2, -2, 2, 2);
	                widget.autoResizeBoxCollider = true;
	                widget.ResizeCollider();
                }
            }

			_initialized = true;
		}
		
		void Start()
        {
			if (_initialized == false)
            {
                Setup();
            }

			gameObject.GetComponent<UIWidget>().ResizeCollider();
			
			// Start has no fade-in here: the object is deactivated after its collider is sized, so
			// it stays hidden until activated.
			gameObject.SetActive(false);
		}

		public void WillDestroy()
        {
			TweenAlpha.Begin(gameObject, fadeDuration, 0);
		}
    }
}
