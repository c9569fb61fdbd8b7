// Ads through AllAdManager and MoPubAdManager: banner, interstitial on the retry cadence, rewarded
// hint, the AppLovin fallback, removed ads and the one-at-a-time gate.
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

/// <summary>
/// Each test starts from a fresh save through HintTests.Stage or HomeTests.Home, advances simulated
/// time with Host.Seconds, and then judges ads by the host log, PlayerPrefs, audio volume and scene
/// objects.
/// </summary>
public class AdsTests
{
    /// <summary>
    /// The default of 1 means a save that never wrote remainHint counts as holding one hint.
    /// </summary>
    static int Hints => PlayerPrefs.GetInt("remainHint", 1);
    /// <summary>
    /// Counts matching log lines, so an expected count of 1 fails on a missing show and also on a
    /// repeated one.
    /// </summary>
    static int Logged(string s) => Host.Log.Count(l => l.Contains(s));

    [Fact]
    public void HomeLoadsAndShowsABanner()
    {
        HomeTests.Home();
        Host.Seconds(1);
        Assert.True(MoPub.IsBannerShowing("mopub_banner"));
        Assert.Equal(1, Facebook.Unity.FB.ActivateAppCount);
    }

    [Fact]
    public void RewardedHintMutesWhileShowingThenGivesOneHintAndAudioBack()
    {
        // The hint count starts at 0, so the later value of 1 can only come from the reward.
        HintTests.Stage(1, "remainHint 0");
        Host.Run("press Hint");
        Host.Run("press HintMenu/Watch");
        // The expected timeline runs as follows. While the video plays, audio is at 0 and
        // LoadingPanel is up. After 1.5 s, one hint is granted, the volume is back at 1 and the
        // panel is gone. IsAdShowing stays true for about one more second.
        Assert.Equal(1, Logged("[device] MoPub rewarded video"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Host.Find("LoadingPanel") != null);
        Host.Seconds(1.5f);
        Assert.Equal(1, Hints);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Null(Host.Find("LoadingPanel"));
        Assert.True(AllAdManager.Instance.IsAdShowing);
        Host.Seconds(1);
        Assert.False(AllAdManager.Instance.IsAdShowing);
    }

    [Fact]
    public void RewardedSkipOpensAndLoadsTheNextStage()
    {
        HintTests.Stage(1);
        // Four retries, 3 s apart, bring up the skip offer. Its Watch button plays a rewarded ad,
        // which must open stage 2 and store status2 as 1.
        for (int i = 1; i <= 4; i++) { Host.Run("press Retry"); Host.Seconds(3); }
        Host.Run("press SkipTimer/Watch"); Host.Seconds(3);
        Assert.Equal("2", Host.ActiveScene);
        Assert.Equal(1, PlayerPrefs.GetInt("status2"));
    }

    [Fact]
    public void WithNothingReadyAtMoPubAppLovinShowsTheRewardedHintAndTheInterstitial()
    {
        HomeTests.Home();
        // With MoPub reporting nothing ready, the rewarded hint and the later interstitial must
        // both come from AppLovin. A reward analytics event must carry the value noAd.
        MoPub.NothingReady = true;
        Host.Run("press Stages/1"); Host.Seconds(2);
        Game.Pref("remainHint 0");
        Host.Run("press Hint");
        Host.Run("press HintMenu/Watch");
        Assert.Equal(1, Logged("[device] AppLovin rewarded video shown"));
        Assert.Contains(Analytics.Events, e => e.name == "reward" && (string)e.data["value"] == "noAd");
        Host.Seconds(1.5f);
        Assert.Equal(1, Hints);
        Assert.Equal(1f, AudioListener.volume);
        Host.Seconds(1);
        AllAdManager.Instance.ShowInterstitial_Must(); Host.Seconds(1);
        Assert.Equal(1, Logged("[device] AppLovin interstitial shown"));
    }

    [Fact]
    public void AnAppLovinInterstitialThatFailedToLoadIsLoadedAgainOnTheNextMiss()
    {
        Game.New();
        // Both networks get no fill for the first load. Turning AppLovin fill back on does not
        // help the first call, which shows nothing. Only the second call shows an AppLovin
        // interstitial.
        Host.Run("nofill mopub"); Host.Run("nofill applovin"); Host.Seconds(1);
        Host.Run("nofill applovin off");
        AllAdManager.Instance.ShowInterstitial_Must(); Host.Seconds(1);
        Assert.Equal(0, Logged("[device] AppLovin interstitial shown"));
        AllAdManager.Instance.ShowInterstitial_Must(); Host.Seconds(1);
        Assert.Equal(1, Logged("[device] AppLovin interstitial shown"));
    }

    [Fact]
    public void SeventhRetryShowsAnInterstitialAndRaisesTheRemoveAdsAlert()
    {
        HintTests.Stage(1);
        // Retries one to six show no interstitial. The seventh must show one and raise the
        // remove-ads alert, with flag_RemoveAds left at 0.
        for (int i = 1; i <= 6; i++) { Host.Run("press Retry"); Host.Seconds(3); }
        Assert.Equal(0, Logged("interstitial mopub_interstitial shown"));
        Assert.Null(Host.Find("AlertRemoveAds"));
        Host.Run("press Retry"); Host.Seconds(1);
        Assert.Equal(1, Logged("interstitial mopub_interstitial shown"));
        Assert.True(Host.Find("AlertRemoveAds") != null);
        Assert.Equal(0, PlayerPrefs.GetInt("flag_RemoveAds"));
    }

    [Fact]
    public void NoAdsBlocksInterstitialAndBannerButNotRewarded()
    {
        StoreTests.Buy("removeads");
        Game.Pref("remainHint 0");
        Host.Run("press StoreMenu/Close"); Host.Seconds(1);
        // Only log lines written after the purchase are checked, so ads logged before buying
        // removeads don't count against it.
        int from = Host.Log.Count;
        AllAdManager.Instance.ShowInterstitial_Must(); Host.Seconds(2);
        AllAdManager.Instance.ShowBanner(); Host.Seconds(1);
        Host.Run("press Quit"); Host.Seconds(3);
        Host.Run("press Stages/1"); Host.Seconds(2);
        Assert.DoesNotContain(Host.Log.Skip(from), l => l.Contains("[device] MoPub interstitial") || l.Contains("[device] AppLovin interstitial") || l.Contains("MoPub banner"));
        Host.Run("press Hint");
        Host.Run("press HintMenu/Watch"); Host.Seconds(1.5f);
        Assert.Equal(1, Hints);
    }

    [Fact]
    public void ASecondRequestWhileOneShowsIsRefused()
    {
        HintTests.Stage(1, "remainHint 0");
        Host.Run("press Hint");
        Host.Run("press HintMenu/Watch");
        Host.Run("press HintMenu/Watch");
        // The 7 s wait outlasts the rewarded flow timed in the first test. That way, a second
        // Watch or interstitial that was refused cannot simply be late, and only one reward is
        // granted.
        AllAdManager.Instance.ShowInterstitial_Must(); Host.Seconds(7);
        Assert.Equal(1, Logged("[device] MoPub rewarded video mopub_rewarded shown"));
        Assert.Equal(0, Logged("interstitial mopub_interstitial shown"));
        Assert.Equal(1, Hints);
    }
}
