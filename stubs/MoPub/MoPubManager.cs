// Stand-in for the MoPub SDK's MoPubManager: the static events the SDK raises back into the game
// (MoPubAdEventListener subscribes to them). Only MoPub's stand-in raises them.
using System;

/// <summary>
/// Holds the static events for SDK start-up, consent, banners, interstitials and rewarded videos;
/// each is raised by a matching internal method that passes its arguments straight through and does
/// nothing while no handler is subscribed.
/// </summary>
public class MoPubManager
{
    // initialization
    public static event Action<string> OnSdkInitalizedEvent;

    // consent dialog
    public static event Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
    public static event Action OnConsentDialogLoadedEvent;
    public static event Action<string> OnConsentDialogFailedEvent;
    public static event Action OnConsentDialogShownEvent;

    // banner: (adUnitId, height) / (adUnitId, error)
    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;

    // interstitial
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialDismissedEvent;

    // rewarded video: reward is (adUnitId, label, amount)
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;

    internal static void SdkInitialized(string id) => OnSdkInitalizedEvent?.Invoke(id);
    internal static void ConsentStatusChanged(MoPubBase.Consent.Status o, MoPubBase.Consent.Status n, bool ok) => OnConsentStatusChangedEvent?.Invoke(o, n, ok);
    internal static void ConsentDialogLoaded() => OnConsentDialogLoadedEvent?.Invoke();
    internal static void ConsentDialogFailed(string err) => OnConsentDialogFailedEvent?.Invoke(err);
    internal static void ConsentDialogShown() => OnConsentDialogShownEvent?.Invoke();
    internal static void AdLoaded(string id, float height) => OnAdLoadedEvent?.Invoke(id, height);
    internal static void AdFailed(string id, string err) => OnAdFailedEvent?.Invoke(id, err);
    internal static void InterstitialLoaded(string id) => OnInterstitialLoadedEvent?.Invoke(id);
    internal static void InterstitialFailed(string id, string err) => OnInterstitialFailedEvent?.Invoke(id, err);
    internal static void InterstitialShown(string id) => OnInterstitialShownEvent?.Invoke(id);
    internal static void InterstitialDismissed(string id) => OnInterstitialDismissedEvent?.Invoke(id);
    internal static void RewardedVideoLoaded(string id) => OnRewardedVideoLoadedEvent?.Invoke(id);
    internal static void RewardedVideoFailed(string id, string err) => OnRewardedVideoFailedEvent?.Invoke(id, err);
    internal static void RewardedVideoShown(string id) => OnRewardedVideoShownEvent?.Invoke(id);
    internal static void RewardedVideoFailedToPlay(string id, string err) => OnRewardedVideoFailedToPlayEvent?.Invoke(id, err);
    internal static void RewardedVideoReceivedReward(string id, string label, float amount) => OnRewardedVideoReceivedRewardEvent?.Invoke(id, label, amount);
    internal static void RewardedVideoClosed(string id) => OnRewardedVideoClosedEvent?.Invoke(id);
}
