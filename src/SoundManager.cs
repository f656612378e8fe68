/*
 * Plays effect clips from Clips on one of this object's AudioSources, chosen by index. All sources
 * use Library.SoundFx volume.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	private AudioSource[] Audios;
	public AudioClip[] Clips;

	void Awake () {
		Audios = GetComponents<AudioSource>();
		AudioListener.volume = 1;
		SetVolumeSoundFx ();
	}

	public void SetVolumeSoundFx () {
		foreach (AudioSource s in Audios) s.volume = Library.SoundFx;
	}
	
	public void PlaySound (int IndexClip,int IndexAudio, bool Overwrite, bool Loop = false) {
		// Nothing plays when effects are muted. A busy source is replaced only when Overwrite is
		// true; Loop defaults to false.
		if (Library.SoundFx == 0) return;
		AudioSource au = Audios[IndexAudio];
		if (au.isPlaying && !Overwrite) return;
		au.loop = Loop;
		au.clip = Clips[IndexClip];
		au.Play();
	}
	
	public void UnLoopAudios () {
		// Clears looping on every source, so looping sounds stop once their current clip ends.
		foreach (AudioSource au in Audios) au.loop = false;
	}
	
	public void StopSound (int IndexAudio) {
		Audios[IndexAudio].Stop ();
	}
}
