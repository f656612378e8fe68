/*
 * Forwards TakeDamage to ed's HandledDamage, with 1 meaning true.
 */
using UnityEngine;

public class EnemySkills : MonoBehaviour {
	[HideInInspector]
	public EnemyDamage ed;

	void TakeDamage(int SetParentFX){
		if (ed == null)
			return;
		ed.HandledDamage (SetParentFX == 1,false);
	}
}
