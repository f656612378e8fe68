/*
 * Paged level-select screen with ten level buttons per page. The page count and starting page come
 * from Library.Totallevel and from Library.CurrentLevel, which holds the highest unlocked level.
 * Each button is shown as the current level, as unlocked with its star sprite, or as locked. A
 * chosen level goes into IndexLevel. OnClose plays the Close animation, and ClosePage then loads
 * that level or, for index 0, returns to the menu buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {
	Animator anim;
	Buttons buttons;
	Loading loading;
	Image Next, Back;
	Button BtNext, BtBack;
	Transform Levels, Pages;

	int CurrentPage;
	int TotalPage;
	int IndexLevel;
	bool IsOpen;
	bool IsCompleteOpen;

	public Sprite CurrentLevel;
	public Sprite LockLevel;
	public Sprite UnLockLevel1;
	public Sprite UnLockLevel2;
	public Sprite UnLockLevel3;
	public Sprite ShowPage;
	public Sprite HidePage;
	public Sprite BtActive;
	public Sprite BtInactive;

	void Start() {
		anim = GetComponent<Animator>();
		buttons = transform.parent.FindChild("Buttons").GetComponent<Buttons>();
		Levels = transform.FindChild("Levels");
		Pages = transform.FindChild("Pages");
		Next = transform.FindChild("Next").GetComponent<Image>();
		Back = transform.FindChild("Back").GetComponent<Image>();
		BtBack = Back.GetComponent<Button>();
		BtNext = Next.GetComponent<Button>();
		CalculatePages();
		SetActiveButtons(false);
		SetButtons();
	}

	void CalculatePages() {
		if(Library.Totallevel > 10) {
			// Ceiling division: 25 levels give 3 pages, and 10 or fewer give 1 page.
			TotalPage = Library.Totallevel / 10;
			if(Library.Totallevel % 10 != 0) {
				TotalPage++;	
			}
		} else {
            TotalPage = 1;
		}

		try {
			int Lv = int.Parse(Library.CurrentLevel.Replace("Level", string.Empty));
			// Zero-based page holding the highest unlocked level: 25 gives page 2, 20 gives page
			// 1, and 10 gives page 0.
			if(Lv > 10) {
				CurrentPage = Lv / 10;
				if(Lv % 10 != 0) {
					CurrentPage++;
				}
				CurrentPage--;
			} else {
				CurrentPage = 0;
			}
		} catch {
			Debug.LogError("Can't convert string to integer");
			CurrentPage = 0;
		}
	}

	public void OnLoadLevel(int Index) {
		MainAudio.Instance.SoundClick();
		if(Index != 0) {
			// Index is the button's position 1 to 10 on the current page, so button 3 on page 1 is
			// level 13. Index 0 means go back.
			IndexLevel = Index + (CurrentPage * 10);
		} else {
			IndexLevel = 0;	
		}
		// A level beyond the total only shows a message, and the screen stays open.
		if(IndexLevel > Library.Totallevel) {
			Msgbox.Instance.Show("This level is not currently available, please wait for the next update!", MsgboxButtons.OK, MsgboxStatus.Information);
		} else {
			OnClose();
		}
	}

	void SetIconPages() {
		for (int i = 0; i < Pages.childCount; i++) {
			Image image = Pages.transform.GetChild(i).GetComponent<Image>();
			// The page icons are named "Page (n)" with n counted from 1, while CurrentPage counts
			// from 0.
			if(("Page (" + (CurrentPage + 1) + ")").Equals(image.name)) {
				image.sprite = ShowPage;
			} else {
				image.sprite = HidePage;
			}
			image.SetNativeSize();
		}
	}

	void SetBtNextAndBack() {
		if(CurrentPage == 0) {
			Back.sprite = BtInactive;
			BtBack.interactable = false;
		} else {
			Back.sprite = BtActive;
			BtBack.interactable = true;
		}
		// With a single page, both Back and Next are disabled.
		if(CurrentPage == TotalPage - 1) {
			Next.sprite = BtInactive;
			BtNext.interactable = false;
		} else {
			Next.sprite = BtActive;
			BtNext.interactable = true;
		}
	}

	public void ChangedCurrentPage(int Value) {
		MainAudio.Instance.SoundClick();
		// Value comes from the Next and Back buttons. The first and last pages are handled only by
		// SetBtNextAndBack disabling those buttons.
		CurrentPage += Value;
		SetButtons();
	}

	void SetButtons() {
		SetBtNextAndBack();
		SetIconPages();
		for(int i = 1; i <= 10; i++) {
			int index = i + (CurrentPage * 10);
			Image MainBt = Levels.transform.FindChild("Level (" + i + ")").GetComponent<Image>();
			Button Bt = MainBt.GetComponent<Button>();
			Text TextLevel = MainBt.transform.FindChild("Text").GetComponent<Text>();
			GameObject lock_gameobject = MainBt.transform.FindChild("Lock").gameObject;

			int MaxLevel = int.Parse(Library.CurrentLevel.Replace("Level", string.Empty));
			TextLevel.text = index.ToString();

			if(MaxLevel == index) {				
				lock_gameobject.SetActive(false);
				Bt.interactable = true;
				MainBt.sprite = CurrentLevel;
			} else if(MaxLevel > index) {
				lock_gameobject.SetActive(false);
				Bt.interactable = true;
				int starValue = Library.LevelStar("Level" + index);				
				// Star values other than 1, 2 or 3 leave the button's sprite as it was.
				switch (starValue) {
				case 1:
					MainBt.sprite = UnLockLevel1;
					break;
				case 2:
					MainBt.sprite = UnLockLevel2;
					break;
				case 3:
					MainBt.sprite = UnLockLevel3;
					break;
				}
			} else {
				lock_gameobject.SetActive(true);
				Bt.interactable = false;
				MainBt.sprite = LockLevel;
			}
		}
	}

	void SetActiveButtons(bool set) {
		for(int i = 0; i < transform.childCount; i++) {
			Transform trans = transform.GetChild(i);
			Button bt = trans.GetComponent<Button>();
			if(bt) {
				bt.interactable = set;
			}
            // Grandchildren are also covered, which reaches the level buttons under Levels.
            int _childCount = trans.childCount;
            if(_childCount != 0) {
                for(int j = 0; j < _childCount; j++) {
                    Button _bt = trans.GetChild(j).GetComponent<Button>();
                    if(_bt) {
                        _bt.interactable = set;
                    }
                }
            }
		}
	}

	void SetbtonOpen() {
		// Each call flips the state, and opening also refreshes the level buttons.
		IsCompleteOpen = !IsCompleteOpen;
		SetActiveButtons(IsCompleteOpen);
		if(IsCompleteOpen)
			SetButtons();
	}

	public void OnOpen() {
		anim.enabled = true;
		anim.Play("Open", 0, 0);
	}

	public void OnClose(int Index = -1) {
		if(Index != -1) {
			MainAudio.Instance.SoundClick();
			IndexLevel = Index;
		}
		anim.Play("Close");
	}

	void ClosePage() {
		// IsOpen flips on every call, so only every second call acts: the one after closing, since
		// IsOpen starts false.
		IsOpen = !IsOpen;
		if(!IsOpen) {
			anim.enabled = false;
			// IndexLevel 0 comes from the back option and returns to the main menu buttons.
			if(IndexLevel == 0) {
				buttons.OnOpen();
			} else {
				Loading.Instance.OnLoadScene("Level" + IndexLevel);
			}
		}
	}
}
