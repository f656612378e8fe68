/*
 * A single modal message box that shows a text with either one OK button, tinted by status, or a
 * Yes/No pair, and keeps one pending callback for whichever form was opened. Opening switches on
 * the panel, animator and info child and plays "Open". Each button handler plays a click sound,
 * marks the box as closing and starts "Close". CloseMsgBox acts only on every second call: it
 * hides the box, runs the callback that matches the recorded choice, clears that callback and
 * resets the choice. Other scripts reach the box through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public enum MsgboxButtons {
	OK,
	YesNo
}

public enum MsgboxStatus {
	Information,
	Error
}

enum MsgBoxActions {
	None,
	Ok,
	Yes,
	No
}

public class Msgbox : MonoBehaviour {

	/// <summary>
	/// Set in Awake; Store and UI reach the box through it.
	/// </summary>
	public static Msgbox Instance;

	Animator anim;
	Text text;
	Button Ok, Yes, No;
	Image Panel;
	Transform Info;
	Color ClError;
	Color ClInformation;
	/// <summary>
	/// Flipped on every CloseMsgBox call, and starts false, so the first call after a close begins
	/// only arms it and the second one really closes.
	/// </summary>
	bool OnAction = false;
	Action CallBackOk;
	Action<bool> CallBackYesNo;
	/// <summary>
	/// Written by the button handlers and read by CloseMsgBox, which resets it to None after
	/// running the callback.
	/// </summary>
	MsgBoxActions msgBoxAction = MsgBoxActions.None;

	[HideInInspector]public bool IsShow, IsClosing;

	void Awake () {

		Instance = this;

		SetReferences();
	}

	void SetReferences(){

		anim = GetComponent<Animator>();

		Info = this.transform.FindChild("Info");

		text = Info.FindChild("Text").GetComponent<Text>();

		Ok = Info.FindChild("OK").GetComponent<Button>();

		Yes = Info.FindChild("Yes").GetComponent<Button>();

		No = Info.FindChild("No").GetComponent<Button>();

		Panel = this.GetComponent<Image>();

		ClInformation = Library.HexToColor("#A2F8008F");

		ClError = Library.HexToColor("#F843008F");
	}

	/// <summary>
	/// Whatever MsgboxButtons value is passed, this form shows only OK, and the status picks one of
	/// the two tints loaded in SetReferences.
	/// </summary>
	public void Show(string Message, MsgboxButtons msgboxButtons, MsgboxStatus msgboxStatus, Action Callback){

		CallBackOk = Callback;

		SetActiveBts(true, false, false);

		if(msgboxStatus == MsgboxStatus.Error){

			Ok.GetComponent<Image>().color = ClError;

		}else{

			Ok.GetComponent<Image>().color =	ClInformation;
		}

		SetVariables(Message);
	}

	public void Show(string Message, MsgboxButtons msgboxButtons, MsgboxStatus msgboxStatus){

		Show(Message, msgboxButtons, msgboxStatus, null);
	}

	public void Show(string Message, MsgboxButtons msgboxButtons, Action<bool> Callback){

		CallBackYesNo = Callback;

		SetActiveBts(false, true, true);

		SetVariables(Message);

	}

	void SetActiveBts(bool OnOk, bool OnYes, bool OnNo){

		Ok.gameObject.SetActive(OnOk);

		Yes.gameObject.SetActive(OnYes);

		No.gameObject.SetActive(OnNo);
	}

	void SetVariables(string Message){

		text.text = Message;

		SetActionMsgBox(true);

		anim.Play("Open", 0, 0);

		IsShow = true;
	}

	void SetActionMsgBox(bool Set){

		// The panel image and the animator follow the info child, so a hidden box neither draws
		// nor animates.
		Panel.enabled = anim.enabled =  Set;

		Info.gameObject.SetActive(Set);

	}

	void CloseMsgBox(){

		// For example, calls one and two after a close starts give OnAction true, then false, and
		// only the second one runs the block below.
		OnAction =  !OnAction;

		if(!OnAction){

			SetActionMsgBox(OnAction);

			IsClosing = false;

            switch (msgBoxAction){

				case MsgBoxActions.Ok :

				if(CallBackOk != null)
					CallBackOk();

				CallBackOk = null;

				break;

				case MsgBoxActions.Yes :

				CallBackYesNo(true);

				CallBackYesNo = null;

				break;

				case MsgBoxActions.No :

				CallBackYesNo(false);

				CallBackYesNo = null;

				break;
			}

			msgBoxAction = MsgBoxActions.None;

		}
	}

	public void BtOk(){
		OnClickClose();
		// Set after the close starts and with no IsShow check, so a click on an already closing
		// box still records Ok.
		msgBoxAction = MsgBoxActions.Ok;
	}

	public void BtYes(){

		// Only the click that starts the close picks the answer.
		if(IsShow)
			msgBoxAction = MsgBoxActions.Yes;
		OnClickClose();
	}

	public void BtNo(){

		if(IsShow)
			msgBoxAction = MsgBoxActions.No;
		OnClickClose();
	}

	void OnClickClose(){

		//Audio
		MainAudio.Instance.SoundClick();

		OnCloseMsgBox();
	}

	public void OnCloseMsgBox(){

		// A second click during the close animation returns here, so the clip is not restarted.
		if(!IsShow)
			return;


		IsShow = false;

		IsClosing = true;

		// The Close clip starts 30% of the way in, not at its beginning.
		anim.Play("Close", 0, 0.3f);
	}
}
