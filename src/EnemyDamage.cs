/*
 * Holds an enemy's per-attack tables and applies its melee hits to the player. StartAttacks
 * records the attack number and drives the Animator's Attacks parameter. HandledDamage casts a ray
 * along the facing and, on a hit, damages the player's HealthManager and spawns a hit effect;
 * EndAttacks returns to attack 0. Distaces, Knocks, Damages and _Effects are indexed together
 * through GetIndex.
 */
using UnityEngine;
using System.Collections;

public class EnemyDamage : MonoBehaviour {
    private Animator anim;
    private EnemyHealth eh;
    [HideInInspector]
    public int CurrentAttack_J;
    [HideInInspector]
    public bool IsReadyAttack_J = true;
    [HideInInspector]
    public int CurrentAttack, CurrentDefAttack;
    public float[] Distaces, Knocks;
    public int[] Damages;
    public string[] _Effects;
    private HealthManager hm;
    private AudioSource Audio;
    private SoundManager sm;
    [HideInInspector]
    public bool IsPlayer;
    private LayerMask PlayerMask;
    public bool UseSoundAttacks = true;
    void Start ()
    {
        anim = GetComponent<Animator>();
        eh = GetComponent<EnemyHealth>();
        Audio = GetComponent<AudioSource>();
        hm = GameObject.FindWithTag("Player").GetComponent<HealthManager>();
        sm = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        PlayerMask = LayerMask.GetMask("Player");
    }

    void OnDisable()
    {
        IsReadyAttack_J = true;
    }
    public void StartAttacks(int Index)
    {
        // Index 0 means no attack; CurrentDefAttack keeps the last non-zero one so GetIndex still
        // resolves table slots after the attack ends.
        CurrentAttack = Index;
        if(Index != 0)
        CurrentDefAttack = Index;
        if(!eh.IsDead)
        anim.SetInteger("Attacks", Index);
    }
    void HandledDamage()
    {
        HandledDamage(true);
    }
    public int GetIndex()
    {
        int Index = CurrentDefAttack;
        // An attack number equal to the table length wraps to 0: with three Damages, attack 3 uses
        // slot 0.
        if (CurrentDefAttack == Damages.Length)
        {
            Index = 0;
        }
        return Index;
    }
    public void HandledDamage(bool SetParentFX, bool IsUseKnock = false)
    {
        IsPlayer = false;
        int Index = GetIndex();
        RaycastHit2D hitInfo = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x, Distaces[Index], PlayerMask);
        if(hitInfo.collider != null && hm != null)
        {
            IsPlayer = true;
            // Only attacks 1 and 2 play a random clip; integer Random.Range excludes its max, so
            // clips 2 to 6.
            if(CurrentAttack > 0 && CurrentAttack <= 2 && UseSoundAttacks)
            {
                Audio.clip = sm.Clips[Random.Range(2, 7)];
                Audio.Play();
            }
            int Per = CurrentAttack;
            // IsUseKnock replaces the attack number with 10 as the percent passed to the player.
            if (IsUseKnock)
                Per = 10;
            hm.TakeDamage(Damages[Index], Knocks[Index] * transform.localScale.x, Per, false);
            GameObject hitClone = Instantiate(Effects.Instance.GetEffectByName(_Effects[Index]), hitInfo.point, Quaternion.identity);
            if (SetParentFX)
                hitClone.transform.SetParent(hitInfo.transform);
        }
    }
    public void EndAttacks()
    {
        if(!eh.IsKnock)
        eh.IsKnock = true;
        StartAttacks(0);
        // IsReadyAttack_J is set back to true 0.6 s later, and only if it had been cleared.
        if (!IsReadyAttack_J)
            StartCoroutine(WaitAttack_J());
    }
    IEnumerator WaitAttack_J()
    {
        yield return new WaitForSeconds(0.6f);
        IsReadyAttack_J = true;
    }
}
