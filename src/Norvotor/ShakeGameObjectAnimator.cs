/*
 * Shakes a GameObject around a remembered local position and then returns it there. Each step
 * either jumps every frame or tweens with TweenPosition when speed is positive. The static Shake
 * methods add the component if it is missing and call Play. Play records the rest position only
 * when no shake is running, then starts a DoShake coroutine, so overlapping shakes share one rest
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Norvotor
{

	public class ShakeGameObjectAnimator : MonoBehaviour{
		public float defaultIntensity = 30;
		public int defaultCount = 6;
		public bool autoPlay = false;
		/// <summary>
		/// A value of 0 or less makes DoShake set the position directly each frame instead of
		/// tweening.
		/// </summary>
		public float defaultSpeed = 0;

		private Vector3 _rememberPosition;
		private int _playing = 0;

		/// <summary>
		/// Adds the component when it is missing, so a shake can be started on any object.
		/// </summary>
		public static void Shake(GameObject go, float intensity, int count, float speed){
			var animator = go.GetComponent<ShakeGameObjectAnimator>();
			if (animator == null) animator = go.AddComponent<ShakeGameObjectAnimator>();
			animator.Play(intensity, count, speed);
		}

		public static void Shake(GameObject go){
			var animimator = go.GetComponent<ShakeGameObjectAnimator>();
			if (animimator == null) animimator = go.AddComponent<ShakeGameObjectAnimator>();
			animimator.Play();
		}
		
		void Start(){
			if (autoPlay){
				Play();
			}
		}

		public void Play() {
			if(_playing == 0) {
				_rememberPosition = this.transform.localPosition;
			}

			StartCoroutine (DoShake (defaultIntensity, defaultCount, defaultSpeed));
		}

		public void Play(float intensity, int count, float speed) {
			if(_playing == 0) {
				_rememberPosition = this.transform.localPosition;
			}

			StartCoroutine (DoShake (intensity, count, speed));
		}
		
		IEnumerator DoShake (float intensity, int count, float speed) {
			_playing++;

			// Intensity falls by a fixed step on each pass. With intensity 30 and count 6, the
			// offset radius goes 30, 25, 20, 15, 10, 5.
			float step = intensity / count;
			for(var i = 0; i < count; i++) {
				var pos = _rememberPosition + Random.insideUnitSphere * intensity;

				if(speed > 0){
					TweenPosition.Begin(this.gameObject, speed, pos);
					yield return new WaitForSeconds(speed);
				}
				else{
					transform.localPosition = pos;
					yield return new WaitForEndOfFrame();
				}

				intensity -= step;
			}
			yield return new WaitForEndOfFrame();
			// A zero-duration tween returns the object to the rest position recorded when the
			// first overlapping shake began.
			TweenPosition.Begin(this.gameObject, 0, _rememberPosition);
			// Counts the shakes still running, so overlapping shakes keep the first rest position.
			_playing--;
		}
	}

}
