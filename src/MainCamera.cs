/*
 * Follows the player each physics step with SmoothDamp, clamped to a box built in SetReferences
 * from the "Limit Map" walls and the view size. Callers can pin the camera to a point, turn
 * smoothing off, change zoom or start a vertical shake. A shake lasts TimeDestroy seconds, then
 * ShakeAnimation fades its strength to zero and StopShake clears the shake flags.
 */
using UnityEngine;
using System.Collections;

public class MainCamera : MonoBehaviour {

	SpriteRenderer	spriteBounds;
	Coroutine 		_ShakeAnimation;
	Coroutine 		_WaitStopShake;
	Transform		player;
	GameObject 		textLevel;
	Vector2			velocity;
	[HideInInspector]
	public Vector2	MovePos = Vector2.zero;
	Vector3			CameraPosition;
	[HideInInspector]
	public float	LeftX, RightX;
	float			horzExtent,	leftBound;
	float			TimeDestroy = 0.3f;
	float			Shake = 0.05f;
	public float	SmoothTimeX, SmoothTimeY;
	float			DefSmoothTimeX, DefSmoothTimeY;
	float			MinX,MaxX,Top,Bottom, FixPositionY;
	[HideInInspector]
	public bool		LeftCamera = false,
					MoveCamera, IsShake, ShakeRuning, IsLockCamera,
					IsFly;
	bool			IsStartShake = true;
	// Use this for initialization
	void Start () {
		SetReferences();
	}

	public void SetReferences(){
		DefSmoothTimeX = SmoothTimeX;
		DefSmoothTimeY = SmoothTimeY;

		player = GameObject.FindWithTag("Player").transform;

		textLevel = player.FindChild("Level").FindChild("Text").gameObject;

		float Ortho = Camera.main.orthographicSize;

		// orthographicSize is half the view height, so this is half the view width: size 5 on a
		// 1920×1080 screen gives about 8.89.
		horzExtent = Ortho * Screen.width / Screen.height;

		GameObject Limit = GameObject.Find("Limit Map");

		Transform Left = Limit.transform.FindChild("Left");
		Transform Right = Limit.transform.FindChild("Right");
		Transform Top = Limit.transform.FindChild("Top");
		Transform Bottom = Limit.transform.FindChild("Bottom");

		// The lowest allowed camera x is found from the Left wall, and the highest from the Right.
		this.MinX = (Left.transform.position.x + horzExtent) + Left.GetComponent<BoxCollider2D>().size.x / 2;
		this.MaxX = Right.transform.position.x - horzExtent - Right.GetComponent<BoxCollider2D>().size.x / 2;
		// Top and Bottom bound the camera centre so the half-height view stays inside the inner
		// faces of those colliders.
		this.Top = (Top.transform.position.y - Ortho) - Top.GetComponent<BoxCollider2D>().size.y / 2;
		this.Bottom = (Bottom.transform.position.y + Ortho) + Bottom.GetComponent<BoxCollider2D>().size.y / 2;

		// RightX holds the inner face of the Left wall and LeftX that of the Right wall, with no
		// view offset.
		this.RightX = Left.transform.position.x + Left.GetComponent<BoxCollider2D>().size.x / 2;
		this.LeftX = Right.transform.position.x - Right.GetComponent<BoxCollider2D>().size.x / 2;

		FixPositionY = 2;
	}

