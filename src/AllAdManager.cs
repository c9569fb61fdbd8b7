/*
 * Routes the game's ad requests through one singleton: it decides when interstitials and rewarded
 * videos may be requested from MoPubAdManager, and handles what happens once an ad ends.
 * IsAdShowing is the shared gate. AdShowPreparation sets it and mutes audio, AdClosed restores
 * volume and clears it one real second later, and canAdShow refuses new ads in between.
 * Interstitial pacing comes from a retry counter held in memory and a PlayerPrefs counter of
 * cleared stages. A ShowAdReward_* call records which reward is pending, and the SDK listeners
 * later call RewardGive, which grants that reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AllAdManager : SingletonMonoBehaviourWithDestroy<AllAdManager>
{
    [SerializeField]
    public GameObject PreAdCanvas;

    public MoPubAdManager _mopubAdManager;

    /// <summary>
    /// Counts retries since the last stage clear; it is kept only in memory and StageCleared sets
    /// it back to zero.
    /// </summary>
    int missCount;

    //　広告表示中は他の処理をしないためのフラグ
    public bool IsAdShowing;

    // リワードハント追加による分化
    enum RewardType
    {
        Hint,
        TimeUnlock,
        Skip,
        OneUnlock
    }

    int interWaitTime = 10;

    private float lastInterShonwnTime;

    private bool volumeOff;

    /// <summary>
    /// Each ShowAdReward_* call sets this before its availability check, so it changes even when
    /// canAdShow refuses; RewardGive reads whatever value was set last.
    /// </summary>
    RewardType currentRewardType;

    void OnEnable()
    {
        print("OnEnable AllAd");
        // Cached for the banner, interstitial and reward calls below.
        _mopubAdManager = SingletonMonoBehaviourWithDestroy<MoPubAdManager>.Instance;
    }

    private static Facebook.Unity.InitDelegate onInitComplete;

    Dictionary<string, object> dict = new Dictionary<string, object>();

    void Start()
    {
        // The callback activates the app only when the SDK reports itself initialized; otherwise
        // it only logs.
        Facebook.Unity.FB.Init(() =>
        {
            if (Facebook.Unity.FB.IsInitialized)
            {
                print("FB初期化された。activateする");

                Facebook.Unity.FB.ActivateApp();
            }
            else
            {
                print("初期化できなかったよ");
            }

        }, null);
    }

    public void RetryAndInterstitialCheck()
    {

        missCount++;

        print(missCount + "回目のリトライ");

        // Example: the 7th, 14th and 28th retries force an interstitial and set flag_RemoveAds;
        // the 5th, 10th and 20th set the free-hint alert instead; the 35th takes only the 7 branch
        // because of the else; the 4 test is separate, so the 20th and 28th retries also set the
        // skip alert.
        if (missCount % 7 == 0)
        {
            ShowInterstitial_Must();
            PlayerPrefs.SetInt("flag_RemoveAds", 1);
        }
        else if (missCount % 5 == 0)
        {
            PlayerPrefs.SetInt("flag_ShowAlert_FreeHint", 1);
        }

        if (missCount % 4 == 0)
        {
            PlayerPrefs.SetInt("flag_ShowAlert_Skip", 1);
        }
    }

    public void StageCleared()
    {
        print("シーン移動時は念のためIsAdShowingをfalseに");
        IsAdShowing = false;

        print("クリア後のインタースティシャル&ミスカウントのリセット");

        missCount = 0;

        // Clearing a stage forgets the retries. If LastAdTimeCheck passes, the interstitial is
        // forced; otherwise the clear counts toward the every-third-clear rule.
        if (LevelLockChecker.LastAdTimeCheck())
        {
            print("30っ秒たったのでインター");
            ShowInterstitial_Must();
        }
        else
        {
        ShowInterstitialOnceTo3Times();
        }
    }

    public void ShowInterstitialOnceTo3Times()
    {
        // The counter persists across sessions in PlayerPrefs. Values 1 and 2 show nothing and 3
        // shows an interstitial; showInterstitial_Must then sets it back to 0, so the cycle
        // restarts.
        int count = PlayerPrefs.GetInt("Count_ShowInterstitialOnceTo3Times", 0);
        count += 1;

        print("クリア後のインタースティシャル 3回に一度出す : " + count + "回目");

        PlayerPrefs.SetInt("Count_ShowInterstitialOnceTo3Times", count);

        if (count % 3 == 0)
        {
            ShowInterstitial_Must();
        }
    }

    /// <summary>
    /// Interstitials also record the ad time and raise PreAdCanvas. Both kinds mute all audio and
    /// close the IsAdShowing gate, and AdClosed undoes the volume and the flag.
    /// </summary>
    public void AdShowPreparation(bool isInter)
    {
        //　インターの場合は表示前に演出をはさみ、その間に音量をゼロにする
        if (isInter)
        {
            //　インター表示時にセーブ
            LevelLockChecker.SaveLastAdTime();
            PreAdCanvas.SetActive(true);
        }
        AudioListener.volume = 0;

        // The flag is set through Instance, so the singleton's flag is the one that changes.
        Instance.IsAdShowing = true;
    }

    public void ShowBanner()
    {
        // Banners use the same ad-enabled check as canInterShow; hiding and destroying a banner
        // skip it.
        if (LevelLockChecker.IsNotAdEnabled())
        {
            print("IsNotAdEnabled");
            return;
        }

        _mopubAdManager.BannerShow();
    }

    public void HideBanner()
    {
        _mopubAdManager.BannerHide();
    }

    public void DestroyBanner()
    {
        _mopubAdManager.BannerDestroy();
    }

    public void ShowInterstitial_Must()
    {
        StartCoroutine(showInterstitial_Must());
    }

    //　強制的にインタースティシャルを表示する
    IEnumerator showInterstitial_Must()
    {
        // Yields first, so the checks below run on a later frame instead of inside the caller.
        yield return new WaitForSeconds(0);

        //　インタースティシャルを表示したので、クリア後の3回に一度のインターカウントをリセットする
        PlayerPrefs.SetInt("Count_ShowInterstitialOnceTo3Times", 0);

        print("インター いきます");

        // The three-clear counter was already reset above, so an interstitial that is skipped here
        // or by the checks below still restarts that cycle.
        if (SpriteSlicer2DDemoManager.Instance && SpriteSlicer2DDemoManager.Instance.StoreShowing)
        {
            print("購入中なんでインタースティシャルはださない");
            yield break;
        }

        // Needs both no ad on screen and ads enabled; the rewarded requests below check only
        // canAdShow.
        if (canAdShow() && canInterShow())
        {
            _mopubAdManager.InterShow();
        }
    }

    public void ShowAdReward_Hint()
    {
        print("リワード いきます _hint");

        currentRewardType = RewardType.Hint;

        if (canAdShow())
        {
            // Analytics records the request only when the show call was made.
            _mopubAdManager.RewardShow();
                    UnityAnalyticsSender.SendAnalytics("reward_hint", "request");

        }

    }

    public void ShowAdReward_TimeUnlock()
    {
        print("リワード いきます _timeUnlock");

        currentRewardType = RewardType.TimeUnlock;

        if (canAdShow())
        {
            _mopubAdManager.RewardShow();
                    UnityAnalyticsSender.SendAnalytics("reward_timeunlock", "request");

        }

    }

    public void ShowAdReward_Skip()
    {
        print("リワード いきます _skip");

        currentRewardType = RewardType.Skip;

        if (canAdShow())
        {
            _mopubAdManager.RewardShow();
                    UnityAnalyticsSender.SendAnalytics("reward_skip", "request");

        }

    }



    public void ShowAdReward_OneUnlock()
    {
        print("リワード いきます _oneUnlock");

        currentRewardType = RewardType.OneUnlock;

        if (canAdShow())
        {
            _mopubAdManager.RewardShow();
                    UnityAnalyticsSender.SendAnalytics("reward_oneunlock", "request");

        }

    }

    /// <summary>
    /// Logs when it refuses. The flag stays true from AdShowPreparation until one second after
    /// AdClosed.
    /// </summary>
    public bool canAdShow()
    {
        if(IsAdShowing) print("広告再生中につきキャンセル");
        return !IsAdShowing;
    }

    public bool canInterShow()
    {
        return !LevelLockChecker.IsNotAdEnabled();
    }

    /// <summary>
    /// Reached from an SDK reward callback. It ends HintManager's loading state when one exists,
    /// closes out the ad, grants the reward chosen by the last ShowAdReward_* call, and then logs
    /// that choice.
    /// </summary>
    public void RewardGive()
    {
        print("報酬を与える");

        if (HintManager.Instance)
        {
            HintManager.Instance.LoadFinish();

        }

        AdClosed();

        switch (currentRewardType)
        {
            case RewardType.Hint:
                RewardGive_Hint();
                break;
            case RewardType.TimeUnlock:
                RewardGive_TimeUnlock();
                break;
            case RewardType.Skip:
                RewardGive_Skip();
                break;
            case RewardType.OneUnlock:
                RewardGive_OneUnlock();
                break;
        }

        // Sends the enum's integer (Hint 0, TimeUnlock 1, Skip 2, OneUnlock 3); the same
        // dictionary instance is reused on every call.
        dict["reward_give"] = (int)currentRewardType;
        UnityEngine.Analytics.Analytics.CustomEvent("RewardEvent", dict);

    }

    public void RewardGive_Hint()
    {
        print("RewardGive_Hint");
        HintManager.Instance.GetHint(1);
    }

    public void RewardGive_TimeUnlock()
    {
        print("RewardGive_TimeUnlock");
        TimeKeeper.Instance.FinishTimer();

    }

    public void RewardGive_Skip()
    {
        print("RewardGive_Skip");

        // PreSceneName is taken from the saved preStageIndex before the unlock and the direct
        // scene change.
        LevelLockChecker.PreSceneName = PlayerPrefs.GetString("preStageIndex");
        LevelLockChecker.UnlockNextStageStatus();
        SpriteSlicer2DDemoManager.Instance.NextScene_Direct();

    }

    public void RewardGive_OneUnlock()
    {
        print("RewardGive_OneUnlock");
        OneUnlockManager.Instance.OneUnlock();

    }

    public void AdClosed()
    {
        print("広告が終了しました");

        // Volume returns at once, but the gate stays closed for one more second.
        StartCoroutine(_adShowingFalse());

        //　音量を戻す
        AudioListener.volume = 1;

    }


    IEnumerator _adShowingFalse()
    {
        print("1秒待つ");
        // This is a realtime wait, so a timeScale of zero does not keep the flag set.
        yield return new WaitForSecondsRealtime(1f);
        print("1秒たったのでIsAdShowing = false");
        IsAdShowing = false;
    }

}
