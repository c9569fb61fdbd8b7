// The Resources prefabs the game loads by path, built from the game's own components, and the few
// prefab parts scenes refer to (the cut line's input supporter, the clear ball and its camera).
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Builds the objects behind the Resources paths the game loads: Register maps each path to a
/// factory, and each factory assembles a game object, attaches the game's components and wires
/// button clicks. Scene builders call ClearBall, InputSupporter and OnClick directly, and
/// InputSupporter and ClearBall themselves load paths that Register maps. Several factories take a
/// component from a first B.Add call so its methods can go to buttons before the children it refers
/// to exist. They then pass those children in a later call. Clicks that need a stored argument run
/// through PersistentCall, and timed clip events run through AnimationEvents.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// The path strings must match the Resources.Load calls exactly: InputSupporter loads
    /// Host/InputSupporter, ClearBall loads Host/Cam_ColorfulBall, and the title scene loads
    /// Prefabs/ followed by AllAdManager, FadeManager, BGM or SEManager.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterAsset("Prefabs/AllAdManager", AllAdManager);
        Engine.RegisterAsset("Prefabs/FadeManager", () => { var g = B.Go("FadeManager"); B.Add<FadeManager>(g); return g; });
        Engine.RegisterAsset("Prefabs/BGM", BGM);
        Engine.RegisterAsset("Prefabs/SEManager", SE);
        Engine.RegisterAsset("Prefabs/Canvas_ScreenShot", ScreenShot);
        Engine.RegisterAsset("Prefabs/Buttons", Buttons);
        Engine.RegisterAsset("Prefabs/BackGround", () => { var g = B.Go("BackGround"); g.AddComponent<SpriteRenderer>(); return g; });
        Engine.RegisterAsset("Host/InputSupporter", InputSupporterPrefab);
        Engine.RegisterAsset("Host/Cam_ColorfulBall", () => { var g = B.Go("Cam_ColorfulBall"); g.AddComponent<Camera>(); B.Add<CameraColorfulBall>(g); return g; });
    }

    /// <summary>The cut line's prefab (SpriteSlicer2DDemoManager.inputSupporter): start dot, end dot, line.</summary>
    public static GameObject InputSupporter => (GameObject)Resources.Load("Host/InputSupporter");

    /// <summary>
    /// Three children sit under one root: StartDot and EndDot with sprite renderers, and Line with
    /// a line renderer. Scenes pass the result to SpriteSlicer2DDemoManager through the
    /// InputSupporter property.
    /// </summary>
    static GameObject InputSupporterPrefab()
    {
        var g = B.Go("InputSupporter");
        B.Go("StartDot", g.transform).AddComponent<SpriteRenderer>();
        B.Go("EndDot", g.transform).AddComponent<SpriteRenderer>();
        B.Go("Line", g.transform).AddComponent<LineRenderer>();
        return g;
    }

    /// <summary>The clear ball placed (inactive) in a stage, as the prefab instance "Ball_Colorful".
    /// Its animation clip's events are played by AnimationEvents, as the Animator would.</summary>
    public static GameObject ClearBall(float x, float y)
    {
        var g = B.Sprite("Ball_Colorful", null, x, y, 4, 4);
        // The camera comes through the Host/Cam_ColorfulBall path, which Register maps to a
        // factory adding Camera and CameraColorfulBall.
        B.Add<ColorfulBall>(g, new { Cam_ColorfulBall = Resources.Load("Host/Cam_ColorfulBall") });
        // The times and methods arrays pair up by index, and the times must rise because
        // AnimationEvents waits the gap from the previous time. Here it waits 0.5, then 1.0, 0.1
        // and 0.9 seconds, so SceneMoveAnimFinish fires 2.5 seconds after Start. The times array
        // needs at least as many entries as methods, or the loop indexes past its end.
        B.Add<AnimationEvents>(g, new
        {
            times = new[] { 0.5f, 1.5f, 1.6f, 2.5f },
            methods = new[] { "SceneMoveAnimStart", "SceneMove", "OpenSoundPlay", "SceneMoveAnimFinish" },
        });
        // The ball is inactive, so AnimationEvents.Start, and with it the event sequence, begins
        // only once something activates the ball.
        g.SetActive(false);
        return g;
    }

    static GameObject AllAdManager()
    {
        var g = B.Go("AllAdManager");
        // Both canvases start inactive. PreAdCanvas goes to AllAdManager and GiftCanvas goes to
        // AppStoping.
        var pre = B.UI("PreAdCanvas", g.transform, active: false);
        pre.AddComponent<Canvas>();
        var gift = B.UI("GiftCanvas", g.transform, active: false);
        gift.AddComponent<Canvas>();
        B.Add<global::AllAdManager>(g, new { PreAdCanvas = pre });
        B.Add<MoPubAdManager>(g);
        B.Add<MoPubAdEventListener>(g);
        B.Add<ApplovinManager>(g);
        var stoping = B.Add<AppStoping>(g, new { GiftCanvas = gift });
        // Besides the BackGift passed with it, the Gift button gets a PersistentCall that calls
        // SetActive(false) on the gift canvas, just as the Close button does.
        var take = B.Button("Gift", gift.transform, stoping.BackGift);
        OnClick(take, gift, "SetActive", false);
        OnClick(B.Button("Close", gift.transform), gift, "SetActive", false);
        return g;
    }

    static GameObject BGM()
    {
        var g = B.Go("BGM");
        B.Audio(g, "bgm0").loop = true;
        // MainSoundScript gets four clips, bgm0 to bgm3, from Enumerable.Range(0, 4), and the
        // root's bgm0 audio loops.
        B.Add<MainSoundScript>(g, new { BGMS = Enumerable.Range(0, 4).Select(i => AudioClip.Blank("bgm" + i, 60)).ToArray() });
        return g;
    }

    static GameObject SE()
    {
        var g = B.Go("SEManager");
        var names = new[] { "Click", "Cutter", "Cut", "Button", "Pon_Delete", "Roll", "Cleared", "Open", "ShowHint", "Makimodoshi", "Slide", "Slide2", "Mistake", "StagePressed" };
        var se = B.Add<SEManager>(g);
        // Each sound name serves twice: as the child object's name and as the member name handed
        // to B.Set with that child's audio.
        foreach (var n in names) B.Set(se, n, B.Audio(B.Go(n, g.transform), n));
        return g;
    }

    static GameObject ScreenShot()
    {
        var g = B.UI("Canvas_ScreenShot", null);
        g.AddComponent<Canvas>();
        var csc = B.Add<CanvasScreenShot>(g);
        var back = B.Image("ScShoBack", g.transform);
        var share = B.Add<ScShoBack>(back.gameObject);
        var button = back.gameObject.AddComponent<Button>();
        button.onClick.AddListener(share.ScShoButtonClicked);
        var img = B.Image("ScShoImage", back.transform);
        var opened = B.UI("Opened", g.transform, -200, 600);
        var closed = B.UI("Closed", g.transform, -900, 600);
        // The back panel starts at the Closed marker, (-900, 600), rather than at the Opened
        // marker, (-200, 600). CanvasScreenShot receives both marker transforms as closedTra and
        // opendTra.
        back.transform.localPosition = closed.transform.localPosition;
        var close = B.Button("ButtonClose", g.transform, csc.Close, active: false);
        // The first CanvasScreenShot supplied Close for the button. This call passes the image,
        // the back panel, the markers and the close button built since.
        B.Add<CanvasScreenShot>(g, new { scShoImage = img, scshoBackTra = back.transform, opendTra = opened.transform, closedTra = closed.transform, buttonClose = close });
        return g;
    }

    /// <summary>The in-stage UI: counters, buttons, hints (one child per stage, named after it),
    /// popups, the hint and store menus and the skin menu.</summary>
    static GameObject Buttons()
    {
        var g = B.UI("Buttons", null);
        var t = g.transform;
        // ButtonScript is taken here so its methods can go to buttons. The texts and buttons it
        // refers to are passed at the end, once all of them exist.
        var bs = B.Add<ButtonScript>(g);
        B.Add<ReviewManager>(g, new { _androidID = "com.example.game" });
        var keeper = B.Add<TimeKeeper_Skin>(g, new { timeLeft_Main = B.Text("PlayTime", t) });
        var unlocker = B.Add<SkinUnlocker>(g, new { timeKeeper_Skin = keeper });

        var remainCut = B.Text("RemainCut", t, "1");
        var quit = B.Button("Quit", t, bs.Home);
        var share = B.Button("Share", t);
        // The share button's listener is _share on a SocialC placed on the share button itself,
        // with a 1242 by 2208 texture as toplast. The skin lock panel later reuses this same
        // SocialC's _shareForTitle.
        share.onClick.AddListener(B.Add<SocialConnector.SocialC>(share.gameObject, new { toplast = new Texture2D(1242, 2208) })._share);
        var retry = B.Button("Retry", t, bs.Reset);
        var next = B.Button("Next", t);
        next.onClick.AddListener(B.Add<NextButton>(next.gameObject).NextPressed);
        var restart = B.Button("Restart", t, active: false);
        B.Image("Icon", restart.transform);
        // The argument is a GameObject, so PersistentCall stores it in arg and passes it to the
        // first public one-parameter ResettWithRotate on ButtonScript.
        OnClick(restart, bs, "ResettWithRotate", restart.gameObject);
        var hint = B.Button("Hint", t, bs.Hint);
        var hm = B.Add<HintManager>(hint.gameObject);
        var remainHint = B.Text("RemainHint", hint.transform, "1");
        var infinity = B.Image("InfinityMode", hint.transform, active: false);
        var skin = B.Button("Skin", t, bs.SkinMenuOpen);
        var skinAlert = B.Image("SkinAlert", skin.transform, active: false);
        var shop = B.Button("Shop", t, hm.ShowMenu_Store);
        var hints = B.UI("Hints", t);
        // There is one hint child per level, named 1 to LevelLockChecker.LastLevel. After those
        // comes one per world stage named level_stage, so l = 2 and s = 5 gives 2_5.
        for (int i = 1; i <= LevelLockChecker.LastLevel; i++) B.Image("" + i, hints.transform, active: false);
        for (int l = 1; l <= 3; l++)
            for (int s = 1; s <= Scenes.WorldSize; s++) B.Image(l + "_" + s, hints.transform, active: false);

        var popups = B.UI("PopupUIs", t);
        var p = popups.transform;
        var review = B.Image("ReviewPanel", p, active: false).gameObject;
        // GetComponent finds the ReviewManager added above, and the Review button gets its
        // RequestReview.
        B.Button("Review", review.transform, g.GetComponent<ReviewManager>().RequestReview);
        Closer(review);
        // This passes the hint button's own object, which already carries the HintManager whose
        // ShowMenu_Store went to the Shop button. The returned HintManager is not used here.
        HintPopups(hint.gameObject, hint, p);

        // The skin menu: one button per ball skin (the template is ball 0; SkinChangerManager clones
        // the rest from the atlas), the lock panel and the choose button.
        var skinMenu = B.Image("SkinMenu", p, active: false).gameObject;
        var scroll = B.UI("BallScroll", skinMenu.transform);
        var content = B.UI("Content", scroll.transform);
        var psr = B.Add<PageScrollRect_Item>(scroll, new { content = content.transform });
        var scm = B.Add<SkinChangerManager>(g);
        var ball0 = B.Button("Ball", content.transform);
        B.Image("Selected", ball0.transform, false);
        B.Image("New", ball0.transform, false);
        // SelectSkin_Ball receives the template button's own transform as its argument.
        OnClick(ball0, scm, "SelectSkin_Ball", ball0.transform);
        var locked = B.Image("Locked", skinMenu.transform, active: false).gameObject;
        var unlockText = B.Text("UnlockText", locked.transform);
        B.Set(unlocker, "checkImage", B.Image("Check", locked.transform).gameObject);
        B.Set(unlocker, "timeImage", B.Image("Time", locked.transform).gameObject);
        B.Set(unlocker, "shareImage", B.Button("ShareIcon", locked.transform, share.GetComponent<SocialConnector.SocialC>()._shareForTitle).gameObject);
        // Cover on the lock panel receives the Choose button in its over array.
        B.Add<Cover>(locked, new { over = new[] { B.Button("Choose", skinMenu.transform, scm.ChangeSkin_Ball).gameObject } });
        B.Button("Close", skinMenu.transform, bs.SkinMenuClose);
        var atlas = new SpriteAtlas();
        // The atlas holds nineteen sprites, ball_1 to ball_19, because ball 0 is the template
        // button above.
        for (int i = 1; i < 20; i++) atlas.sprites.Add(Sprite.Blank("ball_" + i));
        B.Add<SkinChangerManager>(g, new
        {
            content_ball_tra = content.transform, ballButton_original = ball0, psr_ball = psr, lockedObj = locked, skinUnlocker = unlocker,
            unlockText, alert = skinAlert, skinMenu, Atlas_Ball = atlas,
        });

        B.Add<ButtonScript>(g, new
        {
            remainCutText = remainCut, remainHintText = remainHint, button_quit = quit, button_share = share, button_retry = retry,
            button_next = next, button_retry_center = restart, button_hint = hint, button_skin = skin, button_shop = shop,
            hintsObject = hints, infinityModeImage = infinity, reviewPanel = review, PopupUIsTra = p, skinMenu,
        });
        return g;
    }

    /// <summary>HintManager on the given object with everything it opens, under popups: the hint menu
    /// (slides in from HintMenuStart to HintMenuEnd), the store (Purchaser sits beside HintManager,
    /// so it is awake before the store opens), alerts, the free-hint and skip offers, the loading panel.</summary>
    public static HintManager HintPopups(GameObject on, Button hintButton, Transform p)
    {
        // HintManager and Purchaser are taken first so their methods can go to the buttons below.
        // Each receives its fields in a later call, once the panels exist.
        var hm = B.Add<HintManager>(on);
        var purchaser = B.Add<CompleteProject.Purchaser>(on);
        var hintBg = B.Image("HintMenuBackground", p, active: false).gameObject;
        var hintMenu = B.Image("HintMenu", hintBg.transform).gameObject;
        B.Button("Close", hintMenu.transform, hm.CloseMenu);
        B.Button("Watch", hintMenu.transform, hm.ShowAdReward);
        B.Button("Store", hintMenu.transform, hm.ShowMenu_Store);

        var storeBg = B.Image("StoreMenuBackground", p, active: false).gameObject;
        var storeMenu = B.Image("StoreMenu", storeBg.transform).gameObject;
        var sm = storeMenu.transform;
        B.Add<CompleteProject.Purchaser>(on, new
        {
            restoreButton = B.Button("Restore", sm, purchaser.RestorePurchases, active: false),
            price_5 = B.Text("Price5", sm), price_25 = B.Text("Price25", sm), price_50 = B.Text("Price50", sm),
            price_infinity = B.Text("PriceInfinity", sm), price_removeAds = B.Text("PriceRemoveAds", sm), price_unlock = B.Text("PriceUnlock", sm),
        });
        B.Button("Buy5", sm, purchaser.BuyHints_5);
        B.Button("Buy25", sm, purchaser.BuyHints_25);
        B.Button("Buy50", sm, purchaser.BuyHints_50);
        B.Button("BuyInfinity", sm, purchaser.BuyHints_Infinity);
        B.Button("BuyRemoveAds", sm, purchaser.BuyRemoveAds);
        B.Button("BuyUnlock", sm, purchaser.BuyUnlock);
        B.Button("Close", sm, hm.CloseMenu_Store);

        var restored = B.Image("Restored", p, active: false).gameObject;
        Closer(restored);
        var removeAds = B.Image("AlertRemoveAds", p, active: false).gameObject;
        B.Add<RemoveAdsChanger>(removeAds, new
        {
            JP = B.Image("JP", removeAds.transform, false), EN = B.Image("EN", removeAds.transform, false), KR = B.Image("KR", removeAds.transform, false),
            CN_Simplified = B.Image("CN_Simplified", removeAds.transform, false), CN_Traditional = B.Image("CN_Traditional", removeAds.transform, false),
        });
        // The alert's Buy button goes to the same Purchaser.BuyRemoveAds as the store's
        // BuyRemoveAds button.
        B.Button("Buy", removeAds.transform, purchaser.BuyRemoveAds);
        Closer(removeAds);
        var error = B.Image("AlertError", p, active: false).gameObject;
        Closer(error);
        // For both the hint menu and the store menu, the start marker sits 1500 below the end
        // marker, which is at the origin. The free-hint and skip offers use the HintManager taken
        // at the top.
        return B.Add<HintManager>(on, new
        {
            startPosi = B.UI("HintMenuStart", p, 0, -1500), endPosi = B.UI("HintMenuEnd", p, 0, 0), hintMenu, hintMenuBackground = hintBg, hintButton,
            startPosi_Store = B.UI("StoreMenuStart", p, 0, -1500), endPosi_Store = B.UI("StoreMenuEnd", p, 0, 0), storeMenu, storeMenuBackground = storeBg,
            restoredObj = restored, alertRemoveAds = removeAds, alertError = error,
            freeHintTimer = Timer("FreeHintTimer", p, hm.ShowAdReward), skipTimer = Timer("SkipTimer", p, hm.ShowAdReward_Skip),
            loadingPanel = B.Image("LoadingPanel", p, active: false).gameObject,
        });
    }

    /// <summary>A popup offer with a draining count ring, a watch button and a close button.</summary>
    static UITimer Timer(string name, Transform parent, UnityEngine.Events.UnityAction watch)
    {
        var g = B.Image(name, parent, active: false).gameObject;
        // The ProceduralImage is the ring that UITimer receives as countImage.
        var ring = B.UI("CountImage", g.transform).AddComponent<UnityEngine.UI.ProceduralImage.ProceduralImage>();
        var timer = B.Add<UITimer>(g, new { countImage = ring });
        B.Button("Watch", g.transform, watch);
        // Watch gets the caller's action, such as ShowAdReward for the free-hint offer, while
        // Close gets this UITimer's own CloseAlert.
        B.Button("Close", g.transform, timer.CloseAlert);
        return timer;
    }

    /// <summary>A close button that hides its panel.</summary>
    static void Closer(GameObject panel) => OnClick(B.Button("Close", panel.transform), panel, "SetActive", false);

    /// <summary>Adds to the button's OnClick a call with one argument, as set in the inspector.</summary>
    public static void OnClick(Button b, Object target, string method, object arg)
    {
        // Target, method and argument are kept in a component on the button's object, and the
        // listener added is that component's Invoke.
        var call = b.gameObject.AddComponent<PersistentCall>();
        call.target = target; call.method = method;
        // A bool goes to flag. Anything else must be a UnityEngine.Object or null, or the cast
        // throws InvalidCastException. For example, Closer passes false, so flag is false and arg
        // stays null.
        if (arg is bool f) call.flag = f; else call.arg = (Object)arg;
        b.onClick.AddListener(call.Invoke);
    }
}

