/*
 * Plays the assigned clip once each time the object is enabled, if the "sound" store's data flag
 * is true.
 */
using UnityEngine;
using FullSerializer;

public class DestroyKnotSound : MonoBehaviour {

    public AudioClip audioClip;
    private SoundStore _soundStore;

    void OnEnable() {
        _soundStore = Norvotor.App.stores["sound"] as SoundStore;
        PlaySound();
    }

    private void PlaySound() {
        if (_soundStore.data && audioClip != null) {
            AudioSource audio = gameObject.GetComponent<AudioSource>();
            // An AudioSource is added only when none exists, set to not loop and play at full
            // volume.
            if (audio == null) {
                audio = gameObject.AddComponent<AudioSource>();
                audio.playOnAwake = false;
                audio.loop = false;
                audio.volume = 1;
            }
            audio.PlayOneShot(audioClip);
        }
    }
}
