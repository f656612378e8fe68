/*
 * Plays a sound on start, starts a camera shake with no timer, and flashes three times 0.1 s
 * apart. It then fades the shake and destroys itself. While alive it damages every EnemyHealth in
 * its trigger except Target, using dm.MinusHealths[IndexDamage].
 */
using UnityEngine;
using System.Collections;

public class UntilEffect : MonoBehaviour {
	FlashLight 		flashLight;
	MainCamera 		mc;
	DamageManager 	dm;
	[HideInInspector]
	public GameObject Target;
	public int IndexSound, IndexDamage;

	void Start () {
		flashLight = GameObject.FindWithTag ("FlashLight").GetComponent<FlashLight> ();
		GameObject.Find ("Sound Manager").GetComponent<SoundManager> ().PlaySound (
			IndexSound, 2, true);
		dm = GameObject.FindWithTag ("Player").GetComponent<DamageManager> ();
		mc = Camera.main.GetComponent<MainCamera> ();
		// Duration 99 means MainCamera sets no stop timer, and PlayFlash ends the shake itself.
		mc.ShakeCamera (0.2f, 99, true);
		StartCoroutine (PlayFlash ());
	}

	void OnTriggerEnter2D(Collider2D other){
		EnemyHealth EH = other.GetComponent<EnemyHealth> ();

		if (EH && other.gameObject != Target) {
			EH.TakeDamage (dm.MinusHealths [IndexDamage], 5, 100);
		}
	}

	IEnumerator PlayFlash(){
		for(int i = 0; i < 3; i++){
			flashLight.OnFlashLight();
			yield return new WaitForSeconds(0.1f);	
		}
		mc.EndShakeAnimation();
		Destroy (this.gameObject);
	}
}
