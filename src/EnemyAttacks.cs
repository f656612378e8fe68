/*
 * Spawns and sequences enemies' special-attack effects, choosing a scripted routine from EnemyName
 * and from the attack number held in the sibling EnemyDamage. Each routine runs as a coroutine and
 * usually follows the same steps: play a clip, set EnemyHealth.IsKnock false so hits cause no
 * knockback, spawn effects through Instances, then wait for a clone to destroy itself or for a
 * fixed time. It then calls EnemyDamage.EndAttacks, which restores IsKnock and returns the
 * Animator to attack 0. Multi-phase attacks use Count to tell successive calls apart. Every
 * spawned clone is recorded so DestroyEffectClones, called from EnemyHealth on death, can remove
 * those still alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Selects which branch of _InstanceAttacks runs; each enemy picks its value through the public
/// EnemyName field.
/// </summary>
public enum Enemys
{
    Cell,
    Janemba,
    Android_18,
    BioMen,
    Buu,
    FriezaGolden,
    Broly,
    Raditz,
    Beerus,
    Bido,
    Piccolo,
    Bojack,
    Gokua,
    Dodoria
}

public class EnemyAttacks : MonoBehaviour
{
    private HealthManager hm;
    private EnemyDamage ed;
    private EnemyHealth eh;
    private Animator anim;
    private SoundManager sm;
    private AudioSource Audio;
    private Enemy enemy;
    private Rigidbody2D rgb;
    private CapsuleCollider2D cc2D;
    /// <summary>
    /// Phase counter shared by the multi-phase routines: a routine increments it on each call and
    /// runs its first phase at 1 and a later phase afterwards. Routines that reach a final phase
    /// either reset it to 0 or destroy the enemy.
    /// </summary>
    private int Count;
    private Transform player;
    /// <summary>
    /// Every clone spawned by Instances, kept so DestroyEffectClones can remove the ones still
    /// alive when the enemy dies; destroyed entries are pruned on each add.
    /// </summary>
    private List<GameObject> EffectClones = new List<GameObject>();
    public Enemys EnemyName;
    /// <summary>
    /// Non-null only during Beerus's attack 5; while it exists, Instances parents every clone to it
    /// instead of to the enemy or the player.
    /// </summary>
    private GameObject anchor;
    /// <summary>
    /// Caches sibling components and looks up the scene's "Sound Manager" object and the
    /// Player-tagged object, so the scene must contain both or these chained lookups fail.
    /// </summary>
    void Start()
    {
        ed = GetComponent<EnemyDamage>();
        eh = GetComponent<EnemyHealth>();
        anim = GetComponent<Animator>();
        enemy = GetComponent<Enemy>();
        cc2D = GetComponent<CapsuleCollider2D>();
        rgb = GetComponent<Rigidbody2D>();
        sm = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        Audio = GetComponent<AudioSource>();
        player = GameObject.FindWithTag("Player").transform;
        hm = player.GetComponent<HealthManager>();
    }
    /// <summary>
    /// Wraps the coroutine so the attack routine can be started by a plain method call.
    /// </summary>
    private void InstanceAttacks()
    {
        StartCoroutine(_InstanceAttacks());
    }
    /// <summary>
    /// Branches are keyed by ed.CurrentAttack, which EnemyDamage.StartAttacks sets; an attack
    /// number without a branch does nothing. Polling loops wait in 10 ms steps. The coroutine
    /// belongs to this component, so it stops if the enemy is destroyed or its GameObject is
    /// deactivated.
    /// </summary>
    IEnumerator _InstanceAttacks()
    {
        switch(EnemyName)
        {
            case Enemys.Cell:
                // Unity's destroyed objects compare equal to null, so this loop polls until the
                // beam clone removes itself; knockback stays off for the whole beam.
                if (ed.CurrentAttack == 3)
                {
                    PlayAudio(11);
                    eh.IsKnock = false;
                    GameObject Tiaxanhkill3Clone = Instances(new Vector2(0.18f, 0), "Tia xanh kill 3", Vector3.zero, true);  
                    while (true)
                    {
                        if(Tiaxanhkill3Clone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    eh.IsKnock = true;
                    ed.EndAttacks();
                }
                else if (ed.CurrentAttack == 4)
                {
                    PlayAudio(16);
                    eh.IsKnock = false;
                    // Script 2 hands ed to the clone's Bullet2 component; the routine waits until
                    // that clone destroys itself.
                    GameObject CellSkillClone = Instances(new Vector2(1.4f, 0.08f), "Cell Skill", Vector3.zero, true, 2);
                    while (true)
                    {
                        if (CellSkillClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    eh.IsKnock = true;
                    ed.EndAttacks();
                }
                break;
            case Enemys.Janemba:
                if (ed.CurrentAttack == 3)
                {
                    PlayAudio(11);
                    eh.IsKnock = false;
                    GameObject Tiaxanhkill3Clone = Instances(new Vector2(-0.11f, 0.14f), "Tia xanh kill 3", Vector3.zero, true); 
                    while (true)
                    {
                        if(Tiaxanhkill3Clone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    eh.IsKnock = true;
                    ed.EndAttacks();
                }
                else if (ed.CurrentAttack == 4)
                {
                    PlayAudio(17);
                    // Animator speed 0 holds the current pose while the effect plays under the
                    // player (Script 3); speed 1 afterwards resumes it.
                    anim.speed = 0;
                    eh.IsKnock = false;
                    GameObject JanembaSkillClone = Instances(new Vector2(0.7f, 0), "Janemba Skill", Vector3.zero, true, 3);
                    while (true)
                    {
                        // Exits only once the clone is gone and the game is not paused, so the
                        // frozen pose lasts through a pause.
                        if (JanembaSkillClone == null && !Library.IsPause)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    eh.IsKnock = true;
                    anim.speed = 1;
                }
                else if (ed.CurrentAttack == 5)
                {
                    eh.IsKnock = false;
                    PlayAudio(19);
                    // Fires a detached Bullet4 projectile and returns at once, with no wait.
                    Instances(new Vector2(1.92f, -0.22f), "Dan tim", Vector3.zero, true, 4);
                }
                break;
            case Enemys.Android_18:
                if (ed.CurrentAttack == 3)
                {
                    PlayAudio(11);
                    eh.IsKnock = false;
                    GameObject TiatimskillClone = Instances(new Vector2(0.35f, 0.38f), "Tia tim skill", Vector3.zero, true);
                    while (true)
                    {
                        if(TiatimskillClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    eh.IsKnock = true;
                    ed.EndAttacks();
                }
                else if (ed.CurrentAttack == 4)
                {
                    anim.speed = 0;
                    eh.IsKnock = false;
                    // The charge effect is shown for a fixed 0.5 s with the animation frozen, then
                    // destroyed before the projectile is fired.
                    GameObject Vangxoay1Clone = Instances(new Vector2(-0.491f, 0.509f), "Vang xoay 1", Vector3.zero);
                    yield return new WaitForSeconds(0.5f);
                    Destroy(Vangxoay1Clone);
                    anim.speed = 1;
                    PlayAudio(19);
                    Instances(new Vector2(0.743f, 0.077f), "Vang xoay 2", Vector3.zero, true, 4);
                    yield return new WaitForSeconds(0.5f);
                    eh.IsKnock = true;
                    ed.EndAttacks();
                }
                break;
            case Enemys.BioMen:
                if (ed.CurrentAttack == 1)
                {
                    // The first call latches the enemy onto the player; the next call deals the
                    // damage and removes the enemy.
                    Count++;
                    if (Count == 1)
                    {
                        anim.speed = 0;
                        eh.IsKnock = false;
                        // The collider is turned off and the body frozen so physics leaves the
                        // carried enemy alone; the health bar is destroyed, and parenting to the
                        // player makes the enemy follow the player from here on.
                        cc2D.enabled = false;
                        rgb.constraints = RigidbodyConstraints2D.FreezeAll;
                        enemy.BreakToAll = true;
                        Destroy(transform.FindChild("HealthBar").gameObject);
                        transform.SetParent(player.transform);
                        while (true)
                        {
                            // MoveTowards moves at most 0.35 units per step and lands exactly on
                            // the target once within that distance, so from local x 1 it goes
                            // 0.65, 0.3, 0, and the exact equality check then ends the loop.
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, 0.35f);
                            if (transform.localPosition == Vector3.zero)
                                break;
                            yield return new WaitForSeconds(0.01f);
                        }
                        anim.speed = 1;
                    }
                    else
                    {
                        sm.PlaySound(18, 5, false, false);
                        int Index = ed.GetIndex();
                        // Damage and knock come from EnemyDamage's tables at GetIndex; the knock
                        // sign comes from the enemy's local x scale, which is now relative to the
                        // player.
                        hm.TakeDamage(ed.Damages[Index], ed.Knocks[Index] * transform.localScale.x, ed.CurrentAttack, false);
                        GameObject hitClone = Instantiate(Effects.Instance.GetEffectByName(ed._Effects[Index]), player.position, Quaternion.identity);
                        hitClone.transform.SetParent(player);
                        // Destroying the enemy ends the routine; the hit effect survives because
                        // it is parented to the player.
                        Destroy(this.gameObject);
                    }
                }
                break;
            case Enemys.Buu:
                if (ed.CurrentAttack == 3)
                {
                    // The first call charges "Tron tim 2" with the animation frozen until that
                    // clone is gone; the second call fires the shot, resets Count and ends the
                    // attack half a second later.
                    Count++;
                    if (Count == 1)
                    {
                        eh.IsKnock = false;
                        anim.speed = 0;
                        GameObject Trontim2Clone = Instances(new Vector2(-0.343f, 0.679f), "Tron tim 2", Vector3.zero);
                        while (true)
                        {
                            if(Trontim2Clone == null)
                            {
                                break;
                            }
                            yield return new WaitForSeconds(0.01f);
                        }
                        anim.speed = 1;
                    }
                    else
                    {
                        Count = 0;
                        PlayAudio(19);
                        Instances(new Vector2(1.06f, 0), "Dan tim", Vector3.zero, true, 4);
                        yield return new WaitForSeconds(0.5f);
                        eh.IsKnock = true;
                        ed.EndAttacks();
                    }
                }
                else if(ed.CurrentAttack == 4)
                {
                    eh.IsKnock = false;
                    anim.speed = 0;
                    PlayAudio(17);
                    // Script 3 places the effect under the player at y -1.12, and the routine
                    // waits, frozen, until the effect is gone.
                    GameObject LegBuuClone = Instances(new Vector2(0, -1.12f), "Leg Buu", Vector3.zero, true, 3);
                    while (true)
                    {
                        if(LegBuuClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                }
                break;
            case Enemys.FriezaGolden:
                if (ed.CurrentAttack == 3)
                {
                    eh.IsKnock = false;
                    PlayAudio(16);
                    GameObject TiavangnhoClone = Instances(new Vector2(0.63f, 0.14f), "Tia vang nho", Vector3.zero, true);
                    while (true)
                    {
                        if(TiavangnhoClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    ed.EndAttacks();
                }
                else if (ed.CurrentAttack == 4)
                {
                    // Two calls: the first shows "Tron tim 3_1" above the enemy for 0.3 s with the
                    // animation frozen; the second fires "Tron tim 3_2" as a Bullet4 projectile,
                    // resets Count and ends 0.5 s later.
                    Count++;
                    if (Count == 1)
                    {
                        PlayAudio(19);
                        anim.speed = 0;
                        eh.IsKnock = false;
                        GameObject TronTim3_1Clone = Instances(new Vector2(0, 2f), "Tron tim 3_1", Vector3.zero);
                        yield return new WaitForSeconds(0.3f);
                        Destroy(TronTim3_1Clone);
                        anim.speed = 1;
                    }
                    else
                    {
                        Count = 0;
                        Instances(new Vector2(1.79f, 0.23f), "Tron tim 3_2", Vector3.zero, true, 4);
                        yield return new WaitForSeconds(0.5f);
                        ed.EndAttacks();
                    }
                }
                else if (ed.CurrentAttack == 5)
                {
                    PlayAudio(20);
                    eh.IsKnock = false;
                    // Three Bullet4 shots in a fan: each step lowers both values, giving offsets y
                    // 0.5, 0, -0.5 with z rotations 30, 0, -30 degrees.
                    float ValueY = 0.5f;
                    float RotationZ = 30;
                    for (int i = 0; i < 3; i++)
                    {
                        Instances(new Vector2(1.35f, ValueY), "Dan tim", new Vector3(0,0, RotationZ), true, 4);
                        ValueY -= 0.5f;
                        RotationZ -= 30;
                    }
                    yield return new WaitForSeconds(0.5f);
                    ed.EndAttacks();
                }
                break;
            case Enemys.Broly:
                if (ed.CurrentAttack == 3)
                {
                    // Broly's two attacks, like Raditz's and Dodoria's single one, fire one
                    // detached Bullet4 projectile and end 0.5 s later.
                    PlayAudio(19);
                    eh.IsKnock = false;
                    Instances(new Vector2(1.238276f, 0), "Vang skill", Vector3.zero, true, 4);
                    yield return new WaitForSeconds(0.5f);
                    ed.EndAttacks();
                }
                else if (ed.CurrentAttack == 4)
                {
                    PlayAudio(19);
                    eh.IsKnock = false;
                    Instances(new Vector2(1, 0.21f), "Broly skill", Vector3.zero, true, 4);
                    yield return new WaitForSeconds(0.5f);
                    ed.EndAttacks();
                }
                break;
            case Enemys.Raditz:
                if (ed.CurrentAttack == 3)
                {
                    eh.IsKnock = false;
                    PlayAudio(19);
                    Instances(new Vector2(1.44f, -0.007847786f), "Vang xoay 2", Vector3.zero, true, 4);
                    yield return new WaitForSeconds(0.5f);
                    ed.EndAttacks();
                }
                break;
            case Enemys.Beerus:
                if(ed.CurrentAttack == 3)
                {
                    eh.IsKnock = false;
                    // The projectile is held with all constraints frozen for 0.2 s; after that
                    // only its x position stays frozen, so it can move on y and rotate.
                    GameObject DanEnemyClone = Instances(new Vector2(1.651f, 0), "Dan_enemy", Vector3.zero, true, 4);
                    Rigidbody2D DanEnemyRgb = DanEnemyClone.GetComponent<Rigidbody2D>();
                    if(DanEnemyRgb)
                    {
                        DanEnemyRgb.constraints = RigidbodyConstraints2D.FreezeAll;
                    }
                    yield return new WaitForSeconds(0.2f);
                    if (DanEnemyRgb)
                    {
                        DanEnemyRgb.constraints = RigidbodyConstraints2D.FreezePositionX;
                    }
                    yield return new WaitForSeconds(0.3f);
                    ed.EndAttacks();
                }
                else if(ed.CurrentAttack == 4)
                {
                    eh.IsKnock = false;
                    anim.speed = 0;
                    GameObject TronSkill1Clone = Instances(new Vector2(0, 1.93f), "Tron skill 1", Vector3.zero);
                    yield return new WaitForSeconds(0.3f);
                    Destroy(TronSkill1Clone);
                    anim.speed = 1;
                    Instances(new Vector2(1.63f, 0.170f), "Tron skill 2", Vector3.zero, true, 4);
                    yield return new WaitForSeconds(0.3f);
                    ed.EndAttacks();
                }
                else if (ed.CurrentAttack == 5)
                {
                    // Runs over three calls. The first builds an empty child at the muzzle offset,
                    // and every call fires a fan of three shots at 30, 0 and -30 degrees from it.
                    Count++;
                    anim.speed = 0;
                    PlayAudio(19);
                    if (Count == 1)
                    {
                        anchor = new GameObject("Temp");
                        anchor.transform.SetParent(transform);
                        anchor.transform.localScale = Vector3.one;
                        anchor.transform.localPosition = new Vector2(1.35f, -0.159f);
                    }
                    eh.IsKnock = false;
                    float RotationZ = 30;
                    for (int i = 0; i < 3; i++)
                    {
                        // The offset is zero because the parent is the anchor, which already holds
                        // the muzzle position.
                        Instances(Vector2.zero, "Dan tim", new Vector3(0, 0, RotationZ), true, 4);
                        RotationZ -= 30;
                    }
                    // The animation resumes 0.1 s after each volley.
                    yield return new WaitForSeconds(0.1f);
                    anim.speed = 1;
                    // On the third call the anchor is destroyed so later Instances calls parent to
                    // the enemy again; Count is reset and the attack ends.
                    if(Count == 3)
                    {
                        Destroy(anchor);
                        Count = 0;
                        ed.EndAttacks();
                    }
                }
                break;
            case Enemys.Bido:
                if(ed.CurrentAttack == 3)
                {
                    eh.IsKnock = false;
                    anim.speed = 0;
                    // Waits, frozen, until the clone with the default EnemySkills component
                    // (Script 1) destroys itself.
                    GameObject VangdaiskillClone = Instances(new Vector2(0.04f, 0.11f), "Vang dai skill", Vector3.zero, true);
                    while (true)
                    {
                        if(VangdaiskillClone == null)
                        {
                            break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    ed.EndAttacks();
                }
                break;
            case Enemys.Piccolo:
                if(ed.CurrentAttack == 3)
                {
                    Count++;
                    if(Count == 1)
                    {
                        // First call: a ray along the facing, with reach from slot 3 of Distaces,
                        // checks the Player layer; on a miss the attack ends and Count resets, so
                        // no second phase runs.
                        RaycastHit2D hitInfo = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x, ed.Distaces[3], LayerMask.GetMask("Player"));
                        if (!hitInfo.collider)
                        {
                            ed.EndAttacks();
                            Count = 0;
                        }
                    }
                    else if(Count == 2)
                    {
                        anim.speed = 0;
                        // IsTake records whether the player was already lock-held before this
                        // grab; only when it was not does this enemy claim the lock and later pull
                        // the player.
                        bool IsTake = hm.IsLockHit;
                        if (!IsTake)
                        {
                            hm.IsLockHit = true;
                        }
                        // Deals damage with the hit effect parented to the player and percent 10
                        // (IsUseKnock); HandledDamage sets ed.IsPlayer to whether its ray found
                        // the player.
                        ed.HandledDamage(true, true);
                        if (ed.IsPlayer && !IsTake)
                        {
                            yield return new WaitForSeconds(0.25f);
                            anim.speed = 1;
                            // The target is 0.8 units in front of the enemy along its facing, at
                            // the player's own height: an enemy at x 2 with scale -1 gives target
                            // x 1.2.
                            Vector2 TargetPos = new Vector2(transform.position.x + 0.8f * transform.localScale.x, player.position.y);
                            while(true)
                            {
                                player.position = Vector2.MoveTowards(player.position, TargetPos, 0.5f);
                                // The player moves up to 0.5 units per step, and only x is
                                // compared, since the target's y was taken from the player.
                                if(player.position.x == TargetPos.x)
                                {
                                    break;
                                }
                                yield return new WaitForSeconds(0.01f);
                            }
                            hm.BreakLockHit();
                        }
                        else
                        {
                            // When the ray missed or the lock was already held, the animation
                            // resumes at once and IsLockHit is cleared.
                            anim.speed = 1;
                            hm.IsLockHit = false;
                        }
                        Count = 0;
                    }
                }
                break;
            case Enemys.Bojack:
                if(ed.CurrentAttack == 3)
                {
                    eh.IsKnock = false;
                    anim.speed = 0;
                    // The Animator comes from the charge effect. The loop waits until layer 0's
                    // normalizedTime reaches 1, one full pass of its current state, and skips the
                    // check while FxAnim evaluates false.
                    Animator FxAnim = Instances(new Vector2(1.45f, 0.22f), "Green Skill Fx", Vector3.zero).GetComponent<Animator>();
                    while (true)
                    {
                        if(FxAnim)
                        {
                            if (FxAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                                break;
                        }
                        yield return new WaitForSeconds(0.01f);
                    }
                    anim.speed = 1;
                    Destroy(FxAnim.gameObject);
                    // The skill spawns at the same offset the charge effect used.
                    Instances(new Vector2(1.45f, 0.22f), "Green Skill", Vector3.zero, true, 4);
                }
                break;
            case Enemys.Gokua:
                if(ed.CurrentAttack == 3)
                {
                    eh.IsKnock = false;
                    anim.speed = 0;
                    // Spawns the projectile with the animation frozen for 0.2 s, then resumes and
                    // ends.
                    Instances(new Vector2(1.54f, 0.12f), "Green Skill 2", Vector3.zero, true, 4);
                    yield return new WaitForSeconds(0.2f);
                    anim.speed = 1;
                    ed.EndAttacks();
                }
                break;
            case Enemys.Dodoria:
                if(ed.CurrentAttack == 3)
                {
                    eh.IsKnock = false;
                    PlayAudio(19);
                    Instances(new Vector2(1.393f, 0.107f), "Vang xoay 2", Vector3.zero, true, 4);
                    yield return new WaitForSeconds(0.5f);
                    ed.EndAttacks();
                }
                break;
        }
    }
    /// <summary>
    /// Creates the named effect from the Effects registry at the enemy's position and places it.
    /// Script chooses the placement rule and, when UsedSkillScript is true, which component
    /// receives ed. Script 3 goes under the player with a mirrored x offset. Script 4 is placed
    /// like the default and then detached, and the other values stay under the enemy, unless the
    /// anchor exists.
    /// </summary>
    private GameObject Instances(Vector2 point, string name, Vector3 New_rotation, bool UsedSkillScript = false, int Script = 1)
    {
        GameObject instanceClone = Instantiate(Effects.Instance.GetEffectByName(name), transform.position, Quaternion.identity);
        // The anchor wins whenever it exists; otherwise Script 3 goes under the player and every
        // other value under the enemy, so the enemy's x scale flips the clone's offset and facing.
        if (anchor == null)
        {
            if (Script != 3)
            {
                instanceClone.transform.SetParent(transform);
            }
            else
            {
                instanceClone.transform.SetParent(player);
            }
        }
        else
        {
            instanceClone.transform.SetParent(anchor.transform);
        }
        // Script 3 negates point.x and multiplies it by the player's x scale: point.x 0.7 gives
        // local x -0.7 under a player with scale 1 and 0.7 under one with scale -1.
        if (Script != 3)
        {
            instanceClone.transform.localPosition = point;
        }
        else
        {
            instanceClone.transform.localPosition = new Vector2(point.x * -player.transform.localScale.x, point.y);
        }
        // The absolute value drops any flip in the prefab, so facing comes from the parent alone;
        // for Script 3 it is then multiplied by the player's x scale, so prefab x -0.5 under
        // player scale -1 becomes -0.5.
        float x = Mathf.Abs(instanceClone.transform.localScale.x);
        if (Script == 3)
            x *= player.transform.localScale.x;
        instanceClone.transform.localScale = new Vector3(x, instanceClone.transform.localScale.y, instanceClone.transform.localScale.z);
        // A zero vector keeps the prefab's rotation; any other value replaces the local rotation
        // with those Euler angles.
        if (New_rotation != Vector3.zero)
        {
            instanceClone.transform.localRotation = Quaternion.Euler(New_rotation);
        }
        // Script 4 clones are positioned relative to their parent first and then detached;
        // SetParent(null) keeps the world pose, so the projectile starts at the muzzle but no
        // longer follows the enemy.
        if(Script == 4)
        {
            instanceClone.transform.SetParent(null);
        }
        // Only Script values 1 to 4 hand over ed, and only when UsedSkillScript is true; if the
        // prefab lacks the matching component, GetComponent returns null and the assignment
        // throws.
        if (UsedSkillScript)
        {
            if (Script == 1)
            {
                instanceClone.GetComponent<EnemySkills>().ed = ed;
            }
            else if (Script == 2)
            {
                instanceClone.GetComponent<Bullet2>().ed = ed;
            }
            else if (Script == 3)
            {
                instanceClone.GetComponent<Bullet3>().ed = ed;
            }
            else if (Script == 4)
            {
                instanceClone.GetComponent<Bullet4>().ed = ed;
            }
        }
        AddEffectClones(instanceClone);
        return instanceClone;
    }
    /// <summary>
    /// Skipped entirely when Library.SoundFx is 0; otherwise it swaps the clip on this enemy's own
    /// AudioSource, cutting off any clip already playing there.
    /// </summary>
    private void PlayAudio(int Index)
    {
        if (Library.SoundFx == 0)
            return;
        Audio.clip = sm.Clips[Index];
        Audio.Play();
    }
    void AddEffectClones(GameObject effect)
    {
        if (EffectClones.Count != 0)
        {
            // Stepping i back after RemoveAt re-checks the element that shifted into slot i: for
            // [A, null, null, B] both nulls are removed, leaving [A, B].
            for (int i = 0; i < EffectClones.Count; i++)
            {
                if (EffectClones[i] == null)
                {
                    EffectClones.RemoveAt(i);
                    i--;
                }
            }
        }
        EffectClones.Add(effect);
    }
    /// <summary>
    /// Destroys the clones still alive, skipping any that already destroyed themselves, then
    /// empties the list; EnemyHealth calls this when the enemy dies.
    /// </summary>
    public void DestroyEffectClones()
    {
        if (EffectClones.Count == 0)
            return;
        foreach (GameObject EffectClone in EffectClones)
        {
            if(EffectClone != null)
            {
                Destroy(EffectClone);
            }
        }
        EffectClones.Clear();
    }
}
