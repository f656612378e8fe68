/*
 * Handles a collectible ball that is taken by whoever touches it first. A player pickup adds to
 * the count and flies the ball to the HUD slot. A qualifying enemy pickup becomes a ThemNgoc
 * component on that enemy. IsMove and IsEnemy make the two outcomes exclusive.
 */
using UnityEngine;

public class Dragonball : MonoBehaviour {
	
	private Information information;
	private Transform Balls;
	private bool IsMove, IsEnemy;
	private float MaxDistanceDelta = 0.2f;
	
	void Start () {
		Transform info = GameObject.Find ("Information").transform;
		Balls = info.FindChild("Balls").FindChild("Sprites");
		information = info.GetComponent<Information>();
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag("Player") && !IsMove && !IsEnemy) {
			information.PlusDragonBall ();
			// Parenting to the camera keeps the ball on screen while it travels to the HUD target.
			transform.SetParent (Camera.main.transform);
			IsMove = true;
		}
		else if (other.CompareTag("Enemy") && !other.name.Contains("Bird") && !other.name.Contains("BioMen") && !IsEnemy && !IsMove) {
			Enemy e = other.GetComponent<Enemy> ();
			// The enemy must not already carry a ThemNgoc, must be alive and must have
			// IsChaseDragonBall set.
			if (other.GetComponent<ThemNgoc>() == null && !other.GetComponent<EnemyHealth>().IsDead && e.IsChaseDragonBall) {
				IsEnemy = true;
				ThemNgoc tn = other.gameObject.AddComponent<ThemNgoc>();
				e.tn = tn;
				e.Dragonball = null;
				e.UnlockChaseDragonball();
				Destroy (gameObject);
			}
		}
	}
	
	void Update () {
		if (IsMove) {
			// The step of 0.2 units per frame does not scale with frame time.
			transform.position = Vector2.MoveTowards (transform.position, Balls.position, MaxDistanceDelta);
			// MoveTowards returns the target exactly once it is within one step, so this equality
			// check does end the flight.
			if ((Vector2)transform.position == (Vector2)Balls.position) {
				Balls.transform.parent.GetComponent<Animator>().Play("Changed");
				Destroy (gameObject);
			}
		}
	}
}
