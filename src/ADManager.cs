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

    /// <summary>
    /// Keeps the callbacks and asks the ad SDK for an interstitial; its answer comes back as a
    /// message to this object.
    /// </summary>
    public static void PlayInterstitialAd(Action _onInterstitialAdPlayed = null, Action _onInterstitialAdCancel = null)
    {
        onInterstitialAdPlayed = _onInterstitialAdPlayed;
        onInterstitialAdCancel = _onInterstitialAdCancel;
        AdSDK.ShowInterstitial();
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

    /// <summary>
    /// Keeps the callbacks and asks the ad SDK for a rewarded video.
    /// </summary>
    public static void PlayVideoAd(Action _onVideoADPlayed, Action _onVideoADCancel = null)
    {
        onVideoADPlayed = _onVideoADPlayed;
        onVideoADCancel = _onVideoADCancel;
        AdSDK.ShowVideo();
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
