/*
 * When the player enters, stores this position in Library.Point and, if linked, has the manager
 * switch to that BigOptimization object.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour
{
    public GameObject LinkBigOptimization;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Library.Point = transform.position;

            if (OptimizationManager.Instance && LinkBigOptimization)
            {
                OptimizationManager.Instance.CallBigOptimization(LinkBigOptimization);
            }
        }
    }
}
