/*
 * A scene singleton, set in Awake, that shows the BigOptimization whose GameObject matches the
 * argument and hides every other one. With no match, all of them are hidden.
 */
using UnityEngine;

public class OptimizationManager : MonoBehaviour
{

    public BigOptimization[] BigOptimizations;

    public static OptimizationManager Instance;
    void Awake()
    {
        Instance = this;
    }
    public void CallBigOptimization(GameObject Obj)
    {
        foreach (BigOptimization BO in BigOptimizations)
        {
            //if is equals
            if (BO.gameObject.Equals(Obj))
            {
                BO.SetObjActive(true);
            }
            else
            {
                BO.SetObjActive(false);
            }
        }
    }
}
