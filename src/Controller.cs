using UnityEngine;
using ControlFreak2;

public class Controller : MonoBehaviour {

    Rigidbody2D rgb;
    Animator anim;
    MainCamera mc;
    HealthManager hm;
    PowerManager pm;
    SoundManager sm;
    Config config;

    [SerializeField]
    private float Speed = 10f;
    [SerializeField]
    private float Jump = 12f;

    GameObject KI;
    GameObject KI01;
    Transform Bottom;
    Transform level;

    [HideInInspector]
    public float CurrentSpeed;

    [HideInInspector]
    public int CountAttackJ;
    [HideInInspector]
    public int CountAttack_K;
    [HideInInspector]
    public int CurrentAttack;
    [HideInInspector]
    public int CurrentDefAttack;

    [HideInInspector]
    public bool IsGround;
    [HideInInspector]
    public bool IsJump;
    /// <summary>
    /// While true the body uses constraints from Library.rgbc, and CheckGrounds reports it as
    /// grounded even in the air, so a player hovering after W or S counts as standing.
    /// </summary>
    bool IsLockRgb;
    bool IsRgbStop;
    /// <summary>
    /// Set on every airborne frame and cleared on landing, so the landing dust and the "Jump end"
    /// from a jump each fire once per landing.
    /// </summary>
    bool IsDustDrop;
    [HideInInspector]
    public bool IsDefend;
    bool IsPlayerDrop;
    bool IsPlayerEndDrop;

    public bool IsUseChangeKI;

    [HideInInspector]
    public bool IsRealGround;

    public float PointYDust = -0.88f;

    LayerMask MaskGround;

    #region Sound Attack
    //Attack J
    public int SoundAttack1 = -1;
    public int SoundAttack2 = -1;
    #endregion

    void Start()
    {
        GetObjs();
        SetReferences();
    }

    void GetObjs()
    {
        Bottom = transform.FindChild("Bottom");
        KI = transform.FindChild("KI").gameObject;
        if (IsUseChangeKI)
            KI01 = transform.FindChild("KI01").gameObject;
        level = transform.FindChild("Level");
    }

    void SetReferences()
    {
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        mc = Camera.main.GetComponent<MainCamera>();
        hm = GetComponent<HealthManager>();
        pm = GetComponent<PowerManager>();
        config = GetComponent<Config>();
        sm = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        MaskGround = LayerMask.GetMask("Ground");
    }

    bool CheckGrounds()
    {
        // OverlapCircle returns a collider, which converts to true when one is found. IsRealGround
        // keeps this raw result even when the lock below forces the return value to true.
        bool grounded = IsRealGround = Physics2D.OverlapCircle(Bottom.position, 0.1F, MaskGround);
        // Requiring IsDustDrop means a jump only ends after the body has left the ground at least
        // once, so the jump frame's own overlap does not cancel it.
        if (grounded && IsJump && IsDustDrop)
        {
            IsJump = false;
            anim.Play("Jump end");
        }
        if (!grounded)
            IsDustDrop = true;
        if (IsLockRgb && grounded)
            UnLockRgb();
        else if (IsLockRgb)
            grounded = true;
        // IsGround here still holds the previous frame's value, because Update assigns the result
        // only after this method returns.
        if (!IsJump && !IsGround)
            IsPlayerDrop = true;
        else if (IsGround && IsPlayerDrop)
        {
            IsPlayerEndDrop = true;
            IsPlayerDrop = false;
        }
        return grounded;
    }

    void Update()
    {
        EndPlusKI();
        if (transform.localScale != level.localScale)
            level.localScale = transform.localScale;
        // Runs before the dead and hit check, so a fall onto real ground ends the fall animation
        // and clears the hit state even during a hit.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump down") && IsRealGround)
        {
            anim.Play("Jump end");
            hm.IsHit = false;
        }
        if (hm.IsDead || hm.IsHit)
            return;
        // Velocity is zeroed once per attack; IsRgbStop keeps later frames from zeroing it again.
        if(CurrentAttack != 0)
        {
            if(!IsRgbStop)
            {
                rgb.velocity = Vector2.zero;
                IsRgbStop = true;
            }
            return;
        }
        IsRgbStop = false;
        IsGround = CheckGrounds();
        DustDrop();
        Moves();
        // Attacks are read only when vertical velocity is exactly zero.
        if (rgb.velocity.y == 0F)
            Attacks();
    }

