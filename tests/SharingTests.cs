// Sharing through the device's share sheet, and the replay on the Cleared scene (issue 11).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static HomeTests;
using Shares = SocialConnector.SocialConnector;

public class SharingTests
{
    const string Links = "[Android] https://android.example/";

    static string Image => Application.persistentDataPath + "/image.png";

    static int Line(string part) => Host.Log.FindLastIndex(l => l.Contains(part));

    [Fact]
    public void ShareOnHomeTakesTheScreenshotWithoutTheBannerAndSharesTheMessage()
    {
        Home();
        Host.Run("press ShareButton");
        Assert.True(Line("banner mopub_banner hidden") < Line("[device] screenshot"));
        Assert.True(Line("[device] screenshot") < Line("banner mopub_banner shown"));
        Assert.True(File.Exists(Image));
        Assert.Empty(Shares.Shares);
        Host.Run("wait 2s");
        var shared = Shares.Shares.Single();
        Assert.StartsWith("I love ", shared.text);
        Assert.Contains(Links, shared.text);
        Assert.Equal(Image, shared.imagePath);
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
        foreach (var c in new[] { "press Stages/1", "wait 3s", "press Skin", "press Content/Ball(Clone)", "wait 1s" }) Host.Run(c);
        Host.Run("press ShareIcon");
        Host.Run("wait 1");
        Assert.StartsWith("I love ", Shares.Shares.Single().text);
        Assert.True(File.Exists(Image));
        Host.Run("wait 1s");
        Assert.Equal(0, PlayerPrefs.GetInt("shared"));
        Host.Run("wait 1s");
        Host.Run("wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("shared"));
        Assert.Equal(1, PlayerPrefs.GetInt("status_ball1"));
        Assert.True(Host.Find("SkinAlert").activeSelf);
    }

    /// <summary>Stage 1 cleared (recorded from its arrival), then the Cleared scene.</summary>
    static void Cleared()
    {
        Home();
        Host.Run("press Stages/1"); Host.Run("wait 3s");
        Assert.True(Everyplay.IsRecording());
        Host.Run("contact Ball_A Goal"); Host.Run("wait 4s");
        SceneManager.LoadScene("Cleared"); Host.Frames(2);
    }

    [Fact]
    public void ClearedScreenshotSharesTheStageNameButNotWhileThePanelCloses()
    {
        Cleared();
        CanvasScreenShot.Instance.Close();
        Host.Run("press ScShoBack");
        Assert.Empty(Shares.Shares);
        Host.Run("wait 1s");
        Host.Run("press ScShoBack");
        Assert.StartsWith("Stage1 #", Shares.Shares.Single().text);
    }

    [Fact]
    public void ScreenCaptureBecomesACuttableSpriteAndOpensCleared()
    {
        HintTests.Stage(1);
        // goScreenCapture is internal to the game and no game code calls it yet: reached by name.
        var capture = typeof(RodScript).Assembly.GetType("goScreenCapture").GetMethod("LoadScreenshot");
        SpriteSlicer2DDemoManager.Instance.StartCoroutine((System.Collections.IEnumerator)capture.Invoke(null, null)); Host.Frames(2);
        Assert.Equal("Cleared", Host.ActiveScene);
        Assert.True(File.Exists(Image));
        var shot = Host.Find("ScreenImage");
        Assert.NotNull(shot.GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(shot.GetComponent<BoxCollider2D>()); Assert.NotNull(shot.GetComponent<RodScript>());
    }

    [Fact]
    public void ReplayOnClearedPlaysTheLastRecordingWithTheStageName()
    {
        Cleared();
        Host.Run("press ReplayButton");
        Assert.Equal("stagename=1", Everyplay.Played.Single());
    }

    [Fact]
    public void EditedStageShareNamesTheStageIdOnlyWhenReleased()
    {
        Game.New();
        SceneManager.LoadScene("UserStage"); Host.Frames(5);
        var usm = SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance;
        usm.CurrentStageID = "abc123";
        SceneManager.LoadScene("Cleared_Editor"); Host.Frames(2);
        Host.Run("press Share"); Host.Run("wait 1");
        Assert.StartsWith("#", Shares.Shares.Last().text);
        usm.CurrentIsReleased = true;
        Host.Run("press Share"); Host.Run("wait 1");
        Assert.StartsWith("STAGE ID : abc123\n #", Shares.Shares.Last().text);
    }
}