	void FixedUpdate ()
	{
		if(!MoveCamera){
			if(player != null){
				float x = 0;
				if(LeftCamera == true){
					// With LeftCamera set the target moves right by the half width minus the
					// player's sprite width. With a half width of 8.89 and a sprite 1 wide, the
					// player ends up about one unit in from the left edge.
					x = horzExtent - player.GetComponent<SpriteRenderer>().bounds.size.x;
				}
				float PosX = Mathf.SmoothDamp(transform.position.x,player.position.x + x,ref velocity.x,SmoothTimeX);
				float PosY = transform.position.y;
				// While shaking, y is not smoothed here, because the shake code below sets it.
				if(IsShake == false){
					PosY = Mathf.SmoothDamp(transform.position.y,player.position.y + FixPositionY,ref velocity.y,SmoothTimeY);
				}
				transform.position = new Vector3(PosX,PosY,-10);
			}
		}else{
			transform.position = new Vector3(MovePos.x,MovePos.y,-10);
		}

		// CameraPosition is the base the shake offsets from. While shaking unpinned, it is rebuilt
		// from the player's y plus FixPositionY and clamped, so shaking does not drift the camera.
		if(IsShake == false || MoveCamera == true){
			CameraPosition = transform.position;
		}else{
			if(MoveCamera == false){
				CameraPosition = new Vector3(transform.position.x,player.transform.position.y + FixPositionY);
			}
			CameraPosition = new Vector3(Mathf.Clamp(CameraPosition.x, MinX, MaxX), Mathf.Clamp(CameraPosition.y, Bottom, Top), -10);
		}

		if(IsShake == true){
			// ShakeRuning false marks a new or overwritten shake: old fade and timer coroutines
			// are stopped and the timer restarts with the new duration.
			if(ShakeRuning == false){
				if(_ShakeAnimation != null){
					StopCoroutine(_ShakeAnimation);
				}
				if(_WaitStopShake != null){
					StopCoroutine(_WaitStopShake);
				}
				ShakeRuning = true;
				// A duration of 99 starts no timer, so that shake lasts until EndShakeAnimation is
				// called, as UntilEffect does.
				if(TimeDestroy != 99){
					_WaitStopShake = StartCoroutine(WaitStopShake(TimeDestroy));
				}
			}
			// Only the y of a random point within radius Shake is used, so the shake is purely
			// vertical.
			Vector3 RandomPos = Random.insideUnitSphere * Shake;
			transform.position = new Vector3(CameraPosition.x,CameraPosition.y - RandomPos.y,-10);
		}else{
			// LockCameraPoint with a position sets IsLockCamera, so that pinned point is not
			// clamped. The overload without arguments keeps clamping.
			if(IsLockCamera == false){
				Vector3 Pos = transform.position;
				transform.position = new Vector3(Mathf.Clamp(Pos.x, MinX, MaxX), Mathf.Clamp(Pos.y, Bottom, Top), -10);
			}
		}
	}

	public void UsedSmooth(bool Set){
		if(Set == false){
			// A smooth time of zero makes SmoothDamp jump straight to the target.
			SmoothTimeX = SmoothTimeY = 0;
		}else{
			SmoothTimeX = DefSmoothTimeX;
			SmoothTimeY = DefSmoothTimeY;
		}
	}

	public void SetSizeCamera(float NewSize){
		// The level text stays visible only at the orthographic size 5.
		if(NewSize != 5){
			textLevel.SetActive(false);
		}else{
			textLevel.SetActive(true);
		}

		Camera.main.orthographicSize = NewSize;
	}

	public void LockCameraPoint(Vector2 pos){
		MovePos = pos;
		IsLockCamera = true;
		MoveCamera = true;
	}

	public void LockCameraPoint(){
		// Pins the camera where it currently is, leaving clamping on.
		this.MovePos = transform.position;
		MoveCamera = true;
	}

	public void UnlockCameraPoint(){
		IsLockCamera = MoveCamera = false;
	}

	public void StopShake(){
		this .ShakeRuning = this.IsShake = this.IsStartShake = false;
	}

	//Param : Rung dc bao lau, overwrite la ghi de hay tiep tuc rung tiep ?
	public void ShakeCamera(float Shake, float timeDestroy, bool overwrite = false){
		IsStartShake = true;
		TimeDestroy = timeDestroy;
		this.Shake = Shake;
		// With overwrite false a running shake keeps its timer, and only the strength and stored
		// duration change.
		if(ShakeRuning == true){
			ShakeRuning = !overwrite;
		}
		IsShake = true;
	}

	IEnumerator WaitStopShake(float Time){
		yield return new WaitForSeconds(Time);

		EndShakeAnimation();

		yield break;
	}

	public void EndShakeAnimation(){
		_ShakeAnimation = StartCoroutine(ShakeAnimation());
	}

	IEnumerator ShakeAnimation(){
		float TotalTime = 1;
		float DefShake = Shake;
		IsStartShake = false;

		// Value is one thirtieth of the strength. With Shake 0.05 the loop steps down by about
		// 0.00167, from 29/30 of it to 0, waiting at least 0.01 s each step.
		float Value = Shake / (TotalTime * 30);

		for(int i = 29; i >= 0; i--){
			if(IsStartShake == true){
				Shake = DefShake;
				break;
			}
			yield return new WaitForSeconds(0.01f);
			Shake = Value * i;
		}

		StopShake();
	}
}
