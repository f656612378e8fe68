/*
 * Runs an in-level character tied to a rewarded ad. ShowAds stores this object on the Ads
 * component before requesting the ad. OnReward grants full power plus 1000 health on a 1-in-3
 * roll, otherwise 100 to 150 coins, restores normal time and sends the character walking off until
 * it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Launch : MonoBehaviour {

	Animator anim;
	Rigidbody2D rgb;
	Ads ads;
	Information information;
	HealthManager hm;
	PowerManager pm;

	bool IsShow;
	bool IsMove;

	void Start () {
		anim = GetComponent<Animator>();
		rgb = GetComponent<Rigidbody2D>();
		ads = Camera.main.GetComponent<Ads>();
		information = GameObject.Find ("Information").GetComponent<Information>();
		GameObject player = GameObject.FindWithTag("Player");
		hm = player.GetComponent<HealthManager>();
		pm = player.GetComponent<PowerManager>();
	}

	public void ShowAds () {
		ads.launch = this;
		ads.ShowRewardedAd();
	}

	public void OnReward () {
		// Integer Random.Range excludes the maximum, so the values are 0 to 2 and only 2 gives the
		// power and health reward.
		int RandomIndex = Random.Range (0,3);
		if (RandomIndex == 2) {
			pm.PlusPower(pm.TotalPower);
			hm.PlusHealth(1000);
			Library.alert.Show ("You get rewards with blood and KI.", 3);
		} else {
			// The upper bound 151 is excluded, giving 100 to 150 inclusive.
			int NumCoin = Random.Range (100,151);
			information.PlusCoins(NumCoin);
			Library.alert.Show ("You receive " + NumCoin + " coins.", 3);
		}
		transform.FindChild ("CloudSpeak").gameObject.SetActive(false);
		Time.timeScale = 1;
		StartCoroutine (WaitMove());
	}

	/// <summary>
	/// Timeline: walk animation after 0.2 s, movement 0.2 s later, destruction 1 s after that.
	/// </summary>
	IEnumerator WaitMove () {
		yield return new WaitForSeconds (0.2f);
		anim.Play ("Walk");
		yield return new WaitForSeconds (0.2f);
		IsMove = true;
		yield return new WaitForSeconds (1);
		Destroy (gameObject);
	}

	void Update () {
		// Walks at 20 units per second in the direction of the x scale, keeping the vertical
		// speed.
		if (IsMove) rgb.velocity = new Vector2 (20 * transform.localScale.x,rgb.velocity.y);
	}
}
