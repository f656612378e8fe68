/*
 * Scene loader singleton. It mutes audio, shows an interstitial ad except when leaving "Main
 * Scene", resets time scale, shows all of its children and loads the scene asynchronously. While
 * loading, it updates a percent text and a bar scale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
	public static Loading Instance;

	void Awake() {
		Instance = this;
	}

	public void OnLoadScene(string Scene) {
		AudioListener.volume = 0f;
		if(!SceneManager.GetActiveScene().name.Equals("Main Scene")) {
			Camera.main.GetComponent<Ads>().OnShowInterstitial();
		}
		// The time scale is reset so that the WaitForSeconds in the loading loop still runs if the
		// game was paused.
		Time.timeScale = 1f;
		SetActives();
		StartCoroutine(_OnLoadScene(Scene));
	}

	void SetActives() {
		for(int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}

	IEnumerator _OnLoadScene(string Scene) {
		Text text = transform.FindChild("Text").GetComponent<Text>();
		Transform Load = transform.FindChild("Bg").FindChild("Load");
		AsyncOperation Percent = SceneManager.LoadSceneAsync(Scene);
		Percent.allowSceneActivation = true;
		while (!Percent.isDone) {
			float _Percent = Percent.progress;
			// Unity reports progress up to 0.9 before activation. Adding a ninth-ish share maps
			// 0.9 to about 0.99, shown as 99%, and the value is clamped at 1.
			_Percent += _Percent / 9.8f;
			if(_Percent > 1) {
				_Percent = 1;
			}
			text.text = (int) (_Percent * 100) + "%";
			Load.localScale = new Vector3(_Percent, 1, 1);
			yield return new WaitForSeconds(0.01f);
		}

	}
}
