/*
 * Keeps a stack of Activity components and acts on routing and scene actions from the dispatcher.
 * Push requests wait in a pending queue. With an empty stack, the first request's name loads a
 * scene. Otherwise PushPending spawns one request and passes itself as the completion callback, so
 * the queue drains in order. A pop sets _isPopping until its longest destroy delay passes, which
 * holds off further pops and spawns meanwhile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Callavik;
using Callavik.Promise;
using FullSerializer;

namespace Norvotor
{
	/// <summary>
	/// ActivityStack is responsible for spawning and managing Activity on a stack.
	/// </summary>
	public class ActivityStack : IDisposable
	{
		/// <summary>
		/// Width of one depth window. Stack level k gets base depth k * 200, which leaves a free
		/// window below each base for click-through activities.
		/// </summary>
		public const int MAX_DEPTH_IN_PANEL = 100;

		public int dispatchToken { get; private set; }
		private readonly Dispatcher _dispatcher;
		private readonly Stack<Activity> _stack = new Stack<Activity> ();
		private readonly Queue<ActivityRequest> _pending = new Queue<ActivityRequest> ();
		private AssetsStore _assets;
		private GameObject _root;
		private GameObject _backdropWidget;
		/// <summary>
		/// Set by Pop and cleared by ResetPoppingFlag; while it is true, Pop and PushPending return
		/// at once.
		/// </summary>
		private bool _isPopping;

		public ActivityStack (Dispatcher dispatcher, AssetsStore assets)
		{
			_dispatcher = dispatcher;
			_assets = assets;
			dispatchToken = dispatcher.Register (HandleCallback);
		}

		public void Clear ()
		{
			_stack.Clear ();
		}

		public void Start ()
		{
			// Acts only on an empty stack. The non-autoStart branch reuses _root as the base
			// activity, so _root must already be set by SCENE_DID_LOAD.
			if (_stack.Count == 0) {
				if (App.app.autoStart) {
					SpawnActivity (new ActivityRequest (App.app.mainActivity), null);
				} else {
					var activity = _root.GetComponent<Activity> ();
					if (activity == null) activity = _root.AddComponent<Activity> ();
					activity.gameObject.SetActive (true);
					_stack.Push (activity);
				}
			}
		}
			
		public Activity Peek ()
		{
			return _stack.Peek ();
		}

		private void HandleCallback (int actionType, object data)
		{
			switch (actionType) {
			case ActionType.ROUTE_PUSH :
				Enqueue (data as ActivityRequest);
				break;
			case ActionType.ROUTE_LOAD_LEVEL :
				// Clearing first leaves the stack empty, so Enqueue takes its scene-loading
				// branch; the cleared activities are not destroyed here.
				_stack.Clear ();
				_pending.Clear ();
				Enqueue (data as ActivityRequest);
				break;
			case ActionType.ROUTE_POP :
				Pop ((ActivityPopRequest)data);
				break;
			case ActionType.ROUTE_TOP :
				Top ((int)data);
				break;
			case ActionType.SCENE_WILL_CLOSE :
				_root = null;
				_backdropWidget = null;
				break;
			case ActionType.SCENE_DID_LOAD :
				_root = App.app.gameObject;
				_backdropWidget = App.app.backdropWidget;
				App.OnNextUpdate (PushPending);			
				break;
			}
		}

		private void SpawnActivity (ActivityRequest req, Action onCompleted)
		{
			CoroutineScheduler.Run (SpawnActivityCoroutine (req, onCompleted));
		}

		private IEnumerator SpawnActivityCoroutine (ActivityRequest req, Action onCompleted)
		{
			GameObject go;
			Activity activity;

			if (req.prefab != null) {
				GameObject prefab = req.prefab;
				DevHelpers.Invariant (prefab, "Cannot find prefab for activity " + req.name);
				go = Go.Create (req.prefab);
				activity = go.GetComponent<Activity> ();
				if (activity == null) activity = go.AddComponent<Activity> ();
			} else {
				IPromise<GameObject> promise = _assets.LoadPrefab (req.name);
				yield return promise;

				GameObject prefab = promise.result;
				DevHelpers.Invariant (prefab, "Cannot find prefab for activity " + req.name);
				go = Go.Create (prefab);
				activity = go.GetComponent<Activity> ();
				if (activity == null) activity = go.AddComponent<Activity> ();
			}
				
			go.name = req.name;
			activity.props = req.props;

			if (_stack.Count > 0) {
				activity.parent = _stack.Peek ();
			}

			App.dispatcher.Dispatch (ActionType.ACTIVITY_WILL_MOUNT, activity);

			if (go == null) {
				yield break;
			}

			// isRoot activities are not parented under _root, and anchorRoot activities are
			// anchored to it; a UIPanel is ensured when either applies.
			var root = activity.isRoot ? null : _root;
			var anchorTarget = activity.anchorRoot ? _root : null;
			if (root != null || anchorTarget != null) {
				var panel = go.GetComponent<UIPanel> ();
				if (panel == null) panel = go.AddComponent<UIPanel> ();
				if (root != null) {
					// Each activity can have 99 panels as children.
					int depth = _stack.Count * 2 * MAX_DEPTH_IN_PANEL;
					if (activity.clickThrough) {
						depth = depth - MAX_DEPTH_IN_PANEL;
					}
					panel.ReorderDepth (depth - 50, depth + 50 - 1);
					Go.AddTo (go, _root);
				}
				if (anchorTarget != null) {
					if (panel.clipping == UIDrawCall.Clipping.None) {
						panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
					}
					panel.updateAnchors = UIRect.AnchorUpdate.OnStart;
					panel.SetAnchor (anchorTarget, 0, 0, 0, 0);
				}
			}
				
			// Add backdrop if the activity is not click through and there's another
			// activity in the stack.
			if (_stack.Count > 0 && !activity.clickThrough) {
				AddBackdrop (activity);
			}

			// The current top is told WillHide before the new activity is activated over it.
			TriggerTopWillHide ();
			go.SetActive (true);
			App.dispatcher.Dispatch (ActionType.ACTIVITY_DID_MOUNT, activity);

			// Click-through activities are shown but not pushed, so they add no depth level and
			// Pop does not remove them.
			if (go != null && !activity.clickThrough) {
				_stack.Push (activity);
			}
				
			// When spawned from the queue this is PushPending, which spawns the next pending
			// request.
			if (onCompleted != null) {
				onCompleted ();
			}
		}

		private void Enqueue (ActivityRequest req)
		{
			_pending.Enqueue (req);
			if (_stack.Count > 0) {
				// With an empty stack the request names a scene to load instead; SCENE_DID_LOAD
				// then schedules PushPending.
				App.OnNextUpdate (PushPending);
			} else {
				var scene = _pending.Peek ().name;
				WELTEZA.AssetBundleManager.loader.LoadScene ("scenes/" + scene.ToLower (), scene);
			}
		}

		private void PushPending ()
		{
			if (_isPopping) {
				return;
			}

			if (_pending.Count > 0) {
				// When the queue is empty Start runs, which does nothing unless the stack is
				// empty.
				SpawnActivity (_pending.Dequeue (), PushPending);
			} else {
				Start ();
			}
		}

		private void Pop (ActivityPopRequest r)
		{
			if (_isPopping) {
				return;
			}

			DevHelpers.Invariant (_pending.Count == 0, 
				"ActivityStack.Pop: Cannot pop while loading new level");
			// n must be from 1 to the stack size.
			DevHelpers.Invariant (!(r.n <= 0 || r.n > _stack.Count), 
				"ActivityStack.Pop: Invalid n");

			_isPopping = true;
				
			float duration = 0;
			for (int i=0; i<r.n; i++) {
				// Only the last pop carries r.props, so they merge into the activity that becomes
				// the new top.
				float d = Pop (i + 1 == r.n ? r.props : fsData.Null);
				if (d > duration)
					duration = d;
			}

			// The flag stays set until the longest destroy delay has passed, or for one update
			// when no pop had a delay.
			if (duration > 0) {
				App.globalScheduler.Schedule (duration, ResetPoppingFlag);
			} else {
				App.OnNextUpdate (ResetPoppingFlag);
			}
		}

		private void Top (int n)
		{
			// Pops down to n activities; for example, with five on the stack and n = 2, it pops
			// three.
			Pop (new ActivityPopRequest (_stack.Count - n));
		}

		private void ResetPoppingFlag ()
		{
			_isPopping = false;
			if (_stack.Count > 0)
				_stack.Peek ().DidShow ();
			// Spawns held off during the pop resume here.
			if (_pending.Count > 0)
				App.OnNextUpdate (PushPending);
		}

		private float Pop (fsData props)
		{
			// A sticky top is not removed and returns 0, and later iterations of the pop loop meet
			// the same top.
			if (_stack.Peek ().sticky)
				return 0;

			var activity = _stack.Pop ();

			if (props != null && !props.IsNull) {
				if (_stack.Count > 0) {
					var prevActivity = _stack.Peek ();
					prevActivity.props = JsonHelpers.Merge (prevActivity.props, props);
				}
			}

			// The returned duration delays ResetPoppingFlag and the removal of the screen.
			if (activity == null)
				return 0;
			float delay = activity.DestroyActivity ();
			// The activity object is destroyed only after the delay that DestroyActivity returned.
			App.globalScheduler.Schedule (delay, activity.DoDestroy);
			return delay;
		}

		private void AddBackdrop (Norvotor.Activity activity)
		{
			BackdropView view = activity.backdropView;
			if (view == null) {
				GameObject go;
				if (_backdropWidget != null) {
					go = MonoBehaviour.Instantiate (_backdropWidget);
				} else {
					go = Go.Create ("Backdrop");
					go.layer = activity.gameObject.layer;
				}
				Go.AddTo (go, activity.gameObject);
				view = go.GetComponent<BackdropView> ();
				if (view == null) view = go.AddComponent<BackdropView> ();
				activity.backdropView = view;
			}
			view.anchorTarget = _root;
			view.popActivityOnClick = (activity.backdropType == Activity.BackdropType.CloseOnClick);
			view.Setup ();
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			if (disposing && dispatchToken != 0) {
				_dispatcher.Unregister (dispatchToken);
				dispatchToken = 0;
			}
		}

		private void TriggerTopWillHide ()
		{
			if (_stack.Count > 0)
				Peek ().WillHide ();
		}

		private void TriggerTopDidShow ()
		{
			if (_stack.Count > 0)
				Peek ().DidShow ();
		}
	}
}
