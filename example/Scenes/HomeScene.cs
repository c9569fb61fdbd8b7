// The Home scene: the numbered stage grid (and its upside-down twin), the three worlds' panels with
// the rows of new stages and their countdown, the one-stage unlock offer, settings and the hint/store
// manager that answers the back key.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class HomeScene
{
    public static void Build()
    {
        B.Camera();
        var canvas = B.Canvas().transform;

        // Camera points: 0 the title with the opening hole, 1 the stage select.
        var posTitle = B.Go("CamPosi_Title", null, 0, 0);
        var posStages = B.Go("CamPosi_Stages", null, 0, -100);
        B.Add<TransitionerManager>(B.Go("TransitionerManager"));
        var manager = B.Go("HomeManager");
        B.Add<HomeSceneManager>(manager);
        // The list index is what ChangeCamPosi takes: 0 is the title point and 1 the stage point
        // 100 below, so the start button's 1 moves to the stage select.
        var cpc = B.Add<CamPosiController>(manager, new { CamPosiTras = new List<Transform> { posTitle.transform, posStages.transform }, changeSpeed = 1f });
        B.Button("StartButton", canvas, () => cpc.ChangeCamPosi(1));
        var hole = B.Image("Hole", canvas);
        B.Add<HoleView>(hole.gameObject, new { material = new Material((Shader)null), duration = 1f, customEasing = AnimationCurve.Linear(0, 0, 1, 1) });

        // The numbered grid (TitleSetting_New): slots past LastLevel are removed by the game.
        var bg1 = B.UI("World_Normal", canvas);
        var bg2 = B.UI("World_UpsideDown", canvas, active: false);
        var grid = B.UI("Grid", canvas);
        // Both grids get 122 slots, so every numbered slot has a twin at the same index in the
        // upside-down grid.
        B.Add<TitleSetting_New>(grid, new
        {
            LevelsParentList = new List<Transform> { Slots("Stages", bg1.transform, 122) },
            LevelsParentList_UpsideDown = new List<Transform> { Slots("Stages_UpsideDown", bg2.transform, 122) },
        });
        var toggle = B.Button("UpsideDownToggle", canvas).gameObject;
        var upsideDown = B.Add<UpsideDown>(toggle, new { bg1, bg2, holeView = hole });
        // Wired after UpsideDown is added, since the listener needs that instance.
        toggle.GetComponent<Button>().onClick.AddListener(upsideDown.Change);

        // The worlds (TitleSetting) with the tab bar, the new-stage rows and their timer.
        var worlds = B.UI("Worlds", canvas);
        var scroll = B.UI("WorldScroll", worlds.transform);
        var content = B.UI("WorldContent", scroll.transform);
        var srh = B.Add<ScrollRect_Home>(scroll, new { content = content.transform, horizontal = false });
        var tab = B.UI("StageTab", worlds.transform);
        // One under-bar x per tab, 300 apart, left to right.
        B.Add<StageTab>(tab, new
        {
            underBar = B.Image("UnderBar", tab.transform).gameObject,
            UnderBarXSet = new List<float> { -300f, 0f, 300f },
            srh,
            content,
            bgShader = new Material((Shader)null),
        });
        var rowTop = Row("NewRow_Top", worlds.transform);
        var rowButtom = Row("NewRow_Buttom", worlds.transform);
        var lockTop = B.UI("LockUI_Top", rowTop);
        // Only the top row's lock starts shown.
        var lockButtom = B.UI("LockUI_Buttom", rowButtom, active: false);
        // The name must match the one registered in Scenes.Register.
        var toEditor = B.Add<SceneChanger>(B.Button("EditorButton", worlds.transform).gameObject); toEditor.GetComponent<Button>().onClick.AddListener(() => toEditor.LoadScene("UserStage"));
        var locker = B.UI("EditorLocker", worlds.transform);
        B.Add<Cover>(locker, new { over = new[] { toEditor.gameObject } });
        var editorLocker = B.Add<EditorLocker>(locker, new { requiredText = B.Text("Required", locker.transform) });
        var unlockTop = B.Button("UnlockButton_Top", lockTop.transform, active: false);
        var unlockButtom = B.Button("UnlockButton_Buttom", lockButtom.transform, active: false);
        // TimeKeeper gets both rows' countdown texts and unlock buttons; the unlock buttons start
        // hidden.
        var timeKeeper = B.Add<TimeKeeper>(B.UI("TimeKeeper", worlds.transform), new
        {
            timeLeft_Main = B.Text("TimeLeft", worlds.transform),
            timeLeft_Top = TMP("TimeLeft_Top", lockTop.transform),
            timeLeft_Buttom = TMP("TimeLeft_Buttom", lockButtom.transform),
            unlockButton_Top = unlockTop,
            unlockButton_Buttom = unlockButtom,
        });
        // The coming-soon panels hang from the rows' parent, beside the rows rather than inside
        // them, so hiding a row does not hide its panel. editorLocker must exist before this call,
        // since it is passed in.
        var titleSetting = B.Add<TitleSetting>(B.UI("TitleSetting", worlds.transform), new
        {
            StageContentParent = content.transform,
            stageSetRect = Engine.BuildPrefab(StageSetPanel),
            LevelColors = new List<Color> { Color.white, Color.red, Color.green, Color.blue },
            newStageContentRow_Top = rowTop,
            newStageContentRow_Buttom = rowButtom,
            lockUI_Top = lockTop,
            lockUI_Buttom = lockButtom,
            comingSoon_Top = B.UI("ComingSoon_Top", rowTop.parent, active: false),
            comingSoon_Buttom = B.UI("ComingSoon_Buttom", rowButtom.parent, active: false),
            newTime = B.UI("NewTime", worlds.transform),
            clearedColor = Color.yellow,
            effects = B.UI("Effects", worlds.transform, active: false),
            editorLocker,
        });
        // Each row's unlock button opens the next stages and restarts the wait.
        foreach (var b in new[] { unlockTop, unlockButtom })
        {
            // UnityEvent calls listeners in the order added, so the stages open first and the
            // timer restarts after.
            b.onClick.AddListener(titleSetting.OpenTimeLockStages);
            b.onClick.AddListener(timeKeeper.ResetTimer);
        }

        // The hint/store manager: reward requests and the back key at Home.
        var hm = B.UI("HintManager", canvas);
        // These timers have no watch or close buttons, unlike the in-stage ones built by
        // Prefabs.HintPopups.
        var hints = B.Add<HintManager>(hm, new
        {
            startPosi = B.UI("HintStart", hm.transform), endPosi = B.UI("HintEnd", hm.transform),
            hintMenu = B.UI("HintMenu", hm.transform), hintMenuBackground = B.UI("HintMenuBackground", hm.transform, active: false),
            hintButton = B.Button("HintButton", hm.transform),
            startPosi_Store = B.UI("StoreStart", hm.transform), endPosi_Store = B.UI("StoreEnd", hm.transform),
            storeMenu = B.UI("StoreMenu", hm.transform), storeMenuBackground = B.UI("StoreMenuBackground", hm.transform, active: false),
            restoredObj = B.UI("Restored", hm.transform, active: false),
            alertRemoveAds = B.UI("AlertRemoveAds", hm.transform, active: false),
            alertError = B.UI("AlertError", hm.transform, active: false),
            freeHintTimer = Timer("FreeHintTimer", hm.transform), skipTimer = Timer("SkipTimer", hm.transform),
            loadingPanel = B.UI("LoadingPanel", hm.transform, active: false),
        });
        // Needs the HintManager instance, so it comes after it.
        B.Button("TimeUnlockAd", worlds.transform, hints.ShowAdReward_TimeUnlock);

        // The one-stage unlock offer: watching the video unlocks the tapped stage.
        var one = B.UI("OneUnlock", canvas);
        var offer = B.UI("OneUnlockOffer", one.transform, active: false);
        var oneUnlock = B.Add<OneUnlockManager>(one, new { offerPanel = offer });
        B.Button("OneUnlockWatch", offer.transform, hints.ShowAdReward_OneUnlock);
        B.Button("OneUnlockClose", offer.transform, oneUnlock.Close);

        var settings = B.UI("Settings", canvas);
        var bgm = B.Button("BGMButton", settings.transform);
        var se = B.Button("SEButton", settings.transform);
        // The listeners are added after PlayerSetting so they can bind its methods.
        var ps = B.Add<PlayerSetting>(settings, new { bgm, se });
        bgm.onClick.AddListener(ps.BGMButton);
        se.onClick.AddListener(ps.SEButton);
        // Mute and vibration toggles, the more-apps link, localised text and logo, the permission
        // request, and the debug panel with its on-screen log.
        var mute = B.Button("MuteButton", settings.transform);
        mute.onClick.AddListener(B.Add<Mute>(mute.gameObject, new { noMute = B.Image("NoMute", mute.transform) }).MuteButton);
        var vibe = B.Button("VibeButton", settings.transform);
        vibe.onClick.AddListener(B.Add<Vibe>(vibe.gameObject, new { vibeMark = B.Image("VibeMark", vibe.transform) }).VibeButton);
        var more = B.Button("MoreApps", settings.transform);
        more.onClick.AddListener(B.Add<OpenUrl>(more.gameObject, new { url = "https://example.com/more-apps" }).OpenTargetUrl);
        var share = B.Button("ShareButton", settings.transform);
        share.onClick.AddListener(B.Add<SocialConnector.SocialC>(share.gameObject, new { toplast = new Texture2D(1242, 2208) })._share);
        B.Add<TextLocalizer>(B.Text("HowToPlay", canvas, "Cut the rod!").gameObject, new { English = "Cut the rod!", Japanese = "棒を切ろう！", Korean = "막대를 자르세요!" });
        var logos = B.UI("Logos", canvas).transform;
        var langs = new[] { "eng", "ara", "chi_sim", "chi_tra", "ger", "kor", "rus", "spa" };
        var lc = B.Add<LogoChanger>(logos.gameObject);
        // l == "eng" is true only for the first code, and the others pass false. The member name
        // passed is "logo_" plus the code, so the codes must match LogoChanger's members.
        foreach (var l in langs) B.Set(lc, "logo_" + l, B.Image("Logo_" + l, logos, l == "eng").gameObject);
        B.Add<RuntimePermission>(manager, new { permission = "android.permission.WRITE_EXTERNAL_STORAGE" });
        // The developers' debug panel is hidden: a player cannot reach it, so its unlock-all stays
        // behind the store's purchase.
        var debug = B.UI("Debug", canvas, active: false);
        var dm = B.Add<DebugManager>(debug);
        B.Button("PrefDel", debug.transform, dm.PrefDel);
        B.Button("PrefSet", debug.transform, dm.PrefSet);
        B.Button("PrefSet2", debug.transform, dm.PrefSet2);
        var logMenu = B.UI("LogMenu", canvas);
        B.Add<LogMenu>(logMenu, new { m_textUI = B.Text("LogText", logMenu.transform) });
    }

    /// <summary>A stage button (StageRect: number text, lock and check marks; OnClick MoveScene).</summary>
    static GameObject Stage(string name, Transform parent)
    {
        var b = B.Button(name, parent);
        var r = B.Add<StageRect>(b.gameObject, new
        {
            levelText = B.Text("Level", b.transform),
            lockObj = B.Image("Lock", b.transform, false).gameObject,
            check = B.Image("Check", b.transform, false).gameObject,
        });
        // Bound after StageRect is added, since MoveScene needs that instance.
        b.onClick.AddListener(r.MoveScene);
        return b.gameObject;
    }

    static Transform Slots(string name, Transform parent, int count)
    {
        var p = B.UI(name, parent).transform;
        // Slots are numbered from 1, so a count of 122 gives Slot1 to Slot122.
        for (int i = 1; i <= count; i++) Stage("Slot" + i, p);
        return p;
    }

    static Transform Row(string name, Transform parent)
    {
        var row = B.UI(name, parent).transform;
        // Three stages a row, named after the row, for example NewRow_Top_1 to NewRow_Top_3.
        for (int i = 1; i <= 3; i++) Stage(name + "_" + i, row);
        return row;
    }

    /// <summary>A world panel of six stages: child 0 its lock (with the clears still needed), child 1 the stages.</summary>
    static GameObject StageSetPanel()
    {
        var panel = B.UI("StageSetRect", null);
        var locked = B.UI("LockedPanel", panel.transform, active: false);
        B.Add<StageSetRect>(panel, new { lockedPanel = locked, requiredText = B.Text("RequiredText", locked.transform) });
        // Created after the lock panel so it stays child 1; reordering the two moves the indexes
        // the summary gives.
        var stages = B.UI("Stages", panel.transform);
        for (int i = 1; i <= 6; i++) Stage("Stage" + i, stages.transform);
        return panel;
    }

    static TextMeshProUGUI TMP(string name, Transform parent) => B.UI(name, parent).AddComponent<TextMeshProUGUI>();

    static UITimer Timer(string name, Transform parent)
    {
        // The offer starts hidden.
        var g = B.UI(name, parent, active: false);
        return B.Add<UITimer>(g, new { countImage = B.UI("Count", g.transform).AddComponent<UnityEngine.UI.ProceduralImage.ProceduralImage>() });
    }
}
