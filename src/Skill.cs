/*
 * Handles a TakeDamage message. It flashes the screen if UsedFlash is set, then passes the flag to
 * the player's DamageManager as a bool, with 1 meaning true.
 */
using UnityEngine;

public class Skill : MonoBehaviour {
	DamageManager dm;
	FlashLight fl;
	public bool UsedFlash;

	void Start () {
		dm = GameObject.FindWithTag ("Player").GetComponent<DamageManager>();
		fl = GameObject.FindWithTag ("FlashLight").GetComponent<FlashLight> ();
	}

	void TakeDamage(int SetParentFX){
		if(UsedFlash == true){
			fl.OnFlashLight();
		}
		dm.Damages (SetParentFX == 1);
	}
}
