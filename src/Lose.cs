/*
 * Lose menu that registers itself with Ads and offers four choices: continue through a rewarded
 * ad, restart the current scene, quit through an Android plugin call, or be revived.
 * OnRevivalPlayer restores a heart and the on-screen controls, then hides the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Lose : MonoBehaviour {
	Ads ads;
	HealthManager hm;

	void Start () {
		ads = Camera.main.GetComponent<Ads>();
		hm = GameObject.FindWithTag("Player").GetComponent<HealthManager>();
		ads.lose = this;
	}

	public void OnRevivalPlayer() {
		hm.PlusHeart();
		transform.parent.GetComponent<Information>().ControlFreak.SetActive(true);
		// The Continue option and the lamp are hidden along with the menu after a revival.
		transform.FindChild("Continue").gameObject.SetActive(false);
		transform.FindChild("Lamp1").gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	public void OnContinueGame() {
		// Any alert on screen is cleared before the rewarded ad starts.
		Library.alert.ClearAlert();
		ads.ShowRewardedAd();
	}

	public void OnResumeGame() {
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void OnExitGame() {
		AndroidJavaClass U2ACall = new AndroidJavaClass("com.hatred.regret.Ryze");
		U2ACall.CallStatic("oQuitDialog");
	}
}
