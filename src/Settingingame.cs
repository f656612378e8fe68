/*
 * In-game settings page that copies the stored music, sound-effect and display options from
 * Library into its controls each time it is enabled, and writes them back on apply. OnOpen has to
 * run before the page is first enabled, because it looks up the controls and helpers, hides the
 * pause menu and only then activates the page, which fires OnEnable. Apply and cancel both end by
 * toggling Pause off and deactivating the page.
 */
using UnityEngine;
using UnityEngine.UI;
public class Settingingame : MonoBehaviour {

	SoundManager soundManager;
	Pause pause;
	Slider sliderMS, sliderSFx;

	Toggle ShowLevel, ShowDamage;

	Config config;

	void OnEnable(){

		UpdateSettings();
	}

	public void OnOpen(){

		// sliderMS also serves as the flag that the one-time lookups below are done.
		if(!sliderMS){

			sliderMS = transform.FindChild("SliderMS").GetComponent<Slider>();

			sliderSFx = transform.FindChild("SliderSFX").GetComponent<Slider>();

			ShowLevel = transform.FindChild("ShowLevel").GetComponent<Toggle>();

			ShowDamage = transform.FindChild("ShowDamage").GetComponent<Toggle>();

			soundManager = GameObject.Find("Sound Manager").GetComponent<SoundManager>();

			config = GameObject.FindWithTag("Player").GetComponent<Config>();

			pause = transform.parent.GetComponent<Pause>();
		}
		transform.parent.FindChild("Pause Menu").gameObject.SetActive(false);

		gameObject.SetActive(true);

	}

	void UpdateSettings(){

		sliderMS.value = Library.Music;

		sliderSFx.value = Library.SoundFx;

		ShowLevel.isOn = Library.ShowLevel;

		ShowDamage.isOn = Library.ShowDamages;

	}

	public void ApplySettings(){

		Library.Music = sliderMS.value;

		Library.SoundFx = sliderSFx.value;

		Library.ShowLevel = ShowLevel.isOn;

		Library.ShowDamages = ShowDamage.isOn;

		// SoundFxVolume is kept equal to the value just stored in SoundFx.
		Library.SoundFxVolume = Library.SoundFx;

		MainAudio.Instance.SetMusicVolume();

		MainAudio.Instance.SetSoundFxVolume();

		config.ChangedShowLevel();

		soundManager.SetVolumeSoundFx();

		OnCancel();
	}

	public void OnCancel(){

		MainAudio.Instance.SoundClick();

		pause.OnPause();

		gameObject.SetActive(false);
	}

}
