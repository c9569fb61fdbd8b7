// The ball skin menu in a stage: buttons from the atlas, selection, unlock conditions.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkinTests
{
    /// <summary>A fresh save played through the first cut into stage 1, with the skin menu open.</summary>
    static Transform Menu()
    {
        Game.New(false);
        // The unbiased clock is fixed, so the skin-three countdown starts from a known moment.
        UnbiasedTime.Fixed = new DateTime(2024, 1, 1, 12, 0, 0);
        Host.Start();
        foreach (var c in new[] { "wait 5", "swipe -20 0 20 0", "wait 5s", "press Stages/1", "wait 3s", "press Skin", "wait 1s" }) Host.Run(c);
        Assert.Equal("1", Host.ActiveScene);
        // Content holds one child per skin. Child i is skin i, and each child's first child is its
        // selection marker.
        return Host.Find("Content").transform;
    }

    static string Text(string name) => Host.Find(name, true).GetComponent<Text>().text;

    [Fact]
    public void MenuHasSkinZeroAndOneButtonPerAtlasSpriteWithZeroSelected()
    {
        var content = Menu();
        var atlas = (UnityEngine.U2D.SpriteAtlas)B.Get(SkinChangerManager.Instance, "Atlas_Ball");
        // Content has one button for skin zero plus one per atlas sprite. With n sprites that
        // makes n + 1 children.
        Assert.Equal(1 + atlas.spriteCount, content.childCount);
        // Child 1 shows sprite ball_1, so a child's index is its skin number.
        Assert.Equal("ball_1", content.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.True(content.GetChild(0).GetChild(0).gameObject.activeSelf);
        // The selected button is scaled to 1.2, and exactly one marker is active across all the
        // children.
        Assert.Equal(1.2f, content.GetChild(0).localScale.x, 3);
        Assert.Single(Enumerable.Range(0, content.childCount), i => content.GetChild(i).GetChild(0).gameObject.activeSelf);
        // An open skin is tinted white and a locked one black.
        Assert.Equal(Color.white, content.GetChild(0).GetComponent<Image>().color);
        Assert.Equal(Color.black, content.GetChild(2).GetComponent<Image>().color);
        Assert.False(Host.Find("Locked", true).activeSelf);
    }

    [Fact]
    public void ScrollingToSkinTwoSnapsToItsPageAndShowsItsLockedCondition()
    {
        var content = Menu();
        Host.Run("drag BallScroll 0 380");
        // Each skin is one 200-unit page. A drag of 380 snaps to the nearest page, 400, which is
        // skin 2, and that moves the marker to child 2.
        Assert.Equal(400f, ((RectTransform)content).anchoredPosition.y, 3);
        Assert.True(content.GetChild(2).GetChild(0).gameObject.activeSelf);
        // Skin 2 needs three cleared levels, and none are cleared yet.
        Assert.Equal("0/3 levels", Text("UnlockText"));
        Assert.True(Host.Find("Locked").activeSelf);
        Assert.True(Host.Find("Check").activeSelf);
        Host.Run("press Choose"); // under the lock panel
        // The press writes neither the selected index nor status_ball2.
        Assert.False(PlayerPrefs.HasKey("index_SelectedBall")); Assert.False(PlayerPrefs.HasKey("status_ball2"));
    }

    [Fact]
    public void TappingSkinOneMovesTheContentToItAndAsksForAShare()
    {
        var content = Menu();
        Host.Run("press Content/Ball(Clone)");
        Host.Seconds(1);
        // Tapping skin one scrolls Content to its page at 200. It shows the share condition with
        // its ShareIcon.
        Assert.Equal(200f, ((RectTransform)content).anchoredPosition.y, 3);
        Assert.Equal("Share!", Text("UnlockText"));
        Assert.True(Host.Find("ShareIcon").activeSelf);
    }

    [Fact]
    public void SkinThreeShowsTheHoursLeftSinceFirstPlay()
    {
        Menu();
        Host.Run("drag BallScroll 0 600");
        // A drag of 600 reaches skin 3, whose wait starts at three hours.
        Assert.Equal("3:00:00", Text("UnlockText"));
        Assert.True(Host.Find("Time").activeSelf);
        Host.Run("clock 1.5");
        // The first play's start stays through a reload with no pause in between.
        foreach (var c in new[] { "press Retry", "wait 3s", "press Skin", "wait 1s", "drag BallScroll 0 600" }) Host.Run(c);
        // After 1.5 hours the wait left is 3 - 1.5 = 1.5 hours, which shows as 1:30:00.
        Assert.Equal("1:30:00", Text("UnlockText"));
        Host.Run("clock 25"); Host.Seconds(1.5f);
        // After 1.5 + 25 = 26.5 hours the play time reads 26:30:00.
        Assert.Equal("26:30:00", Text("PlayTime")); // the play time counts whole days in hours
    }

    [Fact]
    public void ThreeClearsUnlockSkinTwoAsNewAndConfirmingSavesIt()
    {
        Menu();
        Host.Run("press SkinMenu/Close");
        // Each contact clears one stage and the 4-second wait loads the next. Three clears end in
        // scene 4.
        for (int i = 1; i <= 3; i++) { Host.Run("contact Ball_A Goal"); Host.Seconds(4); }
        Assert.Equal("4", Host.ActiveScene);
        var content = Host.Find("Content", true).transform;
        Assert.True(Host.Find("SkinAlert").activeSelf);
        // Skin 2 is now open: white, with its second child (the new mark) active, status_ball2 at
        // 1 and SkinAlert shown.
        Assert.True(content.GetChild(2).GetChild(1).gameObject.activeSelf);
        Assert.True(content.GetChild(2).GetChild(0).gameObject.activeSelf);
        Assert.Equal(Color.white, content.GetChild(2).GetComponent<Image>().color);
        Assert.Equal(1, PlayerPrefs.GetInt("status_ball2"));

        Host.Run("press Skin");
        Host.Run("press Choose");
        Host.Frames(2);
        // Choose saves index 2 and clears the new mark and the SkinAlert. The marker stays on skin
        // 2.
        Assert.Equal(2, PlayerPrefs.GetInt("index_SelectedBall"));
        // Content is looked up again after the frames rather than reusing the earlier transform.
        content = Host.Find("Content", true).transform;
        Assert.False(content.GetChild(2).GetChild(1).gameObject.activeSelf);
        Assert.True(content.GetChild(2).GetChild(0).gameObject.activeSelf);
        Assert.False(Host.Find("SkinAlert", true).activeSelf);
    }
}
