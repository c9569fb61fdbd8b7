// Stand-in for the AppLovin SDK's AppLovin class: the calls ApplovinManager makes. Ads "load and
// show": events go back as strings, by SendMessage("onAppLovinEventReceived", ...) to the object
// named in SetUnityAdListener, after LoadDelay / ShowDelay seconds of unscaled frame time. The
// strings are the ones ApplovinManager parses: LOADEDINTER, LOADINTERFAILED, DISPLAYEDINTER,
// HIDDENINTER, LOADEDREWARDED, LOADREWARDEDFAILED, REWARDAPPROVEDINFO, HIDDENREWARDED.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppLovin
{
    /// <summary>Host/test switch: while true nothing is ready and every load fails.</summary>
    public static bool NothingReady;
    const float LoadDelay = 0.5f, ShowDelay = 1f;

    public static bool IsInitialized { get; private set; }
    public static string ListenerName { get; private set; }

    static bool interLoaded, interLoading, rewardLoaded, rewardLoading;

    static AppLovin()
    {
        Engine.Resetting += Clear;
    }

    static void Clear()
    {
        interLoaded = interLoading = rewardLoaded = rewardLoading = false;
        NothingReady = false; IsInitialized = false; ListenerName = null;
    }

    static void Say(string s) => Engine.Output("[device] AppLovin " + s);

    /// <summary>Delivers an event string to the listener object, if it is there and active.</summary>
    static void Send(string ev)
    {
        if (string.IsNullOrEmpty(ListenerName)) return;
        var go = GameObject.Find(ListenerName);
        if (go != null) go.SendMessage("onAppLovinEventReceived", ev, SendMessageOptions.DontRequireReceiver);
    }

    public static void InitializeSdk() { IsInitialized = true; }

    public static void SetUnityAdListener(string gameObjectName) { ListenerName = gameObjectName; }

    // ---- interstitial ----
    public static void PreloadInterstitial()
    {
        if (interLoading) return;
        interLoading = true;
        Engine.After(LoadDelay, () =>
        {
            interLoading = false;
            if (NothingReady) { Send("LOADINTERFAILED"); return; }
            interLoaded = true;
            Send("LOADEDINTER");
        });
    }

    public static bool IsPreloadedInterstitialVideo() => !NothingReady && interLoaded;

    public static void ShowInterstitial()
    {
        if (!IsPreloadedInterstitialVideo()) { Say("interstitial not ready"); return; }
        interLoaded = false;
        Say("interstitial shown");
        Engine.After(0, () => Send("DISPLAYEDINTER"));
        Engine.After(ShowDelay, () => { Say("interstitial closed"); Send("HIDDENINTER"); });
    }

    // ---- rewarded ----
    public static void LoadRewardedInterstitial()
    {
        if (rewardLoading) return;
        rewardLoading = true;
        Engine.After(LoadDelay, () =>
        {
            rewardLoading = false;
            if (NothingReady) { Send("LOADREWARDEDFAILED"); return; }
            rewardLoaded = true;
            Send("LOADEDREWARDED");
        });
    }

    public static bool IsIncentInterstitialReady() => !NothingReady && rewardLoaded;

    public static void ShowRewardedInterstitial()
    {
        if (!IsIncentInterstitialReady()) { Say("rewarded video not ready"); return; }
        rewardLoaded = false;
        Say("rewarded video shown");
        Engine.After(ShowDelay, () => { Say("rewarded video watched and closed"); Send("REWARDAPPROVEDINFO"); });
        Engine.After(ShowDelay, () => Send("HIDDENREWARDED"));
    }
}
