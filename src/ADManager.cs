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
    /// null before invoking, and an answer clears both callbacks of its ad so they run once.
    /// </summary>
    public void OnInterstitialAdPlayed()
    {
        Action callback = onInterstitialAdPlayed;
        onInterstitialAdPlayed = null;
        onInterstitialAdCancel = null;
        if (callback != null)
        {
            callback();
        }
    }

    public void OnInterstitialAdCancel()
    {
        Action callback = onInterstitialAdCancel;
        onInterstitialAdCancel = null;
        onInterstitialAdPlayed = null;
        if (callback != null)
        {
            callback();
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
        Action callback = onVideoADPlayed;
        onVideoADPlayed = null;
        onVideoADCancel = null;
        if (callback != null)
        {
            callback();
        }
    }

    public void OnVideoADCancel()
    {
        Action callback = onVideoADCancel;
        onVideoADCancel = null;
        onVideoADPlayed = null;
        if (callback != null)
        {
            callback();
        }
    }
}
