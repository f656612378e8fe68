/*
 * Moves a projectile at a fixed speed toward its child "Target" and reacts to trigger contacts.
 * Start computes the direction once, and Update re-applies that velocity every frame. The
 * projectile reacts when it hits an Enemy, or Ground if GroundExplosion is set. It then plays a
 * sound, may shake the camera and spawn a named effect, and has the player's DamageManager handle
 * enemy hits.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	Rigidbody2D 	rgb;
	MainCamera 		mc;
	SoundManager 	sm;
	Vector2 		point_Target;
	Transform		Target;
	public bool 	UntilFx, IsShake;
	public float	Speed = 15, TimeDestroy = 2, TimeShake = .3f, Shake = .05f;
	public int		IndexSound = 9;
	public bool		GroundExplosion = true, SingleEnemy = true;
	public string 	EffectExplosion = "Trung don 1";

	void Start () {
		// mc is only looked up when IsShake is set, and it is only used under the same flag.
		if(IsShake == true){
			mc = Camera.main.GetComponent<MainCamera>(); 
		}
		rgb = GetComponent<Rigidbody2D> ();
		sm = GameObject.Find ("Sound Manager").GetComponent<SoundManager> ();
		Target = transform.FindChild("Target");
		point_Target = Target.position - transform.position;
		point_Target.Normalize();
		Invoke ("OnDestroy", TimeDestroy);
	}
	
	void Update () {
		rgb.velocity = point_Target * Speed;
	}

	void OnDestroy(){
		Destroy (this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D other){
		bool Ground = other.CompareTag ("Ground");
		bool Enemy = other.CompareTag ("Enemy");

		if ((Ground == true && GroundExplosion == true) || Enemy == true) {
			sm.PlaySound (IndexSound, 3, true);

			if(IsShake == true){
				mc.ShakeCamera (Shake, TimeShake, true);
			}

			if (EffectExplosion.Length != 0) {
				GameObject a = Instantiate (Effects.Instance.GetEffectByName(EffectExplosion), transform.position, Quaternion.identity);
				if (UntilFx == true) {
					// UntilEffect skips damage to its Target, so the enemy this bullet hit is not
					// hit again by the effect.
					a.GetComponent<UntilEffect> ().Target = other.gameObject;
				}
			}

			if (Enemy == true) {
				DamageManager Dm = GameObject.FindWithTag ("Player").GetComponent<DamageManager> ();
				Dm.HandledDamage(false, other.gameObject);
			}

			// With SingleEnemy false the bullet keeps flying through targets until its TimeDestroy
			// timer ends.
			if (SingleEnemy == true) {
				OnDestroy ();
			}
		}
	}
}
