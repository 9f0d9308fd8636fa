/*
 * Plays the assigned clip once when PlayMergeSound is called, but only if the store registered
 * under "sound" has a true data flag and a clip is set.
 */
using UnityEngine;

public class AudioCreate : Norvotor.View {

    public AudioClip audioClip;
    private SoundStore _soundStore;

    public void PlayMergeSound() {
        // The store is looked up again on every call rather than cached once.
        _soundStore = Norvotor.App.stores["sound"] as SoundStore;
        PlaySound();
    }

    private void PlaySound() {
        if (_soundStore.data && audioClip != null) {
            AudioSource audio = gameObject.GetComponent<AudioSource>();
            // Reuses an existing AudioSource; otherwise adds a non-looping one at full volume.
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
