/*
 * Moves vertically at a speed drawn from MinSpeed to MaxSpeed while keeping the current x
 * velocity. It reverses direction on Ground or Fire contact, or when re-enabled over ground. On
 * first touching the player it deals Damage, attaches an effect to the player, plays a sound and
 * destroys itself.
 */
using UnityEngine;

public class Fire : MonoBehaviour {
	HealthManager 	hm;
	Rigidbody2D		rgb;
	SoundManager	sm;
	Transform 		player, Check;
	public float	MinSpeed, MaxSpeed;
	float 			Speed,CurrentSpeed;
	public int 		Damage;
	public string	Effect;
	bool			IsPlayer;

	void Start () {
		player = GameObject.FindWithTag ("Player").transform;
		hm = player.GetComponent<HealthManager> ();
		rgb = GetComponent<Rigidbody2D> ();
		sm = GameObject.Find ("Sound Manager").GetComponent<SoundManager> ();
		// Random.Range with floats can return any value between MinSpeed and MaxSpeed, both ends
		// included.
		CurrentSpeed = Speed = Random.Range (MinSpeed, MaxSpeed);
		Check = transform.FindChild("Check");
	}

	void OnEnable(){
		// OnEnable runs before Start on the first enable, so Check is still null then and this
		// ground test only runs on later re-enables.
		if(Check != null){
			if(!Physics2D.OverlapCircle(Check.position, .5f, LayerMask.GetMask("Ground"))){
				return;
			}else{
				ChangeSpeed();
			}
		}
	}
	
	void Update () {
		if (IsPlayer == false) {
			rgb.velocity = new Vector2 (rgb.velocity.x, CurrentSpeed);
		} else {
			// After the player is hit, velocity is no longer set and vertical motion is frozen.
			rgb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag ("Player") && IsPlayer == false) {
			IsPlayer = true;
			hm.TakeDamage(Damage, 0, 10);
			GameObject FX = Instantiate(Effects.Instance.GetEffectByName(Effect), new Vector2(transform.position.x, player.position.y), Quaternion.identity);
			FX.transform.SetParent(player);
			sm.PlaySound(18, 5, true, false);
			Destroy(this.gameObject);
		}

		if(other.CompareTag("Ground") || other.CompareTag("Fire") && IsPlayer == false){
			ChangeSpeed();
		}
	}

	void ChangeSpeed(){
		// With Speed 3, CurrentSpeed flips from 3 to -3 with the sprite mirrored vertically, then
		// back to 3 with normal scale.
		if(CurrentSpeed > 0){
			CurrentSpeed = -Speed;
			transform.localScale = new Vector3(1 , -1, 1);
		}else{
			CurrentSpeed = Speed;
			transform.localScale = Vector3.one;
		}
	}
}
