/*
 * Marks a UI screen managed as an activity, with flags for backdrop behaviour, stickiness and root
 * mounting, and inspector-wired callback lists. Destruction has two steps: DestroyActivity sets
 * closing, runs the willDestroy handlers and the backdrop's, and returns destroyDelay so the
 * caller can wait before calling DoDestroy. DidShow dispatches ACTIVITY_DID_SHOW before it runs
 * the didShow handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using FullSerializer;

namespace Norvotor {
  [AddComponentMenu("Norvotor/Activity")]
  public class Activity : MonoBehaviour {
    public float destroyDelay;
    public bool closing;
    
    [Tooltip("Do not mount it as a child panel of app game object")]
    public bool isRoot;
    [Tooltip("Cannot be popped")]
    public bool sticky;
    
    [HideInInspector]
    public Activity parent;
    
    // 0 - Click to close
    // 1 - Block all click events
    // 2 - Allow touch to pass through backdrop 
    public enum BackdropType { CloseOnClick, IgnoreClick, Clickthrough }
    public BackdropType backdropType;
    /// <summary>
    /// True only for BackdropType.Clickthrough.
    /// </summary>
    public bool clickThrough {
      get { return backdropType == BackdropType.Clickthrough; }
    }
    
    public BackdropView backdropView;
    
    [Tooltip("Should the top UIPanel anchor to camera")]
    public bool anchorRoot = true;
    
    public List<EventDelegate> willDestroy = new List<EventDelegate>();
    public List<EventDelegate> willHide = new List<EventDelegate>();
    public List<EventDelegate> didShow = new List<EventDelegate>();
    
    public fsData props = fsData.Null;
    
    public float DestroyActivity() {
      closing = true;
      
      WillDestroy();
      if (backdropView != null) {
        backdropView.WillDestroy();
      }
      
      return destroyDelay;
    }
    
    public void DoDestroy() {
      // Does nothing unless closing is still set, so calling DoDestroy without DestroyActivity
      // first leaves the object alive.
      if (gameObject != null && closing) {
        Destroy(gameObject);
      }
    }

    public void WillDestroy() {
      EventDelegate.Execute(willDestroy);
    }
    
    public void WillHide() {
      EventDelegate.Execute(willHide);
    }

    public void DidShow() {
      App.dispatcher.Dispatch(ActionType.ACTIVITY_DID_SHOW, this);
      EventDelegate.Execute(didShow);
    }
  }
}
