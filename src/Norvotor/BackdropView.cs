/*
 * Turns its object into a dimming, click-catching NGUI backdrop. Setup adds a box collider and a
 * UIWidget at the set depth, optionally anchored around anchorTarget, and Start fades the alpha up
 * to alpha. WillDestroy fades back to zero, and a click runs the onClick delegates before popping
 * one activity unless popActivityOnClick is false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvotor
{
    public class BackdropView : View
    {
    	[HideInInspector]
        public GameObject anchorTarget;
    	private bool _initialized;
    	
    	[HideInInspector]
    	public bool popActivityOnClick = true;
    	
    	public bool use2DCollider = true;
    	
    	public int depth = -99;
    	public AnimationCurve fadeCurve = AnimationCurve.EaseInOut(0,0,1,1);
    	public float fadeDuration = 0.7f;
    	public float alpha = 0.45f;
    	public readonly List<EventDelegate> onClick = new List<EventDelegate>();
    	
		/// <summary>
		/// You should set up the NGUI anchor after this call.
		/// </summary>
		public void Setup()
        {
			// The body runs only once, and Start calls Setup itself when nobody did, so
			// anchorTarget, depth and use2DCollider must be set before whichever call comes first.
			if (_initialized == false)
            {
				if (use2DCollider)
                {
					gameObject.AddComponent<BoxCollider2D>();
                }
                else
                {
					gameObject.AddComponent<BoxCollider>();
                }

                var widget = gameObject.GetComponent<UIWidget>();
                if (widget == null) widget = gameObject.AddComponent<UIWidget>();
                widget.depth = depth;
                
                if (anchorTarget != null)
                {
	                widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
	                // Offsets of -2 and 2 push each edge two units past the target's edges, so the
	                // collider, resized to the widget, covers all of it.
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
			
			TweenAlpha.Begin(gameObject, fadeDuration, alpha);
		}
		
		public void WillDestroy()
        {
			TweenAlpha.Begin(gameObject, fadeDuration, 0);
		}

        void OnClick() {
            EventDelegate.Execute(onClick);
            if (popActivityOnClick) {
                ActivityActionsCreator.Pop(1);
            }
        }
    }
}
