// Stand-in for the MoPub SDK's MoPub class: the calls MoPubAdManager makes. Ad services are not
// rebuilt, but ads "load and show": a request raises MoPubManager's loaded event after LoadDelay
// seconds of unscaled frame time (the failed event while NothingReady is set), a show raises the
// shown event on the next frame and, ShowDelay seconds later, closes the ad (a rewarded video first
// gives its reward). Device actions are printed as "[device] MoPub ..." lines.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MoPub : MoPubBase
{
    /// <summary>Host/test switch: while true nothing is ready, every load fails (error "NO_FILL").</summary>
    public static bool NothingReady;
    /// <summary>Host/test switch: whether the consent dialog is needed (default false).</summary>
    public static bool ShouldShowConsentDialog;
    const float LoadDelay = 0.5f, ShowDelay = 1f;

    public static bool IsSdkInitialized { get; private set; }
    public static Consent.Status CurrentConsentStatus { get; private set; }
    public static bool CanCollectPersonalInfo =>
        CurrentConsentStatus == Consent.Status.Consented || (!ShouldShowConsentDialog && CurrentConsentStatus != Consent.Status.Denied);
    public static bool IsConsentDialogReady { get; private set; }

    static readonly HashSet<string> loading = new HashSet<string>();
    static readonly HashSet<string> readyInterstitials = new HashSet<string>();
    static readonly HashSet<string> readyRewarded = new HashSet<string>();
    // banner ad unit -> (loaded, wanted visible)
    static readonly Dictionary<string, (bool loaded, bool wanted)> banners = new Dictionary<string, (bool, bool)>();

    static MoPub()
    {
        Engine.Resetting += Clear;
    }

    static void Clear()
    {
        loading.Clear(); readyInterstitials.Clear(); readyRewarded.Clear(); banners.Clear();
        NothingReady = false; ShouldShowConsentDialog = false;
        IsSdkInitialized = false; CurrentConsentStatus = Consent.Status.Unknown; IsConsentDialogReady = false;
    }

    static void Say(string s) => Engine.Output("[device] MoPub " + s);

    // ---- initialization ----
    public static void InitializeSdk(string anyAdUnitId)
    {
        Engine.After(LoadDelay, () => { IsSdkInitialized = true; MoPubManager.SdkInitialized(anyAdUnitId); });
    }

    // ---- consent ----
    public static void LoadConsentDialog()
    {
        Engine.After(LoadDelay, () =>
        {
            if (NothingReady) { MoPubManager.ConsentDialogFailed("NO_FILL"); return; }
            IsConsentDialogReady = true;
            MoPubManager.ConsentDialogLoaded();
        });
    }

    public static void ShowConsentDialog()
    {
        if (!IsConsentDialogReady) { Say("consent dialog not loaded"); return; }
        IsConsentDialogReady = false;
        Say("consent dialog shown");
        Engine.After(0, MoPubManager.ConsentDialogShown);
        Engine.After(ShowDelay, () =>
        {
            var old = CurrentConsentStatus;
            CurrentConsentStatus = Consent.Status.Consented; // the player consents
            ShouldShowConsentDialog = false;
            Say("consent answered: " + CurrentConsentStatus);
            MoPubManager.ConsentStatusChanged(old, CurrentConsentStatus, CanCollectPersonalInfo);
        });
    }

    // ---- banner ----
    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) { }

    /// <summary>Creates the banner; once loaded it shows unless ShowBanner(id, false) hid it.</summary>
    public static void RequestBanner(string adUnitId, AdPosition position)
    {
        banners[adUnitId] = (false, true);
        Engine.After(LoadDelay, () =>
        {
            if (!banners.TryGetValue(adUnitId, out var b)) return;   // destroyed meanwhile
            if (NothingReady) { MoPubManager.AdFailed(adUnitId, "NO_FILL"); return; }
            banners[adUnitId] = (true, b.wanted);
            if (b.wanted) Say("banner " + adUnitId + " shown at " + position);
            MoPubManager.AdLoaded(adUnitId, 50f);
        });
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        if (!banners.TryGetValue(adUnitId, out var b)) return;
        if (b.loaded && b.wanted != shouldShow) Say("banner " + adUnitId + (shouldShow ? " shown" : " hidden"));
        banners[adUnitId] = (b.loaded, shouldShow);
    }

    public static void DestroyBanner(string adUnitId)
    {
        if (banners.TryGetValue(adUnitId, out var b) && b.loaded && b.wanted) Say("banner " + adUnitId + " removed");
        banners.Remove(adUnitId);
    }

    /// <summary>For the host/tests: whether that banner is on screen.</summary>
    public static bool IsBannerShowing(string adUnitId) => banners.TryGetValue(adUnitId, out var b) && b.loaded && b.wanted;

    // ---- interstitial ----
    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { }

    public static void RequestInterstitialAd(string adUnitId)
    {
        if (!loading.Add("inter:" + adUnitId)) return;   // already loading
        Engine.After(LoadDelay, () =>
        {
            loading.Remove("inter:" + adUnitId);
            if (NothingReady) { MoPubManager.InterstitialFailed(adUnitId, "NO_FILL"); return; }
            readyInterstitials.Add(adUnitId);
            MoPubManager.InterstitialLoaded(adUnitId);
        });
    }

    public static bool IsInterstitialReady(string adUnitId) => !NothingReady && readyInterstitials.Contains(adUnitId);

    /// <summary>Shows a loaded interstitial (shown next frame, dismissed after ShowDelay); does nothing if none is ready.</summary>
    public static void ShowInterstitialAd(string adUnitId)
    {
        if (!IsInterstitialReady(adUnitId)) { Say("interstitial " + adUnitId + " not ready"); return; }
        readyInterstitials.Remove(adUnitId);
        Say("interstitial " + adUnitId + " shown");
        Engine.After(0, () => MoPubManager.InterstitialShown(adUnitId));
        Engine.After(ShowDelay, () => { Say("interstitial " + adUnitId + " dismissed"); MoPubManager.InterstitialDismissed(adUnitId); });
    }

    // ---- rewarded video ----
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }

    public static void RequestRewardedVideo(string adUnitId)
    {
        if (!loading.Add("reward:" + adUnitId)) return;   // already loading
        Engine.After(LoadDelay, () =>
        {
            loading.Remove("reward:" + adUnitId);
            if (NothingReady) { MoPubManager.RewardedVideoFailed(adUnitId, "NO_FILL"); return; }
            readyRewarded.Add(adUnitId);
            MoPubManager.RewardedVideoLoaded(adUnitId);
        });
    }

    public static bool HasRewardedVideo(string adUnitId) => !NothingReady && readyRewarded.Contains(adUnitId);

    /// <summary>Shows a loaded video: shown next frame, then after ShowDelay the reward ("Reward", 1) and
    /// closed. With none ready, the failed-to-play event comes next frame.</summary>
    public static void ShowRewardedVideo(string adUnitId)
    {
        if (!HasRewardedVideo(adUnitId))
        {
            Say("rewarded video " + adUnitId + " not ready");
            Engine.After(0, () => MoPubManager.RewardedVideoFailedToPlay(adUnitId, "NO_AD_READY"));
            return;
        }
        readyRewarded.Remove(adUnitId);
        Say("rewarded video " + adUnitId + " shown");
        Engine.After(0, () => MoPubManager.RewardedVideoShown(adUnitId));
        Engine.After(ShowDelay, () =>
        {
            Say("rewarded video " + adUnitId + " watched and closed");
            MoPubManager.RewardedVideoReceivedReward(adUnitId, "Reward", 1f);
        });
        Engine.After(ShowDelay, () => MoPubManager.RewardedVideoClosed(adUnitId));
    }
}
