/*
 * On each player entry, reactivates every inactive object that still exists in Objs, and destroys
 * this trigger only once all of them have been destroyed. An empty array destroys it at once.
 */
using UnityEngine;

public class OpenObjs : MonoBehaviour {
    public GameObject[] Objs;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            bool CanDestroy = true;
            foreach(GameObject obj in Objs)
            {
                if(obj&&!obj.activeSelf)
                {
                    obj.SetActive(true);
                }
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
}
