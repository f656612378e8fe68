/*
 * Activates every object in Objs on the first player entry or on an external ShowEnemys call, then
 * destroys itself.
 */
using UnityEngine;

public class Optimization : MonoBehaviour
{
    public GameObject[] Objs;
    bool IsEnable;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !IsEnable)
        {
            ShowEnemys();
        }
    }
    /// <summary>
    /// Turn on objs in this object
    /// </summary>
    public void ShowEnemys()
    {
        // Destroy is deferred to the end of the frame, so this flag stops repeated activation in
        // the meantime.
        IsEnable = true;
        foreach (GameObject go in Objs)
        {
            go.SetActive(true);
        }
        Destroy(gameObject);
    }
}