/// <summary>Host part: a button's persistent OnClick call with an object or bool argument; its
/// fields are serialized, so copies of a prefab call their own copies.</summary>
public class PersistentCall : MonoBehaviour
{
    public Object target;
    public string method;
    public Object arg;
    public bool flag;

    public void Invoke()
    {
        // This picks the first public method with that name and exactly one parameter, in
        // GetMethods order. First throws InvalidOperationException if there is none, and a null
        // target throws before the search. On a GameObject, SetActive matches with its bool
        // parameter.
        var m = target.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == 1);
        // The parameter type chooses the value: a bool parameter gets flag and any other type gets
        // arg, as with Closer's SetActive(false) or Restart's GameObject for ResettWithRotate.
        m.Invoke(target, new object[] { m.GetParameters()[0].ParameterType == typeof(bool) ? (object)flag : arg });
    }
}

/// <summary>Host part: plays an animation clip's events in order at their times (scaled time), as
/// the engine's Animator sends them to the object's scripts.</summary>
public class AnimationEvents : MonoBehaviour
{
    public float[] times;
    public string[] methods;

    System.Collections.IEnumerator Start()
    {
        // The variable at keeps the previous event's time, so each wait covers the gap between
        // events rather than the absolute time.
        float at = 0;
        for (int i = 0; i < methods.Length; i++)
        {
            yield return new WaitForSeconds(times[i] - at);
            at = times[i];
            // SendMessage reaches every script on this object with a method of that name. With no
            // receiver it logs an error under the default RequireReceiver option.
            SendMessage(methods[i]);
        }
    }
}
