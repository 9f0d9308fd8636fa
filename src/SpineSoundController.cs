/*
 * Plays sounds for a Spine character: an idle clip repeated by a coroutine, and click and drag
 * clips on request, each only while soundStore.data is true. Start adds two AudioSources at
 * volumn, one for idle and one for event sounds. It then takes the SoundStore from
 * Norvotor.App.stores under "sound".
 */
using UnityEngine;
using System.Collections;

public class SpineSoundController : MonoBehaviour {

	AudioSource repeatSource;
	AudioSource oneShotSource;
	public AudioClip idleClip;
	public AudioClip clickClip;
	public AudioClip startDragClip;
	public AudioClip endDragClip;
	public float volumn = 1;
	public float intervalMin;
	public float intervalMax;
	SoundStore soundStore;

	// Use this for initialization
	void Start () {
		repeatSource = this.gameObject.AddComponent<AudioSource>();
		repeatSource.playOnAwake = false;
		repeatSource.loop = false;
		repeatSource.volume = volumn;
		oneShotSource = this.gameObject.AddComponent<AudioSource>();
		oneShotSource.playOnAwake = false;
		oneShotSource.loop = false;
		oneShotSource.volume = volumn;
		// The as cast gives null if the entry is not a SoundStore; each Play method reads
		// soundStore.data, so the entry must be one.
		soundStore = Norvotor.App.stores["sound"] as SoundStore;
		if(idleClip != null)
			StartCoroutine (PlayIdleSoundCoroutine(0, idleClip.length, intervalMin, intervalMax));
	}

	/// <summary>
	/// repeatSource is still null on the first enable, so Start begins the first loop. Later
	/// enables restart it here.
	/// </summary>
	void OnEnable () {
		if(repeatSource != null && idleClip != null)
			StartCoroutine (PlayIdleSoundCoroutine(0, idleClip.length, intervalMin, intervalMax));
	}
	
	IEnumerator PlayIdleSoundCoroutine(float delay, float idleSoundDuration, float intervalMin, float intervalMax)
	{
		// Picks the pause the same way as SpineAnimationController's idle loop: both 0 gives no
		// gap, equal positive values a fixed gap, and min below max a random gap. Any other pair
		// gives no gap.
		bool isLoop = Mathf.Approximately(intervalMin, 0) && Mathf.Approximately(intervalMax, 0);
		bool isConstant = intervalMin > 0 && Mathf.Approximately(intervalMin, intervalMax);
		bool isRandom = intervalMin > 0 && intervalMax > intervalMin;
		
		float interval = 0;
		yield return new WaitForSeconds(delay);
		while(true)
		{
			if(isLoop)
			{
				interval = 0;
			}
			else if(isConstant)
			{
				interval = intervalMin;
			}
			else if(isRandom)
			{
				interval = UnityEngine.Random.Range(intervalMin, intervalMax);
			}

			// The setting is checked each cycle, so turning sound off silences the loop while its
			// timing keeps running.
			if(soundStore.data == true && idleClip != null)
				repeatSource.PlayOneShot(idleClip);
			
			
			yield return new WaitForSeconds(idleSoundDuration + interval);
		}
	}

	public void PlayClickSound()
	{
		if(soundStore.data == true && clickClip != null)
		{
			oneShotSource.PlayOneShot(clickClip);
		}
	}
	public void PlayStartDragSound()
	{
		if(soundStore.data == true && startDragClip != null)
		{
			oneShotSource.PlayOneShot(startDragClip);
		}
	}
	public void PlayEndDragSound()
	{
		if(soundStore.data == true && endDragClip != null)
		{
			oneShotSource.PlayOneShot(endDragClip);
		}
	}
}
