/*
 * Credits screen that scrolls its ScrollRect automatically from the top (1) toward the bottom (0)
 * while it is active. Pausing and resuming let the user drag it, and Close returns to the menu
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditUI : MonoBehaviour {
    ScrollRect scrollRect;
    Buttons buttons;

    Vector2 NewPosition = new Vector2(0, 1);
    bool AutoScroll = true;

	void OnEnable () {
        NewPosition = new Vector2(0, 1);
        AutoScroll = true;

        // The lookups run only on the first enable; later enables only reset the scroll to the
        // top.
        if(!scrollRect) {
            scrollRect = transform.FindChild("Content").GetComponent<ScrollRect>();
            buttons = transform.parent.FindChild("Buttons").GetComponent<Buttons>();
        }
	}
	
	void Update () {
	   if(AutoScroll) {
            // Moves 0.0001 per frame, so a full scroll from 1 to 0 takes 10000 frames.
            NewPosition = Vector2.MoveTowards(NewPosition, Vector2.zero, 0.0001f); 
            scrollRect.verticalNormalizedPosition = NewPosition.y; 
        }
	}

    public void PauseAutoScroll() {
        AutoScroll = false;
    }

    public void ResumeAutoScroll() {
        // Resumes from wherever the user left the scroll, not from the old auto position.
        NewPosition = new Vector2(0, scrollRect.verticalNormalizedPosition);
        AutoScroll = true;
    }

    public void Open() {
       gameObject.SetActive(true);
    }

    public void Close() {
        MainAudio.Instance.SoundClick();
        buttons.OnOpen();
        gameObject.SetActive(false);
    }
}
