// Sharing through the device's share sheet, the screenshot panel after a clear, and the replay on Cleared_Editor.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static HomeTests;
using Shares = SocialConnector.SocialConnector;

public class SharingTests
{
    /// <summary>
    /// Every share message on Home has to contain this links text.
    /// </summary>
    const string Links = "[Android] https://android.example/";

    /// <summary>
    /// The screenshot is written to this path under persistentDataPath, and the share refers to it.
    /// </summary>
    static string Image => Application.persistentDataPath + "/image.png";

    /// <summary>
    /// Line gives the index of the last log line containing part, or -1 if there is none. Comparing
    /// two indices checks which event came later.
    /// </summary>
    static int Line(string part) => Host.Log.FindLastIndex(l => l.Contains(part));

    [Fact]
    public void ShareOnHomeTakesTheScreenshotWithoutTheBannerAndSharesTheMessage()
    {
        Home();
        Host.Run("press ShareButton");
        // The banner is hidden before the screenshot and shown again after it, so it is not in the
        // picture.
        Assert.True(Line("banner mopub_banner hidden") < Line("[device] screenshot"));
        Assert.True(Line("[device] screenshot") < Line("banner mopub_banner shown"));
        Assert.True(File.Exists(Image));
        // Nothing is shared straight away. The share appears only after the two-second wait.
        Assert.Empty(Shares.Shares);
        Host.Run("wait 2s");
        var shared = Shares.Shares.Single();
        Assert.StartsWith("I love ", shared.text);
        Assert.Contains(Links, shared.text);
        Assert.Equal(Image, shared.imagePath);
        // A ShareImage component on a new object shares the same image path.
        new GameObject("ShareImage").AddComponent<SocialConnector.ShareImage>().share();
        Assert.Equal(Image, Shares.Shares.Last().imagePath);
    }

    [Fact]
    public void ShareInJapaneseSharesTheJapaneseMessage()
    {
        Home("lang Japanese");
        Host.Run("press ShareButton");
        Host.Run("wait 2s");
        Assert.Contains("をプレイしてるよ \n #", Shares.Shares.Single().text);
    }

    [Fact]
    public void SharingTheTitlePictureFromTheLockedSkinUnlocksSkinOneTwoSecondsLater()
    {
        Home();
        // Content/Ball(Clone) is skin one in the skin menu, whose condition is a share.
        foreach (var c in new[] { "press Stages/1", "wait 3s", "press Skin", "press Content/Ball(Clone)", "wait 1s" }) Host.Run(c);
        Host.Run("press ShareIcon");
        Host.Run("wait 1");
        Assert.StartsWith("I love ", Shares.Shares.Single().text);
        Assert.True(File.Exists(Image));
        Host.Run("wait 1s");
        // One second after the share the shared flag is still 0. It becomes 1 only after the later
        // waits, together with status_ball1 and the SkinAlert.
        Assert.Equal(0, PlayerPrefs.GetInt("shared"));
        Host.Run("wait 1s");
        Host.Run("wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("shared"));
        Assert.Equal(1, PlayerPrefs.GetInt("status_ball1"));
        Assert.True(Host.Find("SkinAlert").activeSelf);
    }

    [Fact]
    public void ClearedStageScreenshotSlidesInOverTheNextStageAndSharesTheStageNameButNotWhileThePanelCloses()
    {
        Home();
        Host.Run("press Stages/1"); Host.Run("wait 3s");
        // The ball reaching the goal clears stage 1. The screenshot is written while scene 1 is
        // still active, and scene 2 loads after it.
        Host.Run("contact Ball_A Goal"); Host.Run("wait 1");
        Assert.True(File.Exists(Image)); Assert.Equal("1", Host.ActiveScene);
        Host.Run("wait 2s");
        Assert.Equal("2", Host.ActiveScene);
        // The panel slides in over stage 2 with its close button hidden. The screenshot's sprite
        // is set after the next wait.
        Assert.False(Host.Find("ButtonClose", true).activeSelf);
        Host.Run("wait 2s");
        Assert.NotNull(Host.Find("ScShoImage").GetComponent<UnityEngine.UI.Image>().sprite);
        // Pressing ScShoBack while the panel is closing shares nothing. Once the close has
        // finished, the same press shares the stage name with the image.
        Host.Run("press ButtonClose");
        Host.Run("press ScShoBack");
        Assert.Empty(Shares.Shares);
        Host.Run("wait 1s");
        Host.Run("press ScShoBack");
        var shared = Shares.Shares.Single();
        Assert.StartsWith("Stage1 #", shared.text);
        Assert.Equal(Image, shared.imagePath);
    }

    [Fact]
    public void ClearedUserStageSharesItsIdWithTheClearsImageAndPlaysTheReplay()
    {
        UserStageTests.Open();
        string id = UserStageTests.Stage("Ann", true);
        // The user stage is played from the NewStages list until Ball_B reaches the spawned goal,
        // which leads to Cleared_Editor.
        foreach (var c in new[] { "press NewStages", "press Slot1", "wait 2s", "press ActivatePanel", "contact Ball_B Goal(Clone)", "wait 4s" }) Host.Run(c);
        Assert.Equal("Cleared_Editor", Host.ActiveScene);
        Assert.True(File.Exists(Image));
        int shot = Line("[device] screenshot");
        Host.Run("press Share"); Host.Run("wait 1");
        // Share on Cleared_Editor takes no new screenshot. The last screenshot line is still the
        // one written on the clear.
        Assert.Equal(shot, Line("[device] screenshot"));
        var shared = Shares.Shares.Single();
        Assert.StartsWith("STAGE ID : " + id + "\n #", shared.text);
        Assert.Equal(Image, shared.imagePath);
        Host.Run("press ReplayButton");
        // The replay is played with an empty stagename value.
        Assert.Equal("stagename=", Everyplay.Played.Single());
    }

    [Fact]
    public void UnreleasedEditedStageShareNamesNoStageId()
    {
        Game.New();
        SceneManager.LoadScene("UserStage"); Host.Frames(5);
        var usm = SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance;
        // The stage gets an ID but is never released. Its share starts with "#" and carries no
        // "STAGE ID" line.
        usm.CurrentStageID = "abc123";
        SceneManager.LoadScene("Cleared_Editor"); Host.Frames(2);
        Host.Run("press Share"); Host.Run("wait 1");
        Assert.StartsWith("#", Shares.Shares.Last().text);
    }
}
