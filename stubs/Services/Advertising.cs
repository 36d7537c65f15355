// Stand-in for the ad service (Advertising, AdScene): plain replacement so the project's code runs
// here. No ad is shown: each request prints "[ad] <placement> <description>" and reports the ad as
// watched (callback(true)) at once, so what an ad unlocks still takes its path through the ad.
using System;
using UnityEngine;

/// <summary>The ad placements the game names.</summary>
public enum AdScene
{
    ClickExit,
    RecoverUIClickExit,
    begin_draw,
    FullHeart,
}

public class Advertising : UnitySingleton<Advertising>
{
    /// <summary>A rewarded video.</summary>
    public void ShowAD(AdScene scene, Action<bool> callback, string desc)
    {
        Debug.Log("[ad] " + scene + " " + desc);
        callback?.Invoke(true);
    }

    /// <summary>An interstitial.</summary>
    public void ShowInterstitialAd(AdScene scene, Action<bool> callback, string desc)
    {
        Debug.Log("[ad] " + scene + " " + desc);
        callback?.Invoke(true);
    }
}
