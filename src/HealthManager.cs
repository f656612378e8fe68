/*
 * Tracks the player's health and hearts, handling damage, knockback, hit and defend animations,
 * death and revival, and mirrors the values onto the HUD every frame. TakeDamage goes through
 * ChangedHealth. When health reaches zero, ChangedHealth runs the death handling and ChangedHeart,
 * which either schedules a revival at Library.Point or shows the lose menu when no hearts remain.
 * DefHealth holds the size of the last change and sets how fast the bar animates. Coroutine
 * handles are stored so that a new hit restarts the knock and hit timers instead of stacking them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class HealthManager : MonoBehaviour {
	
	private Controller ctl;
	private Animator anim;
	private Animator animText;
	private Rigidbody2D rgb;
	private Information information;
	private ParticleSystem BuffHP;
	private ParticleSystem RevivalFX;
	private ParticleSystem DeadFX;
	private Coroutine _WaitKnock, _WaitHit, _WaitStopEffectBuff;
	private SoundManager sm;
	private Ads ads;
	private MainCamera mc;
	private Attacks attacks;
	private Transform HealthBar, Level;
	
	[SerializeField] private int TotalHealth = 1000;
	[HideInInspector] public int TotalHeart = 3;
	/// <summary>
	/// DefHealth is the last damage or heal amount and serves as the bar's animation step.
	/// </summary>
	private int CurrentHealth, DefHealth;
	public int RandomBreakDefent = 5;
	/// <summary>
	/// Holds the missing-health fraction last sent to the hearts display. It starts at 1 so that
	/// the first Update, at full health with a fraction of 0, always pushes a value.
	/// </summary>
	private float DefPercentMask = 1;
	
	public bool OnLockHealth;
	[HideInInspector] public bool IsHit, IsDead;
	private bool IsBreakDefent;
	[HideInInspector] public bool BreakKnock;
	private bool IsAnimText;
	[HideInInspector] public bool IsLockHit;
	
	
	void Start () {
		ctl = GetComponent<Controller>();
		anim = GetComponent<Animator>();
		rgb = GetComponent<Rigidbody2D>();
		information = GameObject.Find("Information").GetComponent<Information>();
		BuffHP = transform.FindChild("Buff HP").GetComponent<ParticleSystem>();
		RevivalFX = transform.FindChild("Revival").GetComponent<ParticleSystem>();
		DeadFX = transform.FindChild ("Dead").GetComponent<ParticleSystem>();
		Transform ihb = information.transform.FindChild ("HealthBar");
		HealthBar = ihb.FindChild("Life");
		animText = ihb.FindChild ("Thealth").GetComponent<Animator>();
		sm = GameObject.Find ("Sound Manager").GetComponent<SoundManager>();
		ads = Camera.main.GetComponent<Ads> ();
		mc = Camera.main.transform.GetComponent<MainCamera> ();
		attacks = GetComponent<Attacks> ();
		Level = transform.FindChild ("Level").GetChild (0);

		CurrentHealth = TotalHealth;
		information.ChangedHearts(TotalHeart,0);
		StartCoroutine (PlayRevivalFX());
	}

	private void UpdateHealthBar () {
		// Example: 750 of 1000 gives hb 0.75 and sends 0.25 to ChangedHearts.
		float hb = (float) CurrentHealth / TotalHealth;
		float ihb = 1 - hb;
		if (ihb != DefPercentMask) {
			information.ChangedHearts(TotalHeart,ihb);
			DefPercentMask = ihb;
		}

		// Exact float equality works because MoveTowards lands exactly on the target.
		if (hb == HealthBar.localScale.x) {
			if (IsAnimText) {
				animText.Play("Idle");
				IsAnimText = false;
			}
			return;
		}
		if(!IsAnimText) {
			animText.Play("Changed");
			IsAnimText = true;
		}
		// Moves 0.0001 * DefHealth per frame. A 50 damage hit steps 0.005, so its 0.05 drop takes
		// 10 frames; break-defence hits use 100, giving 0.01.
		HealthBar.localScale = Vector3.MoveTowards(new Vector3(HealthBar.localScale.x,1,1), new Vector3(hb,1,1), 0.0001f*DefHealth);
	}
	

	public void PlusHealth (int value) {
		DefHealth = value;
		CurrentHealth += value;
		if (CurrentHealth > TotalHealth) CurrentHealth = TotalHealth;
		// Restarting the buff coroutine keeps the particle effect running for the full time after
		// repeated heals.
		if (_WaitStopEffectBuff != null) StopCoroutine (_WaitStopEffectBuff);
		_WaitStopEffectBuff = StartCoroutine (WaitStopEffectBuff());
	}

	IEnumerator WaitStopEffectBuff () {
		if (!BuffHP.isPlaying) BuffHP.Play ();
		yield return new WaitForSeconds (0.2f);
		if (!BuffHP.isPlaying) BuffHP.Play ();
		yield return new WaitForSeconds (0.6f);
		BuffHP.Stop ();
	}
	

	public void TakeDamage (int Damage, float Knock, int index, bool IsBreakDef = false) {
		// Hits are ignored once health is zero, which holds until revival, or while OnLockHealth
		// is set.
		if (CurrentHealth == 0 || OnLockHealth) return;
		if (!IsBreakDef) DefHealth = Damage;
		else DefHealth = 100;
		IsHit = false;
		RestoreDefent ();

		// Either BreakKnock is set, or a 2-in-3 roll comes up for index 2 or lower. In both cases
		// only health changes, with no facing change, knockback or hit animation. Index above 2
		// always takes the full path.
		if (BreakKnock || (Random.Range (0, 3) != 0 && index <= 2)) {
			ChangedHealth (Damage);
			return;
		}
		if (Knock != 0) {
			// Turns to face the source: positive knock sets scale -1, negative sets 1, and zero
			// leaves the facing as it is.
			if (Knock > 0) transform.localScale = new Vector3 (-1,1,1);
			else transform.localScale = Vector3.one;
		}
			
		if (ctl.IsDefend) {
			// While defending, a roll of 1-in-RandomBreakDefent breaks the defence; otherwise
			// damage is cut to a third with integer division. With the default 5, four hits in
			// five become, e.g., 50 → 16.
			if (Random.Range (0, RandomBreakDefent) != 0) Damage /= 3;
			else IsBreakDefent = true;
		}

		ChangedHealth (Damage);
		if (!ctl.IsDefend || IsBreakDefent) {
			if (!BreakKnock && ctl.CurrentAttack <= 2) {
				anim.Play ("hit");
				IsHit = true;
			}
		}

		// Pending timers are stopped so this hit's 0.2 s knock and 0.4 s hit windows start fresh.
		if (_WaitKnock != null) StopCoroutine (_WaitKnock);
		if (_WaitHit != null) StopCoroutine(_WaitHit);

		if (CurrentHealth != 0) {
			// IsLockHit skips the knock velocity, but the timers still run.
			if (!IsLockHit) rgb.velocity = new Vector2 (Knock, rgb.velocity.y);
			_WaitKnock = StartCoroutine (WaitKnock ());
			if (!ctl.IsDefend || IsBreakDefent) _WaitHit = StartCoroutine (WaitHit ());
		}
	}

	/// <summary>
	/// Removes all remaining health, bypassing OnLockHealth, and empties the bar at once instead of
	/// animating it.
	/// </summary>
	public void TakeDamage () {
		ChangedHealth (CurrentHealth);
		HealthBar.localScale = new Vector3 (0,1,1);
	}
	
	private void ChangedHealth (int Damage) {
		CurrentHealth -= Damage;
		if (CurrentHealth <= 0) {
			// A 2-in-3 chance to request an interstitial ad on each death.
			if (Random.Range(0,3) != 0) ads.OnShowInterstitial();
			ChangedHeart();
			StopKIFX();
			Time.timeScale = 1;
			mc.SetSizeCamera(5);
			mc.UnlockCameraPoint();
			attacks.StopActions ();
			attacks.enabled = false;
			// Clamping to zero lets TakeDamage's guard reject further hits until OnRevivalPlayer
			// refills health.
			CurrentHealth = 0;
			anim.SetBool("Dead",true);
			anim.Play("Dead");
			anim.speed = 1f;
			IsDead = true;
			sm.UnLoopAudios();
			rgb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
			ctl.EndAttacks ();
			ctl.CountAttack_K = ctl.CountAttackJ = 0;
			Level.gameObject.SetActive(false);
		}
	}
	
	private void ChangedHeart () {
		TotalHeart --;
		if (TotalHeart != 0) StartCoroutine (_WaitRevivalPlayer());
		else information.ShowLoseMenu(true);
	}

	IEnumerator _WaitRevivalPlayer () {
		DeadFX.Play ();
		yield return new WaitForSeconds (0.7f);
		DeadFX.Stop ();
		// Hearts are checked again after the 0.7 s dead effect; with none left, the coroutine ends
		// without reviving.
		if (TotalHeart == 0) yield break;
		yield return new WaitForSeconds (0.8f);
		OnRevivalPlayer ();
	}
	
	private void OnRevivalPlayer () {
		rgb.constraints = RigidbodyConstraints2D.FreezeRotation;
		// Respawns at Library.Point with full health and resets the animator and Controller attack
		// state.
		transform.position = Library.Point;
		CurrentHealth = TotalHealth;
		HealthBar.localScale = Vector3.one;
		IsDead = IsHit = false;
		attacks.enabled = true;
		mc.EndShakeAnimation ();
		anim.SetBool("Dead",false);
		anim.SetInteger("Attacks",0);
		anim.SetFloat("Speed",0);
		ctl.CurrentAttack = ctl.CurrentDefAttack = 0;
		anim.Play("Idle");
		anim.speed = 1f;
		Level.gameObject.SetActive(true);
		StartCoroutine (PlayRevivalFX());
	}

	private void StopKIFX () {
		GameObject ki = transform.FindChild("KI").gameObject;
		if (ki.activeSelf) ki.SetActive(false);
		Transform ki1 = transform.FindChild("KI1");
		if (ki1 != null) ki1.gameObject.SetActive(false);
	}
	
	IEnumerator PlayRevivalFX () {
		RevivalFX.Play();
		yield return new WaitForSeconds (0.7f);
		RevivalFX.Stop();
	}
	
	public void PlusHeart () {
		TotalHeart ++;
		// Adding a heart also revives the player at once through the same reset path.
		OnRevivalPlayer();
	}
	
	void Update () {
		UpdateHealthBar();
	}
	
	IEnumerator WaitKnock () {
		yield return new WaitForSeconds (0.2f);
		// Zeroes both axes, so vertical motion also stops when the knock ends.
		rgb.velocity = Vector2.zero; 
	}
	
	public void BreakLockHit () {
		IsLockHit = false;
		// Clears the lock and restarts the 0.4 s hit timer.
		_WaitHit = StartCoroutine (WaitHit());
	}
	
	IEnumerator WaitHit () {
		yield return new WaitForSeconds (0.4f);
		// If the lock was set again during the wait, IsHit stays true and no animation is chosen.
		if (IsLockHit) yield break;
		IsHit = false;
		if (!ctl.IsDefend && !IsDead && !BreakKnock && !OnLockHealth && ctl.CurrentAttack <= 2) {
			// Returns to Jump down when falling, otherwise Idle; if the player is defending or
			// locked, it tries to restore Defend instead.
			if (rgb.velocity.y < 0) anim.Play("Jump down");
			else anim.Play("Idle");
		}
		else RestoreDefent ();
	}

	private void RestoreDefent () {
		// After a broken defence, plays Defend again if the player is still defending and free to
		// animate; in every case the break flag is cleared.
		if (ctl.IsDefend && IsBreakDefent) {
			if (!IsDead && !BreakKnock && !OnLockHealth) anim.Play("Defend");
			IsBreakDefent = false;
		}
		else if (IsBreakDefent) IsBreakDefent = false;
	}
}
