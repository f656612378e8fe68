/*
 * Toggles the game's pause on Escape, unless the level-clear, lose or settings screens are
 * showing. Pausing sets the time scale to 0, mirrors the state into Library.IsPause, hides the
 * on-screen control object and shows the pause menu. Settingingame also calls OnPause, to resume
 * after it closes.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	LevelClear lc;

	GameObject ControlFreak, PauseMenu, LoseMenu, settings;

	bool IsPause;

	void Start () {
	
		ControlFreak = GameObject.Find("Control Freak");

		PauseMenu = transform.FindChild("Pause Menu").gameObject;

		lc = transform.FindChild("Level Clear").GetComponent<LevelClear>();

		LoseMenu = transform.FindChild("Lose Menu").gameObject;

		settings = transform.FindChild("Settings").gameObject;
	}	

	void Update () {

		if(ControlFreak2.CF2Input.GetKeyDown(KeyCode.Escape) && !lc. OnShow && !LoseMenu.activeSelf && !settings.activeSelf){

			OnPause();
		}
	}

	public void OnPause(){

		Library.IsPause = IsPause = !IsPause;

		if(IsPause){

			Time.timeScale = 0;

		}else{

			Time.timeScale = 1;

		}

		ControlFreak.SetActive(!IsPause);

		PauseMenu.SetActive(IsPause);

	}
}
