/*
 * Runs a stage in which the player drags a line to slice sprites, with a limited number of cuts.
 * Awake spawns shared manager prefabs from Resources, then either stops early in editor or cleared
 * scenes or records the current scene in PlayerPrefs. OnEnable builds the button set and the input
 * supporter (start dot, end dot, line). Update then treats the mouse as press, hold and release:
 * the press records the start point, holding moves the end point and halves timeScale, and the
 * release slices along the segment and spends a cut through PlusCount. Navigation methods load
 * scenes from the stored index or name, and each one returns at once while IsBallBumped is set.
 */
using UnityEngine;
using UnityEngine.UI;

#region Namespaces

using System.Collections.Generic;              //	Needed for using Lists.
using UnityEngine.SceneManagement;

#endregion

public class SpriteSlicer2DDemoManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened manager; other scripts reach
    /// the stage through it.
    /// </summary>
    public static SpriteSlicer2DDemoManager Instance;

    #region Internal Members

    /// <summary>
    /// When true, Update adds FadeAndDestroy to every non-kinematic fragment produced by that
    /// frame's slice.
    /// </summary>
    public bool m_FadeFragments;

    #endregion

    /// <summary>
    /// Cuts still allowed; PlusCount lowers it by one, ChangeRemain and ChangeRemainBefore
    /// overwrite it, and at zero or below PlusCount turns off isCutEnable.
    /// </summary>
    [SerializeField] public int possibleCount;
    [HideInInspector] public int CutCount;
    [SerializeField]
    public GameObject inputSupporter;
    [SerializeField]
    public bool inEditor;
    Transform startDot;
    Transform endDot;
    LineRenderer line;
    public bool isClearedScene;
    public bool IsStartScene;
    [HideInInspector]public GameObject Buttons;
    [HideInInspector] public ButtonScript buttonScript;
    /// <summary>
    /// Set by every hold frame; a release evaluates the cut only when it is true, so a tap released
    /// without any hold frame never slices.
    /// </summary>
    public bool OkDuration;
    [SerializeField]
    bool isFirstScene;
    [SerializeField]
    GameObject hand;
    public bool IsBallBumped;
    Text hintRemainText;
    /// <summary>
    /// Update returns at once while this is true, so no drag is started or finished; SkinMenuOpen
    /// and SkinMenuClose toggle it.
    /// </summary>
    public bool MenuShowing;

    public bool StoreShowing;
    public bool isHintInfinity;
    public bool IsCantCutArea;
    #region Private, Protected & Internal Fields

    /// <summary>
    /// Receives the slice results in Update and is emptied at the end of every Update, so it only
    /// ever holds the current frame's slices.
    /// </summary>
    List<SpriteSlicer2DSliceInfo> m_SlicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();

    #endregion

    #region Public Fields

    public float m_MouseRecordInterval = 0.05f; 	//	The interval between mouse positions being recorded for line sprinkles.
    public int m_MaxMousePositions = 5;             //	The maximum number of positions the mouse position can be recorded.

    /// <summary>
    /// Turned off when the cut budget runs out; dragging still works, but the release shows the
    /// can't-cut reaction and skips slicing.
    /// </summary>
    public bool isCutEnable = true;

    #endregion

    /// <summary>
    /// Makes the start-scene tutorial step in PlusCount run only for the first cut.
    /// </summary>
    bool isFirstCut = true;
    /// <summary>
    /// Endpoints of the current drag in world space, with z forced to 0.
    /// </summary>
    Vector3 cutStartVec = Vector3.zero;
    Vector3 cutEndVec = Vector3.zero;

    #region Private, Protected & Internal Methods

    /// <summary>
    /// On awake we get the appropriately important components.
    /// </summary>
    void Awake()
    {
        // Assigned before the early returns, so editor and cleared-scene managers also become
        // Instance.
        Instance = this;
        // These shared prefabs are spawned on every Awake, including editor and cleared scenes,
        // because the early returns come after them.
        GameObject go = (GameObject)Resources.Load("Prefabs/AllAdManager");
        Instantiate(go);
        go = (GameObject)Resources.Load("Prefabs/FadeManager");
        Instantiate(go);
        go = (GameObject)Resources.Load("Prefabs/BGM");
        Instantiate(go);
        go = (GameObject)Resources.Load("Prefabs/SEManager");
        Instantiate(go);
        go = (GameObject)Resources.Load("Prefabs/Canvas_ScreenShot");
        Instantiate(go);
        // In editor mode the object is deactivated here, which skips the scene bookkeeping below.
        if (inEditor) { this.gameObject.SetActive(false); return; }

        // A cleared scene closes the AR manager if one exists and disables this component, so its
        // Update does not run.
        if (isClearedScene)
        {
            if (SingletonMonoBehaviourWithDestroy<ARManager>.Instance)
            {
                SingletonMonoBehaviourWithDestroy<ARManager>.Instance.Close();
            }
            this.enabled = false;
            return;
        }

        // "nowIndex" is the build index that NextScene, BackScene and ResetScene read back; the
        // scene name is stored under "preStageIndex".
        PlayerPrefs.SetInt("nowIndex", SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetString("preStageIndex", SceneManager.GetActiveScene().name);
        // A stored 1 under "upsideDown" turns the main camera 180 degrees about z, flipping the
        // whole view.
        int hasUpsideDown = PlayerPrefs.GetInt("upsideDown",0);
        if (hasUpsideDown == 1)
        {
            Camera.main.transform.Rotate(0, 0, 180);
        }

    }

    void OnEnable()
    {
        buttonsSetting();
    }


    /// <summary>
    /// Depends on buttonsSetting having run, because the start and end dots are only assigned
    /// there.
    /// </summary>
    public void MoveWhiteDot(bool isStart, Vector3 v)
    {
        if (isStart)
        {
            startDot.position = v;
        }
        else
        {
            endDot.position = v;
        }
    }


    /// <summary>
    /// Called on a release whose slice left entries in the result list. Example: with possibleCount
    /// at 1, it drops to 0 and isCutEnable goes false, so the next release plays CantCutAction
    /// instead of slicing.
    /// </summary>
    public void PlusCount()
    {
        isFirstScene = false;
        Destroy(hand);
        SEManager.Instance.Cut.Play();
        // The start scene's tutorial step runs once, on the first counted cut.
        if (IsStartScene && isFirstCut)
        {
            print("StartFirstCut");
            isFirstCut = false;
            StartSceneManager.Instance.MoveCutStartUnder();
            Destroy(GameObject.Find("Canvas/Hand"));
        }
        CutCount++;
        possibleCount--;
        UpdateText();
        if (possibleCount <= 0)
        {
            isCutEnable = false;
        }
    }


    /// <summary>
    /// Needs a root object named "Canvas"; without it the method returns before the buttons, dots
    /// and line are created. It puts the Buttons prefab under that canvas and renders the canvas in
    /// camera space on the main camera at sorting order 999.
    /// </summary>
    void buttonsSetting()
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (!canvas) { print("Canvas がない！"); return; }

        GameObject go = (GameObject)Resources.Load("Prefabs/Buttons");
        Buttons = Instantiate(go, canvas.transform);
        buttonScript = Buttons.GetComponent<ButtonScript>();
        var can = canvas.GetComponent<Canvas>();
        can.renderMode = RenderMode.ScreenSpaceCamera;
        can.worldCamera = Camera.main;
        can.sortingOrder = 999;
        // The start scene hides the button set; other scenes get the tall-screen layout when it
        // applies, plus a spawned background.
        if (IsStartScene)
        {
            Buttons.SetActive(false);
        }
        else
        {
            //iPhoneX用の処理
            float w = Screen.width;
            float h = Screen.height;
            // Height over width: a 2340x1080 screen gives about 2.17, above 1.8, so the tall
            // layout applies; 1920x1080 gives about 1.78, so it does not.
            float ratio = h / w;
            if (ratio > 1.8f && !inEditor)
            {
                this.iPhoneXSetting();
            }
            GameObject bg = (GameObject)Resources.Load("Prefabs/BackGround");
            Instantiate(bg);
        }
        buttonScript.UpdateText(possibleCount);
        // Replaces the prefab reference with the spawned instance, which stays hidden until a
        // press shows it.
        inputSupporter = Instantiate(inputSupporter);
        inputSupporter.SetActive(false);
        startDot = inputSupporter.transform.GetChild(0);
        endDot = inputSupporter.transform.GetChild(1);
        line = inputSupporter.transform.GetChild(2).GetComponent<LineRenderer>();
        alertSetting();
    }

    /// <summary>
    /// The null check lets ChangeRemain and ChangeRemainBefore run before any button set exists.
    /// </summary>
    void UpdateText()
    {
        if (buttonScript)
        {
            buttonScript.UpdateText(possibleCount);
        }
    }
    /// <summary>
    /// Each one-shot flag is reset to 0 before its alert is shown, so each alert appears only once
    /// per setting of the flag.
    /// </summary>
    void alertSetting()
    {
        //スキップ機能を獲得した報告
        if (PlayerPrefs.GetInt("flag_ShowAlert_Skip", 0) == 1)
        {
            PlayerPrefs.SetInt("flag_ShowAlert_Skip", 0);
            SingletonMonoBehaviour<HintManager>.Instance.ShowAlert_Skip();
        }

        //無料ヒントリセットをお知らせ
        if (PlayerPrefs.GetInt("flag_ShowAlert_FreeHint", 0) == 1)
        {
            PlayerPrefs.SetInt("flag_ShowAlert_FreeHint", 0);
            SingletonMonoBehaviour<HintManager>.Instance.ShowAlert_FreeHint();
        }

    }

    /// <summary>
    /// Sets the main camera's orthographic size to 43. Restart, PopupUIs, Next and Face stay as
    /// they are, Hints is scaled by 35/43 (about 0.814), and every other button moves 30 units down
    /// in local space.
    /// </summary>
    void iPhoneXSetting()
    {
        Camera.main.orthographicSize = 43.0f;
        //各ボタン位置を下げる
        foreach (Transform child in Buttons.transform)
        {
            if (child.name == "Restart") { continue; }
            if (child.name == "PopupUIs") { continue; }
            if (child.name == "Next") { continue; }
            if (child.name == "Face") { continue; }
            if (child.name == "Hints")
            {
                float ratio = 35f / 43.0f;
                child.localScale = new Vector3(ratio, ratio, 1);
                continue;
            }
            var rect = child.GetComponent<RectTransform>();
            rect.localPosition += new Vector3(0, -30f, 0);
        }
    }


    void Update()
    {
        if (MenuShowing) return;

        // Only one branch runs per frame, so the press frame never counts as a hold frame.
        if (Input.GetMouseButtonDown(0))
        {
            if (isFirstScene) { hand.SetActive(false); }

            Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // In editor mode, a press with x outside -20..20 plays the mistake alert and starts no
            // drag.
            if (inEditor && isCantCutArea(touchPos.x))
            {
                cantCutAlert();
            }
            else
            {
                // Both dots and both line ends start at the press point, so the guide line begins
                // with zero length.
                touchPos.z = 0f;
                cutStartVec = touchPos;
                MoveWhiteDot(true, cutStartVec);
                MoveWhiteDot(false, cutStartVec);
                line.SetPosition(0, cutStartVec);
line.SetPosition(1, cutStartVec);
                inputSupporter.SetActive(true);

                SEManager.Instance.Cutter.Play();
            }

        }
        else if (Input.GetMouseButton(0))
        {
            // Game time runs at half speed while the button is held; the release resets it to 1
            // after a press that had hold frames.
            Time.timeScale = 0.5f;
            OkDuration = true;
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            touchPos.z = 0f;
            cutEndVec = touchPos;
            MoveWhiteDot(false, cutEndVec);
            line.SetPosition(1, cutEndVec);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (isFirstScene) { hand.SetActive(true); }
            inputSupporter.SetActive(false);
            // A tap with no hold frames leaves OkDuration false and ends here, before any slice or
            // sound stop.
            if (!OkDuration) return;
            OkDuration = false;


            // Running out of cuts only adds the red-button reaction; the rest of the release still
            // runs, and the isCutEnable check below skips the slice.
            if (!isCutEnable)
            {
                //不遇の赤ボタン
                buttonScript.CantCutAction();
            }

            //	Find out where the world position camera is knowing that the z is the exact opposite of the camera.
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // In editor mode, a release outside -20..20 plays the mistake alert only if that sound
            // is not already playing.
            if (inEditor && isCantCutArea(touchPos.x))
            {
                //不可エリア
                if (!SEManager.Instance.Mistake.isPlaying)
                {
                    cantCutAlert();
                }
            }
            else
            {
                /// <summary>
                /// <para> When the mouse last went down and when the mouse last went up.  This is useful for </para>
                /// <para> when you don't want to create a line trail sprite mesh that you have to slice along </para>
                /// <para> and are testing slicing across one mouse position.  </para>
                /// </summary> 
                if (isCutEnable) SpriteSlicer2D.SliceAllSprites(cutStartVec, cutEndVec, true, ref m_SlicedSpriteInfo);
                // A cut is counted only when the release left slice results in the list.
                if (m_SlicedSpriteInfo.Count > 0) PlusCount();
                SEManager.Instance.Cutter.Stop();
            }

            Time.timeScale = 1f;

        }

        // Every fragment from this frame's slice is moved to z = -1, keeping its x and y.
        for (int i = 0; i < m_SlicedSpriteInfo.Count; i++)
        {
            for (int c = 0; c < m_SlicedSpriteInfo[i].ChildObjects.Count; c++)
            {
                Vector3 v = m_SlicedSpriteInfo[i].ChildObjects[c].transform.position;
                v.z = -1;
                m_SlicedSpriteInfo[i].ChildObjects[c].transform.position = v;
            }
        }

        //	If you want to clean up small fragments that are in the same layer as map and ground polygons
        //	then you can register this component and toggle it on or off at any time.
        if (m_FadeFragments)
        {
            for (int i = 0; i < m_SlicedSpriteInfo.Count; i++)
            {
                for (int j = 0; j < m_SlicedSpriteInfo[i].ChildObjects.Count; j++)
                {
                    // Expects every fragment to carry a Rigidbody2D; kinematic fragments are left
                    // alone.
                    if (!m_SlicedSpriteInfo[i].ChildObjects[j].GetComponent<Rigidbody2D>().isKinematic)
                    {
                        m_SlicedSpriteInfo[i].ChildObjects[j].AddComponent<FadeAndDestroy>();
                    }
                }
            }
        }
        // Emptied every frame so that fragments are only touched in the frame of their slice.
        m_SlicedSpriteInfo.Clear();
    }

    void cantCutAlert()
    {
        SEManager.Instance.Mistake.Play();
        if (StageEdditorManager.Instance)
        {
            StageEdditorManager.Instance.CantCutAlert();
        }
    }

    /// <summary>
    /// True only when x is strictly outside -20..20; for example 20 is allowed and 20.5 is not.
    /// </summary>
    bool isCantCutArea(float x)
    {
        if (x < -20 || 20 < x)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    // UI
    public void NextScene()
    {
        // Wraps to the first scene: with 10 scenes in the build, nowIndex 9 loads 0 and nowIndex 4
        // loads 5, through the FadeManager.
        if (IsBallBumped) { return; }
        SEManager.Instance.Cutter.Stop();
        SEManager.Instance.Button.Play();
        int nextIndex = PlayerPrefs.GetInt("nowIndex");
        if (nextIndex + 1 >= SceneManager.sceneCountInBuildSettings)
        {
            nextIndex = 0;
        }
        else
        {
            nextIndex += 1;
        }
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(nextIndex);
    }
    /// <summary>
    /// Does the same as NextScene_Direct.
    /// </summary>
    public void NextScene2()
    {
        NextScene_Direct();

    }

    /// <summary>
    /// Takes the next scene by name from LevelLockChecker and loads it through TransitionerManager
    /// instead of by build index.
    /// </summary>
    public void NextScene_Direct()
    {
        if (IsBallBumped) { return; }
        SEManager.Instance.Cutter.Stop();
        SEManager.Instance.Button.Play();
        var sceneName = LevelLockChecker.NextSceneName();

        SingletonMonoBehaviour<TransitionerManager>.Instance.SceneLoad(
            sceneName);
    }



    /// <summary>
    /// Build index 3 cannot go back; any other index loads the previous build index at once,
    /// without a fade, e.g. 5 loads 4.
    /// </summary>
    public void BackScene()
    {
        if (IsBallBumped) { return; }
        SEManager.Instance.Cutter.Stop();
        SEManager.Instance.Button.Play();
        int sceneIndex = PlayerPrefs.GetInt("nowIndex");
        if (sceneIndex == 3)
        {
            print("このシーンでは戻れない");
            return;
        }
        sceneIndex -= 1;
        SceneManager.LoadScene(sceneIndex);
    }

    /// <summary>
    /// At normal speed it reloads through the fade; otherwise, as during a held drag at half speed,
    /// it first restores timeScale and fixedDeltaTime = 0.02 and reloads directly.
    /// </summary>
    public void ResetScene()
    {
        if (IsBallBumped) { return; }
        SEManager.Instance.Cutter.Stop();
        SEManager.Instance.Button.Play();
        int nowIndex = PlayerPrefs.GetInt("nowIndex");
        if (Time.timeScale == 1)
        {
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(nowIndex);
        }
        else
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            SceneManager.LoadScene(nowIndex);

        }

    }


    /// <summary>
    /// Both branches load "Home"; the second first restores timeScale and fixedDeltaTime after
    /// slowed time.
    /// </summary>
    public void HomeScene()
    {
        if (IsBallBumped) { return; }
        SEManager.Instance.Cutter.Stop();
        SEManager.Instance.Button.Play();

        if (Time.timeScale >= 1)
        {
            SingletonMonoBehaviour<TransitionerManager>.Instance.SceneLoad("Home");
        }
        else
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            SingletonMonoBehaviour<TransitionerManager>.Instance.SceneLoad("Home");
        }

    }


    /// <summary>
    /// Outside editor mode this shows the centred retry button; it is reached when a ball enters
    /// the bottom edge trigger.
    /// </summary>
    public void PawnRestButton()
    {
        if (!inEditor)
        {
            buttonScript.button_retry_center.SetActive(true);
        }
    }
    public void DelRestButton()
    {
        if (buttonScript)
        {
            buttonScript.button_retry_center.SetActive(false);
        }
    }

    /// <summary>
    /// A stage already paid for stays free; otherwise one hint is spent from "remainHint", which
    /// defaults to 1. Example: remainHint 1 becomes 0 and is saved, the stage is marked so later
    /// presses are free, and at 0 the next unpaid stage opens the HintManager menu.
    /// </summary>
    public void HintButton()
    {
        if (isHintInfinity) { showHint(); return; }
        var stage = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        int haveHint = PlayerPrefs.GetInt("haveHint" + stage);
        if (haveHint == 1)//このステージでのヒントを既に見ているならお金は取られない
        {
            showHint();
        }
        else
        {
            int remainCount = PlayerPrefs.GetInt("remainHint",1);
            if (remainCount > 0)
            {
                remainCount--;
                PlayerPrefs.SetInt("remainHint", remainCount);
                buttonScript.remainHintText.text = "" + remainCount;
                showHint();
                PlayerPrefs.SetInt("haveHint" + stage, 1);

            }
            else
            {
                SingletonMonoBehaviour<HintManager>.Instance.ShowMenu();
            }
        }

    }

    void showHint()
    {
        buttonScript.ShowHint();
    }

    /// <summary>
    /// Writes the new remaining count to UserStageManager and to this manager, but leaves
    /// isCutEnable unchanged.
    /// </summary>
    public void ChangeRemain(int remainCut)
    {
        SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentPossibleCut = remainCut;
        this.possibleCount = remainCut;
        UpdateText();

    }
    /// <summary>
    /// Reloads the remaining count from UserStageManager and re-enables cutting only when it is
    /// positive.
    /// </summary>
    public void ChangeRemainBefore()
    {
        this.possibleCount = SingletonMonoBehaviourWithDestroy<UserStageManager>.Instance.CurrentPossibleCut;
        if (possibleCount>0){
            this.isCutEnable = true;
        } else{
            this.isCutEnable = false; ;
        }

        UpdateText();
    }

    /// <summary>
    /// Opening the skin menu stops Update from handling any input until SkinMenuClose runs.
    /// </summary>
    public void SkinMenuOpen()
    {
        MenuShowing = true;
    }

    public void SkinMenuClose()
    {
        MenuShowing = false;
    }

    #endregion

}
