/*
 * Main-menu settings page driven by an Animator: OnOpen enables it and plays "Open", and OnClose
 * plays "Close". Each slider or toggle change is written to Library at once, and volume changes
 * are pushed on to MainAudio. ClosePage and SetbtonOpen are toggles that act on alternating calls.
 * SetbtonOpen switches whether the page's buttons can be clicked. ClosePage, on its second call,
 * disables the animator and hands control back to Buttons.OnOpen.
 */
using UnityEngine;
using UnityEngine.UI;
public class Settings : MonoBehaviour {

	Animator anim;

	Buttons buttons;

	Slider sliderMS;
	Slider sliderSFX;

	Toggle ShowLevel;

	Toggle ShowDamage;

	bool IsOpen;

	bool IsCompleteOpen;

	void Start () {
	
		anim = GetComponent<Animator>();

		buttons = transform.parent.FindChild("Buttons").GetComponent<Buttons>();

		sliderMS = transform.FindChild("SliderMS").GetComponent<Slider>();

		sliderSFX = transform.FindChild("SliderSFX").GetComponent<Slider>();

		ShowLevel = transform.FindChild("ShowLevel").GetComponent<Toggle>();

		ShowDamage = transform.FindChild("ShowDamage").GetComponent<Toggle>();

		// The controls are filled from Library only here, in Start, not on each reopen.
		UpdateSettings();
	}	


	/// <summary>
	/// For example, the first call after opening sets IsOpen true and does nothing, and the next
	/// call sets it false and closes the page.
	/// </summary>
	void ClosePage(){

		IsOpen = !IsOpen;

		if(!IsOpen){

			anim.enabled = false;

			buttons.OnOpen();
			
		}
	}

	void UpdateSettings(){

		sliderMS.value = Library.Music;

		sliderSFX.value = Library.SoundFx;

		ShowLevel.isOn = Library.ShowLevel;

		ShowDamage.isOn = Library.ShowDamages;

	}

	void SetbtonOpen(){

		IsCompleteOpen = !IsCompleteOpen;

		SetActiveButtons(IsCompleteOpen);
	}

	public void OnChangedMusic(){

		Library.Music = sliderMS.value;

		MainAudio.Instance.SetMusicVolume();

	}

	public void OnChangedSoundFx(){

		Library.SoundFx = sliderSFX.value;

		MainAudio.Instance.SetSoundFxVolume();
	}

	public void OnChangedShowLevel(){

		MainAudio.Instance.SoundClick();

		Library.ShowLevel = ShowLevel.isOn;

	}

	public void OnChangedShowDamage(){

		MainAudio.Instance.SoundClick();

		Library.ShowDamages = ShowDamage.isOn;
	}

	/// <summary>
	/// Checks two levels, the direct children and their children; buttons deeper down keep their
	/// state.
	/// </summary>
	void SetActiveButtons(bool set){
		
		for(int i=0; i < transform.childCount; i++){
			
			Transform child = transform.GetChild(i);
			
			Button bt = child.GetComponent<Button>();
			
			if(bt){
				
				bt.interactable = set;
				
			}
			
			int ChildCount = child.childCount;
			
			if(ChildCount != 0){
				
				for(int y=0; y < ChildCount; y++){
					
					Button btchild = child.GetChild(y).GetComponent<Button>();
					
					if(btchild){

						btchild.interactable = set;
						
					}
				}
			}
		}

	}

	public void OnClose(){

		MainAudio.Instance.SoundClick();

		anim.Play("Close", 0, 0);

	}

	public void OnOpen(){

		anim.enabled = true;

		anim.Play("Open", 0, 0);

	}


}
