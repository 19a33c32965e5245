using System;
using UnityEngine;

public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Static so the callbacks survive independently of which ADManager instance receives the
    /// platform messages.
    /// </summary>
    private static Action onInterstitialAdPlayed;
    private static Action onInterstitialAdCancel;
    private static Action onVideoADPlayed;
    private static Action onVideoADCancel;

    void Start()
    {
        // Keeps this object across scene loads so ad result messages still find a receiver.
        DontDestroyOnLoad(this);
    }

    public static void PlayInterstitialAd(Action _onInterstitialAdPlayed, Action _onInterstitialAdCancel = null)
    {
    }

    /// <summary>
    /// Public instance methods so native plugin messages can call them by name; each checks for
    /// null before invoking.
    /// </summary>
    public void OnInterstitialAdPlayed()
    {
        if (onInterstitialAdPlayed != null)
        {
            onInterstitialAdPlayed();
        }
    }

    public void OnInterstitialAdCancel()
    {
        if (onInterstitialAdCancel != null)
        {
            onInterstitialAdCancel();
        }
    }

    public static void PlayVideoAd(Action _onVideoADPlayed, Action _onVideoADCancel = null)
    {
    }

    public void OnVideoADPlayed()
    {
        if (onVideoADPlayed != null)
        {
            onVideoADPlayed();
        }
    }

    public void OnVideoADCancel()
    {
        if (onVideoADCancel != null)
        {
            onVideoADCancel();
        }
    }
}
