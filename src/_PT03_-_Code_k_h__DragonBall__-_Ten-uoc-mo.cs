using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ControlFreak2;

public class Config : MonoBehaviour {

    [HideInInspector]
    public int CurrentIndex = 2;

    Attacks attacks;
    DamageManager dm;
    Animator anim;
    Rigidbody2D rgb;
    Controller ctl;
    PowerManager pm;
    Text textLv;

    public RuntimeAnimatorController Anim1;
    public RuntimeAnimatorController Anim2;

    public Characters Character1;
    public Characters Character2;

    [Header("Chracter1")]
    public int[] MinusHealths1;
    public float[] Distances1;
    public float[] Knocks1;
    [Header("Chracter2")]
    public int[] MinusHealths2;
    public float[] Distances2;
    public float[] Knocks2;

    private int CurrentAnimation;
    private int CurrentLevel;

    #region CacheEffect
    string[] ssjGoku = new string[] { "Trung don 1", "Effect xanh skill",
                                      "Tia dan","Dan","Black","Tension Line","Xanh xoay",
                                      "Hieu ung nhanh","Xanh kill 2","Tia sang xanh to"};
    string[] ssjGohan = new string[] { "Gohan Skill","Vang skill 2","Black","Tension Line","Xanh xoay",
                                       "Hieu ung nhanh","Xanh kill 2","Tia sang xanh to","Dan","Tron vang","Vang skill to",
                                       "Tia sang vang to"};
    string[] ssjTrunks = new string[] { "Tia sang trang","Vang skill 2","Black","Tension Line","Tron tim 2",
                                        "Hieu ung nhanh","Tia xanh skill 4","Vang skill 3","Tim skill",
                                        "Xanh cong skill","Effect xanh skill"};
    string[] ssjBardock = new string[] { "Vang vua dai","Vang skill 3","Black","Tension Line","Xanh xoay",
                                         "Hieu ung nhanh","Xanh kill 2","Tia sang xanh to"};
    string[] ssjbVegeta = new string[] { "Xanh vua dai","Tim skill","Tron xanh to Fx","Tron xanh to"};

    public string[] EnemySkills = new string[] { "Tia xanh kill 3","Tia tim skill","Vang dai skill","Tron skill 1","Tron skill 2","Trung don 1"};
    #endregion

    [Header("Chracter1")]
    public string[] _Effects1;
    [Header("Chracter2")]
    public string[] _Effects2;

    [Header("Chracter1")]
    public bool[] Singletons1;
    public bool[] RandomEffectPoints1;
    [Header("Chracter2")]
    public bool[] Singletons2;
    public bool[] RandomEffectPoints2;

    void Awake()
    {
        dm = GetComponent<DamageManager>();
        attacks = GetComponent<Attacks>();
        anim = GetComponent<Animator>();
        rgb = GetComponent<Rigidbody2D>();
        ctl = GetComponent<Controller>();
        pm = GetComponent<PowerManager>();
        textLv = transform.FindChild("Level").FindChild("Text").GetComponent<Text>();
        // The clone suffix is stripped so an instantiated prefab looks up the same level as its
        // source name.
        CurrentLevel = Library.LevelCharacter(name.Replace("(Clone)", string.Empty));
        // Both damage tables are scaled once here, before ChangedPlayer(2) hands the scaled form 2
        // table to DamageManager.
        MinusHealths1 = CalculateDamages(MinusHealths1);
        MinusHealths2 = CalculateDamages(MinusHealths2);
        UpdateLibrary();
        // The character always starts in form 2, matching the default CurrentIndex of 2.
        ChangedPlayer(2);
    }

    void Start()
    {
        LoadSkills();
    }

    /// <summary>
    /// Runs in Start rather than Awake so that Effects.Instance has had its own Awake before
    /// effects are cached.
    /// </summary>
    void LoadSkills()
    {
        AddEffectInList(_Effects1);
        AddEffectInList(_Effects2);
        AddEffectInList(EnemySkills);
        // Only form 2 adds an extra effect set; form 1 relies on _Effects1 alone.
        switch (Character2)
        {
            case Characters.SsjGoku: case Characters.SsjbGoku: AddEffectInList(ssjGoku); break;
            case Characters.SsjGohan: AddEffectInList(ssjGohan); break;
            case Characters.SsjTrunks: AddEffectInList(ssjTrunks); break;
            case Characters.SsjBardock: AddEffectInList(ssjBardock); break;
            case Characters.SsjbVegeta: AddEffectInList(ssjbVegeta); break;
        }
    }

    void AddEffectInList(string[] ss)
    {
        foreach (string s in ss)
        {
            Effects.Instance.LoadCacheEffect(s);
        }
    }

    //Set this game: (Totalkill = 0), (TotalCoins = 0), (Dragonball.clear()) => Library.cs
    void UpdateLibrary()
    {
        Library.Totalkill = Library.TotalCoins = 0;
        Library.Dragonball.Clear();
    }

