/*
 * Spawns the selected character when the level loads. Each frame it also turns a fresh tap on a
 * Launch-layer collider into that object's ShowAds call, but only while the player stands still,
 * no action key is held and the joystick is at rest. Awake spawns the character and records the
 * joystick's rest scale; Start then finds the player's Controller.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	
	private Controller ctl;
	
	public GameObject[] characters;
	public bool IsActive = true;

	/// <summary>
	/// The joystick hat's scale at load is taken as its rest state; GetJoystick compares against
	/// it.
	/// </summary>
	private Vector3 DefJoystick_Hat;
	private Transform Joystick_Hat;

	/// <summary>
	/// Latches after a tap is handled and clears only when no touches remain, so one touch triggers
	/// at most once.
	/// </summary>
	private bool IsTouch;

	LayerMask LaunchMask;

	void Awake () {
		SetJoystick ();
		InitCharacter();
	}
	
	void SetJoystick () {
		Joystick_Hat = GameObject.Find ("Control Freak").transform.FindChild ("CF2-Canvas").FindChild ("CF2-Panel").FindChild ("Arcade-8-way-Joystick").FindChild ("Joystick-Hat");
		DefJoystick_Hat = Joystick_Hat.transform.localScale;
	}
	
	bool GetJoystick () {
		return Joystick_Hat.transform.localScale == DefJoystick_Hat;
	}

	void Start () {
		ctl = GameObject.FindWithTag ("Player").GetComponent<Controller>();
		LaunchMask = LayerMask.GetMask ("Launch");
	}
	
	void InitCharacter () {
		if (!IsActive) return;
		foreach (GameObject go in characters) {
			// Spawns the first prefab whose name equals Library.CurrentCharacter at "Point (0)";
			// with no match, nothing is spawned.
			if (go.name.Equals (Library.CurrentCharacter)) {
				Vector2 Position = GameObject.Find ("Point (0)").transform.position;
				Instantiate (go,Position,Quaternion.identity);
				break;
			}
		}
	}

	void Update () {
		CheckTouchLaunch();
	}

	void CheckTouchLaunch () {
		if (Input.touchCount == 0) {
			IsTouch = false;
			return;
		}
		if (Input.touches [0].phase == TouchPhase.Began && ctl.CurrentSpeed == 0f && CheckPad () && !IsTouch) {
			Vector2 DefPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Casts 1 unit downward from the tap's world point, against the Launch layer only.
			RaycastHit2D hit = Physics2D.Raycast (DefPosition, Vector2.down,1,LaunchMask);
			if (hit.collider != null) {
				hit.collider.GetComponent<Launch>().ShowAds();
			}
			// Set even when nothing is hit, so the same touch cannot retry.
			IsTouch = true;
		}
	}
	
	bool CheckPad () {
		return !ControlFreak2.CF2Input.GetKey(KeyCode.J) && !ControlFreak2.CF2Input.GetKey(KeyCode.K) && !ControlFreak2.CF2Input.GetKey(KeyCode.L)
				&& !ControlFreak2.CF2Input.GetKey(KeyCode.I) && !ControlFreak2.CF2Input.GetKey(KeyCode.U) && GetJoystick();
	}
}
