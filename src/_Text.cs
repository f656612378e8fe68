/*
 * EndEffect destroys this object's parent, and this object with it.
 */
using UnityEngine;

public class _Text : MonoBehaviour {

	void EndEffect(){
		Destroy (this.transform.parent.gameObject);
	}
}
