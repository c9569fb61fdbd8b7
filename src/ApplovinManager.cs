/*
 * Shows AppLovin interstitials and rewarded videos directly, using AllAdManager for the shared
 * mute and IsAdShowing state. The SDK is initialized on enable, both ad kinds are preloaded in
 * Start, and this object is registered as the listener so SDK event strings reach
 * onAppLovinEventReceived. A show call checks readiness first and reloads on a miss. A hidden-ad
 * event closes the ad through AllAdManager, grants the reward for rewarded ads and loads the next
 * ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ApplovinManager : SingletonMonoBehaviour<ApplovinManager>
{
    AllAdManager _allAdManager;

    void OnEnable()
    {
        _allAdManager = SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance;
        print("applovin初期化");
        AppLovin.InitializeSdk();
    }

    // Start is called before the first frame update
    void Start()
    {
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();

        // name is this GameObject's name, and the SDK addresses its events to the object by that
        // name.
        AppLovin.SetUnityAdListener(name);

    }


    #region applovin演出無し表示

    /// <summary>
    /// applovinで表示
    /// </summary>
    public void InterstitialShow_ApplovinDirect()
    {
        if (AppLovin.IsPreloadedInterstitialVideo())
        {
            //演出の関係上applovinの方が長く見せてないと怪しいので少し待たせてあげる
            _allAdManager.AdShowPreparation(true);
            // The overlay shows for 0.7 seconds before the ad and is hidden 0.5 seconds after the
            // show call.
            StartCoroutine(waitAndInter());
        }
        else
        {
            print("applovin インター 準備されてない");
            // Reloads on a miss, as the rewarded path does, so that a later request can succeed.
            AppLovin.PreloadInterstitial();
            UnityAnalyticsSender.SendAnalytics("inter", "noAd2");
        }
    }

    IEnumerator waitAndInter()
    {
        // These are scaled-time waits, so they only advance while Time.timeScale is above zero.
        yield return new WaitForSeconds(.7f);

        print("applovin インター表示");
        AppLovin.ShowInterstitial();
        UnityAnalyticsSender.SendAnalytics("inter", "suceeded2");
        yield return new WaitForSeconds(0.5f);

        _allAdManager.PreAdCanvas.SetActive(false);

    }

    public void RewardShow_ApplovinDirect()
    {

        if (AppLovin.IsIncentInterstitialReady())
        {
            print("applovin 直でreward");
            // false means no PreAdCanvas; only the mute and the IsAdShowing flag apply.
            _allAdManager.AdShowPreparation(false);
            AppLovin.ShowRewardedInterstitial();
            UnityAnalyticsSender.SendAnalytics("reward", "suceeded2");
        }
        else
        {
            print("applovin リワード準備できてないよ");
            AppLovin.LoadRewardedInterstitial();
            UnityAnalyticsSender.SendAnalytics("reward", "noAd2");
        }

    }



    #endregion

    /// <summary>
    /// Matches by substring. The rewarded checks and the interstitial checks are two separate
    /// chains, so each event string is tested against both.
    /// </summary>
    private void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            print("applovin リワードApprovedInfo");
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
            print("applovin リワードLoaded");
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            print("applovin リワードLoad失敗");
            UnityAnalyticsSender.SendAnalytics("reward", "noAd2_failed");
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            print("applovin リワードHide");
            _allAdManager.AdClosed();
            // RewardGive grants whatever AllAdManager's currentRewardType names; the next rewarded
            // ad is loaded afterwards.
            _allAdManager.RewardGive();
            UnityAnalyticsSender.SendAnalytics("reward", "closed2");

            AppLovin.LoadRewardedInterstitial();

        }

        if (ev.Contains("DISPLAYEDINTER"))
        {
            print("applovin インターDesplayed");
        }

        else if (ev.Contains("LOADEDINTER"))
        {
            print("applovin インターロードした");
        }
        else if (ev.Contains("LOADINTERFAILED"))
        {
            print("applovin インターロード失敗");
            UnityAnalyticsSender.SendAnalytics("inter", "noAd2_failed");
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            print("applovin インターHide");
            _allAdManager.AdClosed();
            AppLovin.PreloadInterstitial();
            UnityAnalyticsSender.SendAnalytics("inter", "closed2");
        }

    }

}
