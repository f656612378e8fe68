/*
 * Applies the player's melee hits. A ray from the Right child in the facing direction, with its
 * length taken from Distances, collects objects on the Enemy and Bird layers. Every per-attack
 * array is indexed by Controller.CurrentDefAttack - 1, so attack 1 uses element 0. Birds are
 * destroyed, and the other hits take damage, knockback and an optional effect through EnemyHealth.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour {

    Transform right;
    Controller ctl;
    SoundManager sm;

    public Vector2 IndexSoundAttacks;

    public int[] MinusHealths;
    public float[] Distances;
    public float[] Knocks;
    public string[] _Effects;
    public bool[] Singletons;
    public bool[] RandomEffectPoints;

    LayerMask EnemyMask;

	void Start()
    {
        ctl = GetComponent<Controller>();
        right = transform.FindChild("Right");
        sm = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        EnemyMask = LayerMask.GetMask("Enemy","Bird");
    }

    void Damages() { Damages(true); }

    public void Damages(bool SetParentFX = true)
    {
        int i = ctl.CurrentDefAttack - 1;
        RaycastHit2D[] hits = Physics2D.RaycastAll(right.position, (Vector2.right * transform.localScale.x), Distances[i], EnemyMask);
        if (hits.Length != 0)
        {
            // Hit sounds play only for attacks 1 and 2. A zero vector picks a random sound from 2
            // to 6, (-1,-1) plays none, and otherwise x is used for attack 1 and y for attack 2.
            if(ctl.CurrentAttack <= 2)
            {
                if (IndexSoundAttacks == Vector2.zero)
                    sm.PlaySound(Random.Range(2, 7), 3, true);
                else if(IndexSoundAttacks != new Vector2(-1,-1))
                {
                    if (ctl.CurrentAttack == 1)
                        sm.PlaySound((int)IndexSoundAttacks.x, 3, true);
                    else
                        sm.PlaySound((int)IndexSoundAttacks.y, 3, true);
                }
            }
                
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.collider.name.Contains("Bird"))
                {
                    hit.collider.GetComponent<Bird>().OnDestroyThis(false);
                }
                else
                {
                    bool IsSingleton = HandledDamage(SetParentFX, hit.collider.gameObject);
                    // For a singleton attack the loop stops after the first object that has
                    // EnemyHealth.
                    if (Singletons[i] && IsSingleton)
                        break;
                }
            }
        }
    }

    public bool HandledDamage(bool SetParentFX = true, GameObject enemy = null)
    {
        int i = ctl.CurrentDefAttack - 1;
        EnemyHealth eh = enemy.GetComponent<EnemyHealth>();

        if (eh != null)
        {
            int[] Damages = GetDamage();
            // Knock is multiplied by the facing scale, so a hit while facing left pushes left.
            eh.TakeDamage(Damages[0], Knocks[i] * transform.localScale.x, Damages[1]);
            string FX_Name = _Effects[i];
            if (FX_Name != null && FX_Name != string.Empty)
            {
                Vector3 randomSphere = Vector3.zero;
                if (RandomEffectPoints[i])
                    randomSphere = Random.insideUnitSphere * 0.6F;
                GameObject effect = Instantiate(Effects.Instance.GetEffectByName(FX_Name), enemy.transform.position + randomSphere, Quaternion.identity);
                if (SetParentFX)
                    effect.transform.SetParent(enemy.transform);
            }
        }
        return eh != null;
    }
    int[] GetDamage()
    {
        int i = ctl.CurrentDefAttack - 1;
        // The integer Range excludes its upper bound, so the roll is 80 to 120 percent, with a
        // one-in-eight chance of 150. With MinusHealths 20, a roll of 150 gives 30 damage and 80
        // gives 16; the percent is also returned.
        float LuckPercent = Random.Range(80, 121);
        if (Random.Range(0, 8) == 0)
            LuckPercent = 150F;
        int cDamage = (int)((MinusHealths[i] / 100F) * LuckPercent);
        return new int[] { cDamage, (int)LuckPercent };
    }
}
