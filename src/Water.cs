/*
 * Every TimeRate seconds it toggles all children and the CampFire component; the rate halves on
 * hiding and doubles on showing, so from 2 they stay hidden 1 s and shown 2 s.
 */
using UnityEngine;

public class Water : MonoBehaviour {
    private float TimeNext;
    public float TimeRate = 2;
    private bool IsShow = true;
	void Start () {
        campFire = GetComponent<CampFire>();
    }
    private CampFire campFire;
    void Update () {
        TimeNext += Time.deltaTime;
        if(TimeNext >= TimeRate)
        {
            OpenOrCloseWaters();
            TimeNext = 0;
        }
    }
    void OpenOrCloseWaters()
    {
        IsShow = !IsShow;
        campFire.enabled = IsShow;
        if(IsShow)
        {
            TimeRate *= 2;
        }
        else
        {
            TimeRate /= 2;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(IsShow);
        }
    }
}
