using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        [SerializeField] GameObject restoreButton;

        [SerializeField] Text price_5, price_25, price_50, price_infinity, price_removeAds,price_unlock;
        
        /// <summary>
        /// Assigned in Awake, so it points at whichever Purchaser woke most recently.
        /// </summary>
        public static Purchaser Instance;

        // General product identifiers for the consumable and non-consumable products.
        // Use these handles in the code to reference which product to purchase. Also use these values 
        // when defining the Product Identifiers on the store.
        public static string kProductIDConsumable_5 = "5hints";
        /// <summary>
        /// These ids must match the product identifiers set up in the store. ProcessPurchase
        /// compares them ordinally, so case and spelling must agree exactly.
        /// </summary>
        public static string kProductIDConsumable_25 = "25hints";
        public static string kProductIDConsumable_50 = "50hints";
        public static string kProductIDNonConsumable_removeAds = "removeads";
        public static string kProductIDNonConsumable_infinity = "infinitehints";
        public static string kProductIDNonConsumable_unlock = "slds_unlock_all";

        // Apple App Store-specific product identifier for the subscription product.
		private static string kProductNameAppleSubscription =  "com.slashpong";

        // Google Play Store-specific product identifier subscription product.
		private static string kProductNameGooglePlaySubscription =  "com.slashpong";


        /// <summary>
        /// Both references are static, so they outlive the scene reload done after the unlock
        /// purchase. A later Purchaser then sees the store as already initialized and does not
        /// initialize it again.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        private void Awake()
        {
            Instance = this;
        
        }

        // Start is called before the first frame update
        void Start()
        {
            // This only starts initialization. The price labels are filled only by the StoreSetup
            // coroutine.
            storeSetup();
        }

        /// <summary>
        /// Starts the coroutine that waits for initialization, fills in the localized prices and,
        /// on Apple platforms, shows the restore button.
        /// </summary>
        public void StoreSetup() {
            StartCoroutine(_storeSetup());
        }
        System.Collections.IEnumerator _storeSetup()
        {

            // Used only in the log line below.
            int count = 0;
            storeSetup();
            while (true)
            {
                count++;
                print(count + "_storeSetup");
                // Realtime wait, so polling keeps going while Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(0.5f);

                // Polls every 0.5 s with no upper limit. The coroutine ends only when
                // initialization succeeds, or when this GameObject is disabled or destroyed.
                if (IsInitialized())
                {
                    print("IsInitialized!");
                    // WithID looks up ids registered in InitializePurchasing. A product added here
                    // must also be added to the builder there.
                    price_5.text = m_StoreController.products.WithID(kProductIDConsumable_5).metadata.localizedPriceString;
                    price_25.text = m_StoreController.products.WithID(kProductIDConsumable_25).metadata.localizedPriceString;
                    price_50.text = m_StoreController.products.WithID(kProductIDConsumable_50).metadata.localizedPriceString;
                    price_removeAds.text = m_StoreController.products.WithID(kProductIDNonConsumable_removeAds).metadata.localizedPriceString;
                    price_infinity.text = m_StoreController.products.WithID(kProductIDNonConsumable_infinity).metadata.localizedPriceString;
                    price_unlock.text = m_StoreController.products.WithID(kProductIDNonConsumable_unlock).metadata.localizedPriceString;

                    // Restore is only offered on Apple platforms because RestorePurchases does
                    // nothing elsewhere.
                    if (Application.platform == RuntimePlatform.IPhonePlayer ||
                        Application.platform == RuntimePlatform.OSXPlayer)
                    {
                        restoreButton.SetActive(true);
                        print("restoreButton Open");
                    }

                    yield break;


                }
                else
                {
                    // While the controller is still null, this asks for initialization again on
                    // each poll.
                    storeSetup();
                }
            }

        }

        /// <summary>
        /// Checks only the controller. IsInitialized also requires the extension provider.
        /// </summary>
        void storeSetup()
        { if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        /// <summary>
        /// Returns at once if already initialized. Otherwise the result arrives later through
        /// OnInitialized or OnInitializeFailed.
        /// </summary>
        public void InitializePurchasing()
        {
            print("InitializePurchasing");
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add a product to sell / restore by way of its identifier.
            builder.AddProduct(kProductIDConsumable_5, ProductType.Consumable);
            builder.AddProduct(kProductIDConsumable_25, ProductType.Consumable);
            builder.AddProduct(kProductIDConsumable_50, ProductType.Consumable);
            builder.AddProduct(kProductIDConsumable_50, ProductType.Consumable);
            builder.AddProduct(kProductIDNonConsumable_infinity, ProductType.NonConsumable);
			builder.AddProduct(kProductIDNonConsumable_removeAds, ProductType.NonConsumable);
			builder.AddProduct(kProductIDNonConsumable_unlock, ProductType.NonConsumable);


            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// OnInitialized sets both references together, so they are both null or both set.
        /// </summary>
        private bool IsInitialized()
        {

            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }


        public void BuyHints_5()
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDConsumable_5);

        }

        public void BuyHints_25()
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDConsumable_25);

        }

        public void BuyHints_50()
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDConsumable_50);

        }
        public void BuyHints_Infinity()
        {
            // Buy the non-consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDNonConsumable_infinity);

        }
        public void BuyRemoveAds()
        {
            // Buy the non-consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDNonConsumable_removeAds);
        }

        public void BuyUnlock()
        {
            BuyProductID(kProductIDNonConsumable_unlock);
        }

        /// <summary>
        /// On any failure this only logs. Callers get no result, and no purchase callback fires.
        /// </summary>
        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }


        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... stop restoring.
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // Runs on every restore completion, whether result is true or false. Restored
                    // non-consumables are delivered separately through ProcessPurchase.
                    SingletonMonoBehaviour<HintManager>.Instance.Restored();
                    print("リストアした");

                    Debug.Log("RestorePurchases continuing: " + result +
                        ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // ... report the fact restore purchases is not possible on this device.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        //
        // --- IStoreListener
        //


        // This is called when Purchasing has successfully initialized.
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect its Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Sets up the set of products
            m_StoreController = controller;

            // Collect the Purchasing extension provider references
            m_StoreExtensionProvider = extensions;
         
        }


        // This is called when Purchasing fails to initialize.
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Report the fact Purchasing has failed initializing and the reason why. Consider attempting 
            // to initialize again later.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        // This is called when a purchase completes.
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Called both for new purchases and for transactions re-delivered by a restore, so
            // every grant below may run more than once for the same product. Every branch returns
            // Complete, so the store will not deliver the purchase again. All granting must finish
            // inside this call.
            print("ProcessPurchase");

            // A consumable product has been purchased by this user.
            if (string.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_5, System.StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				if ( args.purchasedProduct.definition.id == kProductIDConsumable_5 )
				{
					// The 5, 25 and 50 hint products grant exactly their own count.
					SingletonMonoBehaviour<HintManager>.Instance.GetHint(5);
                    print("5 変えた");

				}


            }
            else if (string.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_25, System.StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				if ( args.purchasedProduct.definition.id == kProductIDConsumable_25 )
				{
					SingletonMonoBehaviour<HintManager>.Instance.GetHint(25);
                    print("25 変えた");
				}

            }
			else if (string.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_50, System.StringComparison.Ordinal))
			{
                    Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
					if ( args.purchasedProduct.definition.id == kProductIDConsumable_50 )
					{
						SingletonMonoBehaviour<HintManager>.Instance.GetHint(50);
                    print("50 変えた");
					}
				}
            else if (string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_infinity, System.StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                if (args.purchasedProduct.definition.id == kProductIDNonConsumable_infinity)
                {
                    // The unlimited-hints product is granted as a fixed 2000 hints.
                    SingletonMonoBehaviour<HintManager>.Instance.GetHint(2000);
                    print("inf 変えた");
                }
            }
            else if (string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_removeAds, System.StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                if (args.purchasedProduct.definition.id == kProductIDNonConsumable_removeAds)
                {
                    // A value of 1 means ads were already removed. The 10 bonus hints are then not
                    // granted again when a restore re-delivers this product.
                    int isNotAd = PlayerPrefs.GetInt("IsNotAdEnabled", 0);
                    if (isNotAd == 1)
                    {
                        print("すでにリストアされてたね");
                    }
                    else {
                        // On the first delivery only: 10 bonus hints, then the banner is hidden
                        // and the flag is set.
                        SingletonMonoBehaviour<HintManager>.Instance.GetHint(10);
                        removeAds();
                        print("remove ads 変えた");
                    }
                }
            }
            else if (string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_unlock, System.StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                if (args.purchasedProduct.definition.id == kProductIDNonConsumable_unlock)
                {
                    print("Unlock 買えた");
                    // Reloading the active scene makes its objects re-read the new unlock state.
                    // The static store references survive the reload.
                    LevelLockChecker.UnlockAllStages();
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
            }

            else
            {
                // Unknown ids are only logged, and they still return Complete below.
                Debug.Log("PurchaseProcessingResult Else");
            }
            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
            // and when that save is delayed.
            return PurchaseProcessingResult.Complete;
        }
        /// <summary>
        /// Hides the banner now and stores the flag that ProcessPurchase checks before granting
        /// again.
        /// </summary>
        void removeAds() {
            SingletonMonoBehaviourWithDestroy<AllAdManager>.Instance.HideBanner();
            PlayerPrefs.SetInt("IsNotAdEnabled",1);
        }



        /// <summary>
        /// Logs the store-specific id, which can differ from the general id used to start the
        /// purchase.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }
    }
}
