/*
 * Sets up the same anchored, click-catching NGUI backdrop and fade as the backdrop view, then
 * lifts hammerHight above it. Start places a copy of that object under this mask at the original's
 * position and scale, and makes the original invisible by zeroing its widget alpha. OnDestroy puts
 * the saved alpha back, so the original reappears when the mask goes away.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvotor
{
    public class OutMaskView : View
    {
    	[HideInInspector]
        public GameObject anchorTarget;
		public GameObject hammerHight;
		public GameObject magicwandHight;
		public GameObject shuffleHight;
		public GameObject forceswapHight;
    	private bool _initialized;
    	/// <summary>
    	/// Holds the alpha of the hammerHight widget from before Start zeroed it; OnDestroy writes
    	/// it back.
    	/// </summary>
    	private float _hammerAlpha;
    	
    	[HideInInspector]
    	public bool popActivityOnClick = true;
    	
    	public bool use2DCollider = true;
    	
    	public int depth = -99;
    	public AnimationCurve fadeCurve = AnimationCurve.EaseInOut(0,0,1,1);
    	public float fadeDuration = 0.4f;
    	public float alpha = 0.45f;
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

			// The copy becomes a child of this object, so Unity destroys it together with the
			// mask.
			GameObject hammerCopy = NGUITools.AddChild(gameObject, hammerHight);

			var hammerWidget = hammerHight.GetComponent<UIWidget> ();
			// This hides the original, not the copy, so only the copy is seen; OnDestroy shows the
			// original again.
			_hammerAlpha = hammerWidget.alpha;
			hammerWidget.alpha = 0;

			// World position is copied so the copy overlays the original despite its new parent,
			// while scale is copied as local scale.
			hammerCopy.transform.position = hammerHight.transform.position;
			hammerCopy.transform.localScale = hammerHight.transform.localScale;
		}
		
		public void WillDestroy()
        {
			TweenAlpha.Begin(gameObject, fadeDuration, 0);
		}

		void OnDestroy()
        {
			// Unity's null check also covers a hammerHight that was destroyed first.
			if (hammerHight != null)
            {
				hammerHight.GetComponent<UIWidget> ().alpha = _hammerAlpha;
			}
		}
    }
}
