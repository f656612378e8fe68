/*
 * Drives a 2D enemy that walks in the direction it faces, turns around at turn-point colliders,
 * and chases a target that stays inside a rectangular zone set by four transforms. Each Update
 * first runs ChasePlayer to set the movement flags, then LockandUnLockRgbY to manage the body
 * constraints, then Attacks and the velocity write in Moves. Update stops early when the enemy is
 * dead, BreakToAll is set or Library.IsPause is on, and only the attack and velocity steps are
 * skipped while the enemy is hit or waiting. Coroutine flags such as IsWaitComeBack and
 * IsWaitUsedSkill are set when each coroutine starts and cleared when it ends or is stopped. When
 * there is no tn component, an orb from Library.Dragonball inside the zone can replace the chase
 * target for a while.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
    //Components
    private Rigidbody2D rgb;
    private Animator anim;
    private EnemyHealth eh;
    private EnemyDamage ed;
    private HealthManager hm;
    private EnemyAttacks ea;
    private AudioSource Audio;
    [HideInInspector]
    public ThemNgoc tn;
    //CoRoutine
    private Coroutine _WaitComeBack;
    private Coroutine _WaitUsedSkill;
    private Coroutine _WaitAttackDefault;
    //Transform
    private Transform Player;
    private Transform DefPlayer;
    private Transform Right;
    private Transform Bottom;
    /// <summary>
    /// Trai.x and Phai.x are the lower and upper x limits of the zone, and Duoi.y and Tren.y are
    /// the lower and upper y limits. Each limit is pulled inward by FixPointX or FixPointY.
    /// </summary>
    public Transform Trai;
    public Transform Phai;
    public Transform Tren;
    public Transform Duoi;
    //GameObjects
    [HideInInspector]
    public GameObject Dragonball;
    //Numbers
    [SerializeField]
    private float MinSpeed;
    [SerializeField]
    private float MaxSpeed;
    [HideInInspector]
    public float CurrentSpeed;
    private float CurrentFly;
    /// <summary>
    /// This is the stop distance along x. It becomes 0.2 while an orb is chased and is restored
    /// from DefDistancePlayerX afterwards.
    /// </summary>
    public float DistancePlayerX;
    private float DefDistancePlayerX;
    public float DistancePlayerY;
    private float DefDistancePlayerY;
    private float DefX;
    /// <summary>
    /// Each vector gives the min and max seconds for a Random.Range delay before that kind of
    /// attack.
    /// </summary>
    public Vector2 _RdAttackDefault = new Vector2(0.6f, 1f);
    public Vector2 _RdAttackSkills = new Vector2(1f, 2f); 
    private float FixPointX;
    private float FixPointY;
    /// <summary>
    /// SetReferences replaces this value with a random value between MinSpeed and MaxSpeed.
    /// </summary>
    private float Speed = 10;
    private float Fly = 10;
    /// <summary>
    /// Holds the last Library.Dragonball count. The orb list is scanned again only when the count
    /// changes.
    /// </summary>
    private int DefTotalDragonBall;
    //Booleans
    private bool IsLRPoint;
    private bool IsWaitComeBack;
    private bool IsWaitMove;
    private bool IsPlayer;
    private bool IsDetectPlayer;
    private bool IsStoprgb;
    private bool IsMoveX;
    private bool IsMoveY;
    private bool IsLockRgbY;
    private bool IsCheckRgbY;
    private bool IsPause;
    private bool IsWaitUsedSkill;
    private bool IsPauseRgb;
    private bool IsWaitAttackDefault;
    public bool IsChaseDragonBall = true;
    public bool IsAttackDefault;
    [HideInInspector]
    public bool BreakToAll;
    private bool IsDragonball;
    //LayerMask
    private LayerMask LRPoint;
    private LayerMask GroundMask;
    //RigidBodyConstraints2D
    private RigidbodyConstraints2D LockY;
    private RigidbodyConstraints2D UnLockY;
    private RigidbodyConstraints2D DefRgb;

	void Start ()
    {
        // GetObjs must run first, because SetReferences reads HealthManager from Player.
        GetObjs();
        SetReferences();
        SetVolumeSoundEnemy();
    }

    void GetObjs()
    {
        // Both start as the tagged player. Player may later point to an orb, and DefPlayer keeps
        // the way back.
        Player = DefPlayer = GameObject.FindWithTag("Player").transform;
        Right = transform.FindChild("Right");
        Bottom = transform.FindChild("Bottom");
    }

    void SetReferences()
    {
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        eh = GetComponent<EnemyHealth>();
        ed = GetComponent<EnemyDamage>();
        hm = Player.GetComponent<HealthManager>();
        ea = GetComponent<EnemyAttacks>();
        tn = GetComponent<ThemNgoc>();
        Audio = GetComponent<AudioSource>();
        LRPoint = LayerMask.GetMask("LRPoint");
        GroundMask = LayerMask.GetMask("Ground");
        // Library.LockRigidbody2D leaves its result in Library.rgbc, so each call must be read
        // right after it, before the next call overwrites it.
        Library.LockRigidbody2D(false, true);
        LockY = Library.rgbc;
        Library.LockRigidbody2D(false, false);
        UnLockY = Library.rgbc;
        // These are half the collider size. For example, if Trai's box is 2 wide, the zone's lower
        // x test becomes Trai.x + 1.
        FixPointX = Trai.GetComponent<BoxCollider2D>().bounds.size.x / 2;
        FixPointY = Tren.GetComponent<BoxCollider2D>().bounds.size.y / 2;
        Speed = Random.Range(MinSpeed, MaxSpeed);
        CurrentSpeed = Speed;
        DefDistancePlayerX = DistancePlayerX;
        DefDistancePlayerY = DistancePlayerY;
    }

    public void SetVolumeSoundEnemy()
    {
        if (Audio != null)
        {
            Audio.volume = Library.SoundFx;
        }
    }

    void CheckVolumeSound()
    {
        if (Audio != null && Library.SoundFxVolume != Audio.volume)
        {
            // Runs every frame, even while dead or paused, and writes only when the value differs.
            Audio.volume = Library.SoundFxVolume;
        }
    }

    bool CheckLRPoint()
    {
        // The Collider2D result converts to true when any LRPoint-layer collider lies within 0.1
        // of the Right child.
        return Physics2D.OverlapCircle(Right.position, 0.1f, LRPoint);
    }

    bool CheckGround()
    {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, GroundMask);
    }

    void Update()
    {
        CheckVolumeSound();
        if (eh.IsDead || BreakToAll)
        {
            return;
        }
        if (Library.IsPause)
        {
            // The IsPause latch freezes animation and zeroes velocity only once. On resume, only
            // the animator speed is restored, and Moves recalculates velocity.
            if (!IsPause)
            {
                anim.speed = 0f;
                rgb.velocity = Vector2.zero;
                IsPause = true;
            }
            return;
        }
        else
        {
            if (IsPause)
            {
                anim.speed = 1f;
                IsPause = false;
            }
        }
        Moves();
    }

    void Moves()
    {
        // These two run even while hit or waiting, so the flags and constraints stay current.
        ChasePlayer();
        LockandUnLockRgbY();
        if (eh.IsHit || IsWaitMove)
        {
            return;
        }
        IsLRPoint = CheckLRPoint();
        Attacks();
        // At a turn point with no attack running, a delayed flip is scheduled and movement is
        // skipped. If an attack starts during the wait, the flip is cancelled.
        if (IsLRPoint && !IsWaitComeBack && ed.CurrentAttack == 0)
        {
            _WaitComeBack = StartCoroutine(WaitComeBack());
            return;
        }
        else if (ed.CurrentAttack != 0 && IsWaitComeBack)
        {
            StopCoroutine(_WaitComeBack);
            IsWaitComeBack = false;
        }
        // Moves only when not at a turn point, not in range and not attacking. Facing gives the
        // sign: Speed 4 with localScale.x -1 gives x velocity -4.
        if (!IsLRPoint && !IsDetectPlayer && ed.CurrentAttack == 0)
        {
            IsStoprgb = true;
            if (IsMoveX)
            {
                CurrentSpeed = Speed;
            }
            else
            {
                CurrentSpeed = 0;
            }
            if (!IsMoveY)
            {
                CurrentFly = 0;
            }
            rgb.velocity = new Vector2(CurrentSpeed * transform.localScale.x, CurrentFly);
        }
        else
        {
            // IsStoprgb makes the velocity zero only once, on the change from moving to stopped.
            if (IsStoprgb)
            {
                rgb.velocity = Vector2.zero;
                IsStoprgb = false;
            }
            CurrentSpeed = 0;
        }
        anim.SetFloat("Speed", Mathf.Abs(CurrentSpeed));
    }

    void LockandUnLockRgbY()
    {
        // Attacks numbered above 2 freeze the body. The earlier constraints are saved in DefRgb
        // and restored once CurrentAttack drops to 2 or below.
        if (ed.CurrentAttack > 2)
        {
            if (!IsPauseRgb)
            {
                DefRgb = rgb.constraints;
                rgb.constraints = RigidbodyConstraints2D.FreezeAll;
                IsPauseRgb = true;
            }
            return;
        }
        else
        {
            if (IsPauseRgb)
            {
                rgb.constraints = DefRgb;
                IsPauseRgb = false;
            }
        }
        // Y is locked while there is no vertical chase. Once ground is found under Bottom, it is
        // unlocked, and IsLockRgbY stays true, so it won't lock again until IsMoveY turns on and
        // off.
        if (IsLockRgbY && IsMoveY)
        {
            IsLockRgbY = IsCheckRgbY = false;
            rgb.constraints = UnLockY;
        }
        else if (!IsLockRgbY && !IsMoveY)
        {
            IsLockRgbY = IsCheckRgbY = true;
            rgb.constraints = LockY;
        }
        if (IsLockRgbY && IsCheckRgbY)
        {
            if (CheckGround())
            {
                rgb.constraints = UnLockY;
                IsCheckRgbY = false;
            }
        }
    }

    void ChasePlayer()
    {
        OnDragonBall();
        // The target counts only when it is strictly inside the inset zone on all four sides.
        IsPlayer = Player.position.x > Trai.position.x + FixPointX && Player.position.x < Phai.position.x - FixPointX
        && Player.position.y > Duoi.position.y + FixPointY && Player.position.y < Tren.position.y - FixPointY;

        if (IsPlayer)
        {
            float DistanceX = Player.position.x - transform.position.x;
            float DistanceY = Player.position.y - transform.position.y;
            IsDetectPlayer = false;
            // With DistancePlayerX 1.5 and the target 1.2 away, IsMoveX becomes false and
            // horizontal motion stops.
            if (Mathf.Abs(DistanceX) <= DistancePlayerX)
            {
                IsMoveX = false;
            }
            else IsMoveX = true;
            // When farther than DistancePlayerY vertically, the enemy flies toward the target at
            // Fly speed. CurrentFly is used only while IsMoveY is set.
            if (Mathf.Abs(DistanceY) > DistancePlayerY)
            {
                IsMoveY = true;
                if (DistanceY < 0)
                {
                    CurrentFly = -Fly;
                }
                else
                {
                    CurrentFly = Fly;
                }
            }
            else IsMoveY = false;
            float x = 1;
            if (DistanceX < 0)
            {
                x = -1;
            }
            // Faces the target's side, or +1 when x distances are equal, except during frozen
            // attacks. DefX is reset to 0 outside the zone, so facing is applied again when the
            // target re-enters.
            if (DefX != x && ed.CurrentAttack < 3)
            {
                transform.localScale = new Vector3(x, 1, 1);
                DefX = x;
            }
            if (!IsMoveX && !IsMoveY)
            {
                // In range on both axes: this stops movement and enables the melee branch in
                // Attacks.
                IsDetectPlayer = true;
            }
        }
        else
        {
            IsDetectPlayer = IsMoveY = false;
            IsMoveX = true;
        }
        if (!IsPlayer)
        {
            DefX = 0;
        }
        // A target entering the zone cancels a pending turnaround.
        if (IsWaitComeBack && IsPlayer)
        {
            StopCoroutine(_WaitComeBack);
            IsWaitComeBack = false;
        }
    }

    void Attacks()
    {
        if (hm.IsDead)
        {
            return;
        }
        // Melee alternates 1 and 2: CurrentAttack_J goes from 0 to 1 and starts attack 1, then
        // from 1 to 2 and starts attack 2, then resets to 0.
        if (ed.CurrentAttack == 0 && IsDetectPlayer && ed.IsReadyAttack_J)
        {
            CancelUsedSkill();
            ed.IsReadyAttack_J = false;
            ed.CurrentAttack_J++;
            ed.StartAttacks(ed.CurrentAttack_J);
            if (ed.CurrentAttack_J >= 2)
            {
                ed.CurrentAttack_J = 0;
            }
        }
        else if (ed.CurrentAttack == 0 && !IsDetectPlayer && IsPlayer && !IsWaitUsedSkill && ed.Damages.Length > 2)
        {
            // A skill is scheduled when the target is in the zone but out of range, and only if
            // Damages has more than two entries.
            _WaitUsedSkill = StartCoroutine(WaitUsedSkill());
        }
        else if (!IsPlayer && IsWaitUsedSkill)
        {
            CancelUsedSkill();
        }
        // Skills Default
        if (!IsPlayer && IsAttackDefault && !IsWaitAttackDefault && ed.CurrentAttack == 0 && !IsWaitComeBack)
        {
            // The default attack waits only while the target is outside the zone. When the target
            // enters, the wait is cancelled and eh.IsKnock is set.
            _WaitAttackDefault = StartCoroutine(WaitAttackDefault());
        }
        else if (IsPlayer && IsWaitAttackDefault && IsAttackDefault)
        {
            StopCoroutine(_WaitAttackDefault);
            eh.IsKnock = true;
            IsWaitAttackDefault = false;
        }
    }

    IEnumerator WaitAttackDefault()
    {
        IsWaitAttackDefault = true;
        yield return new WaitForSeconds(Random.Range(_RdAttackDefault.x, _RdAttackDefault.y));
        if (!IsWaitComeBack)
        {
            // The attack number passed is Damages.Length.
            ed.StartAttacks(ed.Damages.Length);
        }
        IsWaitAttackDefault = false;
    }

    void CancelUsedSkill()
    {
        if (!IsWaitUsedSkill)
        {
            return;
        }
        if (_WaitUsedSkill != null)
        {
            StopCoroutine(_WaitUsedSkill);
            IsWaitUsedSkill = false;
        }
    }

    IEnumerator WaitUsedSkill()
    {
        IsWaitUsedSkill = true;
        yield return new WaitForSeconds(Random.Range(_RdAttackSkills.x, _RdAttackSkills.y));
        // The integer Random.Range excludes its upper bound. With Length 5, the pick is 3 to 5
        // when IsAttackDefault adds one, and 3 to 4 otherwise.
        int totalSkills = ed.Damages.Length;
        if (IsAttackDefault)
        {
            totalSkills++;
        }
        ed.StartAttacks(Random.Range(3, totalSkills));
        IsWaitUsedSkill = false;
    }

    public IEnumerator WaitMove()
    {
        IsWaitMove = true;
        // While this runs, Moves skips attacks, turn checks and velocity writes for 0.3 seconds.
        yield return new WaitForSeconds(0.3f);
        IsWaitMove = false;
    }

    IEnumerator WaitComeBack()
    {
        IsWaitComeBack = true;
        yield return new WaitForSeconds(Random.Range(0.5f, 0.8f));
        // The flip is skipped if the flag was cleared during the wait.
        if (!IsWaitComeBack)
        {
            yield break;
        }
        if (!eh.IsDead)
        {
            // Negating the x scale reverses the sign of the movement velocity in Moves.
            transform.localScale = new Vector3(-(transform.localScale.x), 1, 1);
        }
        IsWaitComeBack = false;
    }

    void OnDragonBall()
    {
        // Orb chasing needs no tn component and needs IsChaseDragonBall to be set.
        if (tn != null || !IsChaseDragonBall)
        {
            return;
        }
        if (Dragonball != null && (!IsDragonball || Player != Dragonball.transform))
        {
            // The orb, or a newly chosen one, replaces the chase target with tight 0.2 distances;
            // the saved defaults are restored by UnlockChaseDragonball once the orb is gone.
            Player = Dragonball.transform;
            DistancePlayerX = DistancePlayerY = 0.2f;
            IsDragonball = true;
        }
        else if (IsDragonball && Dragonball == null)
        {
            UnlockChaseDragonball();
        }
        // The scan runs after the target swap above, so a newly chosen orb becomes the target on
        // the next frame.
        int TotalDragonBall = Library.Dragonball.Count;
        if (TotalDragonBall != DefTotalDragonBall)
        {
            Dragonball = CheckDragonBall();
            DefTotalDragonBall = TotalDragonBall;
        }
        else
        {
            return;
        }
    }

    GameObject CheckDragonBall()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject item in Library.Dragonball)
        {
            if (item != null)
            {
                Transform obj = item.transform;
                bool IsInside = obj.position.x > Trai.position.x + FixPointX && obj.position.x < Phai.position.x - FixPointX
                    && obj.position.y > Duoi.position.y + FixPointY && obj.position.y < Tren.position.y - FixPointY;

                if (IsInside)
                {
                    list.Add(item);
                }
            }
        }
        if (list.Count == 0)
        {
            return null;
        }
        // Picks one of the orbs inside the zone at random, using the same inset test as IsPlayer.
        // Returns null when none are inside.
        return list[Random.Range(0, list.Count)];
    }

    public void UnlockChaseDragonball()
    {
        Player = DefPlayer;
        DistancePlayerX = DefDistancePlayerX;
        DistancePlayerY = DefDistancePlayerY;
        IsDragonball = false;
    }

    void OnDisable()
    {
        // A dead enemy is destroyed, but the reset below still runs.
        if (eh.IsDead)
        {
            Destroy(gameObject);
        }
        // Clears attack state, coroutines and wait flags so a re-enabled enemy starts fresh. A
        // FreezeAll left by an attack is swapped for LockY, and a paused animator is restarted.
        ed.CurrentAttack = ed.CurrentDefAttack = 0;
        ea.DestroyEffectClones();
        StopAllCoroutines();
        IsWaitMove = IsWaitAttackDefault = IsWaitUsedSkill = IsPauseRgb = IsWaitComeBack = false;
        eh.IsKnock = true;
        if (rgb.constraints == RigidbodyConstraints2D.FreezeAll)
        {
            rgb.constraints = LockY;
        }
        if (anim.speed == 0)
        {
            anim.speed = 1f;
        }
    }

    void OnEnable()
    {
        // anim is null on the first enable, because OnEnable runs before Start assigns it.
        if (anim != null)
        {
            anim.SetInteger("Attacks", 0);
        }
    }
}
