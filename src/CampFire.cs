/*
 * Damages the player again and again while they stay inside this trigger: one hit every TimeDelay
 * seconds, plus a new attack effect attached to the player every TimeCreateEffect seconds. The
 * trigger callbacks only set IsPlayer and record the player's facing, and Update polls that flag.
 */
using UnityEngine;

public class CampFire : MonoBehaviour {

	private HealthManager hm;

	public float TimeDelay = 0.1f;
	public float TimeCreateEffect = 0.3f;
	private float CountTime;
	/// <summary>
	/// Starting at 0.3 makes the first effect appear on the first frame inside the fire when
	/// TimeCreateEffect is left at its default 0.3; the else branch resets it to the same value.
	/// </summary>
	private float CountTimeEffect = 0.3f;
	private float ScaleX;

	public int Damage = 5;
	private Transform player;
	public float FixEffectPositionY;
	private bool IsPlayer;

	void Start () {
		player = GameObject.FindWithTag ("Player").transform;
		hm = GameObject.FindWithTag ("Player").GetComponent<HealthManager> ();
	}

	void Update () {
		if (IsPlayer) {
			CountTime += Time.deltaTime;
			if (CountTime >= TimeDelay) {
				// Index 1 lets TakeDamage randomly skip knockback. IsBreakDef true sets its bar
				// speed to 100. ScaleX is the player's facing captured on entry.
				hm.TakeDamage (Damage, 1 * ScaleX, 1, true);
				CountTime = 0;
			}

			CountTimeEffect += Time.deltaTime;
			if (CountTimeEffect >= TimeCreateEffect) {
				Vector2 Position = new Vector2 (player.position.x, player.position.y + FixEffectPositionY);
				GameObject clone = Instantiate (Effects.Instance.GetEffectByName ("Hieu ung tan cong"),Position, Quaternion.identity);
				// Parenting keeps the effect on the player as they move.
				clone.transform.SetParent (player);
				CountTimeEffect = 0;
			}
		}
		else { 
			CountTime = 0;
			CountTimeEffect = 0.3f;
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag ("Player")) {
			ScaleX = hm.transform.localScale.x;
			IsPlayer = true;
		}
	}
	
	void OnTriggerExit2D (Collider2D other) {
		if (other.CompareTag ("Player")) {
			IsPlayer = false;
		}
	}
}
