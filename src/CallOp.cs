/*
 * When the player enters this trigger, it asks the linked Optimization to activate its objects,
 * then destroys itself.
 */
using UnityEngine;

public class CallOp : MonoBehaviour {
    public Optimization otz;
    bool IsPlayer;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !IsPlayer )
        {
            IsPlayer = true;
            if (otz != null)
            {
                otz.ShowEnemys();
            }
            Destroy(gameObject);
        }
    }
}
