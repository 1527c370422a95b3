/*
 * Sets up Unity IAP from product rows in a CSV asset, buys products, and reports completed
 * purchases. On first Start the rows are loaded into a static dictionary keyed by numeric id. Each
 * row is registered under its general name, with Apple and Google Play ids, and Unity IAP then
 * answers through OnInitialized or OnInitializeFailed. Purchases go through BuyProductID, and the
 * result comes back later through ProcessPurchase, which raises PurchaseSuccessfulEvent, or
 * through OnPurchaseFailed. The controller and definitions are static, so later StoreManager
 * instances reuse them, and price queries return "N/A" until initialization succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Floaties.Events;
using System.Linq;


public class StoreManager : MonoBehaviour, IStoreListener {

    public TextAsset IAPListCSV;

    /// <summary>
    /// Static, so it is shared by all instances and filled only once. The CSV row id is the key,
    /// and callers pass it to BuyCharacter and GetPrice.
    /// </summary>
    private static Dictionary<int, IAPInfo> iapDefinitions = new Dictionary<int, IAPInfo>();

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private IAppleExtensions m_AppleExtensions;

    private bool m_PurchaseInProgress;

    private void Start() {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null) {
            // Loads only when the dictionary is empty, because Dictionary.Add throws on a key that
            // is already there.
            if (iapDefinitions.Count == 0)
                LoadDefinitions();

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() {
        if (IsInitialized()) {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (var item in iapDefinitions.Values) {
            // The general name is the cross-store product id, and each store gets its own id for
            // the same product.
            builder.AddProduct(item.generalName, item.productType, new IDs{
                                   {item.productNameApple, AppleAppStore.Name},
                                   {item.productNameGooglePlay, GooglePlay.Name}
                               });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyCharacter(int ID) {
        // An id that is not in the dictionary throws KeyNotFoundException here, before the try
        // block in BuyProductID.
        BuyProductID(iapDefinitions[ID].generalName);
    }

    public void BuyBundle(string name) {
        BuyProductID(name);
    }

    /// <summary>
    /// Only starts the purchase. Success or failure arrives later through ProcessPurchase or
    /// OnPurchaseFailed, and an unknown or unavailable product is just logged.
    /// </summary>
    private void BuyProductID(string productId) {
        try {
            if (IsInitialized()) {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase) {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                } else {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            } else {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        } catch (Exception e) {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases() {
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring transactions is only done on iOS and macOS. Unity IAP delivers restored
        // products through ProcessPurchase, and the callback only reports whether the request
        // finished.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                                ". If no further messages, no purchases available to restore.");
            });
        } else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized success");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Gets the Apple extension and registers OnDeferred for deferred Apple purchases, which it
        // only logs.
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Finds the definition by comparing its general name with the product id using an ordinal,
    /// case-sensitive match. It returns Complete whether or not a definition matched, so an
    /// unrecognized product is finalized with no event raised.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        m_PurchaseInProgress = false;
        IAPInfo item = null;

        foreach(KeyValuePair<int, IAPInfo> pair in iapDefinitions) {
            if (pair.Value.generalName.Equals(args.purchasedProduct.definition.id, StringComparison.Ordinal)) {
                item = pair.Value;
                break;
            }
        }

        if (item != null) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            EventManager.instance.Raise(new PurchaseSuccessfulEvent(item));
        } else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        m_PurchaseInProgress = false;
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                product.definition.storeSpecificId, failureReason));
    }

    private void OnDeferred(Product item) {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    private void LoadDefinitions() {
        // Each row is read by column name. The casts expect id to be an int and the other columns
        // to be strings; a duplicate id makes Add throw.
        var list = CSVReader.Read(IAPListCSV);

        for (var i = 0; i < list.Count; i++) {
            int id = (int) list[i]["id"];
            string name = (string) list[i]["name"];
            string gpid = (string) list[i]["GooglePlay"];
            string aid = (string) list[i]["Apple"];

            string type = (string) list[i]["Type"];
            ProductType t;

            // Maps the Type column to a Unity product type. Any other text, including a blank,
            // becomes NonConsumable.
            switch (type) {
                case "Consumable":
                    t = ProductType.Consumable;
                    break;
                case "NonConsumable":
                    t = ProductType.NonConsumable;
                    break;
                case "Subscription":
                    t = ProductType.Subscription;
                    break;
                default:
                    t = ProductType.NonConsumable;
                    break;
            }

            iapDefinitions.Add(id, new IAPInfo(id, name, t, gpid, aid));
        }
    }

    /// <summary>
    /// Returns the store's localized price text. "N/A" covers both a store that is not ready and a
    /// product that is missing or unavailable, while an unknown id throws from the dictionary
    /// lookup.
    /// </summary>
    public string GetPrice(int iD) {
        if (!IsInitialized()) {
            return "N/A";
        }

        Product product = m_StoreController.products.WithID(iapDefinitions[iD].generalName);

        if (product != null && product.availableToPurchase) {
            return product.metadata.localizedPriceString;
        } else {
            return "N/A";
        }
    }

    /// <summary>
    /// Same as the id overload, but looks up the store product directly by general name, so an
    /// unknown name gives "N/A" instead of an exception.
    /// </summary>
    public string GetPrice(string name) {
        if (!IsInitialized()) {
            return "N/A";
        }

        Product product = m_StoreController.products.WithID(name);

        if (product != null && product.availableToPurchase) {
            return product.metadata.localizedPriceString;
        } else {
            return "N/A";
        }
    }

    /// <summary>
    /// Builds a new list on each call, holding the loaded definitions whose isBundle flag is set.
    /// </summary>
    public List<IAPInfo> GetBundles() {
        return iapDefinitions.Values.Where(x => x.isBundle).ToList();
    }
}
