/*
 * Runs a flying hazard that moves horizontally in the direction of its x scale and removes itself
 * with a sound and a hit effect, either on touching the player or after TimeDestroy seconds. Only
 * the contact path passes damage and knockback to the player's HealthManager.
 */
using UnityEngine;

public class Bird : MonoBehaviour {
	
	private Rigidbody2D rgb;
	private HealthManager hm;
	private SoundManager sm;
	
	public float Speed;
	public float TimeDestroy;
	public int Damage;
	/// <summary>
	/// Set on first player contact so that a second trigger or the timed AutoDestroy cannot run the
	/// removal again.
	/// </summary>
	private bool IsPlayer;

	void Start () {
		rgb = GetComponent<Rigidbody2D>();
		hm = GameObject.FindWithTag ("Player").GetComponent<HealthManager> ();
		sm = GameObject.Find("Sound Manager").GetComponent<SoundManager> ();
		// Invoke looks up AutoDestroy by name and calls it once after TimeDestroy seconds.
		Invoke ("AutoDestroy",TimeDestroy);
	}
	
	void Update () {
		rgb.velocity = new Vector2(Speed * transform.localScale.x, rgb.velocity.y);
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (!IsPlayer && other.CompareTag ("Player")) {
			IsPlayer = true;
			OnDestroyThis (true);
		}
	}

	void AutoDestroy () {
		if (!IsPlayer) OnDestroyThis (false);
	}

	public void OnDestroyThis (bool IsTakeDamage) {
		if (IsTakeDamage && hm != null) {
			// Knock 4 * scale.x pushes the player along the bird's flight, e.g. scale -1 gives -4;
			// index 3 is above 2, so TakeDamage never takes its random damage-only exit.
			hm.TakeDamage (Damage,4 * transform.localScale.x,3, false);
		}
		sm.PlaySound (18,5,true);
		Vector2 DefPosition = transform.position;
		// On a hit the effect spawns on the player rather than on the bird.
		if (IsTakeDamage) DefPosition = hm.transform.position;
		Instantiate (Effects.Instance.GetEffectByName ("Trung don 1"),DefPosition,Quaternion.identity);
		Destroy (gameObject);
	}
}
