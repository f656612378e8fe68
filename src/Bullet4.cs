/*
 * Flies toward its child "Target" and hits the player once. On contact it plays a sound, spawns
 * the attack's effect, applies damage and knockback from ed, and destroys itself. WaitDestroy,
 * scheduled in Start, removes a bullet that never hit anything after TimeDestroy seconds.
 */
using UnityEngine;

public class Bullet4 : MonoBehaviour {
	[HideInInspector]
	public EnemyDamage ed;
	Rigidbody2D 	rgb;
	SoundManager 	sm;
	public float	TimeDestroy = 1.5f;
	public float	Speed;
	public int		IndexSound;
	Vector2 		Direction;
	Transform		Target;
	bool			IsExplosion;

	void Start () {
		rgb = GetComponent<Rigidbody2D> ();
		Target = transform.FindChild("Target");
		sm = GameObject.Find ("Sound Manager").GetComponent<SoundManager> ();
		Direction = Target.position - transform.position;
		Direction.Normalize();

		Invoke ("WaitDestroy", TimeDestroy);
	}

	void Update () {
		// Once IsExplosion is set, velocity is no longer forced and vertical motion and rotation
		// are frozen.
		if (IsExplosion == false) {
			rgb.velocity = Direction * Speed;
		}else{
			rgb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag ("Player") && IsExplosion == false) {
			sm.PlaySound (18, 5, true);
			// ed.GetIndex picks which entry of the parallel _Effects, Damages and Knocks arrays
			// this hit uses.
			int IndexEffect = ed.GetIndex ();
			Instantiate (Effects.Instance.GetEffectByName(ed._Effects[IndexEffect]), transform.position, Quaternion.identity);

			other.GetComponent<HealthManager> ().TakeDamage (ed.Damages[IndexEffect], ed.Knocks[IndexEffect] * transform.localScale.x, ed.CurrentAttack, false);

			OnDestroyThis ();
			IsExplosion = true;
		}
	}

	void WaitDestroy(){
		if (IsExplosion == false) {
			OnDestroyThis ();
		}
	}

	void OnDestroyThis(){
		Destroy (this.gameObject);
	}
}
