// Clearing a stage: the record, the clear ball and its animation, ads on clears, the last stage.
using System.Linq;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class ClearTests
{
    static GameObject Ball => Host.Find("Ball_Colorful");
    /// <summary>
    /// Counts only MoPub interstitial lines ending in " shown", so other lines about the same ad
    /// are not counted.
    /// </summary>
    static int Interstitials => Host.Log.Count(l => l.Contains("MoPub interstitial") && l.EndsWith(" shown"));

    /// <summary>
    /// Lands Ball_A on the goal and waits 3 s, which covers the 0.6 s and 1.2 s clear steps timed
    /// in the first test. Then it checks that the scene named next is active.
    /// </summary>
    static void Clear(string next)
    {
        Host.Run("contact Ball_A Goal");
        Host.Seconds(3);
        Assert.Equal(next, Host.ActiveScene);
    }

    [Fact]
    public void BallAtTheGoalRecordsTheClearAndTheClearBallCarriesOnToStageTwo()
    {
        HintTests.Stage(1);
        Host.Run("contact Ball_A Goal");
        Assert.Equal(2, PlayerPrefs.GetInt("status1"));
        Assert.Equal("1", LevelLockChecker.PreSceneName);
        Assert.NotNull(Ball);
        Assert.Single(Analytics.Events, e => e.name == "LevelPer10_1st");
        // At 0.6 s the clear ball has vibrated once, lost its Rigidbody2D and started the Cleared
        // sound, while stage 1 is still active. Stage 2 is active by 1.8 s, and the ball is gone
        // by 2.6 s.
        Host.Seconds(0.6f);
        Assert.Equal(1, MMVibrationManager.VibrateCount);
        Assert.Null(Ball.GetComponent<Rigidbody2D>());
        Assert.True(Host.Find("SEManager(Clone)/Cleared").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("1", Host.ActiveScene);
        Host.Seconds(1.2f);
        Assert.Equal("2", Host.ActiveScene);
        Assert.True(Host.Find("SEManager(Clone)/Open").GetComponent<AudioSource>().isPlaying);
        Host.Seconds(0.8f);
        Assert.Null(Ball);
        Assert.Equal(1, LevelLockChecker.StatusFromLevel(2, false));
    }

    [Fact]
    public void NoVibrationWhenTurnedOff()
    {
        HintTests.Stage(1, "isNoVibe 1");
        Clear("2");
        Assert.Equal(0, MMVibrationManager.VibrateCount);
    }

    [Fact]
    public void UpsideDownClearIsRecordedForThatWorld()
    {
        HintTests.Stage(1);
        Game.Pref("upsideDown 1");
        Host.Run("contact Ball_A Goal");
        // In the upside-down world the clear goes to its own status key, and the normal record for
        // stage 1 is left alone.
        Assert.Equal(2, PlayerPrefs.GetInt("status1_UpsideDown"));
        Assert.NotEqual(2, PlayerPrefs.GetInt("status1"));
    }

    [Fact]
    public void InterstitialOnEveryThirdClear()
    {
        HintTests.Stage(1);
        int before = Interstitials;
        Clear("2");
        Clear("3");
        Assert.Equal(before, Interstitials);
        // No interstitial is shown for the first two clears. The third shows one and resets
        // Count_ShowInterstitialOnceTo3Times to 0, so the cadence starts over.
        Clear("4");
        Assert.Equal(before + 1, Interstitials);
        Assert.Equal(0, PlayerPrefs.GetInt("Count_ShowInterstitialOnceTo3Times"));
    }

    [Fact]
    public void InterstitialOnAClearThirtySecondsAfterTheLastAd()
    {
        HintTests.Stage(1);
        // 31 s passes the 30 s gap, so even the first clear shows an interstitial.
        Host.Seconds(31);
        int before = Interstitials;
        Clear("2");
        Assert.Equal(before + 1, Interstitials);
    }

    [Fact]
    public void ClearingTheLastStageGoesHomeWithoutTheBall()
    {
        // "status119 2" marks the stage before the last one as cleared. Clearing stage 120 then
        // ends at Home by 1.7 s, and the clear ball is not carried over.
        HintTests.Stage(120, "status119 2");
        Host.Run("contact Ball_A Goal");
        Assert.Equal(2, PlayerPrefs.GetInt("status120"));
        Host.Seconds(1.7f);
        Assert.Equal("Home", Host.ActiveScene);
        Assert.Null(Host.Find("Ball_Colorful", true));
    }
}
