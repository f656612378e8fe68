/*
 * Drives the main menu's button panel. Each public button handler records a BtActions value, plays
 * a click, hides the Xet/GB/Sparks effects, makes the buttons non-interactable and plays the "Move
 * Back" animation. OnCloseThis then carries out the recorded action (level select, store,
 * settings, credits, a rewarded ad or a store search) and resets it to None. OnOpen restores the
 * panel. OnClose and IsClosing keep a close from running twice, and IsMoreGames lets the panel
 * reopen itself when the app regains focus after the store link.
 */
using UnityEngine;
using UnityEngine.UI;

enum BtActions {
	None,
	OnLoadLevel,
	Store,
	Settings,
	FreeCoins,
	OnMoreGames,
	Credit
}

public class Buttons : MonoBehaviour {
	Animator anim;
	LevelSelect levelSelect;
	Store store;
	Settings settings;
	CreditUI creditUI;
	GameObject Xet;
	GameObject GB;
	GameObject Sparks;

	/// <summary>
	/// Starts true and is set false by OnClickBack, so OpenOrCloseFxPlay hides the effects once a
	/// button action is pending. OnOpen sets it true again.
	/// </summary>
	bool OpenFxPlay = true;
	bool OnClose;
	/// <summary>
	/// Set false after OnCloseThis has run an action. Together with IsMoreGames, it decides whether
	/// OnApplicationFocus reopens the panel.
	/// </summary>
	bool OnAction = true;
	bool IsMoreGames;
	bool IsClosing;
	BtActions btAction;

	void Start () {
		GetObjs ();
		SetReferences();
	}

	void GetObjs() {
		Xet = transform.FindChild ("Xet").gameObject;
		GB = transform.FindChild ("GB").gameObject;
		Sparks = transform.FindChild("Sparks").gameObject;

        levelSelect = transform.parent.FindChild("Level Select").GetComponent<LevelSelect> ();
		store = transform.parent.FindChild ("Store").GetComponent<Store> ();
		settings = transform.parent.FindChild ("Settings").GetComponent<Settings> ();
		creditUI = transform.parent.FindChild("Credit UI").GetComponent<CreditUI>();
	}

	void SetReferences() {
		anim = GetComponent<Animator> ();
	}

	public void OpenOrCloseFxPlay() {
		// While a close is in progress, effect toggles are ignored so they cannot reappear during
		// "Move Back".
		if(OnClose) {
			return;
		}

		HandleOpenOrClose(OpenFxPlay, OpenFxPlay, OpenFxPlay);
	}

	public void HandleOpenOrClose(bool IsXet, bool IsGB, bool IsSparks) {
		Xet.SetActive(IsXet);
		GB.SetActive(IsGB);
		Sparks.SetActive(IsSparks);
	}

	public void OnBackButtons() {
		// Blocks a second close, for example from a double tap, until OnOpen clears IsClosing.
		if(IsClosing) {
			return;
		}
		IsClosing = true;
		HandleOpenOrClose(false, false, false);
		SetActionButtons(false);
		anim.Play("Move Back", 0, 0);
		OnClose = true;
	}

	void OnCloseThis() {
		// Acts only after OnBackButtons has set OnClose. OnClose is cleared at the end either way,
		// so a repeated call does nothing.
		if(OnClose) {
			SetChildButtons(false);
			// Cleared for every action and set again only by the more-games case, so only that
			// action can trigger the focus reopen.
			IsMoreGames = false;			
			switch (btAction) {
			case BtActions.OnLoadLevel:
				levelSelect.OnOpen ();
				break;

			case BtActions.Store:
				store.OnOpen ();
				break;

			case BtActions.Settings:
				settings.OnOpen ();
				break;

			case BtActions.FreeCoins:
				Camera.main.GetComponent<Ads>().ShowRewardedAd();
				break;

			case BtActions.OnMoreGames:
                Application.OpenURL("market://search?q=pub:EllaRo Studio");
				IsMoreGames = true;
				break;

			case BtActions.Credit:
				creditUI.Open();
				break;

			}
				
			btAction = BtActions.None;
			OnAction = false;
		}
		OnClose = false;
	}

	void OnApplicationFocus(bool hasFocus) {
		// Other actions bring the panel back through their own screens, such as CreditUI.Close or
		// LevelSelect.ClosePage calling OnOpen. The store link has no such screen, so the panel
		// reopens when focus returns.
		if(hasFocus && !OnAction) {
			if(IsMoreGames) {
				OnOpen();
			}
		}
	}

	public void OnOpen() {
		IsClosing = false;
		OnAction = OpenFxPlay = true;
		SetActionButtons(true);
		SetChildButtons(true);
		anim.Play("Move", 0, 0);
	}

	void SetActionButtons(bool set) {
		for(int i = 0; i < transform.childCount; i++) {
			Button bt = transform.GetChild(i).GetComponent<Button>();
			if(bt != null) {
				bt.interactable = set;
			}
		}
	}

	void SetChildButtons(bool set) {
		for(int i = 0; i < transform.childCount; i++) {
			GameObject go = transform.GetChild(i).gameObject;
			// The three effect objects are skipped here because their visibility is controlled
			// only through HandleOpenOrClose.
			if(go != Xet && go != GB && go != Sparks) {
				go.SetActive(set);
			}
		}
	}

	public void OnLoadLevel() {		
		btAction = BtActions.OnLoadLevel;
		OnClickBack ();
	}

	public void OnStore() {
		btAction = BtActions.Store;
		OnClickBack ();
	}

	public void OnSettings() {		
		btAction = BtActions.Settings;
		OnClickBack ();
	}

	public void OnFreeCoins() {		
		btAction = BtActions.FreeCoins;
		OnClickBack ();
	}

	public void OnMoreGames() {		
		btAction = BtActions.OnMoreGames;
		OnClickBack ();
	}

	public void OnCredit() {
		btAction = BtActions.Credit;
		OnClickBack ();
	}

	/// <summary>
	/// Every action handler sets btAction before calling this, so OnCloseThis knows what to run.
	/// </summary>
	void OnClickBack() {
		OpenFxPlay = false;
		MainAudio.Instance.SoundClick();
		OnBackButtons();
	}
}
