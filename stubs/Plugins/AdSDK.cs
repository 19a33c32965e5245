// Stand-in for the ad SDK: the phone's ad plug-in shows an interstitial or a rewarded video and
// answers on a later frame by sending OnInterstitialAdPlayed / OnVideoADPlayed to the "ADManager"
// GameObject, as its native side does. Here every ad is watched to the end.
using System.Collections;
using UnityEngine;

public class AdSDK : MonoBehaviour
{
    static AdSDK runner;

    /// <summary>Shows an interstitial; "OnInterstitialAdPlayed" follows on the next frame.</summary>
    public static void ShowInterstitial()
    {
        Show("OnInterstitialAdPlayed");
    }

    /// <summary>Shows a rewarded video; "OnVideoADPlayed" follows on the next frame.</summary>
    public static void ShowVideo()
    {
        Show("OnVideoADPlayed");
    }

    static void Show(string answer)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("AdSDK");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AdSDK>();
        }
        Debug.Log("[ad] " + answer);
        runner.StartCoroutine(Answer(answer));
    }

    static IEnumerator Answer(string answer)
    {
        yield return null;
        GameObject receiver = GameObject.Find("ADManager");
        if (receiver == null)
        {
            Debug.LogWarning("[ad] no ADManager for " + answer);
            yield break;
        }
        receiver.SendMessage(answer);
    }
}
