/*
 * Trigger on a beam segment. With IsPlayer set, touching the player calls the parent Bullet2's
 * TakeDamage; otherwise, touching an enemy passes it to the player's DamageManager.
 */
using UnityEngine;

public class _Bullet2 : MonoBehaviour {
	public bool IsPlayer = true;

	void OnTriggerEnter2D(Collider2D other){
		string Tag = "Player";

		if (IsPlayer == false) {
			Tag = "Enemy";
		}

		if (other.CompareTag (Tag)) {
			if (IsPlayer == true) {
				transform.parent.GetComponent<Bullet2> ().TakeDamage ();
			} else {
				DamageManager Dm = GameObject.FindWithTag ("Player").GetComponent<DamageManager> ();
				Dm.HandledDamage(true, other.gameObject);
			}
		}
	}
}
