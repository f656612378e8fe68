/*
 * Pickup that adds Plus health to the object tagged Player on contact, then destroys itself.
 */
using UnityEngine;

public class Senzu : MonoBehaviour {
	public int Plus = 50;

	private void OnTriggerEnter2D(Collider2D other) {
		if(other.CompareTag("Player")) {
			other.GetComponent<HealthManager>().PlusHealth(Plus);
			Destroy(gameObject);
		}
	}
}
