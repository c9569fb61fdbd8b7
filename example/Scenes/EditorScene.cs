// The Editor scene (the stage editor) and Cleared_Editor after a user stage is cleared.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class EditorScene
{
    /// <summary>The parts' prefabs by shape index range: balls -1, -2; axes 0..; rods 10..; uncuttable
    /// rods 20..; cubes 30..; specials 40.. (StageEdditorManager.instantiateShapeOf).</summary>
    public static readonly string[][] PartNames =
    {
        new[] { "Ball_A", "Ball_B" }, new[] { "Axis", "Floater", "Goal" }, new[] { "Rod", "Rod_Rotate" },
        new[] { "Rod_Cant" }, new[] { "Cube" }, new[] { "Rocket" },
    };
    static readonly int[] firstIndex = { -1, 0, 10, 20, 30, 40 };

    public static void Build()
    {
        B.Camera();
        var clearBall = Prefabs.ClearBall(0, 0);
        var inGame = B.Go("InGameObjects").transform;
        var physics = B.Go("PhysicsObjects", inGame).transform;
        var axes = B.Go("Axes", inGame).transform;
        var balls = B.Go("Balls", inGame).transform;
        var parts = PartNames.Select((names, c) => names.Select((n, i) => Part(n, c == 0 ? -1 - i : firstIndex[c] + i, clearBall)).ToArray()).ToArray();

        // The cut system: awake once to spawn the managers, then off until a play starts.
        var demo = B.Go("DemoManager");
        B.Add<SpriteSlicer2DDemoManager>(demo, new { inEditor = true, inputSupporter = Prefabs.InputSupporter, possibleCount = 10 });

        // The trash at the bottom: a part released over it is deleted.
        var trash = B.Go("Trash", null, 0, -31);
        trash.AddComponent<BoxCollider2D>().size = new Vector2(10, 5);
        trash.GetComponent<BoxCollider2D>().isTrigger = true;
        trash.AddComponent<Rigidbody2D>().isKinematic = true;
        var open = B.Go("TrashOpen", trash.transform).AddComponent<SpriteRenderer>();
        open.enabled = false;
        B.Add<TrashManager>(trash, new { close = B.Go("TrashClose", trash.transform).AddComponent<SpriteRenderer>(), open });

        var c = B.Canvas().transform;
        var mgrGo = B.Go("StageEdditorManager");
        var sem = B.Add<StageEdditorManager>(mgrGo);
        var inEdit = B.UI("InEditUI", c);

        // The parts menu: a category button and a panel of part buttons for each prefab array.
        var under = B.UI("UnderMenu", inEdit.transform, 0, -300);
        var catNames = new[] { "Balls", "Axes", "Rods", "RodsCant", "Cubes", "Specials" };
        var cats = catNames.Select((n, i) => B.UI("Cat_" + n, under.transform, active: i == 0)).ToArray();
        var catButtons = catNames.Select((n, i) => B.Button("CatButton_" + n, under.transform, () => sem.ChangeCategory(i)).GetComponent<Image>()).ToArray();
        for (int ci = 0; ci < PartNames.Length; ci++)
            for (int i = 0; i < PartNames[ci].Length; i++)
            {
                int index = ci == 0 ? -1 - i : firstIndex[ci] + i;
                B.Button("Add_" + PartNames[ci][i], cats[ci].transform, () => sem.InstantiateObj(index));
            }

        // Weight (slider 1-10), layer (front / back) and number of cuts.
        var weightUI = B.UI("WeightUI", inEdit.transform, 0, -600);
        var slider = B.UI("WeightSlider", weightUI.transform).AddComponent<Slider>();
        slider.minValue = 1; slider.maxValue = 10; slider.wholeNumbers = true;
        var wm = B.Add<WeightManager>(weightUI, new { weightText = B.Text("WeightText", weightUI.transform, "1"), weightSlider = slider });
        slider.onValueChanged.AddListener(wm.ChangeWeight);
        var weightPositions = new[] { B.UI("WeightClosed", inEdit.transform, 0, -600), B.UI("WeightOpened", inEdit.transform, 0, -400) };
        // The layer buttons (StageEdditorManager.layerChangeButton, hidden in play).
        var layerPanel = B.UI("LayerChange", c, 0, 200);
        var lm = B.Add<LayerManager>(layerPanel);
        B.Add<LayerManager>(layerPanel, new
        {
            LayerButtons = new[] { B.Button("LayerFront", layerPanel.transform, () => lm.ChangeLayer(1)).GetComponent<Image>(), B.Button("LayerBack", layerPanel.transform, () => lm.ChangeLayer(2)).GetComponent<Image>() },
        });
        // The cuts buttons (StageEdditorManager.remainButton, hidden in play).
        var remain = B.UI("Remain", c, 0, 150);
        var rc = B.Add<RemainChanger>(remain, new { remainText = B.Text("RemainText", remain.transform, "10") });
        for (int i = 1; i <= 10; i++) { int n = i; B.Button("Remain" + n, remain.transform, () => rc.ChangeRemain(n)); }

        // The top menu: title, back, play / stop, weight, share, and a released stage's ID and favourite.
        var top = B.UI("TopMenu", c, 0, 270);
        var t = top.transform;
        var title = B.UI("TitleInput", t).AddComponent<InputField>();
        var titlePlaceholder = B.Text("TitlePlaceholder", title.transform, "No Title");
        title.placeholder = titlePlaceholder;
        title.onEndEdit.AddListener(sem.ChangeTitle);
        var quit = B.Button("Quit", t, sem.BackButtonPressed).gameObject;
        var play = B.Button("Play", t, sem.StartStage).gameObject;
        var stop = B.Button("Stop", t, sem.StopStage, active: false).gameObject;
        var weightButton = B.Button("WeightButton", t, sem.SwitchWeightUIPosition).GetComponent<Image>();
        var share = B.Button("Share", t).gameObject;
        var social = B.Add<SocialConnector.SocialC>(share);
        share.GetComponent<Button>().onClick.AddListener(() => social._shareForEdit(false));
        var id = B.Button("ID", t, active: false).gameObject;
        var idText = B.Text("IDText", id.transform);
        var favoUI = B.UI("FavoUI", t, active: false);
        var fm = B.Add<FavoriteManager>(top, new { favoMark = B.Image("FavoMark", favoUI.transform, false) });
        B.Button("Favo", favoUI.transform, fm.ChangeFavo);

        // Prompts and panels.
        var saveCheck = B.Image("SaveCheck", c, false).gameObject;
        B.Button("SaveOverwrite", saveCheck.transform, sem.SaveStage_Overwrite);
        B.Button("SaveNew", saveCheck.transform, sem.SaveStage_New);
        B.Button("NoSave", saveCheck.transform, sem.BackToUserStageScene);
        B.Button("Cancel", saveCheck.transform, sem.BackButtonPressed);
        var cantAdd = B.Image("Panel_CantAdd", c, false).gameObject;
        B.Button("Close", cantAdd.transform, () => cantAdd.SetActive(false));
        var activate = B.Button("ActivatePanel", c, sem.ActivateStageObjs, active: false).gameObject;

        B.Add<StageEdditorManager>(mgrGo, new
        {
            inGameObjectsTra = inGame, physicsObjectsTra = physics, axesTra = axes, ballsTra = balls,
            Balls = parts[0], Axes = parts[1], Rods = parts[2], Rods_Cant = parts[3], Cubes = parts[4], Specials = parts[5],
            InEditUI = inEdit, DemoManagerObj = demo, PartsCategory = cats, PartsCategoryButtons = catButtons,
            weightUI, WeightUIPositions = weightPositions, weightUIButton = weightButton, trashBox = trash, underMenu = under, topMenu = top,
            titleInputField = title, titleInputFieldPlaceholder = titlePlaceholder, saveCheck, idButton = id, idText,
            playStartButton = play, playStopButton = stop, layerChangeButton = layerPanel, FavoUI = favoUI, shareButton = share,
            remainButton = remain, quitButton = quit, panel_CantAdd = cantAdd, selectMark = B.Image("SelectMark", c, false), activatePanel = activate,
            CantCutArias = new[] { B.Image("CantCutLeft", c), B.Image("CantCutRight", c) },
        });
    }

    /// <summary>A part prefab: a kinematic sprite body with its ObjInfo until a play starts. An axis
    /// has a larger collider to pick it by, removed in play; the floater turns physical in play; the
    /// goal is a trigger that shows the scene's clear ball; the rocket flies; one rod turns.</summary>
    static GameObject Part(string name, int shape, GameObject clearBall) => Engine.BuildPrefab(() =>
    {
        bool rod = shape >= 10 && shape < 30;
        var g = B.Sprite(name, null, 0, 0, rod ? 16 : shape < 0 ? 3 : 2, rod ? 1 : shape < 0 ? 3 : 2, kinematic: true);
        g.layer = 9;
        var info = B.Add<ObjInfo>(g, new { ShapeIndex = shape });
        if (name == "Axis")
        {
            var edit = g.AddComponent<BoxCollider2D>();
            edit.size = new Vector2(4, 4);
            B.Set(info, "forEditCollider", edit);
        }
        if (name == "Floater") B.Add<OffKineScript>(g, new { speed = 0f });
        if (name == "Goal")
        {
            UnityEngine.Object.DestroyImmediate(g.GetComponent<Rigidbody2D>());
            g.GetComponent<BoxCollider2D>().isTrigger = true;
            B.Add<Goal>(g, new { colorfulBall = clearBall });
        }
        if (name == "Rocket") B.Add<Fly>(g);
        if (name == "Rod_Rotate") B.Add<RodRotation>(g, new { speed = 60f });
        return g;
    });

    /// <summary>Cleared_Editor: the clear is counted on arrival; publish, share, replay, watch the recording or leave.</summary>
    public static void BuildCleared()
    {
        B.Camera();
        var c = B.Canvas().transform;
        var g = B.Go("CleaedEditorManager");
        B.Add<FavoriteManager>(g, new { favoMark = B.Image("FavoMark", c, false) });
        var cem = B.Add<CleaedEditorManager>(g);
        B.Add<CleaedEditorManager>(g, new { publishButton = B.Button("Publish", c, cem.Publish) });
        var share = B.Button("Share", c);
        var social = B.Add<SocialConnector.SocialC>(share.gameObject);
        share.onClick.AddListener(() => social._shareForEdit(true));
        B.Button("Replay", c, cem.Replay);
        var replay = B.Button("ReplayButton", c);
        replay.onClick.AddListener(B.Add<EveryPlayShare>(replay.gameObject).Share);
        B.Button("BackToList", c, cem.BackToUserStage);
    }
}
