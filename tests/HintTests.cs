// Hints in a stage: spending, the hint menu, the retry-count offers and the comeback gift.
using UnityEngine;
using Xunit;

public class HintTests
{
    /// <summary>A save with the given prefs, played Home, then stage N tapped on the grid.</summary>
    internal static void Stage(int n, params string[] prefs)
    {
        HomeTests.Home(prefs);
        Host.Run("press Stages/" + n); Host.Seconds(2);
        // The active scene is named after the stage number, so this confirms the tap opened stage
        // n.
        Assert.Equal("" + n, Host.ActiveScene);
    }

    /// <summary>
    /// The default of 1 matches a new save's starting hint.
    /// </summary>
    static int Hints => PlayerPrefs.GetInt("remainHint", 1);
    static bool Shown(string path) => Host.Find(path) != null;

    [Fact]
    public void FirstViewOfAStageHintSpendsOneLaterViewsAreFree()
    {
        Stage(1);
        // The first view of a stage's hint spends the starting hint, 1 to 0. A second press shows
        // it again without spending anything or opening the menu.
        Host.Run("press Hint");
        Assert.Equal(0, Hints);
        Assert.True(Shown("Hints/1"));
        Assert.Equal("0", Host.Find("RemainHint").GetComponent<UnityEngine.UI.Text>().text);
        Host.Run("press Hint");
        Assert.Equal(0, Hints);
        Assert.False(Shown("HintMenuBackground"));
    }

    [Fact]
    public void NoHintLeftOpensTheHintMenuAndBackClosesIt()
    {
        // "status1 2" marks stage 1 cleared so stage 2 can be played with no hints left.
        Stage(2, "status1 2", "remainHint 0");
        Host.Run("press Hint");
        Assert.True(Shown("HintMenuBackground"));
        Assert.False(Shown("Hints/2"));
        // back must close the hint menu within 0.5 s without spending anything.
        Host.Run("back"); Host.Seconds(0.5f);
        Assert.False(Shown("HintMenuBackground"));
        Assert.Equal(0, Hints);
    }

    [Fact]
    public void MoreThanAThousandHintsIsInfinite()
    {
        // After the infinite-hints purchase, the stage must show the InfinityMode marker, and the
        // count must read 2001 after a hint press.
        StoreTests.Buy("infinitehints");
        Host.Run("press StoreMenu/Close"); Host.Run("press Quit"); Host.Seconds(3);
        Host.Run("press Stages/1"); Host.Seconds(2);
        Assert.True(Shown("InfinityMode"));
        Host.Run("press Hint");
        Assert.Equal(2001, Hints);
        Assert.True(Shown("Hints/1"));
    }

    [Fact]
    public void FourthRetryOffersTheSkipFifthTheFreeHintForNineSeconds()
    {
        Stage(1);
        // Retries one to three offer nothing. The fourth offers the skip and the fifth the free
        // hint. The free hint must be gone 3 + 7 = 10 s after its retry, which is past its nine
        // seconds.
        for (int i = 1; i <= 3; i++) { Host.Run("press Retry"); Host.Seconds(3); }
        Assert.False(Shown("SkipTimer"));
        Host.Run("press Retry"); Host.Seconds(3);
        Assert.True(Shown("SkipTimer"));
        Assert.False(Shown("FreeHintTimer"));
        Host.Run("press Retry"); Host.Seconds(3);
        Assert.True(Shown("FreeHintTimer"));
        Host.Seconds(7);
        Assert.False(Shown("FreeHintTimer"));
    }

    [Fact]
    public void PendingRemoveAdsFlagRaisesTheAlertOnceInTheSystemLanguage()
    {
        HomeTests.Home();
        // With the system language set to Japanese, a pending flag_RemoveAds raises only the JP
        // alert on entering a stage. The flag is reset to 0, so it fires once.
        Host.Run("lang Japanese"); Game.Pref("flag_RemoveAds 1");
        Host.Run("press Stages/1"); Host.Seconds(2);
        Assert.True(Shown("AlertRemoveAds/JP"));
        Assert.False(Shown("AlertRemoveAds/EN"));
        Assert.Equal(0, PlayerPrefs.GetInt("flag_RemoveAds"));
    }

    [Fact]
    public void ThirdReturnFromTheBackgroundShowsTheGiftAndBackGiftAddsAHint()
    {
        Stage(1);
        // Two pause-and-resume pairs show nothing, and the third shows the gift. Its Gift button
        // adds a hint, 1 to 2, updates RemainHint and closes the canvas.
        Host.Run("pause"); Host.Run("resume");
        Host.Run("pause"); Host.Run("resume");
        Assert.False(Shown("GiftCanvas"));
        Host.Run("pause"); Host.Run("resume");
        Assert.True(Shown("GiftCanvas"));
        Host.Run("press GiftCanvas/Gift");
        Assert.Equal(2, Hints);
        Assert.Equal("2", Host.Find("RemainHint").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(Shown("GiftCanvas"));
    }

    [Fact]
    public void SecondReturnAfterNinetySecondsShowsTheGiftAtMostTwice()
    {
        // Starting from giftedCount 1, a second return 90 s after the first shows the gift. After
        // it is closed, three more returns show nothing, and giftedCount ends at 3.
        Stage(1, "giftedCount 1");
        Host.Run("pause"); Host.Run("resume");
        Host.Seconds(90);
        Host.Run("pause"); Host.Run("resume");
        Assert.True(Shown("GiftCanvas"));
        Host.Run("press GiftCanvas/Close");
        for (int i = 0; i < 3; i++) { Host.Run("pause"); Host.Run("resume"); }
        Assert.False(Shown("GiftCanvas"));
        Assert.Equal(3, PlayerPrefs.GetInt("giftedCount"));
    }
}
