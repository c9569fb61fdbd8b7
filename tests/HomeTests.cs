// The start scene's way Home, Home's stage grid, the one-stage unlock offer and the upside-down world.
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
    /// <summary>A save with the given "KEY VALUE" prefs (or "lang L", the device's language), played through the first cut to Home.</summary>
    internal static void Home(params string[] setup)
    {
        Game.New(false);
        // An entry that begins with "lang " is a host command that sets the device language. Every
        // other entry goes to Game.Pref as a KEY VALUE pair.
        foreach (var p in setup) if (p.StartsWith("lang ")) Host.Run(p); else Game.Pref(p);
        Host.Start();
        foreach (var c in new[] { "wait 5", "swipe -20 0 20 0", "wait 5s" }) Host.Run(c);
        Assert.Equal("Home", Host.ActiveScene);
    }

    /// <summary>
    /// Shown is true only when Host.Find returns an object for the path. A path that matches
    /// nothing therefore counts as hidden.
    /// </summary>
    static bool Shown(string path) => Host.Find(path) != null;

    [Fact]
    public void FreshGridOpensStageOneAndTappingItLoadsTheStage()
    {
        Home();
        // With a fresh save, stage 1 has no Lock child and stage 2 does.
        Assert.False(Shown("Stages/1/Lock"));
        Assert.True(Shown("Stages/2/Lock"));
        // The grid runs to Stages/120, so no Slot121 is found, even when Find is passed true.
        Assert.Null(Host.Find("Slot121", true));
        Host.Run("press Stages/1"); Host.Seconds(2);
        Assert.Equal("1", Host.ActiveScene);
        // Playing from the normal grid leaves the upsideDown pref at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("upsideDown"));
    }

    [Fact]
    public void ClearedStageIsCheckedAndOpensTheNextOnly()
    {
        // A status value of 2 marks a clear. Stage 1 gets its Check, stage 2 opens without a
        // Check, and stage 3 stays locked, so one clear opens exactly one more stage.
        Home("status1 2");
        Assert.True(Shown("Stages/1/Check"));
        Assert.False(Shown("Stages/2/Lock")); Assert.False(Shown("Stages/2/Check"));
        Assert.True(Shown("Stages/3/Lock"));
    }

    [Fact]
    public void ANewDayOpensOneMoreStage()
    {
        Home();
        // Clock hours are advanced, as in the skin tests where "clock 1.5" gives 1:30:00. Here 25
        // hours is more than a day. Home only shows the extra open stage after it is rebuilt,
        // which is why the test plays stage 1 and comes back.
        Host.Run("clock 25");
        Host.Run("press Stages/1"); Host.Seconds(2);
        Host.Run("back"); Host.Seconds(2);
        Assert.Equal("Home", Host.ActiveScene);
        Assert.False(Shown("Stages/2/Lock"));
        Assert.True(Shown("Stages/3/Lock"));
    }

    [Fact]
    public void EditorButtonIsUnderItsLockUntilTenClears()
    {
        Home();
        // With no clears the press does not leave Home.
        Host.Run("press EditorButton"); Host.Seconds(1);
        Assert.Equal("Home", Host.ActiveScene);
        // The range produces "status1 2" through "status10 2", which is ten cleared stages, enough
        // to open the editor.
        Home(Enumerable.Range(1, 10).Select(i => "status" + i + " 2").ToArray());
        Host.Run("press EditorButton"); Host.Seconds(2);
        Assert.Equal("UserStage", Host.ActiveScene);
    }

    [Fact]
    public void LockedStageOffersTheVideoThatUnlocksIt()
    {
        Home();
        Host.Run("press Stages/2");
        Assert.True(Shown("OneUnlockOffer"));
        Host.Run("back");
        Assert.False(Shown("OneUnlockOffer"));
        // Closing the offer with the back key leaves no pending dialog.
        Assert.Null(DialogManager.Pending);
        // Watching the video writes status2 as 1, which means open but not cleared, unlike the 2 a
        // clear writes. Home is then shown with the offer gone.
        Host.Run("press Stages/2"); Host.Run("press OneUnlockWatch"); Host.Seconds(3);
        Assert.Equal(1, PlayerPrefs.GetInt("status2"));
        Assert.Equal("Home", Host.ActiveScene);
        Assert.False(Shown("Stages/2/Lock"));
        Assert.False(Shown("OneUnlockOffer"));
    }

    [Fact]
    public void UpsideDownToggleShowsAfterWorldStageOneAndReloadsHomeFlipped()
    {
        Home();
        Assert.False(Shown("UpsideDownToggle"));
        Home("status1_1 2");
        // The reference is taken before the toggle. The reload destroys that grid, and Unity's
        // overloaded == then reports it as null.
        var grid = Host.Find("Grid");
        Host.Run("press UpsideDownToggle"); Host.Seconds(2);
        Assert.True(grid == null);
        Assert.Equal(1, PlayerPrefs.GetInt("upsideDown"));
        Assert.True(Shown("World_UpsideDown")); Assert.False(Shown("World_Normal"));
        // After the flip the camera's y matches the CamPosi_Stages marker.
        Assert.Equal(Host.Find("CamPosi_Stages").transform.position.y, Camera.main.transform.position.y);
        Host.Run("press UpsideDownToggle"); Host.Seconds(2);
        Assert.Equal(0, PlayerPrefs.GetInt("upsideDown"));
        Assert.True(Shown("World_Normal"));
    }

    [Fact]
    public void UpsideDownStagePlaysWithTheCameraTurned()
    {
        // The upside-down world has its own keys with a "_UpsideDown" suffix. Pressing its locked
        // stage 2 brings no video offer.
        Home("upsideDown 1", "status1_UpsideDown 1");
        Assert.True(Shown("Stages_UpsideDown/2/Lock"));
        Host.Run("press Stages_UpsideDown/2");
        Assert.False(Shown("OneUnlockOffer"));
        Host.Run("press Stages_UpsideDown/1"); Host.Seconds(2);
        Assert.Equal("1", Host.ActiveScene);
        // The stage camera is turned 180 degrees about z, compared to one decimal place.
        Assert.Equal(180f, Camera.main.transform.eulerAngles.z, 1);
        Assert.Null(Host.Find("Hint"));
    }
}
