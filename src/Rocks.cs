/*
 * Once the player has entered, it activates all child objects, removes its own BoxCollider2D, and
 * destroys itself when every object in objs has been destroyed.
 */
using UnityEngine;

public class Rocks : MonoBehaviour
{
    public GameObject[] objs;
    bool IsPlayer;
    void Update()
    {
        if (IsPlayer)
        {
            bool CanDestroy = true;
            foreach (GameObject obj in objs)
            {
                if (obj)
                {
                    CanDestroy = false;
                }
            }

            if (CanDestroy)
            {
                Destroy(gameObject);
            }
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Colliders other than the player are ignored until the player has entered once.
        if (!other.CompareTag("Player") && !IsPlayer)
        {
            return;
        }

        IsPlayer = true;

        for(int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        Destroy(GetComponent<BoxCollider2D>());
    }
}
