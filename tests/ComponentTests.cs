// The small components and helpers, each built as a scene would carry it and run by the host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>T on a new object with its fields set before it wakes, as a scene loads it.</summary>
    static T Make<T>(object fields = null, Transform parent = null, float x = 0, float scale = 1) where T : Component
    {
        var g = B.UI(typeof(T).Name, parent, x, active: false);
        g.transform.localScale = Vector3.one * scale;
        var c = B.Add<T>(g, fields); g.SetActive(true); return c;
    }
    static float Sx(Component c) => c.transform.localScale.x;
    /// <summary>
    /// Position and delta are the same point, so a drag handler gets the same numbers whether it
    /// reads the absolute position or the movement.
    /// </summary>
    static PointerEventData Ev(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y), delta = new Vector2(x, y) };

    [Fact]
    public void ScaleAnimations()
    {
        Game.New(false);
        // StageBig's scale depends on horizontal position: the one at x 50 is expected at 0.65 and
        // the one at x -90 at 0.52.
        var near = Make<StageBig>(null, null, 50); var far = Make<StageBig>(null, null, -90);
        // CircleAnim starts at scale 2. Over 90 frames it must stay within 2 ± 0.1 and change at
        // least once.
        var circle = Make<CircleAnim>(new { pX = 3f }, scale: 2); var unlock = Make<UnlockButtonAnim>();
        Host.Frames(1);
        Assert.Equal(0.65f, Sx(near), 3); Assert.Equal(0.52f, Sx(far), 3);
        var c = new List<float>(); var u = new List<float>();
        for (int i = 0; i < 90; i++) { Host.Frames(1); c.Add(Sx(circle)); u.Add(Sx(unlock)); }
        Assert.All(c, v => Assert.InRange(v, 1.9f, 2.1f)); Assert.True(c.Distinct().Count() > 1);
        int top = u.FindIndex(v => v > 1.099f); // shrink, grow, shrink again
        // top must be past frame 0, and both slices must dip under 0.981, so a single shrink, or
        // growth alone, does not pass.
        Assert.True(top > 0 && u.Take(top).Any(v => v < 0.981f) && u.Skip(top).Any(v => v < 0.981f));
    }

    [Fact]
    public void PointerScalesAndRealtimeWait()
    {
        Game.New(false);
        var p = Make<PointerEnterScript>(scale: 2); var back = Make<PointerEnterScriptWithBack>(new { originalScale = Vector3.one });
        var child = B.UI("child", Make<WaitAndAnim>(new { waitTime = 1f }).transform, active: false);
        // Time scale is halved, yet the expected values are those of the full elapsed time. So the
        // pointer animations and the wait are expected to run on unscaled time.
        Time.timeScale = 0.5f;
        p.OnPointerEnter(null); back.OnPointerEnter(null); Host.Seconds(0.5f);
        // Enter grows each scale by 1.1, from 2 to 2.2 and from 1 to 1.1. A click drops the first
        // to 1.9, which is 0.95 of 2. Exit returns it to 2.
        Assert.Equal(2.2f, Sx(p), 3); Assert.Equal(1.1f, Sx(back), 3);
        p.OnPointerClick(null); Host.Seconds(0.3f); Assert.Equal(1.9f, Sx(p), 3); Assert.False(child.activeSelf);
        // By now 0.5 + 0.3 + 0.4 = 1.2 s have passed, beyond WaitAndAnim's waitTime of 1 s, so its
        // inactive child must be turned on.
        p.OnPointerExit(null); Host.Seconds(0.4f); Assert.Equal(2f, Sx(p), 3); Assert.True(child.activeSelf);
        // PointerEnterScriptWithBack returns to its originalScale on its own, with no exit call.
        Host.Seconds(1.5f); Assert.Equal(1f, Sx(back), 3);
    }

    [Fact]
    public void HoleAndCameraPointsFollowSkipData()
    {
        Game.New(false);
        B.Camera(); var mat = new Material((Shader)null);
        var hole = Make<HoleView>(new { material = mat, duration = 1f });
        // HoleView drives the material's _Radius from near 0 to 1 over a duration of 1 s. Retry
        // starts it again from near 0.
        Host.Seconds(0.5f); Assert.InRange(mat.GetFloat("_Radius"), 0.01f, 0.99f);
        Host.Seconds(0.7f); Assert.Equal(1f, mat.GetFloat("_Radius"), 3);
        hole.Retry(); Host.Frames(1); Assert.True(mat.GetFloat("_Radius") < 0.1f);
        // With camPosiData 1, the camera goes to the middle point (x 10) and the pref is reset to
        // 0. A second HoleView sits at z 1 with raycasts off.
        PlayerPrefs.SetInt("camPosiData", 1);
        var hole2 = B.Image("Hole2", null, false).gameObject.AddComponent<HoleView>(); B.Set(hole2, "material", mat); hole2.gameObject.SetActive(true);
        var cam = Make<CamPosiController>(new { CamPosiTras = new[] { 0, 10, 20 }.Select(x => B.Go("p", null, x).transform).ToList() });
        Host.Frames(1); Assert.Equal(1f, hole2.transform.localPosition.z); Assert.False(hole2.GetComponent<Image>().raycastTarget);
        Assert.Equal(10f, Camera.main.transform.position.x); Assert.Equal(0, PlayerPrefs.GetInt("camPosiData"));
        // Two steps from index 1 go to 2 and then back to 0, so the points wrap around after the
        // last one.
        cam.ChangeCamPosi_InEdditor(); cam.ChangeCamPosi_InEdditor(); Assert.Equal(0f, Camera.main.transform.position.x);
    }

    [Fact]
    public void QuadCornersGizmoAndNestedScroll()
    {
        Game.New(false);
        // A 200 × 100 rect must give corners at ±100 and ±50, centred on the pivot and running
        // counter-clockwise from the bottom left.
        var quad = Make<uGUIExImage>(); ((RectTransform)quad.transform).sizeDelta = new Vector2(200, 100); quad.Rebuild();
        Assert.Equal(new[] { (-100f, -50f), (100f, -50f), (100f, 50f), (-100f, 50f) }, quad.Vertices.Select(v => (v.position.x, v.position.y)));
        var cam = B.Camera(5); cam.aspect = 0.5f; B.Add<CameraGizmoDrawer>(cam.gameObject);
        // Gizmos are drawn once orthographic and once in perspective. Replace drops ".0" so that a
        // size printed as 5.0 still matches "(5".
        Gizmos.Drawn.Clear(); Engine.Broadcast("OnDrawGizmos"); cam.orthographic = false; Engine.Broadcast("OnDrawGizmos");
        Assert.Contains("size (5", Gizmos.Drawn[0].Replace(".0", "")); Assert.StartsWith("Frustum", Gizmos.Drawn[1]);
        var parent = Make<ScrollRect>(new { vertical = false }); parent.content = B.UI("pc", parent.transform).GetComponent<RectTransform>();
        var inner = Make<NestedScrollRect>(new { horizontal = false }, parent.transform); inner.content = B.UI("ic", inner.transform).GetComponent<RectTransform>();
        // The drag goes from (10, 2) to (40, 5), mostly horizontal, on an inner scroll that can
        // only move vertically. It must pass to the horizontal parent, which moves 40 − 10 = 30,
        // while the inner content stays put.
        inner.OnInitializePotentialDrag(Ev(0, 0)); inner.OnBeginDrag(Ev(10, 2)); inner.OnDrag(Ev(40, 5)); inner.OnEndDrag(Ev(40, 5));
        Assert.Equal(30f, parent.content.anchoredPosition.x); Assert.Equal(Vector2.zero, inner.content.anchoredPosition);
        // This drag is mostly vertical, so the inner scroll keeps it: 50 − 10 = 40 on y, and the
        // parent stays at 30.
        inner.OnBeginDrag(Ev(1, 10)); inner.OnDrag(Ev(3, 50)); inner.OnEndDrag(Ev(3, 50));
        Assert.Equal(40f, inner.content.anchoredPosition.y); Assert.Equal(30f, parent.content.anchoredPosition.x);
    }

    [Fact]
    public void StarsAndRodSlider()
    {
        Game.New(false);
        var text = B.Text("name", null); var stars = B.UI("stars", null);
        for (int i = 0; i < 3; i++) B.Image("star" + i, stars.transform);
        // With 2 stars, only the first two of the three star images stay active. They take the
        // given colour, and the name text shows "3-5".
        Make<StageFrame>(new { stageNameText = text, starParent = stars.transform }).StageFrameSetup("3-5", 2, Color.red);
        Assert.Equal("3-5", text.text); Assert.Equal(Color.red, stars.transform.GetChild(1).GetComponent<Image>().color);
        Assert.Equal(new[] { true, true, false }, stars.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf));
        var r = Enumerable.Range(0, 6).Select(i => B.Add<RodRotation>(B.Sprite("rod" + i, null, 0, 0, 1, 1))).ToArray();
        Make<SliderRotation>(new { rodRotation = r[0], rodRotation_Tire = r[1], rodRotation_Walk = r[2], rodRotation_Button = r[3],
            rodRotation_Button_Tire = r[4], rodRotation_Button_Walk = r[5] }).ChageRotateSpeed(2.5f);
        // All six rods must spin at the negated speed, -2.5, after two frames.
        Host.Frames(2); Assert.All(r, x => Assert.Equal(-2.5f, x.GetComponent<Rigidbody2D>().angularVelocity));
    }

    [Fact]
    public void TallScreenSettings()
    {
        // On a 1125 × 2436 screen, the logo is expected at scale 1.5, the slide object moves from
        // x 100 to 70, and the camera size is 43.
        Game.New(false); Screen.width = 1125; Screen.height = 2436;
        var logo = B.UI("logo", null); var slide = B.UI("slide", null, 100);
        Make<iPhoneXSetting>(new { logo, SlideObjs = new[] { slide } });
        var cam = B.Camera(); B.Add<CameraColorfulBall>(cam.gameObject); Host.Frames(1);
        Assert.Equal(1.5f, logo.transform.localScale.x); Assert.Equal(70f, slide.transform.localPosition.x); Assert.Equal(43f, cam.orthographicSize);
        // In the scene named Editor, the same camera component gives size 35 and a viewport rect
        // instead. Here h is about 0.821, so rect.y is about (1 − 0.821) × 0.2 ≈ 0.036.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Editor"); Host.Frames(1);
        var ecam = B.Camera(); B.Add<CameraColorfulBall>(ecam.gameObject); Host.Frames(2);
        float h = 1125f / 2436 * 16 / 9; // the 9:16 picture's share of the height; 0.2 of the rest below it
        Assert.Equal(35f, ecam.orthographicSize); Assert.Equal(h, ecam.rect.height, 3); Assert.Equal((1 - h) * 0.2f, ecam.rect.y, 3);
    }

    [Fact]
    public void FadesAndSceneLoaders()
    {
        Game.New(false);
        // The fade starts at alpha 1 and must reach 0 within 0.2 s. FadeOutAndLoadScene then
        // leaves no active scene at 0.9 s and has Cleared loaded by 1.1 s.
        var fade = Make<Fade>(new { alpha = 1f }); var ft = Make<FadeTest2>(new { fade, isGameScene = true });
        Host.Seconds(0.2f); Assert.Equal(0f, fade.alpha);
        ft.FadeOutAndLoadScene("Cleared"); Host.Seconds(0.9f); Assert.Equal("", Host.ActiveScene);
        Host.Seconds(0.2f); Assert.Equal("Cleared", Host.ActiveScene);
        Make<SceneChanger>().LoadScene("Title"); Host.Frames(1); Assert.Equal("Title", Host.ActiveScene);
        Host.Frames(4); Assert.Equal("Home", Host.ActiveScene); // TitleLoading
        Game.New(false);
        // Both prefabs are instantiated from Resources, since the transitions below reach them
        // through Instance.
        foreach (var p in new[] { "Prefabs/SEManager", "Prefabs/FadeManager" }) Object.Instantiate(Resources.Load(p));
        Make<TransitionerManager>(); Host.Frames(1);
        // Two loads are requested one after the other. Cleared, the first request, is the one
        // expected to finish by 1.2 s, with the fade over.
        Make<SceneChanger>().LoadSceneWithTransition("Cleared"); FadeManager.Instance.LoadLevel("Title");
        Assert.True(SEManager.Instance.Click.isPlaying);
        Host.Seconds(0.4f); Assert.Equal("", Host.ActiveScene);
        Assert.True(GUI.color.a > 0.5f); Assert.Equal(Color.black, new Color(GUI.color.r, GUI.color.g, GUI.color.b)); // the fade overlay is black
        Host.Seconds(0.8f); Assert.Equal("Cleared", Host.ActiveScene); Assert.False(FadeManager.Instance.isFading);
    }

    [Fact]
    public void HelpersLogAndTenjin()
    {
        Game.New(false);
        // TestComponent must have logged a "Time:" line three times within 2.5 s.
        Make<TestComponent>(); Make<TenjinExampleScript>(); Host.Seconds(2.5f);
        Assert.Equal(3, Host.Log.Count(l => l.StartsWith("Time:")));
        // There is exactly one Tenjin call by the time of the pause, and two connect calls after
        // the resume, so resuming connects again.
        Host.Run("pause"); Assert.Single(Tenjin.Calls);
        Host.Run("resume"); Assert.Equal(2, Tenjin.Calls.Count(c => c == "Connect YOUR_TENJIN_API_KEY"));
        // Each item becomes its string form, so true turns into "True". Each double array becomes
        // its own ArrayList, and an empty array becomes an empty list.
        Assert.Equal(new[] { "1", "a", "True" }, Utility.ArrayListToStringList(new ArrayList { 1, "a", true }));
        var nested = Utility.DoubleArrayListToArrayList(new List<double[]> { new[] { 1.0, 2.0 }, new double[0] });
        Assert.Equal(new object[] { 1.0, 2.0 }, ((ArrayList)nested[0]).ToArray()); Assert.Empty((ArrayList)nested[1]);
    }
}
