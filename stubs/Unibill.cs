// Stand-in for the Unibill billing plug-in: no store is reached. Every purchase answers unpaid,
// unless a test's own call sets answersPaid.
using UnityEngine;

public static class Unibiller
{
    public static bool Initialised;
    public static bool answersPaid;
    public static event System.Action<string> onPurchaseCompleted;

    public static void initiatePurchase(string id, string payload)
    {
        Debug.Log("Unibill: purchase of " + id + (answersPaid ? " paid" : " unpaid"));
        if (answersPaid)
            onPurchaseCompleted?.Invoke(id);
    }
}

public class UnibillDemo : MonoBehaviour
{
    void Awake()
    {
        Unibiller.Initialised = true;
        Debug.Log("Unibill: initialised");
    }
}
