// Playing a stage: cutting rods against the cut limit, the bottom edge, retry, Home and the back key.
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>
    /// Counter is the cuts-left text shown in RemainCut.
    /// </summary>
    static string Counter => Host.Find("RemainCut").GetComponent<UnityEngine.UI.Text>().text;
    /// <summary>
    /// Pieces counts names starting with "Rod_piece", so a piece named "Rod2_piece" is not
    /// included.
    /// </summary>
    static int Pieces => Engine.AllObjects().Count(o => o.name.StartsWith("Rod_piece"));
    static bool Shown(string path) => Host.Find(path) != null;

    [Fact]
    public void SwipeAcrossTheRodCutsItIntoTwoFallingPiecesAndCountsOne()
    {
        HintTests.Stage(1);
        Assert.Equal("1", Counter);
        Input.SetMouseButton(0, true); Host.Frames(2); // a finger held: time at half speed
        Assert.Equal(0.5f, Time.timeScale);
        // The finger is lifted before the swipe. After the cut timeScale is 1 again.
        Input.SetMouseButton(0, false); Host.Frames(2);
        // The swipe at y 14 crosses the rod, taking the counter from 1 to 0. Rod is replaced by
        // two Rod_piece objects, each with FadeAndDestroy, and both are gone 1.5 seconds later.
        Host.Run("swipe -10 14 10 14");
        Assert.Equal("0", Counter);
        Assert.False(Shown("Rod"));
        var pieces = Engine.AllObjects().Where(o => o.name == "Rod_piece").ToList();
        Assert.Equal(2, pieces.Count);
        Assert.All(pieces, p => Assert.NotNull(p.GetComponent<FadeAndDestroy>()));
        Assert.Equal(1f, Time.timeScale);
        Host.Seconds(1.5f);
        Assert.Equal(0, Pieces);
    }

    [Fact]
    public void OneSwipeCountsOnceHoweverManyRodsItCuts()
    {
        HintTests.Stage(1);
        // A second rod is added in the swipe's path at y 14. One swipe yields 2 + 2 = 4 pieces,
        // yet the counter drops only once, from 1 to 0.
        B.Add<RodScript>(B.Sprite("Rod2", null, 5, 14, 1, 12));
        Host.Run("swipe -10 14 10 14");
        Assert.Equal("0", Counter);
        Assert.Equal(4, Pieces + Engine.AllObjects().Count(o => o.name == "Rod2_piece"));
    }

    [Fact]
    public void AtZeroASwipeCutsNothingAndShowsTheRetryButton()
    {
        HintTests.Stage(1);
        Host.Run("swipe -10 14 10 14");
        Assert.False(Shown("Restart"));
        // With the counter at 0 this swipe cuts nothing. The pieces stay at 2 and Restart appears.
        Host.Run("swipe -10 17 10 17");
        Assert.Equal(2, Pieces);
        Assert.Equal("0", Counter);
        Assert.True(Shown("Restart"));
    }

    [Fact]
    public void SwipeThatMissesEveryRodCountsNothing()
    {
        HintTests.Stage(1);
        // A swipe at y 0 crosses no rod, so the counter stays at 1 and Rod remains.
        Host.Run("swipe -10 0 10 0");
        Assert.Equal("1", Counter);
        Assert.True(Shown("Rod"));
        Host.Run("swipe -10 14 10 14");
        Assert.Equal("0", Counter);
    }

    [Fact]
    public void UncuttableRodIsNeverCut()
    {
        HintTests.Stage(1);
        // With CantCut set, the swipe leaves Rod whole and the counter unchanged.
        Host.Find("Rod").GetComponent<RodScript>().CantCut = true;
        Host.Run("swipe -10 14 10 14");
        Assert.True(Shown("Rod"));
        Assert.Equal("1", Counter);
    }

    [Fact]
    public void BallPastTheBottomEdgeShowsRetryWhichReloadsTheStageWithTheCounterBack()
    {
        HintTests.Stage(1);
        Host.Run("swipe -10 14 10 14");
        // The ball touching UnderEdge shows Restart.
        Host.Run("contact Ball_A UnderEdge");
        Assert.True(Shown("Restart"));
        // Restart reloads stage 1 with the counter back at 1, the rod whole and Restart hidden.
        Host.Run("press Restart"); Host.Seconds(1.5f);
        Assert.Equal("1", Host.ActiveScene);
        Assert.Equal("1", Counter);
        Assert.True(Shown("Rod"));
        Assert.False(Shown("Restart"));
    }

    [Fact]
    public void HomeButtonGoesHome()
    {
        HintTests.Stage(1);
        Host.Run("press Quit"); Host.Seconds(1.5f);
        Assert.Equal("Home", Host.ActiveScene);
    }

    [Fact]
    public void BackKeyClosesTheSkinMenuFirstThenLeavesForHome()
    {
        HintTests.Stage(1);
        Host.Run("press Skin");
        Assert.True(Shown("SkinMenu"));
        // The first back closes only the skin menu. The second leaves the stage for Home.
        Host.Run("back"); Host.Seconds(1.5f);
        Assert.False(Shown("SkinMenu"));
        Assert.Equal("1", Host.ActiveScene);
        Host.Run("back"); Host.Seconds(1.5f);
        Assert.Equal("Home", Host.ActiveScene);
    }
}
