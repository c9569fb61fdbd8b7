// Settings, sound, languages, device services, the back key at Home and the debug panel.
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;
using static HomeTests;

public class SettingsTests
{
    [Fact]
    public void MuteAndVibeButtonsSwitchAndSave()
    {
        Home();
        Host.Run("press MuteButton");
        // One press writes isMute 1, silences the Click source and hides NoMute. The second press
        // sets both back.
        Assert.Equal(1, PlayerPrefs.GetInt("isMute")); Assert.Equal(0f, SEManager.Instance.Click.volume);
        Assert.Null(Host.Find("NoMute"));
        Host.Run("press MuteButton");
        Assert.Equal(0, PlayerPrefs.GetInt("isMute")); Assert.Equal(1f, SEManager.Instance.Click.volume);
        Host.Run("press VibeButton");
        // The pref is inverted here: isNoVibe 1 means vibration is off, and VibeMark is hidden.
        Assert.Equal(1, PlayerPrefs.GetInt("isNoVibe")); Assert.Null(Host.Find("VibeMark"));
    }

    [Fact]
    public void MusicIsOneObjectAcrossScenesAndKeepsItsClip()
    {
        Home();
        Host.Run("press BGMButton");
        // After this press the stage scene later finds the music at volume 0, so isEnabledBGM 1
        // goes with silent music.
        Assert.Equal(1, PlayerPrefs.GetInt("isEnabledBGM"));
        var music = MainSoundScript.Instance;
        music.Play(2); var clip = music.AS.clip;
        Host.Frames(10); float t = music.AS.time;
        // Playing the same index again does not restart the clip. The time read after 10 frames is
        // unchanged.
        music.Play(2); Assert.Equal(t, music.AS.time);
        Host.Run("press Stages/1"); Host.Seconds(3);
        Assert.Equal("1", Host.ActiveScene);
        // The same instance survives the scene load, and it is the only MainSoundScript there. Its
        // clip is kept while its volume stays at 0.
        Assert.Same(music, MainSoundScript.Instance); Assert.Single(Object.FindObjectsOfType<MainSoundScript>());
        Assert.Equal(0f, music.AS.volume); Assert.Same(clip, music.AS.clip);
    }

    [Fact]
    public void BackKeyAtHomeClosesGiftFirstThenAsksToQuit()
    {
        Home();
        // GiftCanvas starts inactive, so it is found with true and opened by hand.
        var gift = Host.Find("GiftCanvas", true); gift.SetActive(true);
        Host.Run("back");
        Assert.False(gift.activeSelf); Assert.Null(DialogManager.Pending);
        // The first of these two presses opens the quit dialog and the second closes it.
        Host.Run("back"); Host.Run("back"); // the dialog takes the key as "no"
        Assert.Null(DialogManager.Pending); Assert.False(Application.HasQuit);
        Host.Run("back");
        // A fourth back opens the quit dialog again, and answering yes quits.
        Assert.Equal("Are you sure to exit the App?", DialogManager.PendingMessage);
        Host.Run("answer yes");
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void KoreanDeviceGetsKoreanTextsAndLogo()
    {
        Home("lang Korean");
        Assert.Equal("막대를 자르세요!", Host.Find("HowToPlay").GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(Host.Find("Logo_kor")); Assert.Null(Host.Find("Logo_eng"));
        // The title stays inactive until TitleLocalizer is added with its three logo fields. It is
        // only switched on after that, and on a Korean device only the KR logo stays active.
        var title = B.Go("Title"); title.SetActive(false);
        var logos = new[] { "EN", "KR", "CN" }.Select(n => B.Go(n, title.transform)).ToArray();
        B.Add<TitleLocalizer>(title, new { Logo_EN = logos[0], Logo_KR = logos[1], Logo_CN = logos[2] });
        title.SetActive(true);
        Assert.Equal(new[] { false, true, false }, logos.Select(l => l.activeSelf));
        // Pausing schedules the notifications in the device language, and back at Home opens the
        // quit dialog in that language too.
        Host.Run("pause"); Host.Run("back");
        Assert.Equal("새로운 스테이지가 언락되었습니다!", NotificationManager.Scheduled[0].Message);
        Assert.Equal("앱을 종료합니까?", DialogManager.PendingMessage);
    }

    [Fact]
    public void PauseSchedulesEightNotificationsWithTheUnplayedCount()
    {
        Home();
        // Two pauses with a resume between them still leave 8 scheduled notifications, not 16.
        Host.Run("pause"); Host.Run("resume"); Host.Run("pause");
        Assert.Equal(8, NotificationManager.Scheduled.Count);
        Assert.Equal("New stage unlocked!", NotificationManager.Scheduled[0].Message);
        Assert.Equal("You have more than 120 new stages unplayed!", NotificationManager.Scheduled[2].Message);
    }

    [Fact]
    public void DebugPanelUnlocksEveryStageAndDeletesPrefs()
    {
        Home();
        Assert.NotNull(Host.Find("Stages/120/Lock"));
        Host.Find("Debug", true).SetActive(true); // hidden from players; the test opens it
        // PrefSet2 reloads Home with every stage open, including stage 120 and its upside-down
        // twin.
        Host.Run("press PrefSet2"); Host.Run("wait 2");
        Assert.Equal("Home", Host.ActiveScene);
        Assert.Null(Host.Find("Stages/120/Lock")); Assert.Equal(1, PlayerPrefs.GetInt("status120_UpsideDown"));
        // The reload hides the panel again, so it is opened once more.
        Host.Find("Debug", true).SetActive(true);
        Host.Run("press PrefDel"); Host.Run("wait 2");
        // PrefDel sets status120 back to 0 and stage 120's Lock returns.
        Assert.Equal(0, PlayerPrefs.GetInt("status120")); Assert.NotNull(Host.Find("Stages/120/Lock"));
    }

    [Fact]
    public void LinksPermissionAndOnScreenLog()
    {
        Home();
        Host.Run("press MoreApps");
        Assert.Contains("https://example.com/more-apps", Application.OpenedUrls);
        // By this point exactly one permission request has been made.
        Assert.Equal(new[] { "android.permission.WRITE_EXTERNAL_STORAGE" }, RuntimePermissionHelper.Requests);
        // The grant falls between resumes. The success line is logged once, however many resumes
        // follow.
        Host.Run("resume"); RuntimePermissionHelper.Grant("android.permission.WRITE_EXTERNAL_STORAGE");
        Host.Run("resume"); Host.Run("resume");
        Assert.Single(Host.Log, l => l == "パーミッションリクエスト成功!");
        var log = Host.Find("LogText").GetComponent<UnityEngine.UI.Text>();
        // The plain log and the error reach LogText, each ending in a newline, with the error
        // wrapped in a red colour tag. The warning is not written. Carriage returns are stripped
        // before comparing.
        log.text = ""; Debug.Log("a"); Debug.LogWarning("w"); Debug.LogError("e");
        Assert.Equal("a\n<color=red>e</color>\n", log.text.Replace("\r", ""));
        Host.Run("press Stages/1"); Host.Seconds(3);
        // When asked from a stage scene, the request opens the game's store details link.
        ReviewManager.Instance.RequestReview();
        Assert.Contains("market://details?id=com.example.game", Application.OpenedUrls);
    }
}
