using UnityEngine;

public enum Characters {
	SsjGoku,
	SsjbGoku,
	SsjGohan,
	SsjTrunks,
	SsjBardock,
	SsjbVegeta
}

/// <summary>
/// The player's attack component. Config sets the character of the current form; the attacks
/// themselves are driven by the animations, and StopActions ends what is still running on death.
/// </summary>
public class Attacks : MonoBehaviour {

	[HideInInspector]
	public Characters character;

	public void StopActions () {
		StopAllCoroutines ();
	}
}
