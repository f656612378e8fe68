/*
 * Manages the player's power pool: spending and refilling it, drawing it on a two-part HUD bar,
 * switching Config's player form by power level, and a timed boosted mode. Update syncs the buzz
 * volume, animates the bar, checks the form, refills while IsPlus is set and pauses or resumes
 * boosted mode around death. UseMaxPower(true) scales Config's MinusHealths arrays up by 1.5 and
 * MinusPowers down by the same factor, then starts a 30-tick timer. When the timer ends it calls
 * UseMaxPower(false), which reverses the scaling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerManager : MonoBehaviour {
	
	private Controller ctl;
	private Config config;
	private Animator anim, animSprite;
	private SpriteRenderer sr;
	private Transform PowerBar1, PowerBar2;
	private Coroutine _StopMaxPower, _PlaySoundMaxPower;
	private AudioSource AudioXet;
	private HealthManager hm;
	private GameObject xet;
	
	public Material Default;
	public Material MaxPower;
	
	public int TotalPower;
	[HideInInspector] public int CurrentPower;
	/// <summary>
	/// DefPower is the last change amount and sets the bar speed. DefPlayer is the form last sent
	/// to Config and starts at 2.
	/// </summary>
	private int DefPower, DefPlayer = 2;
	public int[] MinusPowers;
	
	/// <summary>
	/// Counts elapsed one-second ticks of boosted mode.
	/// </summary>
	private int CountTimeMaxPower;
	
	[HideInInspector] public bool IsPlus;
	private bool IsAnimText;
	[HideInInspector] public bool IsMaxPower;
	private bool IsPauseMaxPower;
	
	void Start () {
		config = GetComponent<Config>();
		ctl = GetComponent<Controller>();
		animSprite = GetComponent<Animator>();
		hm = GetComponent<HealthManager> ();
		sr = transform.FindChild("Sprites").GetComponent<SpriteRenderer>();
		Transform npb = GameObject.Find("Information").transform.FindChild("PowerBar");
		anim = npb.FindChild("TPower").GetComponent<Animator>();
		PowerBar1 = npb.FindChild("power1");
		PowerBar2 = npb.FindChild("power2");
		xet = transform.FindChild("Xet").gameObject;
		AudioXet = xet.GetComponent<AudioSource>();

		CurrentPower = TotalPower;
	}

	private void UpdatePower () {
		// The upper half of the pool fills power2 and the lower half fills power1. Example: with
		// TotalPower 200 and 150 current, p2 = (150 - 100) / 100 = 0.5 and power1 is full.
		int HalfPower = TotalPower/2;
		if (CurrentPower >= HalfPower) {
			float p2 = ((float)CurrentPower - HalfPower)/HalfPower;
			if (p2 == PowerBar2.localScale.x) {
				if (IsAnimText) {
					anim.Play("Idle");
					IsAnimText = false;
				}
				return;
			}
			if(!IsAnimText) {
				anim.Play("Changed");
				IsAnimText = true;
			}
			// Steps 0.000075 * DefPower per frame; refills use DefPower 100, giving 0.0075.
			PowerBar2.localScale = Vector3.MoveTowards(new Vector3(PowerBar2.localScale.x,1,1), new Vector3(p2,1,1), 0.000075f * DefPower);
			PowerBar1.localScale = Vector3.one;
		}
		else {
			float p1 = (float) CurrentPower / HalfPower;
			if (p1 == PowerBar1.localScale.x) {
				if (IsAnimText) {
					anim.Play("Idle");
					IsAnimText = false;
				}
				return;
			}
			if(!IsAnimText) {
				anim.Play("Changed");
				IsAnimText = true;
			}
			PowerBar1.localScale = Vector3.MoveTowards(new Vector3(PowerBar1.localScale.x,1,1), new Vector3(p1,1,1), 0.000075f * DefPower);
			// A zero scale hides power2 while the pool is below half.
			PowerBar2.localScale = Vector3.zero;
		}
	}
	
	void Update () {
		UpdateVolumeXet ();
		UpdatePower();
		ChangedPlayer();
		ChangedPower ();
		CheckMaxPower ();
	}

	private void UpdateVolumeXet () {
		if (Library.SoundFxVolume != AudioXet.volume) AudioXet.volume = Library.SoundFxVolume;
	}

	private void CheckMaxPower () {
		// Death turns boosted mode off but keeps the pause flag; after revival UseMaxPower(true)
		// resumes it without resetting the tick count.
		if (hm.IsDead && IsMaxPower) {
			IsPauseMaxPower = true;
			UseMaxPower(false);
		}
		else if (!hm.IsDead && IsPauseMaxPower) UseMaxPower(true);
	}
	
	private void ChangedPower () {
		// Adds 4 per frame while IsPlus is set, clamped to TotalPower.
		if (!IsPlus || CurrentPower == TotalPower) return;
		DefPower = 100;
		CurrentPower += 4;
		if (CurrentPower > TotalPower) CurrentPower = TotalPower;
	}
	
	private void ChangedPlayer () {
		// Form 1 applies at or below half. Once in form 1, the player stays there until power is
		// full again. Example with 200 total: dropping to 100 gives form 1, refilling to 150 keeps
		// form 1, and reaching 200 gives form 2. The switch waits until CurrentAttack is below 1.
		int p = 2;
		if (CurrentPower <= TotalPower/2) p = 1;
		else if (DefPlayer == 1 && CurrentPower != TotalPower) p = 1;
		if (DefPlayer != p && ctl.CurrentAttack < 1) {
			config.ChangedPlayer(p);
			DefPlayer = p;
		}
	}
	
	public bool MinusPower (int Minus) {
		// Returns false without spending anything when power is short; callers rely on the result.
		if (CurrentPower < Minus) return false;
		DefPower = Minus;
		CurrentPower -= Minus;
		return true;
	}
	
	public void PlusPower (int Plus) {
		DefPower = Plus;
		CurrentPower += Plus;
		if (CurrentPower > TotalPower) CurrentPower = TotalPower;
	}

	public void UseMaxPower (bool Set) {
		// A fresh activation resets the tick count, while a resume from pause keeps it and clears
		// the pause.
		if (!IsPauseMaxPower && Set) CountTimeMaxPower = 0;
		else if (Set) IsPauseMaxPower = false;
		CalculateMaxPower(Set);
		IsMaxPower = Set;
		xet.SetActive(Set);
		if (Set) {
			sr.material = MaxPower;
			// Running coroutines are stopped first so that timers and sound loops never stack.
			if (_StopMaxPower != null) {
				StopCoroutine (_StopMaxPower);
				StopCoroutine (_PlaySoundMaxPower);
			}
			_StopMaxPower = StartCoroutine (StopMaxPower ());
			_PlaySoundMaxPower = StartCoroutine (PlaySoundMaxPower());
		}
		else {
			sr.material = Default;
			AudioXet.Stop();
		}
		animSprite.SetBool("MaxPower", Set);
	}
	
	IEnumerator PlaySoundMaxPower () {
		// Shows the effect and plays the buzz for 1.332 s, then hides it for 0.4 s, for as long as
		// boosted mode lasts.
		while (IsMaxPower) {
			xet.SetActive(true);
			AudioXet.Play();
			yield return new WaitForSeconds (1.332f);
			xet.SetActive(false);
			yield return new WaitForSeconds (0.4f);
		}
	}
	
	IEnumerator StopMaxPower () {
		while (true) {
			yield return new WaitForSeconds (1);
			if (!IsPauseMaxPower) CountTimeMaxPower ++;
			// Boosted mode lasts 30 one-second ticks in total, not counting those while dead.
			if (CountTimeMaxPower >= 30) break;
		}
		UseMaxPower (false);
	}
	
	private void CalculateMaxPower (bool Set) {
		for (int i = 0; i < config.MinusHealths1.Length; i++) {
			float val = config.MinusHealths1[i];
			if (Set) val *= 1.5f;
			else val /= 1.5f;
			// Results are truncated to int, e.g. 15 becomes 22 on enable and 22 becomes 14 on
			// disable.
			config.MinusHealths1[i] = (int)val;
		}
		for (int i = 0; i < config.MinusHealths2.Length; i++) {
			float val = config.MinusHealths2[i];
			if (Set) val *= 1.5f;
			else val /= 1.5f;
			config.MinusHealths2[i] = (int)val;
		}
		// Stops one short, so the last MinusPowers entry is never scaled; costs shrink when Set is
		// true.
		for (int i = 0; i < MinusPowers.Length - 1; i++) {
			float val = MinusPowers[i];
			if (!Set) val *= 1.5f;
			else val /= 1.5f;
			MinusPowers[i] = (int)val;
		}
	}
}