    void Moves()
    {
        CurrentSpeed = 0;
        // D wins over A when both are held.
        if (CF2Input.GetKey(KeyCode.D))
        {
            CurrentSpeed = Speed;
            transform.localScale = Vector3.one;
        }
        else if (CF2Input.GetKey(KeyCode.A))
        {
            CurrentSpeed = -Speed;
            transform.localScale = new Vector3(-1, 1, 1);
        }
        if (CF2Input.GetKey(KeyCode.W))
            MoveUpAndDown(1F);
        else if (CF2Input.GetKey(KeyCode.S))
        {
            // Moving down is allowed only while hovering in the locked state.
            if (IsLockRgb)
                MoveUpAndDown(-1F);
        }

        if (CF2Input.GetKeyUp(KeyCode.W) || CF2Input.GetKeyUp(KeyCode.S))
            LockRgb();
        if (CF2Input.GetKeyDown(KeyCode.Space))
        {
            // Space does not check the ground; only this landing sound is limited to jumps from
            // real ground while unlocked.
            if (!IsLockRgb && IsGround)
                sm.PlaySound(15, 1, true);
            IsJump = true;
            sm.PlaySound(0, 0, true);
            UnLockRgb();
            Dustjump();
            rgb.velocity = new Vector2(rgb.velocity.x, Jump);
        }
        HandleJump();
        // Horizontal velocity is replaced every frame, so letting go of A or D stops the player at
        // once.
        rgb.velocity = new Vector2(CurrentSpeed, rgb.velocity.y);
        anim.SetFloat("Speed", (Mathf.Abs(CurrentSpeed)));
        anim.SetBool("IsGround",IsGround);
    }

    void MoveUpAndDown(float set)
    {
        // Passing true clears the constraints but keeps IsLockRgb set, so CheckGrounds still
        // treats the player as grounded while moving; with Speed 10 and set 1 the body rises at
        // 10.
        UnLockRgb(true);
        IsJump = true;
        rgb.velocity = new Vector2(rgb.velocity.x, Speed * set);
    }

    public void LockRgb()
    {
        IsLockRgb = true;
        Library.LockRigidbody2D(false, true);
        rgb.constraints = Library.rgbc;
    }

    public void UnLockRgb(bool IsLock = false)
    {
        // Does nothing when not locked. The constraints are cleared, then rotation is frozen
        // again.
        if (!IsLockRgb)
            return;
        IsLockRgb = IsLock;
        rgb.constraints = RigidbodyConstraints2D.None;
        rgb.freezeRotation = true;
    }

    void HandleJump()
    {
        float velocity = rgb.velocity.y;
        if (hm.IsHit)
            return;
        // When not jumping, only the walk-off fall and its landing are animated; IsPlayerEndDrop
        // is cleared so "Jump end" plays once.
        if (!IsJump)
        {
            if (IsPlayerDrop && !IsRealGround)
                anim.Play("Jump down");
            else if (IsPlayerEndDrop)
            {
                anim.Play("Jump end");
                IsPlayerEndDrop = false;
            }
            return;
        }
        if (velocity > 0)
            anim.Play("Jump up");
        else if (velocity < 0 && IsGround)
            anim.Play("Jump down");
        // Landing is detected by zero vertical speed on the ground, which also ends IsJump.
        if (IsGround && IsJump && velocity == 0)
        {
            anim.Play("Jump end");
            IsJump = false;
        }
        anim.SetFloat("Jump", velocity);
    }

    void DustDrop()
    {
        if (IsDustDrop && !IsLockRgb && IsGround)
        {
            IsDustDrop = false;
            sm.PlaySound(15, 1, true);
            Dustjump();
        }
    }

