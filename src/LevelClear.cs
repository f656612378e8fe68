/*
 * Level-clear panel. It turns remaining hearts (capped at 3) into a star count, saves it only if
 * it beats the stored one, unlocks the next level when this was the newest, and swaps in grey
 * sprites for stars not earned. OpenStars and CloseStars light the star effects one by one.
 * Handles counts its own calls and starts WaitPlus, which pauses the Animator while counting up
 * the kill total and then the coin bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LevelClear : MonoBehaviour {
	Animator anim;
	HealthManager hm;
	Text TotalKill, Bonus;

	List<GameObject> FxStars = new List<GameObject>();
	string Namelevel;
	int CountIndex;
	int CurrentStar;
	int CountFXStar;
	int IndexNextLevel;
	int CurrentLv;
	[HideInInspector]
	public bool OnShow;

	public Sprite Star_0_0;
	public Sprite Star_1_1;

	void Start () {
		OnShow = true;
		TotalKill = transform.FindChild("TotalKill").GetComponent<Text>();
		Bonus = transform.FindChild("Bonus").GetComponent<Text>();
		hm = GameObject.FindWithTag("Player").GetComponent<HealthManager>();
		anim = GetComponent<Animator>();
		Namelevel = SceneManager.GetActiveScene().name;
		GetFxStars();
		SetStarAndLevel();
	}

	void SetStarAndLevel() {
		int OldStar = Library.LevelStar(Namelevel);

        CurrentStar = hm.TotalHeart;
        if(CurrentStar > 3) {
            CurrentStar = 3;
        }
        if(CurrentStar != 3) {
			// Only the stars not earned are replaced: star 2 gets Star_0_0, and stars 1 and 3 get
			// Star_1_1. For example, 1 heart replaces stars 2 and 3.
			for(int i = CurrentStar + 1; i <= 3; i++) {
				Sprite _Sprite = Star_1_1;
				if(i == 2) {
					_Sprite = Star_0_0;
				}
				FxStars[i - 1].transform.parent.GetComponent<Image>().sprite = _Sprite;
			}
		}
		// Only a better result is saved, so replaying with fewer hearts keeps the old stars.
		if(OldStar < CurrentStar) {
			Library.LevelStar(Namelevel, CurrentStar);
		}
		try {
			// The numbers are taken from "LevelN" names. Clearing Level5 while CurrentLevel is
			// Level5 unlocks Level6. If parsing fails, IndexNextLevel stays 0.
			int MaxLv = int.Parse(Library.CurrentLevel.Replace("Level", string.Empty));			
			CurrentLv = int.Parse(Namelevel.Replace("Level", string.Empty));
			IndexNextLevel = CurrentLv + 1;
			if(CurrentLv == MaxLv) {
				Library.CurrentLevel = "Level" + (CurrentLv + 1);				
			}
		} catch {
			Debug.LogError("don't convert string to int.");
		}
	}

	void GetFxStars() {
		for(int i = 1; i <= 3; i++) {
			FxStars.Add(transform.FindChild("Star" + i).FindChild("Fx Star").gameObject);
		}
	}

	void OpenStars() {
		CountFXStar++;
		// CountFXStar still advances for stars not earned, but their effect is not turned on.
		// CloseStars uses the same index.
		if(CurrentStar >= CountFXStar) {
			FxStars[CountFXStar - 1].SetActive(true);
		}
	}

	void CloseStars() {
		FxStars[CountFXStar - 1].SetActive(false);
	}

	void Handles() {
		CountIndex++;
		// The first call counts kills and the second shows the gift, marks the level clear and
		// counts the bonus. From the third call on, nothing happens.
		if(CountIndex == 2) {
			transform.FindChild("Gift").gameObject.SetActive(true);
			GetComponentInParent<Information>().isLevelClear = true;
		}
		if(CountIndex < 3) {
			StartCoroutine(WaitPlus());
		}
	}

	IEnumerator WaitPlus() {
		// Pausing the Animator holds the panel until the count finishes, when the speed is set
		// back to 1.
		anim.speed = 0f;
		int CurrentValue = 0;
		int TotalIndex = 15;
		int value = Library.Totalkill;
		Text text = TotalKill;
		string s = "Total Kill : ";
		if(CountIndex == 2) {
			value = Library.TotalCoins;
			text = Bonus;
			s = "Bonus : ";
		} 
		if(value < 15) {
			TotalIndex = value;
		}
		// There are at most 15 ticks, and fewer ticks wait longer each. For a value of 40: 15
		// ticks of 0.06 s, step 2, showing up to 30, then the exact 40. For a value of 5: 5 ticks
		// of 0.16 s, step 1.
		float WaitTime = (21 - TotalIndex) / 100f;
		int percent = (int) (value / 15f);
		if(percent == 0) {
			percent = 1;
		}
		for(int i = 0; i < TotalIndex; i++) {
			yield return new WaitForSeconds(WaitTime);
			CurrentValue += percent;
			text.text = s + CurrentValue.ToString("00");
		}
		text.text = s + value.ToString("00");
		anim.speed = 1f;
	}

	public void OnReload() {
		Loading.Instance.OnLoadScene(Namelevel);
	}

	public void OnMainScene() {
        Loading.Instance.OnLoadScene("Main Scene");
	}

	public void OnNext() {
		// Once past the last level, the player returns to the main scene instead.
		if(IndexNextLevel <= Library.Totallevel) {
			Loading.Instance.OnLoadScene("Level" + IndexNextLevel);
		} else {
			OnMainScene();
		}
	}

	public void ShowRewardAds() {
		Camera.main.GetComponent<Ads>().ShowRewardedAd();
	}
}
