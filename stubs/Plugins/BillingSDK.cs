// Stand-in for the app store billing SDK: a purchase request whose answer comes back by callback
// on the next frame. It answers unpaid (failed or cancelled) unless a test sets AnswerPaid.
using System;
using System.Collections;
using UnityEngine;

public class BillingSDK : MonoBehaviour
{
    /// <summary>Tests only: makes the following purchases answer paid.</summary>
    public static bool AnswerPaid;

    static BillingSDK receiver;

    /// <summary>Asks the store to charge for the product; onAnswer(paid) runs on the next frame.</summary>
    public static void Pay(int productId, Action<bool> onAnswer)
    {
        if (receiver == null)
        {
            GameObject go = new GameObject("BillingSDK");
            DontDestroyOnLoad(go);
            receiver = go.AddComponent<BillingSDK>();
        }
        Debug.Log("[billing] product " + productId);
        receiver.StartCoroutine(Answer(AnswerPaid, onAnswer));
    }

    static IEnumerator Answer(bool paid, Action<bool> onAnswer)
    {
        yield return null;
        onAnswer(paid);
    }
}
