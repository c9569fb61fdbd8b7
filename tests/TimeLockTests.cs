// Time-locked new stages at Home: the countdown, the unlock buttons, the rows of new stages and the
// world panels.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimeLockTests
{
    static string Text(string path) => Host.Find(path, true).GetComponent<Text>().text;
    static bool Shown(string path) => Host.Find(path) != null;

    [Fact]
    public void FreshHomeCountsDownSixHoursWithTheNextStagesLocked()
    {
        HomeTests.Home();
        Host.Seconds(1.5f);
        // A six-hour wait less about 1.5 seconds shows as 5:59:5x.
        Assert.StartsWith("5:59:5", Text("TimeLeft"));
        // While the wait runs neither unlock button is shown.
        Assert.False(Shown("UnlockButton_Top")); Assert.False(Shown("UnlockButton_Buttom"));
        // The top row holds the first stage of three worlds, 1_1, 2_1 and 3_1, all locked and
        // labelled like "1-1". The bottom row is still empty.
        Assert.True(Shown("NewRow_Top/1_1/Lock")); Assert.True(Shown("NewRow_Top/2_1")); Assert.True(Shown("NewRow_Top/3_1"));
        Assert.Equal("1-1", Text("NewRow_Top/1_1/Level"));
        Assert.False(Shown("NewRow_Buttom/NewRow_Buttom_1"));
        // The wait goes on from where it was after a stage, with no pause in between.
        Host.Run("clock 1"); Host.Run("press Stages/1"); Host.Seconds(2);
        Host.Run("back"); Host.Seconds(2.5f);
        // One hour has passed, so the wait is down to 4:59.
        Assert.StartsWith("4:59:", Text("TimeLeft"));
    }

    [Fact]
    public void TimeUnlockVideoEndsTheWait()
    {
        HomeTests.Home();
        // The video ends the wait at once and counts one reward.
        Host.Run("press TimeUnlockAd"); Host.Seconds(3);
        Assert.True(Shown("UnlockButton_Top"));
        Assert.Equal(1, PlayerPrefs.GetInt("countOfReward_TimeUnlock"));
    }

    [Fact]
    public void OnceTheWaitIsOverUnlockOpensTheNextThreeStagesAndRestartsTheWait()
    {
        HomeTests.Home();
        // 6.01 hours is past the six-hour wait, so the timer shows NEW! and the top unlock button
        // appears.
        Host.Run("clock 6.01"); Host.Seconds(1.5f);
        Assert.Equal("NEW!", Text("TimeLeft"));
        Assert.True(Shown("UnlockButton_Top"));
        // Unlocking writes timeUnlocked for all three top stages. It fills the bottom row with the
        // next ones, such as 1_2 and 3_2, still locked. The wait restarts at six hours.
        Host.Run("press UnlockButton_Top"); Host.Seconds(1.5f);
        foreach (var s in new[] { "1_1", "2_1", "3_1" })
        {
            Assert.Equal(1, PlayerPrefs.GetInt("timeUnlocked" + s));
            Assert.False(Shown("NewRow_Top/" + s + "/Lock"));
        }
        Assert.True(Shown("NewRow_Buttom/1_2/Lock")); Assert.True(Shown("NewRow_Buttom/3_2"));
        Assert.False(Shown("LockUI_Top")); Assert.True(Shown("LockUI_Buttom"));
        Assert.False(Shown("UnlockButton_Buttom"));
        Assert.StartsWith("5:59:5", Text("TimeLeft"));
        // Back at Home the world panels hold the opened stages, playable.
        Host.Run("press NewRow_Top/1_1"); Host.Seconds(2);
        Assert.Equal("1_1", Host.ActiveScene);
        Host.Run("back"); Host.Seconds(2);
        // The world panel lists only opened stages: 1_1 is present and 1_2 is not.
        Assert.True(Shown("WorldContent/StageSetRect(Clone)/Stages/1_1"));
        Assert.False(Shown("WorldContent/StageSetRect(Clone)/Stages/1_2"));
        Assert.False(Shown("NewRow_Top/1_1/Lock")); Assert.True(Shown("NewRow_Buttom/1_2/Lock"));
    }

    [Fact]
    public void NewStagesSkipFullWorldsAndEndInComingSoon()
    {
        var full = new System.Collections.Generic.List<string>();
        // Every stage of world 1 is time-unlocked. The top row then takes its three stages from
        // worlds 2 and 3 only: 2_1, 3_1 and 2_2.
        for (int s = 1; s <= Scenes.WorldSize; s++) full.Add("timeUnlocked1_" + s + " 1");
        HomeTests.Home(full.ToArray());
        Assert.True(Shown("NewRow_Top/2_1")); Assert.True(Shown("NewRow_Top/3_1")); Assert.True(Shown("NewRow_Top/2_2"));
        // Three panels hold world 1's stages, one each the others'.
        Assert.Equal(5, Host.Find("WorldContent").transform.childCount);
        for (int s = 1; s <= Scenes.WorldSize; s++) full.Add("timeUnlocked2_" + s + " 1");
        for (int s = 1; s <= Scenes.WorldSize; s++) full.Add("timeUnlocked3_" + s + " 1");
        // With all three worlds full there is nothing left to offer. The top row shows ComingSoon,
        // with no timer and no new row.
        HomeTests.Home(full.ToArray());
        Assert.True(Shown("ComingSoon_Top")); Assert.False(Shown("NewTime"));
        Assert.False(Shown("NewRow_Top/NewRow_Top_1"));
    }

    [Fact]
    public void LaterWorldsAndTheEditorWaitForClears()
    {
        HomeTests.Home();
        var world2 = Host.Find("WorldContent").transform.GetChild(1);
        // The second world's panel is locked and needs 15 clears; the first world's is open. The
        // editor needs 10 clears and stays behind its locker.
        Assert.True(world2.Find("LockedPanel").gameObject.activeSelf);
        Assert.Equal("0/15", world2.Find("LockedPanel/RequiredText").GetComponent<Text>().text);
        Assert.False(Host.Find("WorldContent").transform.GetChild(0).Find("LockedPanel").gameObject.activeSelf);
        Assert.Equal("0/10", Text("Required"));
        Assert.True(Shown("EditorLocker"));
        // The tab bar holds the current (first) world: its under bar and its colour.
        Assert.Equal(-300f, Host.Find("UnderBar").transform.localPosition.x);
        // The first tab puts the under bar at x -300 and the tab background colour at red.
        Assert.Equal(Color.red, ((Material)B.Get(StageTab.Instance, "bgShader")).color);
    }
}
