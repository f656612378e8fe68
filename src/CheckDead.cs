/*
 * Calls the player's no-argument TakeDamage on any trigger contact.
 */
using UnityEngine;

public class CheckDead : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag ("Player")) {
			other.GetComponent<HealthManager> ().TakeDamage ();
		}
	}
}
