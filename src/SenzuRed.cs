/*
 * Pickup that gives the player maximum power on first contact. It hides its sprite, plays its
 * sound and destroys itself once the sound has ended.
 */
using UnityEngine;

public class SenzuRed : MonoBehaviour {
	AudioSource Audio;
	SpriteRenderer sr;
	bool IsPlayer;

	void Start() {
		Audio = GetComponent<AudioSource>();
		sr = GetComponent<SpriteRenderer>();
	}

	void Update() {
		// Checked every frame so the pickup follows changes to the effects volume setting.
		if(Audio.volume != Library.SoundFxVolume) {
			Audio.volume = Library.SoundFxVolume;
		}
		if(IsPlayer && !Audio.isPlaying) {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		// IsPlayer makes only the first contact count, while the sound is still playing.
		if(other.CompareTag("Player") && !IsPlayer) {
			Audio.Play();
			IsPlayer = true;
			sr.enabled = false;
			other.GetComponent<PowerManager>().UseMaxPower(true);
		}
	}
}