    /// <summary>
    /// The current state hash is read before the controller is swapped so that UpdateAnimator can
    /// resume the same state in the new controller.
    /// </summary>
    public void ChangedPlayer(int Index)
    {
        CurrentAnimation = anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
        // Any index other than 1 or 2 changes nothing.
        switch (Index)
        {
            case 1:
                CurrentIndex = 1;
                ctl.SetKI(true);
                attacks.character = Character1;
                anim.runtimeAnimatorController = Anim1;
                UpdateAnimator();
                dm.MinusHealths = MinusHealths1;
                dm.Distances = Distances1;
                dm.Knocks = Knocks1;
                dm._Effects = _Effects1;
                dm.Singletons = Singletons1;
                dm.RandomEffectPoints = RandomEffectPoints1;
                break;
            case 2:
                CurrentIndex = 2;
                ctl.SetKI(true);
                attacks.character = Character2;
                anim.runtimeAnimatorController = Anim2;
                UpdateAnimator();
                dm.MinusHealths = MinusHealths2;
                dm.Distances = Distances2;
                dm.Knocks = Knocks2;
                dm._Effects = _Effects2;
                dm.Singletons = Singletons2;
                dm.RandomEffectPoints = RandomEffectPoints2;
                break;
        }
    }

    /// <summary>
    /// Each level above 1 adds 5 percent of the base damage, truncated: base 40 at level 3 gives 40
    /// + (int)(0.4 * 10) = 44. Level 1 leaves values unchanged.
    /// </summary>
    int[] CalculateDamages(int[] Damages)
    {
        // Refreshes the level label here because this method runs in Awake, after CurrentLevel is
        // known.
        ChangedShowLevel();
        List<int> cDamages = new List<int>();
        foreach(int i in Damages)
        {
            int kq = i + (int)((i / 100F)*(5 * (CurrentLevel - 1)));
            cDamages.Add(kq);
        }
        return cDamages.ToArray();
    }

    public void ChangedShowLevel()
    {
        if (Library.ShowLevel)
            textLv.text = "Lv." + CurrentLevel;
        else
            textLv.text = string.Empty;
        // Levels 3 to 6 and 7 to 9 get their own colours, 10 another, and every other level,
        // including above 10, falls back to the last colour.
        if (CurrentLevel >= 3 && CurrentLevel < 7)
            ChangedLevelColors("#DC00FFFF");
        else if (CurrentLevel >= 7 && CurrentLevel < 10)
            ChangedLevelColors("#FF4F00FF");
        else if (CurrentLevel == 10)
            ChangedLevelColors("#FF0000FF");
        else
            ChangedLevelColors("#002CFFFF");
    }

    /// <summary>
    /// Expects the level text to carry at least two Outline components; fewer throws here.
    /// </summary>
    void ChangedLevelColors(string hex)
    {
        Outline[] outlines = textLv.GetComponents<Outline>();
        outlines[0].effectColor = Library.HexToColor(hex);
        outlines[1].effectColor = Library.HexToColor(hex);
    }

