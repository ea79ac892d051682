using UnityEngine;

public class ZallalinComponent : MonoBehaviour
{
    public virtual void BuySucceeded()
    {
    }

    public virtual void OnUnityVideoAdCompleted()
    {
    }

    public virtual void FreashData()
    {
    }
}
