/*
 * Drives the user-stage editor through Host commands and checks what ends up in the NCMB store. It
 * covers a built stage's saved fields, the rebuild on reopen, play and stop, the part limit,
 * publishing, and the play, clear and favourite counters. Stages are either built in the editor by
 * BuildAndSave or made directly with UserStageTests.Stage. They are read back with OnlyStage or
 * Get, and Open, Stage, Get and Today come in through the static import. Each test presses a slot
 * and waits before touching parts, so the editor scene has loaded.
 */
using System.Collections;
using System.Linq;
using NCMB;
using UnityEngine;
using Xunit;
using static UserStageTests;

public class EditorTests
{
    static void Run(params string[] commands) { foreach (var c in commands) Host.Run(c); }

    /// <summary>
    /// Searches every transform under InGameObjects, inactive ones included. First throws when no
    /// part has the name, so a missing part fails the test.
    /// </summary>
    static GameObject Part(string name) => Host.Find("InGameObjects", true).GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).First(g => g.name == name);

    /// <summary>
    /// found is read as soon as FindAsync returns, so this relies on the callback having already
    /// run. Single requires exactly one stored stage.
    /// </summary>
    static NCMBObject OnlyStage()
    {
        NCMBObject found = null;
        new NCMBQuery<NCMBObject>("StageClass").FindAsync((l, e) => found = l.Single());
        return found;
    }

    /// <summary>In a new stage: a rod dragged to (5, 3), turned a quarter and grown a fifth by two fingers (a slight second twist keeps both), with weight 3 at the back, Ball_B, 3 cuts, titled, saved new.</summary>
    static void BuildAndSave()
    {
        Open();
        Run("press Slot1", "wait 2s", "press CatButton_Rods", "press Add_Rod", "swipe 0 0 5 3", "pinch 5 3 15 3 5 17", "pinch 5 3 5 17 5.1 17", "slide WeightSlider 3", "press LayerBack",
            "press CatButton_Balls", "press Add_Ball_B", "press Remain3", "type TitleInput Bridge", "back", "press SaveNew", "wait 2s");
    }

    [Fact]
    public void NewStageSavesItsPartsAndReopeningRebuildsThem()
    {
        BuildAndSave();
        Assert.Equal("UserStage", Host.ActiveScene);
        var stage = OnlyStage();
        Assert.Equal("Bridge", stage["title"]);
        Assert.Equal(3L, stage["possibleCut"]);
        Assert.Equal(false, stage["isReleased"]);
        var rod = (ArrayList)((ArrayList)stage["StageInfoList"])[0];
        // Each saved number is rounded to two places before comparing, so float drift in the
        // pinched angle and scale does not break the exact match.
        Assert.Equal(new double[] { 10, 5, 3, 89.93, 0, 0, 3, 2, 1.2, 1.2 }, rod.Cast<object>().Select(v => System.Math.Round(System.Convert.ToDouble(v), 2)));
        Assert.Equal(-2L, ((ArrayList)((ArrayList)stage["StageInfoList"])[1])[0]);
        Assert.Equal("Bridge", Host.Find("Slot1/TitleFrame/Title").GetComponent<UnityEngine.UI.Text>().text);

        // Reopening the slot must rebuild the rod at (5, 3) on layer 10 with weight 3, along with
        // Ball_B and a remaining-cut text of 3.
        Run("press Slot1", "wait 2s");
        var r = Part("Rod(Clone)");
        Assert.True(Vector3.Distance(new Vector3(5, 3, 0), r.transform.position) < 0.01f);
        Assert.Equal(10, r.layer);
        Assert.Equal(3, r.GetComponent<ObjInfo>().Weight);
        Assert.NotNull(Part("Ball_B"));
        Assert.Equal("3", Host.Find("RemainText").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void PinchingFarInShrinksAPartToAFifthAtMost()
    {
        Open();
        Run("press Slot1", "wait 2s", "press CatButton_Rods", "press Add_Rod", "swipe 0 0 5 3", "pinch 5 3 20 3 6 3");
        // The fingers end far closer together than they started, and the shrink is expected to
        // stop at 0.2 scale.
        Assert.Equal(0.2f, Part("Rod(Clone)").transform.localScale.x, 3);
    }

    [Fact]
    public void PlayMakesPartsPhysicalStopRestoresThemTrashDeletes()
    {
        BuildAndSave();
        Run("press Slot1", "wait 2s", "press Play");
        var rod = Part("Rod(Clone)");
        Assert.False(rod.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(3, rod.GetComponent<Rigidbody2D>().mass);
        Assert.NotNull(rod.GetComponent<RodScript>());
        Assert.True(Host.Find("DemoManager").activeSelf);
        Assert.False(Host.Find("InEditUI", true).activeSelf);
        Assert.False(Host.Find("Hint", true).activeSelf);

        // The rod is moved during play so the test can show that Stop restores the saved position
        // rather than the played one.
        rod.transform.position = new Vector3(0, -20, 0);
        Run("press Stop", "wait 2");
        rod = Part("Rod(Clone)");
        Assert.True(rod.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Null(rod.GetComponent<RodScript>());
        Assert.True(Vector3.Distance(new Vector3(5, 3, 0), rod.transform.position) < 0.01f);

        // Swiping the rod far below the view removes it from InGameObjects.
        Run("swipe 5 3 0 -31", "wait 2");
        Assert.DoesNotContain(Host.Find("InGameObjects", true).GetComponentsInChildren<Transform>(true), t => t.name == "Rod(Clone)");
    }

    [Fact]
    public void AtMostAHundredAndOneParts()
    {
        Open();
        Run("press Slot1", "wait 2s", "press CatButton_Cubes");
        // 102 taps against a limit of 101: the extra tap adds nothing and opens Panel_CantAdd.
        for (int i = 0; i < 102; i++) Host.Run("press Add_Cube");
        Assert.Equal(101, Host.Find("PhysicsObjects").transform.childCount);
        Assert.True(Host.Find("Panel_CantAdd").activeSelf);
    }

    [Fact]
    public void ClearedThenPublishedFromClearedEditor()
    {
        Open();
        // Only a ball and a goal are placed. The stage has to be cleared in play before Publish is
        // offered on Cleared_Editor.
        Run("press Slot1", "wait 2s", "press CatButton_Balls", "press Add_Ball_B", "press CatButton_Axes", "press Add_Goal",
            "back", "press SaveNew", "wait 2s", "press Slot1", "wait 2s", "press Play", "contact Ball_B Goal(Clone)", "wait 4s");
        Assert.Equal("Cleared_Editor", Host.ActiveScene);
        Run("press Publish", "wait 2s");
        Assert.Equal("UserStage", Host.ActiveScene);
        Assert.Equal(true, OnlyStage()["isReleased"]);
        // Publishing sets isReleased and stores Today as day_Uploaded.
        Assert.Equal((long)Today, OnlyStage()["day_Uploaded"]);
    }

    [Fact]
    public void FavouriteAndLeaveCountAPlayAndTheFavourite()
    {
        Open();
        // The stage starts at played 3, completed 1 and favourited 1. Opening and favouriting it
        // must raise played to 4 and favourites to 2, leave completions at 1, and add the id to
        // the user's FavoriteStageIDList.
        string id = Stage("Ann", true, played: 3, completed: 1, favo: 1);
        Run("press NewStages", "press Slot1", "wait 2s");
        Assert.Equal("ID : " + id, Host.Find("IDText").GetComponent<UnityEngine.UI.Text>().text);
        Run("press Favo", "back", "wait 2s");
        Assert.Equal("UserStage", Host.ActiveScene);
        var s = Get("StageClass", id);
        Assert.Equal(4L, s["count_Played"]);
        Assert.Equal(2L, s["count_Fovorite"]);
        Assert.Equal(1L, s["count_Completed"]);
        Assert.Contains(id, ((ArrayList)Get("user", NCMBUser.CurrentUser.ObjectId)["FavoriteStageIDList"]).Cast<string>());
    }

    [Fact]
    public void ClearingAReleasedStageCountsTheClear()
    {
        Open();
        string id = Stage("Ann", true, played: 3, completed: 1);
        // Clearing a released stage by another author counts it: played goes from 3 to 4,
        // completed from 1 to 2, and percent_Completed becomes 2 / 4 = 0.5. Publish stays hidden.
        Run("press NewStages", "press Slot1", "wait 2s", "press ActivatePanel", "contact Ball_B Goal(Clone)", "wait 4s");
        Assert.Equal("Cleared_Editor", Host.ActiveScene);
        Assert.False(Host.Find("Publish", true).activeSelf);
        var s = Get("StageClass", id);
        Assert.Equal(4L, s["count_Played"]);
        Assert.Equal(2L, s["count_Completed"]);
        Assert.Equal(0.5, s["percent_Completed"]);
    }

    [Fact]
    public void RetryInPlayRebuildsTheStageWithItsCuts()
    {
        Open();
        Stage("Ann", true);
        // One swipe spends a cut, from 2 to 1. Retry must reload Editor with the 2 cuts back and
        // ActivatePanel shown again.
        Run("press NewStages", "press Slot1", "wait 2s", "press ActivatePanel", "swipe 0 -2 0 -8", "wait 1s");
        Assert.Equal("1", Host.Find("RemainCut").GetComponent<UnityEngine.UI.Text>().text);
        Run("press Retry", "wait 1s");
        Assert.Equal("Editor", Host.ActiveScene);
        Assert.Equal("2", Host.Find("RemainCut", true).GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Host.Find("ActivatePanel").activeSelf);
    }
}