    /// <summary>
    /// Copies the live movement state into the freshly assigned controller so its parameters do not
    /// start from defaults before the state is replayed.
    /// </summary>
    void UpdateAnimator()
    {
        anim.SetFloat("Speed",ctl.CurrentSpeed);
        anim.SetFloat("Jump",rgb.velocity.y);
        anim.SetInteger("Attacks",ctl.CurrentAttack);
        anim.SetBool("IsGround",ctl.IsGround);
        anim.SetBool("MaxPower", pm.IsMaxPower);
        anim.Play(CurrentAnimation);
    }
}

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
    bool IsLockRgb;
    bool IsRgbStop;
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
        // IsRealGround holds the physical contact, while the returned value may be forced to true
        // below when the body is locked in the air.
        bool g = IsRealGround = (bool)Physics2D.OverlapCircle(Bottom.position, 0.1F, MaskGround);
        // The landing animation plays only after the body has been airborne at least once since
        // the last landing, marked by IsDustDrop.
        if (g && IsJump && IsDustDrop)
        {
            IsJump = false;
            anim.Play("Jump end");
        }
        if (!g)
            IsDustDrop = true;
        if (IsLockRgb && g)
            UnLockRgb();
        else if (IsLockRgb)
            g = true;
        // Falling without a jump, such as walking off a ledge, is tracked separately so HandleJump
        // can play the fall and landing.
        if (!IsJump && !IsGround)
            IsPlayerDrop = true;
        else if (IsGround && IsPlayerDrop)
        {
            IsPlayerEndDrop = true;
            IsPlayerDrop = false;
        }
        return g;
    }

    void Update()
    {
        // Runs before the dead or hit early return so a charge or defend is released even then.
        EndPlusKI();
        // The level label is a child, so it flips with the player; copying the scale keeps its
        // text oriented the same way as the body.
        if (transform.localScale != level.localScale)
            level.localScale = transform.localScale;
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump down") && IsRealGround)
        {
            anim.Play("Jump end");
            hm.IsHit = false;
        }
        if (hm.IsDead || hm.IsHit)
            return;
        // During an attack the body is stopped once and then left alone, so later forces like
        // knockback are not cancelled every frame.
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
        // Attacks start only with no vertical motion, so not while rising or falling.
        if (rgb.velocity.y == 0F)
            Attacks();
    }

    void Moves()
    {
        CurrentSpeed = 0;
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
            if (IsLockRgb)
                MoveUpAndDown(-1F);
        }

        // Releasing W or S freezes the body in place, which is how flight holds its height.
        if (CF2Input.GetKeyUp(KeyCode.W) || CF2Input.GetKeyUp(KeyCode.S))
            LockRgb();
        if (CF2Input.GetKeyDown(KeyCode.Space))
        {
            if (!IsLockRgb && IsGround)
                sm.PlaySound(15, 1, true);
            IsJump = true;
            sm.PlaySound(0, 0, true);
            UnLockRgb();
            Dustjump();
            rgb.velocity = new Vector2(rgb.velocity.x, Jump);
        }
        HandleJump();
        rgb.velocity = new Vector2(CurrentSpeed, rgb.velocity.y);
        anim.SetFloat("Speed", (Mathf.Abs(CurrentSpeed)));
        anim.SetBool("IsGround",IsGround);
    }

    void MoveUpAndDown(float set)
    {
        // Passing true keeps IsLockRgb set, so up and down flight keeps counting as grounded.
        UnLockRgb(true);
        IsJump = true;
        rgb.velocity = new Vector2(rgb.velocity.x, Speed * set);
    }

    public void LockRgb()
    {
        IsLockRgb = true;
        Library.LockRigibody2D(false, true);
        rgb.constraints = Library.rgbc;
    }

    public void UnLockRgb(bool IsLock = false)
    {
        // Returns when unlocked so constraints set elsewhere are not reset every frame.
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
        // Landing is only confirmed once vertical speed is exactly zero.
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
        GameObject effect = (GameObject)Instantiate(Effects.Instance.GetEffectByName("Dust jump"), transform.position, Quaternion.identity);
        effect.transform.SetParent(this.transform);
        effect.transform.localPosition = new Vector2(0,PointYDust);
        // Parenting then unparenting places the dust at a local offset respecting the player's
        // flip, and leaves it in the world so it does not follow the player.
        effect.transform.SetParent(null);
    }

    void Attacks()
    {
        if (!IsGround)
            return;
        if (CF2Input.GetKeyDown(KeyCode.J))
        {
            CountAttackJ++;
            if (SoundAttack1 == -1 && SoundAttack2 == -1)
                sm.PlaySound(1, 1, true);
            else if (CountAttackJ == 1)
                sm.PlaySound(SoundAttack1, 1, true);
            else
                sm.PlaySound(SoundAttack2,1,true);
            StartAttacks(CountAttackJ);
            // J alternates between attacks 1 and 2.
            if (CountAttackJ == 2)
                CountAttackJ = 0;
        }
        else if (CF2Input.GetKeyDown(KeyCode.I))
        {
            sm.PlaySound(14, 4, true, true);
            pm.IsPlus = true;
            SetKI(true);
            mc.ShakeCamera(0.05f, 99, true);
            // Negative indices are charge and defend; they cost no power and have no damage table
            // entry.
            StartAttacks(-1);
        }
        else if(CF2Input.GetKeyDown(KeyCode.K))
        {
            CountAttack_K++;
            // Two presses of K give attack 3, the third gives attack 4 and restarts the count.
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
        // Returns when PowerManager is absent.
        if (!pm) { return; }
        // Turning the aura on needs an active charge, so ChangedPlayer only shows it while
        // charging.
        if (set && !pm.IsPlus)
            return;
        if(set)
        {
            if(IsUseChangeKI)
            {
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
        // Positive attacks must pay their power cost from MinusPowers[Index - 1]; if MinusPower
        // returns false the attack does not start.
        if ((Index > 0 && !pm.MinusPower(pm.MinusPowers[Index - 1])) || hm.IsDead)
            return;
        CurrentAttack = Index;
        // CurrentDefAttack keeps the last non-zero attack so damage can still be looked up after
        // CurrentAttack returns to 0.
        if (Index != 0)
            CurrentDefAttack = Index;
        anim.Play("Attacks");
        anim.SetInteger("Attacks", Index);
    }

    public void EndAttacks()
    {
        if (hm.BreakKnock)
            hm.BreakKnock = false;
        StartAttacks(0);
    }
}
