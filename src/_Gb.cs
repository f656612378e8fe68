/*
 * Moves the linked text horizontally: Text22 shifts it to x = -29.4 and disabling the object puts
 * it back at -23.8, keeping y and z. OnClose asks the parent's Buttons to handle a close.
 */
using UnityEngine;
using UnityEngine.UI;


public class _Gb : MonoBehaviour {

	public Text text2;

	void OnClose(){

		transform.parent.GetComponent<Buttons>().HandleOpenOrClose(false,true, false);
	}

	void OnDisable(){

		SetText2Position(-23.8f);
	}

	public void Text22(){

		SetText2Position(-29.4f);
	}

	void SetText2Position(float PosX){

		RectTransform rect = text2.GetComponent<RectTransform>();

		rect.localPosition = new Vector3(PosX, rect.localPosition.y, rect.localPosition.z);
	}
}
