/*
 * Drives a rock toward RockTarget while it is shown, and damages the player when it touches a
 * RockMove-tagged collider. It resets itself after the player dies and revives. Each frame runs
 * CheckObjs, CheckRevival, then Move. Once every object in Objs is gone, it plays the Dead
 * animation and waits for OnDestroyThis from an animation event.
 */
using UnityEngine;

public class RockMove : MonoBehaviour
{
    private HealthManager hm;
    private Animator anim;
    private bool IsShow = true;
    private BoxCollider2D[] boxs;
    private bool IsRevival, WaitDestroy;
    public GameObject[] Objs;

    public Transform RockTarget;
    public float Speed;

    /// <summary>
    /// Def position
    /// </summary>
    private Vector2 DefPosition;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        hm = GameObject.FindWithTag("Player").GetComponent<HealthManager>();
        boxs = GetComponents<BoxCollider2D>();
        DefPosition = transform.position;
    }
    private void OnEnable()
    {
        IsShow = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (WaitDestroy)
        {
            return;
        }

        CheckObjs();
        CheckRevival();
        Move();
    }
    private void Move()
    {
        if (!IsShow || IsRevival)
        {
            return;
        }
        // Speed is a distance per frame, not scaled by frame time, and MoveTowards stops exactly
        // at the target.
        transform.position = Vector2.MoveTowards(transform.position, RockTarget.position, Speed);
    }
    private void CheckObjs()
    {
        bool Dead = true;
        foreach (GameObject obj in Objs)
        {
            if (obj)
            {
                Dead = false;
            }
        }

        if (Dead)
        {
            anim.Play("Dead");
            // Assumes at least two BoxCollider2D components on this object.
            boxs[0].enabled = boxs[1].enabled = false;
            WaitDestroy = true;
        }
    }
    /// <summary>
    /// Call from Animation Event
    /// </summary>
    public void OnDestroyThis()
    {
        Destroy(gameObject);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("RockMove")&&!IsRevival)
        {
            hm.TakeDamage();
            IsRevival = true;
        }
    }
    private void CheckRevival()
    {
        if (hm.IsDead && IsShow && !IsRevival)
        {
            IsRevival = true;
        }

        // Only continues while a revival is pending and the rock is shown, and then waits until
        // the player is no longer dead.
        if(!(IsRevival && IsShow))
        {
            return;
        }

        if (!hm.IsDead)
        {
            transform.position = DefPosition;
            IsRevival = false;
            IsShow = false;
            gameObject.SetActive(false);
        }
    }
}
