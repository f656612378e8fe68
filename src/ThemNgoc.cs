/*
 * Init spawns a "Dragon Ball" effect at this object's position, adds it to Library.Dragonball and
 * destroys this object.
 */
using UnityEngine;

public class ThemNgoc : MonoBehaviour {
	public void Init() {
		Library.Dragonball.Add(Instantiate(Effects.Instance.GetEffectByName("Dragon Ball"), transform.position, Quaternion.identity));
		Destroy(gameObject);
	}
}
