using UnityEngine;

public class BigOptimization : MonoBehaviour {

    /// <summary>
    /// Obj to off or on
    /// </summary>
    public GameObject BaiQuai;

    /// <summary>
    /// The Transform player
    /// </summary>
    private GameObject player;

    /// <summary>
    /// To lock the set can be
    /// </summary>
    public bool Tren, Duoi, Trai, Phai;

    /// <summary>
    /// Set to can be
    /// </summary>
    public bool Tren1, Duoi1, Trai1, Phai1;

    /// <summary>
    /// To check is player
    /// </summary>
    public bool IsPlayer;

	// Use this for initialization
	void Start () {
        player = GameObject.FindWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
	    // Checks run only while the player is inside the trigger, so the state is decided by the
	    // side the player was on at the last check before leaving.
	    if(IsPlayer)
        {
            // Element 0 says whether a locked side matched, and element 1 is the active state to
            // apply.
            bool[] CheckOTP = OnTriggerPlayer();

            if (CheckOTP[0] && BaiQuai.activeSelf != CheckOTP[1])
            {
                BaiQuai.SetActive(CheckOTP[1]);
            }
        }
	}
    /// <summary>
    /// Call when trigger player
    /// </summary>
    bool[] OnTriggerPlayer()
    {
        Vector2 Pos = player.transform.position, Thist = transform.position;

        // Only the first matching side counts, in the order above, below, left, right; for
        // example, a player above and to the left uses only Tren1.
        if(Tren && Pos.y > Thist.y)
        {
            return new bool[] { true, Tren1 };
        }
        else if(Duoi && Pos.y < Thist.y)
        {
            return new bool[] { true, Duoi1 };
        }
        else if(Trai && Pos.x < Thist.x)
        {
            return new bool[] { true, Trai1 };
        }
        else if(Phai && Pos.x > Thist.x)
        {
            return new bool[] { true, Phai1 };
        }
        else
        {
            // When no enabled side matches, BaiQuai stays as it is.
            return new bool[] { false, false };
        }
    }

    //Check player to working
    void OnTriggerEnter2D(Collider2D other)
    {
        if(!IsPlayer && other.CompareTag("Player"))
        {
            IsPlayer = true;
        }
    }

    //Check out player to don't working
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            IsPlayer = false;
        }
    }
    /// <summary>
    /// Set obj is off or on
    /// </summary>
    /// <param name="Set"></param>
    public void SetObjActive(bool Set)
    {
        if(BaiQuai.activeSelf == Set)
        {
            return;
        }
        BaiQuai.SetActive(Set);
    }
}
