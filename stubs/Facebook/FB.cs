// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): Init, IsInitialized, ActivateApp as
// AllAdManager calls them. Init succeeds at once and calls back; ActivateApp is counted and printed.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>For the host/tests: how many times ActivateApp was called.</summary>
        public static int ActivateAppCount { get; private set; }

        static FB() { Engine.Resetting += () => { IsInitialized = false; ActivateAppCount = 0; }; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            ActivateAppCount++;
            Engine.Output("[device] Facebook ActivateApp");
        }
    }
}
