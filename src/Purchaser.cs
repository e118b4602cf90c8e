using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Unity IAP listener for diamond packs and two one-time unlocks; unlock buttons are disabled from
/// saved flags.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public Button noAdsBtn;
    public GameObject noAdsBtnFalse;
    public Button mutantdoveBtn;
    public GameObject mutantdoveBtnFalse;

    public static Purchaser Instance { get; set; }

    /// <summary>
    /// Static, so the store connection outlives this object; Start initializes only while the
    /// controller is null.
    /// </summary>
    static IStoreController m_StoreController;          // The Unity Purchasing system.
    static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Product ids must match the store listings exactly; ProcessPurchase compares them ordinally.
    /// </summary>
    public static string dia100 = "com.eldalin.dovegame.dia100";
    public static string dia200 = "com.eldalin.dovegame.dia200";
    public static string dia500 = "com.eldalin.dovegame.dia500";
    public static string dia1000 = "com.eldalin.dovegame.dia1000";
    public static string noads = "com.eldalin.dovegame.noads";
    public static string mutantdove = "com.eldalin.dovegame.mutantdove";

    //사용 안함
    private static string kProductNameAppleSubscription = "com.EldaLin.DoveGame";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
    Prefs PF;
    private void Awake()
    {
        Instance = this;
        // Requires a scene object named "PlayerPrefs" with a Prefs component, or PF stays null and
        // diamond grants throw.
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    void Start()
    {
        // Button state comes only from locally saved flags, not from store receipts.
        if (ObscuredPrefs.GetBool("INAPPBUYNOADS", false))
        {
            noAdsBtn.interactable = false;
            noAdsBtnFalse.SetActive(true);
        }
        if (ObscuredPrefs.GetBool("INAPPBUYMUTANTDOVE", false))
        {
            mutantdoveBtn.interactable = false;
            mutantdoveBtnFalse.SetActive(true);
        }

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(dia100, ProductType.Consumable);
        builder.AddProduct(dia200, ProductType.Consumable);
        builder.AddProduct(dia500, ProductType.Consumable);
        builder.AddProduct(dia1000, ProductType.Consumable);
        // Non-consumables can be restored and then arrive again through ProcessPurchase;
        // consumables are not restored.
        builder.AddProduct(noads, ProductType.NonConsumable);
        builder.AddProduct(mutantdove, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyDia100()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(dia100);
    }

    public void BuyDia200()
    {
        BuyProductID(dia200);
    }
    public void BuyDia500()
    {
        BuyProductID(dia500);
    }
    public void BuyDia1000()
    {
        BuyProductID(dia1000);
    }

    public void BuyNoAds()
    {
        BuyProductID(noads);
    }
    public void BuyMutantDove()
    {
        BuyProductID(mutantdove);
    }


    /// <summary>
    /// Failures here are only logged, and the user gets no feedback.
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
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                // The result arrives asynchronously in ProcessPurchase or OnPurchaseFailed.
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
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");
        // Setting both references is what makes IsInitialized true and enables buying.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Nothing retries here; a new attempt happens only when Start runs again with no controller.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Rewards are applied synchronously before Complete is returned, so the store will not deliver
    /// this purchase again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, dia100, StringComparison.Ordinal))
        {//여기는 100다이아
            // Grants 110, 250, 700 and 1550 diamonds for the four packs.
            PF.TP.DiaGet(11, 110);
            PF.CountPlus("INAPP_100", 1);
            Debug.Log("결제성공 +110다이아");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, dia200, StringComparison.Ordinal)) {
            PF.TP.DiaGet(12, 250);
            PF.CountPlus("INAPP_200", 1);
            Debug.Log("결제성공 +250다이아");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, dia500, StringComparison.Ordinal))
        {//결제한 값
            PF.TP.DiaGet(13, 700);
            PF.CountPlus("INAPP_500", 1);
            Debug.Log("결제성공 +600다이아");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, dia1000, StringComparison.Ordinal))
        {
            PF.TP.DiaGet(14, 1550);
            PF.CountPlus("INAPP_1000", 1);
            Debug.Log("결제성공 +1300다이아");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, noads, StringComparison.Ordinal))
        {
            // Saved immediately so the unlock persists before the purchase is acknowledged as
            // Complete.
            ObscuredPrefs.SetBool("INAPPBUYNOADS", true);
            ObscuredPrefs.Save();
            noAdsBtn.interactable = false;
            noAdsBtnFalse.SetActive(true);
            Debug.Log("결제성공 광고스킵");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, mutantdove, StringComparison.Ordinal))
        {
            ObscuredPrefs.SetBool("INAPPBUYMUTANTDOVE", true);
            ObscuredPrefs.Save();
            mutantdoveBtn.interactable = false;
            mutantdoveBtnFalse.SetActive(true);
            Debug.Log("결제성공 변종두배");
        }
        else
        {
            // Unknown ids are also returned as Complete, so they are not delivered again.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Only logs; the button states are left as they are.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
