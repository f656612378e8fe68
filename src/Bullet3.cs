/*
 * Deals one hit to the player on the first Update after UsedTrigger sets its flag. IsTakeDamage
 * then blocks every later hit.
 */
using UnityEngine;

public class Bullet3 : MonoBehaviour {
	[HideInInspector]
	public EnemyDamage ed;
	bool UseTakeDamage, IsTakeDamage = false;

	void UsedTrigger(){
		UseTakeDamage = true;
	}

	void Update(){
		if (UseTakeDamage == true && IsTakeDamage == false) {
			IsTakeDamage = true;
			int IndexEffect = ed.GetIndex ();
			GameObject Player = GameObject.FindWithTag ("Player");
			if (Player == null) {
				return;
			}
			Instantiate (Effects.Instance.GetEffectByName (ed._Effects [IndexEffect]), Player.transform.position, Quaternion.identity);
			// Knockback uses the negated x scale, pushing against the way this object faces.
			Player.GetComponent<HealthManager> ().TakeDamage (ed.Damages [IndexEffect], ed.Knocks [IndexEffect] * -transform.localScale.x, ed.CurrentAttack, false);
		}
	}

	void OnDestroy(){
		Destroy (this.gameObject);
	}
}
