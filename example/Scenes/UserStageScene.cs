// The UserStage scene: players' stages from the backend. UserStageManager (kept across scenes, so
// it also carries the chosen stage into the Editor) holds the list canvas, opened by Setup2nd, and
// the loading / error panels that also show in the Editor.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the UserStage scene's objects under one UserStageManager root. These are the list canvas
/// with its category, rank and search controls, a row of pages holding the stage slots, and a
/// separate canvas of loading, error and update panels. Buttons get UserStageManager methods as
/// they are made, and the manager receives the built pieces in one later call. Each slot carries a
/// StageInfoScript whose LoadStage runs on tap. CopyManager on the same root gets sprite arrays
/// built from EditorScene.PartNames.
/// </summary>
public static class UserStageScene
{
    /// <summary>
    /// Ten pages of eight slots give 80 slots, Slot1 to Slot80, along with ten page marks.
    /// </summary>
    public const int Pages = 10, SlotsPerPage = 8;

    public static void Build()
    {
        B.Camera();
        var root = B.Go("UserStageManager");
        var usm = B.Add<UserStageManager>(root);
        B.Add<StageDataSaveSystem>(root);
        // EditorScene.PartNames must hold at least six groups, because indexes 0 to 5 go to Balls,
        // Axes, Rods, Rods_Cant, Cubes and Specials.
        var parts = EditorScene.PartNames.Select(n => n.Select(s => Sprite.Blank(s)).ToArray()).ToArray();
        B.Add<CopyManager>(root, new { Balls = parts[0], Axes = parts[1], Rods = parts[2], Rods_Cant = parts[3], Cubes = parts[4], Specials = parts[5] });

        var canvas = B.UI("Canvas_UserStage", root.transform, active: false);
        canvas.AddComponent<Canvas>();
        var c = canvas.transform;
        B.Button("Home", c, usm.BackToHome);

        // Categories: 0 my stages, 1 ranking, 2 new, 3 search (opens the search panel), 4 favourites.
        var names = new[] { "MyStages", "Ranking", "NewStages", "Search", "Favorites" };
        var search = B.Image("SearchPanel", c, active: false).gameObject;
        // The gets array lines up with names by index. The Search entry only opens the panel
        // instead of asking UserStageManager for a list.
        UnityEngine.Events.UnityAction[] gets = { usm.GetMyStageList, usm.GetStageList_Rank, usm.GetStageList_New, () => search.SetActive(true), usm.GetStageList_Favo };
        var cats = names.Select((n, i) => B.Button(n, c, gets[i]).GetComponent<Image>()).ToArray();
        // The name test holds only for the MyStages button, so its Selected mark differs from the
        // other four at the start.
        var marks = cats.Select(b => B.Image("Selected", b.transform, b.name == "MyStages").gameObject).ToArray();

        var rank = B.UI("RankMenu", c).transform;
        // Select's index is a lambda parameter, so each closure keeps its own value: Day passes 0,
        // Week 1, Month 2 and All 3.
        var rankTypes = new[] { "Day", "Week", "Month", "All" }.Select((n, i) => B.Button(n, rank, () => usm.ChangeRankType(i)).gameObject).ToArray();
        var byFavo = B.Button("ByFavorites", rank, () => usm.ChangeIsPlayRank(false)).gameObject;
        var byPlay = B.Button("ByPlays", rank, () => usm.ChangeIsPlayRank(true)).gameObject;

        // The pages: one container a page, each with its slots.
        var scroll = B.UI("StageScroll", c);
        var content = B.UI("Content", scroll.transform);
        B.Add<PageScrollRect>(scroll, new { content, cellX = 900f, pageWidth = 1080f, vertical = false });
        int n = 0;
        for (int p = 0; p < Pages; p++)
        {
            // Each page container sits at x = p * 1080, matching pageWidth, so page 3 starts at
            // 3240.
            var page = B.UI("Page", B.UI("Container" + p, content.transform, p * 1080f).transform);
            var center = B.UI("Center", page.transform);
            // The counter n is incremented before use and runs across pages, so names start at
            // Slot1 and the second page's first slot is Slot9.
            for (int s = 0; s < SlotsPerPage; s++) Slot("Slot" + (++n), center.transform);
        }
        var pageMarks = B.UI("PageMarks", c);
        // There is one mark per page, Mark0 to Mark9.
        B.Add<PageMarkManager>(pageMarks, new { Marks = Enumerable.Range(0, Pages).Select(i => B.Image("Mark" + i, pageMarks.transform)).ToArray() });

        var myName = B.UI("MyName", c).AddComponent<InputField>();
        var myNamePlaceholder = B.Text("Placeholder", myName.transform, "No Name");
        myName.placeholder = myNamePlaceholder;
        myName.onEndEdit.AddListener(usm.ChangeMyName);

        // The search panel: by stage ID, by author name, by rank and clear-rate band.
        var sp = search.transform;
        var idField = B.UI("SearchIDField", sp).AddComponent<InputField>();
        idField.onEndEdit.AddListener(usm.InputSearchID);
        var idText = B.Text("SearchIDText", sp);
        B.Button("SearchByID", sp, usm.GetStageList_Search);
        var nameField = B.UI("SearchNameField", sp).AddComponent<InputField>();
        nameField.onEndEdit.AddListener(usm.InputSearchName);
        var nameText = B.Text("SearchNameText", sp);
        B.Button("SearchByName", sp, usm.GetStageList_SearchByName);
        var sRank = new[] { "SDay", "SWeek", "SMonth", "SAll" }.Select((s, i) => B.Text(s, B.Button(s, sp, () => usm.ChangeRankType_Search(i)).transform)).ToArray();
        var sFavo = B.Button("SByFavorites", sp, () => usm.ChangeIsPlayRankButton_Search(false)).GetComponent<Image>();
        var sPlay = B.Button("SByPlays", sp, () => usm.ChangeIsPlayRankButton_Search(true)).GetComponent<Image>();
        // The six level buttons pass 0 to 5 to ChangeLevelIndex_Search, and LevelPercent starts
        // with the 70%~100% text.
        var levels = Enumerable.Range(0, 6).Select(i => B.Button("Level" + i, sp, () => usm.ChangeLevelIndex_Search(i)).GetComponent<Image>()).ToArray();
        var percent = B.Text("LevelPercent", sp, "70%~100%");
        B.Button("SearchByRank", sp, usm.GetStageList_Search_Rank);
        B.Button("CloseSearch", sp, () => search.SetActive(false));

        // Panels also shown in the Editor, so they are outside the list canvas.
        var panels = B.UI("Canvas_Panels", root.transform);
        panels.AddComponent<Canvas>();
        var loading = B.Image("LoadingPanel", panels.transform, false).gameObject;
        var error = B.Image("ErrorPanel", panels.transform, false).gameObject;
        B.Button("ErrorOK", error.transform, usm.ErrorOK);
        var update = B.Image("UpdatePanel", panels.transform, false).gameObject;
        B.Button("UpdateOK", update.transform, () => usm.PleaseUpdateActive(false));

        // This passes the built parts to the UserStageManager taken first, and PSR takes the
        // scroll object. Both IsPlayRank arrays list favourites before plays, matching the false
        // and true their buttons pass.
        B.Add<UserStageManager>(root, new
        {
            stageContentTra = content, canvas_UserStage = canvas, loadingPanel = loading, errorPanel = error, updatePanel = update,
            myNameInputField = myName, myNameInputFieldPlaceholder = myNamePlaceholder, CategoryButtons = cats, SelectedMarks = marks,
            RankCategoryButtons = rankTypes, IsPlayRankButtons = new[] { byFavo, byPlay }, PSR = scroll, selectedColor = new Color(1f, 0.8f, 0.2f),
            inputSearchIDText = idText, searchInputField = idField, inputSearchIDText_Name = nameText, searchInputField_Name = nameField,
            searchPanel = search, RankTypeButtons_Search = sRank, IsPlayRankButton_Search = new[] { sFavo, sPlay }, LevelButtons_Search = levels,
            levelPercentText = percent,
        });
        B.Add<UserStageScript>(B.Go("UserStageScript"));
    }

    /// <summary>A stage slot: a tap opens its stage (or, empty with the plus, a new one).</summary>
    static void Slot(string name, Transform parent)
    {
        var b = B.Button(name, parent);
        var t = b.transform;
        var sis = B.Add<StageInfoScript>(b.gameObject);
        // LoadStage goes to the click before the second call supplies the slot's texts and images.
        b.onClick.AddListener(sis.LoadStage);
        // Plus sits under NoData, so it shows only while NoData's object is active.
        var noData = B.Image("NoData", t, false).gameObject;
        B.Add<StageInfoScript>(b.gameObject, new
        {
            publishedObj = B.Image("Published", t, false), inEditObj = B.Image("InEdit", t, false), userNameText = B.Text("UserName", t),
            titleText = B.Text("Title", B.UI("TitleFrame", t).transform), favoText = B.Text("Favorites", t), playText = B.Text("Plays", t),
            percentText = B.Text("Percent", t), noData, plusImage = B.Image("Plus", noData.transform, false), copyPanelTra = B.UI("Copy", t),
        });
    }
}
