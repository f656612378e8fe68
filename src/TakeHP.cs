/*
 * Spawns damage numbers as children, scaled by a percent, and copies the parent's scale each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeHP : MonoBehaviour {

	Text text;
	public GameObject Effect;
	Transform UI;

	void Update () {
		transform.localScale = transform.parent.localScale;
	}

	public void ShowEffect(int Value, int Percent){
		// At most three numbers are shown at once, and further calls are dropped.
		if (transform.childCount >= 3) {
			return;
		}
		string Text = string.Empty;
		if (Percent == 150)
			Text = "  Critical\n";
		if (Percent > 100) {
			// Above 100, percent grows at a third of the rate, so 150 becomes 116 and a scale of
			// 1.16.
			Percent = 100 + (Percent - 100) / 3;
		}
		GameObject Effect = Instantiate (this.Effect, Vector3.zero, this.Effect.transform.rotation);
		Effect.transform.SetParent (transform);
		Effect.transform.localPosition = Vector3.zero;
		float Scale = (float)Percent / 100;
		Effect.transform.localScale = new Vector2 (Scale, Scale);
		this.text = Effect.transform.FindChild ("Text").GetComponent<Text> ();
		// Two random digits from 00 to 98 are appended after the value, so a value of 12 can read
		// "-1207".
		this.text.text = Text + "-" + Value + string.Format("{0:00}",Random.Range(0, 99));
	}
}
