/*
 * Shows the child "Image" as a brief flash, keeping its RGB and stepping its alpha down, then
 * hides it. OnFlashLight starts each flash.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FlashLight : MonoBehaviour {
	Image image;

	void Start(){
		image = transform.FindChild("Image").GetComponent<Image>();
	}

	IEnumerator _StartNight(){
		byte r = ConvertColorToByte(image.color.r);
		byte g = ConvertColorToByte(image.color.g);
		byte b = ConvertColorToByte(image.color.b);
		int percent = 51;
		image.color = new Color32(r, g, b, 0);

		for(int i = 1; i <= 5; i++){
			yield return new WaitForSeconds(0.01f);
			// Since 5 × 51 = 255, the steps give alpha 204, 153, 102, 51 and then 0, each 0.01 s
			// apart.
			image.color = new Color32(r, g, b, (byte)(255 - (i * percent)));
		}
		image.color = new Color32(r, g, b, 255);
		image.gameObject.SetActive(false);
	}

	public void OnFlashLight(){
		image.gameObject.SetActive(true);
		StartCoroutine(_StartNight());
	}

	byte ConvertColorToByte(float fColor){
		return (byte)(fColor * 255);
	}
}
