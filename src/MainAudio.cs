/*
 * Controls menu audio on this object: the first AudioSource plays music and the second plays click
 * sounds, with volumes taken from Library settings. Instance exposes the last Awake'd component to
 * other code.
 */
using UnityEngine;

public class MainAudio : MonoBehaviour{

	public static MainAudio Instance;
	private AudioSource[] Audios;
	private float SeekAudio;

	void Awake () {
		Instance = this;
		Library.SoundFxVolume = Library.SoundFx;
		AudioListener.volume = 1;
		Audios = GetComponents<AudioSource> ();
		SetMusicVolume ();
		SetSoundFxVolume ();
	}

	public void SetMusicVolume () {
		float Volume = Library.Music;
		// A volume of 0 stops the music and saves its position; a non-zero volume resumes from
		// that saved time.
		if (Volume == 0 && Audios [0].isPlaying) {
			SeekAudio = Audios [0].time;
			Audios [0].Stop ();
		} else if (Volume != 0 && !Audios [0].isPlaying) {
			Audios [0].time = SeekAudio;
			Audios [0].Play ();
		}
		Audios [0].volume = Volume;
	}

	public void SetSoundFxVolume () {
		float Volume = Library.SoundFx;
		Audios [1].volume = Volume;
	}

	public void SoundClick () {
		Audios [1].Play ();
	}
}
