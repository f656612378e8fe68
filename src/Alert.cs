using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Alert : MonoBehaviour {
	Text text;
	Coroutine _WaitClearAlert;
	public bool IsShow;

	/// <summary>
	/// Registered in Awake, with its Text, so other scripts can show a message during their own
	/// Start.
	/// </summary>
	private void Awake() {
		Library.alert = this;
		text = GetComponent<Text>();
	}

	public void Show(string Message, float TimeOut) {
        // A new message cancels the pending clear, so an earlier timeout can't blank this message
        // early.
        if (_WaitClearAlert != null)
        {
            StopCoroutine(_WaitClearAlert);
        }
        IsShow = true;
		text.text = Message;
        _WaitClearAlert = StartCoroutine(WaitClearAlert(TimeOut));
    }

	public void ClearAlert() {
		// Nothing to clear when no message is showing.
		if(!IsShow) {
			return;
		}
		IsShow = false;
        text.text = null;
        if (_WaitClearAlert != null)
        {
            StopCoroutine(_WaitClearAlert);
        }
    }

	private IEnumerator WaitClearAlert(float TimeOut) {
		yield return new WaitForSeconds(TimeOut);
		text.text = null;
        IsShow = false;
    }
}
