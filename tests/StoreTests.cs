// The store in a stage: prices, unpaid buying, the store gating interstitials, and each product's
// effect once a test marks it paid.
using System.Linq;
using System.Reflection;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Hints reads the remainHint pref, giving 1 when the key is absent, as on a fresh save.
    /// </summary>
    static int Hints => PlayerPrefs.GetInt("remainHint", 1);

    /// <summary>Stage 1 with the store open. Purchaser keeps its controller in statics, which a new
    /// app process starts without; they are cleared so this run's Purchaser initialises again.</summary>
    static void OpenStore(params string[] prefs)
    {
        // The fields are found by name as private statics. Renaming them in Purchaser would make
        // GetField return null here.
        foreach (var f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        HintTests.Stage(1, prefs);
        Host.Run("press Shop"); Host.Seconds(1);
        Assert.True(Host.Find("StoreMenuBackground") != null);
    }

    /// <summary>Stage 1 with the store open, and the product marked paid by this test's own call.</summary>
    internal static void Buy(string product)
    {
        OpenStore();
        // CompletePurchaseForTest marks the product paid, so its effect is applied without a store
        // payment.
        BillingStandIn.CompletePurchaseForTest(Purchaser.Instance, product);
    }

    [Fact]
    public void OpeningFillsThePricesAndBuyingEndsUnpaid()
    {
        OpenStore();
        // Each price text matches the listing entry for its product id.
        foreach (var (p, id) in new[] { ("Price5", "5hints"), ("Price25", "25hints"), ("Price50", "50hints"), ("PriceInfinity", "infinitehints"), ("PriceRemoveAds", "removeads"), ("PriceUnlock", "slds_unlock_all") })
            Assert.Equal(UnityPurchasing.Listing[id], Host.Find(p).GetComponent<UnityEngine.UI.Text>().text);
        // Each of the six buy buttons ends in OnPurchaseFailed. No hints, ad removal or unlock are
        // granted.
        foreach (var b in new[] { "Buy5", "Buy25", "Buy50", "BuyInfinity", "BuyRemoveAds", "BuyUnlock" }) Host.Run("press " + b);
        Assert.Equal(6, Host.Log.Count(l => l.Contains("OnPurchaseFailed")));
        Assert.Equal(1, Hints);
        Assert.Equal(0, PlayerPrefs.GetInt("IsNotAdEnabled"));
        Assert.False(LevelLockChecker.IsAllUnlockedData());
    }

    [Fact]
    public void OnApplePlatformsRestoreIsOfferedAndReportsRestored()
    {
        OpenStore();
        // The Restore button is not offered on the default platform. It appears once the platform
        // is the iPhone player and the store is opened again.
        Assert.Null(Host.Find("Restore"));
        Host.Run("press StoreMenu/Close"); Host.Seconds(1);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Host.Run("press Shop"); Host.Seconds(1);
        Host.Run("press Restore");
        Assert.True(Host.Find("Restored") != null);
        // A restore reports Restored but adds no hints.
        Assert.Equal(1, Hints);
    }

    [Fact]
    public void AnOpenStoreHoldsInterstitialsBackUntilClosed()
    {
        OpenStore();
        // While the store is open the forced interstitial logs no "shown" line. After the store is
        // closed the same call shows it.
        AllAdManager.Instance.ShowInterstitial_Must(); Host.Seconds(2);
        Assert.DoesNotContain(Host.Log, l => l.Contains("interstitial mopub_interstitial shown"));
        Host.Run("press StoreMenu/Close"); Host.Seconds(1);
        Assert.Null(Host.Find("StoreMenuBackground"));
        AllAdManager.Instance.ShowInterstitial_Must(); Host.Seconds(2);
        Assert.Contains(Host.Log, l => l.Contains("interstitial mopub_interstitial shown"));
    }

    [Fact]
    public void PaidHintsAreAdded()
    {
        Buy("25hints");
        // Buying 25 hints gives 1 + 25 = 26, and RemainHint shows the same number.
        Assert.Equal(26, Hints);
        Assert.Equal("26", Host.Find("RemainHint", true).GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void PaidRemoveAdsHidesTheBannerAndGivesTenHintsOnce()
    {
        OpenStore();
        // The test goes Home first, where the banner is showing before the purchase.
        Host.Run("press Quit"); Host.Seconds(3);
        Assert.Equal("Home", Host.ActiveScene);
        Assert.True(MoPub.IsBannerShowing("mopub_banner"));
        BillingStandIn.CompletePurchaseForTest(Purchaser.Instance, "removeads");
        Assert.Equal(1, PlayerPrefs.GetInt("IsNotAdEnabled"));
        Assert.False(MoPub.IsBannerShowing("mopub_banner"));
        // Ad removal adds 10 hints, 1 + 10 = 11. A second completion adds none.
        Assert.Equal(11, Hints);
        BillingStandIn.CompletePurchaseForTest(Purchaser.Instance, "removeads");
        Assert.Equal(11, Hints);
    }

    [Fact]
    public void PaidUnlockOpensEveryStageAndReloadsTheScene()
    {
        // Unlocking all sets every status to at least 1, including status120. The reload that
        // follows removes the open store.
        Buy("slds_unlock_all");
        Host.Seconds(1);
        Assert.True(LevelLockChecker.IsAllUnlockedData());
        Assert.Equal(1, PlayerPrefs.GetInt("status120"));
        Assert.Null(Host.Find("StoreMenuBackground"));
    }
}
