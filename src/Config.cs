/*
 * Sets up a player object's two forms. Awake caches its sibling components and reads the
 * character's level from Library by the object's name without (Clone). It then raises both forms'
 * damage arrays by that level, clears the run's kills, coins and dragon balls, and switches to
 * form 2. ChangedPlayer installs one form's animator controller, character and per-attack arrays
 * into Attacks and DamageManager, replaying the animation that was playing. Start asks Effects to
 * cache every effect name the forms and enemies use, and ChangedShowLevel keeps the level label
 * and its two outline colours in step with the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Config : MonoBehaviour {

    /// <summary>
    /// Starts at 2, matching the ChangedPlayer(2) that Awake makes.
    /// </summary>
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

    /// <summary>
    /// Hash of the state playing before a form swap, replayed by UpdateAnimator on the new
    /// controller.
    /// </summary>
    private int CurrentAnimation;
    private int CurrentLevel;

    #region CacheEffect
    /// <summary>
    /// Extra effect names cached according to Character2 alone.
    /// </summary>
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

    /// <summary>
    /// Cached for every player, so enemy hit effects are loaded as well.
    /// </summary>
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
        // Requires a Level child holding a Text child with at least two Outline components; Scenes
        // builds exactly that.
        textLv = transform.FindChild("Level").FindChild("Text").GetComponent<Text>();
        // A spawned copy named "Ssj Goku(Clone)" is looked up as "Ssj Goku".
        CurrentLevel = Library.LevelCharacter(name.Replace("(Clone)", string.Empty));
        // CurrentLevel and textLv must be set before this, and each Awake scales the arrays once.
        MinusHealths1 = CalculateDamages(MinusHealths1);
        MinusHealths2 = CalculateDamages(MinusHealths2);
        UpdateLibrary();
        // Needs every cached component above and the scaled arrays, since it copies them into
        // DamageManager.
        ChangedPlayer(2);
    }

    void Start()
    {
        LoadSkills();
    }

    void LoadSkills()
    {
        AddEffectInList(_Effects1);
        AddEffectInList(_Effects2);
        AddEffectInList(EnemySkills);
        // SsjGoku and SsjbGoku share one list, and Character1's extras come only through
        // _Effects1; names found in several lists, such as Trung don 1, are passed once per list.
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

    public void ChangedPlayer(int Index)
    {
        // Read before the controller is replaced, because replacing it loses the current state.
        CurrentAnimation = anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
        // An index other than 1 or 2 changes nothing except CurrentAnimation.
        switch (Index)
        {
            case 1:
                CurrentIndex = 1;
                ctl.SetKI(true);
                attacks.character = Character1;
                anim.runtimeAnimatorController = Anim1;
                // Reapplies movement, attack, ground and power parameters to the new controller
                // before replaying the saved state.
                UpdateAnimator();
                // The arrays are assigned by reference, so DamageManager and Config share them.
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

    int[] CalculateDamages(int[] Damages)
    {
        // This refreshes the label and needs textLv, so the label is written once per array that
        // Awake scales.
        ChangedShowLevel();
        List<int> cDamages = new List<int>();
        foreach(int i in Damages)
        {
            // Adds 5 percent of the base per level above 1, truncated: base 40 at level 3 gives 40
            // + (int)(0.4 × 10) = 44, and level 1 leaves the value unchanged.
            cDamages.Add(i + (int)((i / 100F)*(5 * (CurrentLevel - 1))));
        }
        return cDamages.ToArray();
    }

    public void ChangedShowLevel()
    {
        if (Library.ShowLevel)
            textLv.text = "Lv." + CurrentLevel;
        else
            textLv.text = string.Empty;
        // Level 1–2 and any value outside 1–10 use the last colour; 3–6, 7–9 and exactly 10 each
        // get their own.
        if (CurrentLevel >= 3 && CurrentLevel < 7)
            ChangedLevelColors("#DC00FFFF");
        else if (CurrentLevel >= 7 && CurrentLevel < 10)
            ChangedLevelColors("#FF4F00FF");
        else if (CurrentLevel == 10)
            ChangedLevelColors("#FF0000FF");
        else
            ChangedLevelColors("#002CFFFF");
    }

    void ChangedLevelColors(string hex)
    {
        Outline[] outlines = textLv.GetComponents<Outline>();
        // Both outlines get the same colour; with fewer than two Outline components this throws.
        outlines[0].effectColor = Library.HexToColor(hex);
        outlines[1].effectColor = Library.HexToColor(hex);
    }

    void UpdateAnimator()
    {
        anim.SetFloat("Speed",ctl.CurrentSpeed);
        anim.SetFloat("Jump",rgb.velocity.y);
        anim.SetInteger("Attacks",ctl.CurrentAttack);
        anim.SetBool("IsGround",ctl.IsGround);
        anim.SetBool("MaxPower", pm.IsMaxPower);
        // The state is replayed from its hash by Play on the new controller.
        anim.Play(CurrentAnimation);
    }
}