    void Dustjump()
    {
        GameObject effect = Instantiate(Effects.Instance.GetEffectByName("Dust jump"), transform.position, Quaternion.identity);
        // Parenting before setting localPosition places the dust PointYDust below the player in
        // its local space, then unparenting leaves it in place instead of following the player.
        effect.transform.SetParent(this.transform);
        effect.transform.localPosition = new Vector2(0,PointYDust);
        effect.transform.SetParent(null);
    }

    void Attacks()
    {
        if (!IsGround)
            return;
        if (CF2Input.GetKeyDown(KeyCode.J))
        {
            // J alternates attacks 1 and 2: the count goes 1, then 2 and resets to 0. With both
            // attack sounds at -1, sound 1 is used for both.
            CountAttackJ++;
            if (SoundAttack1 == -1 && SoundAttack2 == -1)
                sm.PlaySound(1, 1, true);
            else if (CountAttackJ == 1)
                sm.PlaySound(SoundAttack1, 1, true);
            else
                sm.PlaySound(SoundAttack2,1,true);
            StartAttacks(CountAttackJ);
            if (CountAttackJ == 2)
                CountAttackJ = 0;
        }
        else if (CF2Input.GetKeyDown(KeyCode.I))
        {
            sm.PlaySound(14, 4, true, true);
            pm.IsPlus = true;
            SetKI(true);
            mc.ShakeCamera(0.05f, 99, true);
            StartAttacks(-1);
        }
        else if(CF2Input.GetKeyDown(KeyCode.K))
        {
            // K gives attack 3 on the first two presses and attack 4 on the third, then the count
            // restarts.
            CountAttack_K++;
            if (CountAttack_K < 3)
                StartAttacks(3);
            else
            {
                StartAttacks(4);
                CountAttack_K = 0;
            }
        }
        else if(CF2Input.GetKeyDown(KeyCode.L))
            StartAttacks(5);
        else if (CF2Input.GetKeyDown(KeyCode.U))
        {
            IsDefend = true;
            StartAttacks(-2);
        }
    }

    void EndPlusKI()
    {
        // Called before the dead and hit check in Update, so a key release is still seen during a
        // hit; on death both branches run.
        if ((CF2Input.GetKeyUp(KeyCode.U) && CurrentAttack == -2) || hm.IsDead)
        {
            IsDefend = false;
            EndAttacks();
        }
        if ((CF2Input.GetKeyUp(KeyCode.I) && CurrentAttack == -1) || hm.IsDead)
        {
            sm.StopSound(4);
            pm.IsPlus = false;
            mc.EndShakeAnimation();
            SetKI(false);
            EndAttacks();
        }
    }

    public void SetKI(bool set)
    {
        if (!pm) { return; }
        // KI is shown only while pm.IsPlus is set, which Attacks sets before calling this.
        if (set && !pm.IsPlus)
            return;
        if(set)
        {
            if(IsUseChangeKI)
            {
                // config.CurrentIndex 2 shows KI01; 1 or any other value shows KI.
                if(config.CurrentIndex == 1)
                {
                    KI.SetActive(true);
                    KI01.SetActive(false);
                }
                else if(config.CurrentIndex == 2)
                {
                    KI.SetActive(false);
                    KI01.SetActive(true);
                }
                else
                    KI.SetActive(true);
            }
            else
                KI.SetActive(true);
        }
        else
        {
            KI.SetActive(false);
            if (IsUseChangeKI)
                KI01.SetActive(false);
        }
    }

    public void StartAttacks(int Index)
    {
        // A positive index pays pm.MinusPowers[Index - 1], so attack 3 costs element 2; if
        // MinusPower returns false the attack does not start. Index 0 and negative indexes cost
        // nothing.
        if ((Index > 0 && !pm.MinusPower(pm.MinusPowers[Index - 1])) || hm.IsDead)
            return;
        CurrentAttack = Index;
        // CurrentDefAttack keeps the last nonzero index after the reset to 0, which DamageManager
        // uses to pick its per-attack values.
        if (Index != 0)
            CurrentDefAttack = Index;
        anim.Play("Attacks");
        anim.SetInteger("Attacks", Index);
    }

    public void EndAttacks()
    {
        if (hm.BreakKnock)
            hm.BreakKnock = false;
        // Index 0 ends the attack, which lets Update take input again.
        StartAttacks(0);
    }
}
