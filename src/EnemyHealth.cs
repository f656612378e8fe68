/*
 * Tracks an enemy's hit points, showing damage numbers and scaling the health-bar child. While
 * IsKnock is true, each hit knocks the body back, plays a hit animation, and later returns to Idle
 * and calls Enemy.WaitMove. At zero health it credits coins and the kill, stops attacks through
 * EnemyAttacks and EnemyDamage, and plays Dead. EnemyAttacks clears IsKnock during skills, so
 * those hits still hurt but cause no knockback.
 */
using UnityEngine;
using System.Collections;

public class EnemyHealth : MonoBehaviour
{
    private Rigidbody2D rgb;
    private Animator anim;
    private EnemyAttacks ea;
    private Coroutine cHit, _StopKnock;
    private Enemy enemy;
    public int TotalHealth = 1000;
    private int CurrentHealth;
    private TakeHP th;
    private CapsuleCollider2D cc2D;
    [HideInInspector]
    public bool IsHit;
    [HideInInspector]
    public bool IsDead;
    [HideInInspector]
    public bool IsKnock = true;
    private Information information;
    public int MinCoins;
    public int MaxCoins;
    private Transform HealthBar;
    private ThemNgoc tn;
    void Start()
    {
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        enemy = GetComponent<Enemy>();
        ea = GetComponent<EnemyAttacks>();
        cc2D = GetComponent<CapsuleCollider2D>();
        th = transform.FindChild("UI").GetComponent<TakeHP>();
        information = GameObject.Find("Information").GetComponent<Information>();
        HealthBar = transform.FindChild("HealthBar").FindChild("Bar");
        CurrentHealth = TotalHealth;
    }
    public void TakeDamage(int Damage, float Knock, int Percent)
    {
        // A dead enemy takes no more damage, so its coins and kill are credited once.
        if (IsDead)
            return;
        if (Library.ShowDamages)
        {
            th.ShowEffect(Damage, Percent);
        }
        IsHit = false;
        // On death, coins and the kill count are credited here, everything is frozen and health
        // clamps to 0.
        CurrentHealth -= Damage;
        if (CurrentHealth <= 0)
        {
            PlusCoins();
            Library.Totalkill++;
            IsDead = true;

            cc2D.enabled = false;
            HealthBar.transform.parent.gameObject.SetActive(false);
            ea.DestroyEffectClones();
            GetComponent<EnemyDamage>().EndAttacks();
            anim.Play("Dead");
            anim.speed = 1;
            rgb.constraints = RigidbodyConstraints2D.FreezeAll;
            CurrentHealth = 0;
        }
        if (!IsDead)
        {
            UpdateHealthBar();
        }
        // Without IsKnock the damage stands, but there is no knockback and no hit animation.
        if (!IsKnock || IsDead)
            return;
        rgb.velocity = Vector2.zero;
        rgb.velocity = new Vector2(Knock, rgb.velocity.y);
        // Stopping the earlier timers makes each new hit restart both the 0.2 s knock stop and the
        // hit-animation window.
        if (cHit != null)
        {
            StopCoroutine(cHit);
        }
        if (_StopKnock != null)
        {
            StopCoroutine(_StopKnock);
        }
        cHit = StartCoroutine(WaitHit());
        _StopKnock = StartCoroutine(StopKnock());
    }
    void PlusCoins()
    {
        Instantiate(Effects.Instance.GetEffectByName("Plus Coins"), transform.FindChild("UI").position, Quaternion.identity);
        // Integer Random.Range excludes its max, so the +1 makes MaxCoins reachable: 5 and 10 give
        // 5 to 10.
        int plusCoins = Random.Range(MinCoins, MaxCoins + 1);
        Library.TotalCoins += plusCoins;
        information.PlusCoins(plusCoins);
    }
    void UpdateHealthBar()
    {
        // The float cast avoids integer division: 250 of 1000 gives scale 0.25, not 0.
        float ScaleX = ((float)CurrentHealth / TotalHealth);
        HealthBar.transform.localScale = new Vector3(ScaleX, 1, 1);
    }
    IEnumerator StopKnock()
    {
        yield return new WaitForSeconds(0.2f);
        // Halts the knockback slide only if the hit window is still open.
        if(IsHit)
        rgb.velocity = Vector2.zero;
    }
    IEnumerator WaitHit()
    {
        IsHit = true;
        if(!IsDead && IsKnock)
        anim.Play("hit");
        // The hit state lasts a random 0.4 to 0.6 s.
        yield return new WaitForSeconds(Random.Range(0.4f, 0.6f));
        anim.SetFloat("Speed", 0);
        if(!IsDead && IsKnock)
        anim.Play("Idle");
        StartCoroutine(enemy.WaitMove());
        IsHit = false;
    }
    /// <summary>
    /// Lets a ThemNgoc component, if present, run Init before the enemy object is destroyed.
    /// </summary>
    void OnDestroyThis()
    {
        tn = GetComponent<ThemNgoc>();
        if(tn != null)
        {
            tn.Init();
        }
        Destroy(this.gameObject);
    }
}
