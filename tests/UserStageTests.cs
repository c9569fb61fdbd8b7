/*
 * Drives the UserStage scene end to end against a fresh backend and checks what its list slots,
 * panels and stored user records show. Each test starts a new game through Open or Seed, which
 * creates stages and the current user's favourite on the backend before any button is pressed.
 * Tests then send commands through Host.Run, wrapped by Press, and read the filled slots back with
 * Shown. Both relaunch tests save PlayerPrefs and point Host.Setup at the same data folder, so the
 * second launch sees what the first one stored.
 */
using System;
using System.Collections;
using System.Linq;
using NCMB;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UserStageTests
{
    /// <summary>A new game (a new data folder, so an empty backend), then the UserStage scene (as Home's editor button loads it) once its list is in.</summary>
    internal static void Open()
    {
        Game.New();
        SceneManager.LoadScene("UserStage");
        Host.Seconds(2);
    }

    /// <summary>
    /// Days since 1 January 2017, the unit day_Uploaded is stored in; on 11 January 2017 this is
    /// 10, and a stage with daysAgo 8 gets 2.
    /// </summary>
    public static int Today => (DateTime.Today - new DateTime(2017, 1, 1)).Days;

    /// <summary>A stage saved on the backend as the game saves one; its parts are a rod, Ball_B and the goal.</summary>
    public static string Stage(string author, bool released, int played = 0, int completed = 0, int favo = 0, int daysAgo = 0, string owner = "other")
    {
        var o = new NCMBObject("StageClass");
        o.Add("shareName", author); o.Add("userObjectID", owner); o.Add("title", author + "'s"); o.Add("isReleased", released);
        o.Add("count_Played", played); o.Add("count_Completed", completed); o.Add("count_Fovorite", favo);
        // The played check keeps a never-played stage at 0 rather than NaN; played 10 and
        // completed 4 gives 0.4.
        o.Add("day_Uploaded", Today - daysAgo); o.Add("percent_Completed", played == 0 ? 0 : (double)completed / played);
        o.Add("StageInfoList", new[] { new double[] { 10, 0, -5, 0, 0, 0, 1, 1, 1, 1 }, new double[] { -2, 0, 0, 0, 1, 0, 1, 1 }, new double[] { 2, 0, 0, 0, 2, 0, 1, 1 } });
        o.Add("possibleCut", 2);
        o.SaveAsync();
        return o.ObjectId;
    }

    public static NCMBObject Get(string cls, string id)
    {
        NCMBObject found = null;
        // The first match for objectId is taken from the query's result list.
        new NCMBQuery<NCMBObject>(cls).WhereEqualTo("objectId", id).FindAsync((l, e) => found = l[0]);
        return found;
    }

    /// <summary>The IDs the filled slots show, in order.</summary>
    static string[] Shown() => Enumerable.Range(1, 80).TakeWhile(i => !Host.Find("Slot" + i + "/NoData", true).activeSelf)
        .Select(i => Host.Find("Slot" + i, true).GetComponent<StageInfoScript>().ObjectID).ToArray();

    static string[] Press(params string[] buttons)
    {
        // An argument with a space is already a full command such as "type SearchNameField Ann";
        // "type SearchNameField" also has one and so types nothing. Any other argument becomes
        // "press" plus the button name.
        foreach (var b in buttons) Host.Run(b.Contains(' ') ? b : "press " + b);
        return Shown();
    }

    [Fact]
    public void FirstOpenSignsUpAndShowsMyEmptyListWithPlus_LaterOpensLogIn()
    {
        Open();
        string id = PlayerPrefs.GetString("user_ID");
        // The generated ID is 8 characters long and doubles as the backend user name.
        Assert.Equal(8, id.Length);
        Assert.Equal(id, NCMBUser.CurrentUser.UserName);
        Assert.Empty(Shown());
        Assert.True(Host.Find("Slot1/NoData/Plus").activeInHierarchy);

        PlayerPrefs.Save();
        var dir = Application.persistentDataPath;
        NCMBUser.LogOutAsync();
        // Reusing the same data folder keeps the saved user_ID, so the relaunch must log in rather
        // than sign up, leaving one user record.
        Host.Setup(dir);
        Host.Start();
        SceneManager.LoadScene("UserStage");
        Host.Seconds(2);
        Assert.Equal(id, NCMBUser.CurrentUser.UserName);
        Assert.Equal(1, NCMBStore.Count("user"));
        Assert.Contains("ログインに成功！", Host.Log);
    }

    [Fact]
    public void AFailedSignUpKeepsNoIdSoTheNextLaunchSignsUp()
    {
        Game.New();
        // Offline makes the sign-up fail; the scene must not store an ID, throw, or leave the
        // loading panel up.
        NCMBStore.Offline = true;
        SceneManager.LoadScene("UserStage");
        Host.Seconds(2);
        Assert.False(PlayerPrefs.HasKey("user_ID"));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("[Exception]"));
        Assert.False(Host.Find("LoadingPanel", true).activeSelf);

        PlayerPrefs.Save();
        Host.Setup(Application.persistentDataPath);
        Host.Start();
        SceneManager.LoadScene("UserStage");
        Host.Seconds(2);
        Assert.Equal(PlayerPrefs.GetString("user_ID"), NCMBUser.CurrentUser.UserName);
        Assert.True(Host.Find("Slot1/NoData/Plus").activeInHierarchy);
    }

    /// <summary>Ann's two released stages (one 8 days old, 40% cleared), Bob's released and unreleased ones,
    /// and mine; Ann's newer one is my favourite. Returns a2, a1, b1, mine.</summary>
    static string[] Seed()
    {
        Open();
        string a2 = Stage("Ann", true, played: 10, completed: 4, daysAgo: 8);
        string a1 = Stage("Ann", true, played: 5, completed: 1, favo: 2);
        string b1 = Stage("Bob", true, played: 1, favo: 5);
        Stage("Bob", false);
        string mine = Stage("No Name", false, owner: NCMBUser.CurrentUser.ObjectId);
        NCMBUser.CurrentUser.AddUniqueToList("FavoriteStageIDList", a1);
        NCMBUser.CurrentUser.SaveAsync();
        return new[] { a2, a1, b1, mine };
    }

    [Fact]
    public void MyListWithPlusAndMyFavourites()
    {
        var s = Seed();
        UserStageManager.Instance.ReloadMyStage(); // my stage was saved after the list came in
        Assert.Equal(new[] { s[3] }, Shown());
        Assert.Equal(new[] { s[3] }, Press("NewStages", "MyStages"));
        Assert.True(Host.Find("Slot2/NoData/Plus").activeInHierarchy);
        Assert.Equal(new[] { s[1] }, Press("Favorites"));
        Assert.False(Host.Find("Slot2/NoData/Plus", true).activeInHierarchy);
    }

    [Fact]
    public void NewListIsTheReleasedNewestFirstOnTheFirstPage()
    {
        var s = Seed();
        Host.Find("Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(-3000, 0);
        Assert.Equal(new[] { s[2], s[1], s[0] }, Press("NewStages"));
        // Pressing NewStages resets the scroll from -3000 to -450.
        Assert.Equal(-450, Host.Find("Content").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(Color.white, Host.Find("Mark0").GetComponent<Image>().color);
        Assert.Equal("Ann", Host.Find("Slot3/UserName").GetComponent<Text>().text);
        // Slot3 holds a2, whose rate of 4 completions out of 10 plays shows as 40.0000.
        Assert.Contains("40.0000", Host.Find("Slot3/Percent").GetComponent<Text>().text);
    }

    [Fact]
    public void RankingByFavouritesAndPlaysOverDayWeekMonthAll()
    {
        var s = Seed();
        // Favourite counts 5, 2 and 0 order b1, a1, a2; unreleased stages never appear.
        Assert.Equal(new[] { s[2], s[1], s[0] }, Press("Ranking"));
        // Play counts 10, 5 and 1 give the reverse order.
        Assert.Equal(new[] { s[0], s[1], s[2] }, Press("ByPlays"));
        // a2 is 8 days old, so only a1 and b1 are left, still ordered by plays, 5 then 1; it
        // returns once the span is a month.
        Assert.Equal(new[] { s[1], s[2] }, Press("Day"));
        Assert.Equal(new[] { s[1], s[2] }, Press("Week"));
        Assert.Equal(new[] { s[0], s[1], s[2] }, Press("Month"));
    }

    [Fact]
    public void SearchByIdAuthorAndClearRateBand()
    {
        var s = Seed();
        Assert.Equal(new[] { s[0] }, Press("Search", "type SearchIDField " + s[0], "SearchByID"));
        // Both of Ann's stages match, a1 first because it is newer.
        Assert.Equal(new[] { s[1], s[0] }, Press("type SearchNameField Ann", "SearchByName"));
        Assert.Empty(Press("type SearchNameField", "SearchByName"));
        // Among the rates 0.4 (a2), 0.2 (a1) and 0 (b1), only a2 falls in Level2.
        Assert.Equal(new[] { s[0] }, Press("SAll", "Level2", "SByPlays", "SearchByRank"));
        // b1, with no completions, is the only stage from today in Level5.
        Assert.Equal(new[] { s[2] }, Press("SDay", "Level5", "SearchByRank"));
    }

    [Fact]
    public void NameChangeIsSavedAndEmptyIsNoName()
    {
        Open();
        Host.Run("type MyName Zed");
        Assert.Equal("Zed", Get("user", NCMBUser.CurrentUser.ObjectId)["shareName"]);
        Host.Run("type MyName");
        // Clearing the field stores "No Name" rather than an empty name.
        Assert.Equal("No Name", Get("user", NCMBUser.CurrentUser.ObjectId)["shareName"]);
        Assert.Equal("No Name", Host.Find("MyName/Placeholder").GetComponent<Text>().text);
    }

    [Fact]
    public void ErrorShowsPanelAndLogsInAgain_OkGoesHome()
    {
        Open();
        NCMBStore.Offline = true;
        Host.Run("press NewStages");
        Assert.True(Host.Find("ErrorPanel").activeInHierarchy);
        Assert.Contains(Host.Log, l => l.StartsWith("ログインに失敗"));
        // The backend is back before ErrorOK, so the move to Home runs online.
        NCMBStore.Offline = false;
        Host.Run("press ErrorOK");
        Host.Seconds(1);
        Assert.Equal("Home", Host.ActiveScene);
    }
}
