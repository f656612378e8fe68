/*
 * In-level HUD that shows coins, dragon balls and hearts, and switches between the lose menu, the
 * level-clear panel and the on-screen controls. Coins are added to Library.Coins at once. The
 * displayed count then steps toward the new total in Update, so the change is animated.
 */
using UnityEngine;
using UnityEngine.UI;

public class Information : MonoBehaviour {
	HealthManager hm;
	Text TCoins, TBalls, THearts;
	Transform HeartMask;
	GameObject LoseMenu;
	[HideInInspector]
	public GameObject ControlFreak;

	int DefCoins;
	int CurrentCoins;
	int TempCount;
	int TotalDragonBall;
	[HideInInspector]
	public bool isLevelClear;

	void Awake() {
		TCoins = transform.FindChild("Coins").FindChild("Text").GetComponent<Text>();
		TBalls = transform.FindChild("Balls").FindChild("Text").GetComponent<Text>();
		THearts = transform.FindChild("Hearts").FindChild("Text").GetComponent<Text>();
		HeartMask = THearts.transform.parent.FindChild("Sprites").FindChild("Mask");
		LoseMenu = transform.FindChild("Lose Menu").gameObject;
		ControlFreak = GameObject.Find("Control Freak");
		// DefCoins is the target value and CurrentCoins is the value shown. They start equal, so
		// nothing animates until PlusCoins runs.
		DefCoins = CurrentCoins = Library.Coins;
		UpdateCoins();
	}

	void Start() {
		hm = GameObject.FindWithTag("Player").GetComponent<HealthManager>();
	}

	public void ChangedHearts(int Total, float Value_Mask) {
		THearts.text = Total.ToString("00");
		HeartMask.transform.localScale = new Vector3(1f, Value_Mask, 1f);
	}

	public void PlusCoins(int Value) {
		// Step size is about a fifteenth of the gain, with a minimum of 1. For example, a gain of
		// 100 gives steps of 6: 16 frames reach 96 and one more frame reaches 100.
		TempCount = Value / 15;
		if(TempCount == 0) {
			TempCount = 1;
		}
		Library.Coins += Value;
		DefCoins = Library.Coins;
	}

	void ShowLevelClear() {
		ControlFreak.SetActive(false);
		// Health is locked once the level is cleared.
		hm.OnLockHealth = true;
		transform.FindChild("Level Clear").gameObject.SetActive(true);
	}

	public void ShowLoseMenu(bool isShow = true) {
		LoseMenu.SetActive(isShow);
		ControlFreak.SetActive(!isShow);
	}

	public void PlusDragonBall() {
		TotalDragonBall++;
		TBalls.text = TotalDragonBall.ToString("00");
		// Exactly 7 is checked, so any later balls do not show the panel again.
		if(TotalDragonBall == 7) {
			ShowLevelClear();
		}
	}

	void Update() {
		if(CurrentCoins != DefCoins) {
			// MoveTowards never overshoots, so the display lands exactly on DefCoins and Update
			// then stops changing it.
			CurrentCoins = (int) Vector2.MoveTowards(new Vector2(CurrentCoins, 0), new Vector2(DefCoins, 0), TempCount).x;
			UpdateCoins();
		}
	}

	void UpdateCoins() {
		TCoins.text = CurrentCoins.ToString("00");
	}
}
