/*
 * Connects MoPub SDK callbacks to the game's ad state. While enabled, it subscribes a handler to
 * each MoPubManager static event it uses and removes the same set on disable. Load results and
 * consent changes go to MoPubAdManager. When an interstitial or rewarded video ends, it tells
 * MoPubAdManager the ad was dismissed, lets AllAdManager restore audio and the IsAdShowing gate,
 * and then requests the next ad. A reward callback hands off to AllAdManager.RewardGive, which
 * decides what is granted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class MoPubAdEventListener : MonoBehaviour
{
    MoPubAdManager _mopubAdManager;
    AllAdManager _allAdManager;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps one handler per event across disable
    /// and enable cycles; otherwise the static events would keep calling this object after it is
    /// disabled.
    /// </summary>
    void OnEnable()
    {
        _mopubAdManager = SingletonMonoBehaviourWithDestroy<MoPubAdManager>.Instance;
        _allAdManager = SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance;

        // initialization
        MoPubManager.OnSdkInitalizedEvent += OnSdkInitializedEvent;

        // consent dialog
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShownEvent;

        // 広告用のイベントを購読する
        MoPubManager.OnAdLoadedEvent += onAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += onAdFailedEvent;

        // 全面広告のイベントを購読する
        MoPubManager.OnInterstitialLoadedEvent += onInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += onInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += onInterstitialShownEvent;
        MoPubManager.OnInterstitialDismissedEvent += onInterstitialDismissedEvent;

        // リワード動画のイベントを購読する
        MoPubManager.OnRewardedVideoLoadedEvent += onRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += onRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoShownEvent += onRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += onRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += onRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
    }

    /// <summary>
    /// This list must match the handlers added in OnEnable exactly; a missing line leaves that
    /// handler attached.
    /// </summary>
    void OnDisable()
    {
        // initialization
        MoPubManager.OnSdkInitalizedEvent -= OnSdkInitializedEvent;

        // consent dialog
        MoPubManager.OnConsentStatusChangedEvent -= OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent -= OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent -= OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent -= OnConsentDialogShownEvent;

        // 広告用のイベントを購読解除する
        MoPubManager.OnAdLoadedEvent -= onAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= onAdFailedEvent;

        // 全面広告のイベントを購読解除する
        MoPubManager.OnInterstitialLoadedEvent -= onInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= onInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= onInterstitialShownEvent;
        MoPubManager.OnInterstitialDismissedEvent -= onInterstitialDismissedEvent;

        // リワード動画のイベントを購読解除する
        MoPubManager.OnRewardedVideoLoadedEvent -= onRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= onRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoShownEvent -= onRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= onRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= onRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= onRewardedVideoClosedEvent;
    }

    #region 失敗時処理

    /// <summary>
    /// Builds one error line from the action and the ad unit, adding the SDK error text only when
    /// it is non-empty.
    /// </summary>
    private void AdFailed(string adUnitId, string action, string error)
    {
        string description =
            "エラー！ Failed to " + action + " ad unit " + adUnitId;

        if (!string.IsNullOrEmpty(error))
        {
            description += ": " + error;
        }

        Debug.LogError(description);
    }

    #endregion

    #region MoPub events

    private void OnSdkInitializedEvent(string adUnitId)
    {
        Debug.Log("MoPubSdkを初期化しました: " + adUnitId);
        _mopubAdManager.SdkInitialized();
    }

    private void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        Debug.Log("OnConsetStatusChangedEvent: old=" + oldStatus + " new=" + newStatus + " personalInfoOk=" + canCollectPersonalInfo);
        // Only the new status and the personal-info permission are forwarded; the old status is
        // just logged.
        _mopubAdManager.ConsentStatusChanged(newStatus, canCollectPersonalInfo);
    }

    private void OnConsentDialogLoadedEvent()
    {
        Debug.Log("OnConsentDialogLoadedEvent: dialog loaded");
    }

    private void OnConsentDialogFailedEvent(string err)
    {
        Debug.Log("OnConsentDialogFailedEvent: error = " + err);
    }

    private void OnConsentDialogShownEvent()
    {
        Debug.Log("OnConsentDialogShownEvent: dialog shown");
        // Clears the manager's loaded flag once the dialog has been shown.
        _mopubAdManager.ConsentDialogLoaded = false;
    }

    #endregion

    #region バナー

    private void onAdLoadedEvent(string adUnitId, float height)
    {
        Debug.Log("mopub バナーロードしました");
        Debug.Log("OnAdLoadedEvent: " + adUnitId + " height: " + height);
        // The banner height is passed along with the ad unit id.
        _mopubAdManager.BannerLoaded(adUnitId, height);
    }

    private void onAdFailedEvent(string adUnitId, string error)
    {
        Debug.Log("mopub バナーロードできず");

        // Banner load failures are only logged; no reload is requested here.
        AdFailed(adUnitId, "load banner", error);
    }

    #endregion

    #region インター

    private void onInterstitialLoadedEvent(string adUnitId)
    {
        Debug.Log("mopub インターロードしました");
        Debug.Log("onInterstitialLoadedEvent: " + adUnitId);
        // Interstitial and rewarded loads both report through AdLoaded with their ad unit id.
        _mopubAdManager.AdLoaded(adUnitId);
    }

    private void onInterstitialFailedEvent(string adUnitId, string error)
    {
        Debug.Log("mopub インターロードできず");
        // Interstitial load failures are only logged; the next load comes from the dismiss
        // handler.
        AdFailed(adUnitId, "load interstitial", error);
    }

    private void onInterstitialShownEvent(string adUnitId)
    {
        print("mopub インター見たよ");
        Debug.Log("onInterstitialShownEvent: " + adUnitId);
    }

    private void onInterstitialDismissedEvent(string adUnitId)
    {
        print("mopub インターdismissed");
        Debug.Log("onInterstitialDismissedEvent: " + adUnitId);
        // Order: the manager learns of the dismissal, AllAdManager restores volume and clears
        // IsAdShowing a second later, and then the next interstitial is loaded.
        _mopubAdManager.AdDismissed(adUnitId);
        _allAdManager.AdClosed();
        _mopubAdManager.InterLoad();
    }

    #endregion

    #region リワード

    private void onRewardedVideoLoadedEvent(string adUnitId)
    {
        _mopubAdManager.RewardedVideoLoaded();
        Debug.Log("mopub リワードロードした");
        Debug.Log("onRewardedVideoLoadedEvent: " + adUnitId);
        _mopubAdManager.AdLoaded(adUnitId);
    }

    private void onRewardedVideoFailedEvent(string adUnitId, string error)
    {
        _mopubAdManager.RewardedVideoLoaded();
        Debug.Log("mopub リワードロードできず");

        AdFailed(adUnitId, "load rewarded video", error);
    }

    IEnumerator retryLoadReward()
    {
        // Runs a single pass: it waits five real seconds, then requests one rewarded load.
        for (int i = 0; i < 1; i++)
        {
            print(i + 1+"回目のロードじゃ");

            yield return new WaitForSecondsRealtime(5f);
            _mopubAdManager.RewardLoad();
        }

    }

    private void onRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoShownEvent: " + adUnitId);
        // Only logged; showing the video does not grant the reward.
        print("mopub リワードを一部以上見た");
    }

    private void onRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        Debug.Log("リワードロード再生できず");
        AdFailed(adUnitId, "play rewarded video", error);
        // A failed play grants nothing. The ad is treated as dismissed, the gate and audio are
        // restored, and a new rewarded video is loaded.
        _mopubAdManager.AdDismissed(adUnitId);
        _allAdManager.AdClosed();

        _mopubAdManager.RewardLoad();

    }

    private void onRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        Debug.Log("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId +
            " currency:" + label + " amount:" + amount);
        print("本来リワードを表示するメソッド");
        // What is granted depends on AllAdManager's currentRewardType, and RewardGive also runs
        // AdClosed.
        _allAdManager.RewardGive();
    }

    private void onRewardedVideoClosedEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoClosedEvent: " + adUnitId);
        print("mopub リワード閉じたよ");

        // Closing follows the same steps as a failed play, so audio and the gate recover whether
        // or not a reward arrived.
        _mopubAdManager.AdDismissed(adUnitId);
        _allAdManager.AdClosed();
        _mopubAdManager.RewardLoad();
    }

    #endregion

}
