/*
 * Init registers the plugins for the three ad units and starts the SDK. SdkInitialized then
 * requests an interstitial and a rewarded video, asks for the consent dialog when the SDK wants
 * it, and loads any banner that was asked for too early. Update shows that consent dialog once it
 * is ready. The flags bannerWanted and bannerRequested decide whether BannerLoad waits for the
 * SDK, sends a request or only shows the banner. IsNowLoading_Reward is true from RewardLoad until
 * RewardedVideoLoaded.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// MoPub path. Starts the SDK, loads and shows banners, interstitials and rewarded videos, and
/// falls back to ApplovinManager when MoPub has nothing ready. Showing goes through AllAdManager
/// preparation; SDK events arrive through MoPubAdEventListener.
/// </summary>
public class MoPubAdManager : SingletonMonoBehaviourWithDestroy<MoPubAdManager>
{
    /// <summary>
    /// Init registers these ids and every Request and Show call uses them, so each field must name
    /// one live unit.
    /// </summary>
    [SerializeField]
    private string bannerAdUnit = "mopub_banner";
    [SerializeField]
    private string interAdUnit = "mopub_interstitial";
    [SerializeField]
    private string rewardAdUnit = "mopub_rewarded";

    // 同意ダイアログがロード済みか（表示されたら MoPubAdEventListener が false に戻す）
    public bool ConsentDialogLoaded;

    // リワード動画のロード中（ロード完了・失敗で false）
    public bool IsNowLoading_Reward;

    // バナーを出したいか（SDK初期化前に呼ばれたら初期化後にロードする）
    bool bannerWanted;
    /// <summary>
    /// Set by the first banner request so later BannerLoad calls only show the banner;
    /// BannerDestroy clears it so the next BannerLoad requests again.
    /// </summary>
    bool bannerRequested;

    AllAdManager _allAdManager
    {
        get { return SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance; }
    }

    protected override void Init()
    {
        print("mopub初期化");
        MoPub.LoadBannerPluginsForAdUnits(new string[] { bannerAdUnit });
        MoPub.LoadInterstitialPluginsForAdUnits(new string[] { interAdUnit });
        MoPub.LoadRewardedVideoPluginsForAdUnits(new string[] { rewardAdUnit });
        // The SDK starts with the interstitial unit id; BannerLoad calls made before
        // initialization finishes only set bannerWanted.
        MoPub.InitializeSdk(interAdUnit);
    }

    void Update()
    {
        //　同意ダイアログのロードが終わったら表示する
        if (!ConsentDialogLoaded && MoPub.IsConsentDialogReady)
        {
            // Set before showing so the dialog is shown once, not every frame while
            // IsConsentDialogReady stays true.
            ConsentDialogLoaded = true;
            MoPub.ShowConsentDialog();
        }
    }

    #region 初期化・同意

    public void SdkInitialized()
    {
        if (MoPub.ShouldShowConsentDialog)
        {
            MoPub.LoadConsentDialog();
        }

        // Both full-screen ads are requested straight after initialization so that one can be
        // ready at the first show.
        InterLoad();
        RewardLoad();

        if (bannerWanted)
        {
            bannerWanted = false;
            BannerLoad();
        }
    }

    public void ConsentStatusChanged(MoPubBase.Consent.Status status, bool canCollectPersonalInfo)
    {
        print("mopub 同意状態 : " + status + "  personalInfo : " + canCollectPersonalInfo);
    }

    #endregion

    #region バナー

    public void BannerLoad()
    {
        if (LevelLockChecker.IsNotAdEnabled())
        {
            print("IsNotAdEnabled");
            return;
        }

        // For example, BannerLoad called at startup only sets bannerWanted, and SdkInitialized
        // later clears it and calls BannerLoad again.
        if (!MoPub.IsSdkInitialized)
        {
            bannerWanted = true;
            return;
        }

        //　ロード済みなら表示するだけ
        if (bannerRequested)
        {
            BannerShow();
            return;
        }

        bannerRequested = true;
        MoPub.RequestBanner(bannerAdUnit, MoPubBase.AdPosition.BottomCenter);
    }

    public void BannerLoaded(string adUnitId, float height)
    {
        print("mopub バナー表示 : " + adUnitId + " height : " + height);
    }

    public void BannerShow()
    {
        MoPub.ShowBanner(bannerAdUnit, true);
    }

    public void BannerHide()
    {
        MoPub.ShowBanner(bannerAdUnit, false);
    }

    public void BannerDestroy()
    {
        bannerRequested = false;
        bannerWanted = false;
        MoPub.DestroyBanner(bannerAdUnit);
    }

    #endregion

    #region インター

    public void InterLoad()
    {
        MoPub.RequestInterstitialAd(interAdUnit);
    }

    public void InterShow()
    {
        if (MoPub.IsInterstitialReady(interAdUnit))
        {
            // Preparation runs first; the ad is shown 0.3 s later, and PreAdCanvas is hidden 0.5 s
            // after that, 0.8 s after this call.
            _allAdManager.AdShowPreparation(true);
            StartCoroutine(waitAndInter());
        }
        else
        {
            print("mopub インター 準備されてない。applovinで");
            UnityAnalyticsSender.SendAnalytics("inter", "noAd");
            // A new MoPub request is sent so that a later InterShow may find an ad ready, while
            // Applovin covers this one.
            InterLoad();
            ApplovinManager.Instance.InterstitialShow_ApplovinDirect();
        }
    }

    IEnumerator waitAndInter()
    {
        yield return new WaitForSeconds(.3f);

        print("mopub インター表示");
        MoPub.ShowInterstitialAd(interAdUnit);
        UnityAnalyticsSender.SendAnalytics("inter", "suceeded");
        yield return new WaitForSeconds(0.5f);

        _allAdManager.PreAdCanvas.SetActive(false);
    }

    #endregion

    #region リワード

    public void RewardLoad()
    {
        // It stays true until RewardedVideoLoaded runs, which happens on success and on failure.
        IsNowLoading_Reward = true;
        MoPub.RequestRewardedVideo(rewardAdUnit);
    }

    // ロード完了・失敗のどちらでも呼ばれる
    public void RewardedVideoLoaded()
    {
        IsNowLoading_Reward = false;
    }

    public bool IsRewardLoaded()
    {
        return MoPub.HasRewardedVideo(rewardAdUnit);
    }

    public void RewardShow()
    {
        if (IsRewardLoaded())
        {
            print("mopub リワード表示");
            _allAdManager.AdShowPreparation(false);
            MoPub.ShowRewardedVideo(rewardAdUnit);
            UnityAnalyticsSender.SendAnalytics("reward", "suceeded");
        }
        else
        {
            print("mopub リワード準備できてない。applovinで");
            UnityAnalyticsSender.SendAnalytics("reward", "noAd");
            RewardLoad();
            ApplovinManager.Instance.RewardShow_ApplovinDirect();
        }
    }

    #endregion

    public void AdLoaded(string adUnitId)
    {
        print("mopub ロード完了 : " + adUnitId);
    }

    public void AdDismissed(string adUnitId)
    {
        print("mopub 広告終了 : " + adUnitId);
        // Every unit other than interAdUnit is counted as "reward", the banner unit included.
        UnityAnalyticsSender.SendAnalytics(adUnitId == interAdUnit ? "inter" : "reward", "closed");
    }
}
