/*
 * Grows a beam by cloning the "Body" child every TimeRate seconds and pushing the "End" child
 * outward by the same step. The object is destroyed after TimeDestroy. Child triggers call
 * TakeDamage, which reads the current attack from ed and damages the player.
 */
using UnityEngine;

public class Bullet2 : MonoBehaviour {

	HealthManager 		hm;
	[HideInInspector]
	public EnemyDamage 	ed;
	GameObject 			body, End;
	public float		XDistance, TimeRate, TimeDestroy;
	float				NextTime = 0, StartX, TotalX;

	// Use this for initialization
	void Start () {
		Destroy(gameObject, TimeDestroy);
		hm = GameObject.FindWithTag("Player").GetComponent<HealthManager>();
		body = transform.FindChild("Body").gameObject;
		End = transform.FindChild("End").gameObject;
		StartX = body.transform.localPosition.x;
		TotalX = StartX;
	}

	public void TakeDamage(){
		int IndexEffect = ed.GetIndex();
		Instantiate(Effects.Instance.GetEffectByName(ed._Effects[IndexEffect]), new Vector2(hm.transform.position.x, transform.position.y), Quaternion.identity);
		if (hm != null) {
			// Knockback takes its sign from the parent's x scale, so a flipped parent pushes the
			// other way.
			hm.TakeDamage(ed.Damages[IndexEffect], ed.Knocks[IndexEffect] * transform.parent.localScale.x, ed.CurrentAttack);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (NextTime < TimeRate) {
			NextTime += Time.deltaTime;
		}else{
			NextTime = 0;
			// TotalX starts at the original body's x, so each copy lands one step further: with
			// StartX 1 and XDistance 0.5, copies go to 1.5, 2.0 and so on.
			TotalX += XDistance;
			GameObject obj = Instantiate (body, body.transform.position, Quaternion.identity);
			obj.transform.SetParent(transform);
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector2 (TotalX, body.transform.localPosition.y);
			End.transform.localPosition = new Vector2 (End.transform.localPosition.x + XDistance, End.transform.localPosition.y);
		}
	}
}
