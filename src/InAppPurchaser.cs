/*
 * Wraps Unity IAP as a persistent singleton: InitializePurchasing registers one non-consumable
 * remove-ads product and five consumable coin packs, each under the same identifier for both app
 * stores, and OnInitialized keeps the controller handles once setup succeeds. Purchases go through
 * BuyProductID, which starts one only when initialized and the product is available; the result
 * arrives later in ProcessPurchase or OnPurchaseFailed. BuyCoin saves the screen position the coin
 * animation starts from, and ProcessPurchase reads it when crediting coins to CoinArea. Prices
 * come from store metadata and fall back to "unknown" before initialization.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;


public class InAppPurchaser : Singleton<InAppPurchaser>, IStoreListener
{
    /// <summary>
    /// Static, so the handles outlive a destroyed duplicate instance; both must be non-null for
    /// IsInitialized to pass.
    /// </summary>
    private static IStoreController storeController;          // The Unity Purchasing system.
    private static IExtensionProvider extensionProvider;      // The store-specific Purchasing subsystems.

    public const string productId0 = "wt_noads";
    public const string productId1 = "wt_coin1";
    public const string productId2 = "wt_coin2";
    public const string productId3 = "wt_coin3";
    public const string productId4 = "wt_coin4";
    public const string productId5 = "wt_coin5";

    /// <summary>
    /// Set by BuyCoin and read by ProcessPurchase for the coin animation; reset to this object's
    /// position after each processed purchase.
    /// </summary>
    Vector2 currCoinStartPos;

    void Awake(){
        // Any object other than the Singleton instance destroys itself; the instance survives
        // scene loads.
        if(Singleton<InAppPurchaser>.Instance != this){
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    //Build Purchase Module and Product Catalog
    private bool IsInitialized()
    {
        return storeController != null && extensionProvider != null;
    }

    public void InitializePurchasing()
    {
        // Calls after a successful setup do nothing, so the catalog is built once.
        if(IsInitialized()) return;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // NonConsumable means the store keeps remove-ads as owned and can restore it; the coin
        // packs are Consumable and can be bought repeatedly.
        builder.AddProduct(productId0, ProductType.NonConsumable, new IDs()
        {
            {productId0, AppleAppStore.Name},
            {productId0, GooglePlay.Name }
        });

        builder.AddProduct(productId1, ProductType.Consumable, new IDs()
        {
            {productId1, AppleAppStore.Name},
            {productId1, GooglePlay.Name }
        });

        builder.AddProduct(productId2, ProductType.Consumable, new IDs()
        {
            {productId2, AppleAppStore.Name},
            {productId2, GooglePlay.Name }
        });

        builder.AddProduct(productId3, ProductType.Consumable, new IDs()
        {
            {productId3, AppleAppStore.Name},
            {productId3, GooglePlay.Name }
        });

        builder.AddProduct(productId4, ProductType.Consumable, new IDs()
        {
            {productId4, AppleAppStore.Name},
            {productId4, GooglePlay.Name }
        });

        builder.AddProduct(productId5, ProductType.Consumable, new IDs()
        {
            {productId5, AppleAppStore.Name},
            {productId5, GooglePlay.Name }
        });

        // Asynchronous: the outcome comes back through OnInitialized or OnInitializeFailed, and
        // IsInitialized stays false until the first arrives.
        UnityPurchasing.Initialize(this, builder);
    }
    
    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        Debug.Log("OnInitialized : PASS");

        storeController = sc;
        extensionProvider = ep;
    }

    /// <summary>
    /// Index 0 is remove-ads and 1 to 5 are the coin packs, matching BuyCoin's ids; any other index
    /// logs and returns "unknown".
    /// </summary>
    public string GetPriceById(int idx)
    {
        if (!IsInitialized()){
            return "unknown";
        }
        
        switch(idx){
            case 0: return GetPrice(productId0);
            case 1: return GetPrice(productId1);
            case 2: return GetPrice(productId2);
            case 3: return GetPrice(productId3);
            case 4: return GetPrice(productId4);
            case 5: return GetPrice(productId5);
            default: Debug.Log("NOT PRODUCT ID");
             return "unknown";
        }
    }

    private string GetPrice(string productId){
        // A null result means the id is not in the store's product list.
        if (storeController.products.WithID(productId) != null)
        {
            return storeController.products.WithID(productId).metadata.localizedPriceString;
        }
        else return "unknown";
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs; the handles stay null, so later price, buy and restore calls report not
        // initialized.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Unity IAP calls this for each purchase to deliver, including restored ones; returning
        // Complete tells the store the purchase is finished.
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        switch(args.purchasedProduct.definition.id){
            case productId0: //remove ads
                Debug.Log("[TM] REMOVE ADS~~!!");
                Singleton<ADManager>.Instance.RemoveAds();
                break;
            case productId1: Debug.Log("HAHA1");
                // Credits the pack's coins, animating from the position saved by the last BuyCoin,
                // or from this object if no BuyCoin came since the previous purchase.
                Singleton<CoinArea>.Instance.AddCoinAndApply(650, currCoinStartPos, false, 0);
                break;
            case productId2: Debug.Log("HAHA2");
                Singleton<CoinArea>.Instance.AddCoinAndApply(1800, currCoinStartPos, false, 0);
                break;
            case productId3: Debug.Log("HAHA3");
                Singleton<CoinArea>.Instance.AddCoinAndApply(4000, currCoinStartPos, false, 0);
                break;
            case productId4: Debug.Log("HAHA4");
                Singleton<CoinArea>.Instance.AddCoinAndApply(10000, currCoinStartPos, false, 0);
                break;
            case productId5: Debug.Log("HAHA5");
                Singleton<CoinArea>.Instance.AddCoinAndApply(20000, currCoinStartPos, false, 0);
                break;
        }

        // Reset so a later purchase delivered without a BuyCoin call animates from this object,
        // not from a stale button position.
        currCoinStartPos = transform.position;
        
        return PurchaseProcessingResult.Complete;
    }

    //IAP for Coin
    public void BuyCoin(int id, Vector2 coinStartPos){
        // Saved before the purchase starts because ProcessPurchase runs later, asynchronously; ids
        // outside 1 to 5 only log.
        currCoinStartPos = coinStartPos;

        switch(id){
            case 1: BuyProductID(productId1); break;
            case 2: BuyProductID(productId2); break;
            case 3: BuyProductID(productId3); break;
            case 4: BuyProductID(productId4); break;
            case 5: BuyProductID(productId5); break;
            default: Debug.Log("Coin Id is not correct"); break;
        }
    }

    public void BuyRemoveAds(){
        BuyProductID(productId0);
    }


    public void BuyProductID(string productId){
        // Exceptions from the store are caught and logged, not rethrown to the UI caller.
        try
        {
            if (IsInitialized())
            {
                Product product = storeController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    //Restore Purchases
    public void RestorePurchase()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is started only on iOS and macOS players; elsewhere this only logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = extensionProvider.GetExtension<IAppleExtensions>();
            // The callback only logs; restored products arrive through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Only logs; no coins or ad removal are applied.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
