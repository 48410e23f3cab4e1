using System;
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;


/// <summary>
/// Singleton that sets up Unity IAP and receives its callbacks through IStoreListener. It fills
/// StoreInventory with localized store data and credits the monthly subscription to the game data.
/// </summary>
public class GCStoreManager : MonoBehaviour, IStoreListener
{
    
    
    /// <summary>
    /// These are static so every instance shares them. They are set only in OnInitialized, and
    /// IsInitialized requires both to be non-null.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    
    //	Unity
    bool _isInitialized;
    bool _processingPayment;
    
    StoreInventory _storeInventory;
    
    static GCStoreManager _instance;

    /// <summary>
    /// Lazy lookup for callers that run before Awake. A GCStoreManager must already be in a loaded
    /// scene; if FindObjectOfType returns null, the DontDestroyOnLoad call throws.
    /// </summary>
    public static GCStoreManager instance
    {
        get
        {
            //	if the instance is null, find it and set it up
            if (!_instance)
            {
                UnityEngine.Debug.Log ("GCStoreManager Singleton Creation!");
                _instance = GameObject.FindObjectOfType<GCStoreManager>();
                DontDestroyOnLoad(_instance.gameObject);
                
                _instance._storeInventory = new StoreInventory();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The first instance to wake claims the singleton and survives scene loads. Later copies
    /// destroy their whole GameObject, so nothing else should share that object.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            UnityEngine.Debug.Log("GCStoreManager Awake(): _instance == null!");
            _instance = this;
            DontDestroyOnLoad(this);

            _storeInventory = new StoreInventory();
        }
        else
        {
            UnityEngine.Debug.Log("GCStoreManager Awake(): Destroy other instance!");
            if (this != _instance)
            {
                GameObject.Destroy(this.gameObject);
            } 
        }
    }

    void init()
    {
    }
    
    //	MonoBehavior
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }
    void Start()
    {
       UnityEngine.Debug.Log("Start()");

        // The controller is static, so a copy created by a later scene load skips initialization
        // once the first one has succeeded.
        if( m_StoreController == null)
        {    
            UnityEngine.Debug.Log("m_storeController is null");
            // setup the store.
            initializeOpenIAB();
        }
        else
        {
             UnityEngine.Debug.Log("m_storeController is not null");
        }
    }

    /// <summary>
    /// Initialization is asynchronous. The result arrives later in OnInitialized or
    /// OnInitializeFailed, not when this method returns. Exceptions are logged and swallowed so
    /// Start still finishes.
    /// </summary>
    void initializeOpenIAB()
    {
        UnityEngine.Debug.Log("GCStoreManager InitializeOpenIAB(): Start");
        try
        {

            if (IsInitialized())
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // This id must stay equal to StoreInventory.skuBaseString plus the ItemCategory name
            // ("com.norvoro.mtgxray." + "monthly_subscription"). It must also match the string
            // ProcessPurchase compares against, or purchases go unrecognized.
            builder.AddProduct("com.norvoro.mtgxray.monthly_subscription", ProductType.Subscription);

            UnityEngine.Purchasing.UnityPurchasing.Initialize(this, builder);
        }
        catch(Exception e)
        {
            LoggingUtils.LogException(e);
        }

        UnityEngine.Debug.Log("GCStoreManager InitializeOpenIAB(): End");
    }
    
    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
        /// <summary>
        /// Called by Unity IAP once the store is ready. It keeps the controller references, then
        /// copies the localized price, currency, title and description into the matching inventory
        /// entries.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            UnityEngine.Debug.Log("OnInitialized: PASS");

            

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;

            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
            foreach (var product in m_StoreController.products.all)
            {
              UnityEngine.Debug.Log("GCStoreManager queryInventorySucceededEvent: " + product.definition.storeSpecificId + " ::simple:::" + product.definition.id);
              if (product != null)
              {
                 String[] splitString  = product.definition.storeSpecificId.Split('.');
                 // The category is the text after the last dot of the store id, e.g.
                 // "com.norvoro.mtgxray.monthly_subscription" gives
                 // ItemCategory.monthly_subscription. Enum.Parse throws ArgumentException if that
                 // segment is not an ItemCategory name.
                 ItemCategory itemCategory = (ItemCategory)Enum.Parse(typeof(ItemCategory), splitString[splitString.Length - 1]);
                 // Products with no entry in the inventory are ignored rather than added.
                 if (_storeInventory.ContainsKey(itemCategory))

                 {
                    StoreItem valueholder = _storeInventory[itemCategory];
                    valueholder.price = product.metadata.localizedPriceString;
                    valueholder.currency_code = product.metadata.isoCurrencyCode;
                    valueholder.itemCoreData.itemName = product.metadata.localizedTitle;
                    valueholder.itemCoreData.itemDescription = product.metadata.localizedDescription;
                 }
              }
            }
        }


    public void OnInitializeFailed(InitializationFailureReason error)
        {
             UnityEngine.Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }
    
    /// <summary>
    /// Pass only the suffix (e.g. "monthly_subscription"), because BuyProductID adds the base
    /// prefix. If the store is not ready yet, this starts initialization and drops the request, so
    /// the caller has to try again.
    /// </summary>
    public void purchaseItem(string sku)
    {
        UnityEngine.Debug.Log("public void purchaseSubscription(string sku, string developerPayload = '')");

        if(!IsInitialized())
        {
            initializeOpenIAB();
            return;
        }

        _processingPayment = true;
        UnityEngine.Debug.Log("id is " + sku);
        BuyProductID(sku);
        UnityEngine.Debug.Log("Message to the spinner");
    }

    void BuyProductID(string productId)
    {
        // Example: "monthly_subscription" becomes "com.norvoro.mtgxray.monthly_subscription",
        // which is then looked up by store-specific id.
        productId = StoreInventory.skuBaseString + productId;
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithStoreSpecificID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                UnityEngine.Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either 
                // through ProcessPurchase() or OnPurchaseFailed() 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                UnityEngine.Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
           UnityEngine.Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void restoreTransactions()
    {
        UnityEngine.Debug.Log("public void restoreTransactions()");
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            UnityEngine.Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            UnityEngine.Debug.Log("RestorePurchases started ...");
        }
        // Otherwise ...
        else
        {
            UnityEngine.Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
       
	    /// <summary>
	    /// Unity IAP calls this for each purchase, including ones delivered again on a later
	    /// launch. Only the subscription id is credited.
	    /// </summary>
	    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            String _subscriptionSku = "com.norvoro.mtgxray.monthly_subscription";
            if (String.Equals(args.purchasedProduct.definition.id, _subscriptionSku, StringComparison.Ordinal))
            {
                UnityEngine.Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // A subscription product has been purchased by this user.

                
                double purchaseDate = 0;

                DateTime epocDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                var receipt = args.purchasedProduct.hasReceipt ? args.purchasedProduct.receipt : null;
                UnityEngine.Debug.Log("Receipt is " + receipt);
                // The receipt is split on commas. Within the piece that contains "purchaseTime",
                // the text after the last colon is read as milliseconds since the Unix epoch.
                String[] values = receipt.Split(',');
                foreach (String val in values)
                {
                   if (val.Contains("purchaseTime"))
                    {
                        String[] purchaseDateString = val.Split(':');
                        // That trailing text must be a bare number, otherwise double.Parse throws
                        // FormatException.
                        purchaseDate = double.Parse(purchaseDateString[purchaseDateString.Length - 1]);
                        UnityEngine.Debug.Log ("purchaseDate string: " + purchaseDateString[purchaseDateString.Length - 1] + "  purchaseDate: " + purchaseDate);
                    }
                }



                // Example: 86400000 ms gives one day after the epoch in UTC, then converted to
                // local time.
                DateTime subscriptionDate = epocDate.AddMilliseconds(purchaseDate).ToLocalTime();
                // Credit only when this purchase is newer than the stored start date. Receiving
                // the same receipt again (equal dates) does not add another 30 days.
                if (DateTime.Compare(GameStateManagerFactory.instance.getGameData().subscriptionStartDate, subscriptionDate) < 0)
                {
                    setPurchases(purchaseDate);
                }
            }
            else
            {
                // Or ... an unknown product has been purchased by this user. Fill in additional products here.
                UnityEngine.Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            UnityEngine.Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }
    
    
    
     /// <summary>
     /// If the subscription has lapsed, the new expiry is 30 days from now. Otherwise 30 days are
     /// added to the current expiry, e.g. an expiry 10 days away moves to 40 days away. The start
     /// date is recorded last, which is what ProcessPurchase compares against.
     /// </summary>
     void setPurchases (double purchase)
    {
       DateTime epocDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        
     
        DateTime subscriptionDate = epocDate.AddMilliseconds(purchase).ToLocalTime();
        
        
        DateTime currentDue = GameStateManagerFactory.instance.getGameData().subscriptionExpiryDate;

        //
        // if this is not a buy off the existing one, reset the expiration date to 30 days from now
        //
        
        if (DateTime.Compare(currentDue, DateTime.Now) < 0)
        {
            GameStateManagerFactory.instance.getGameData().subscriptionExpiryDate = DateTime.Now.AddDays(30);
        }
        else
        {
             GameStateManagerFactory.instance.getGameData().subscriptionExpiryDate = GameStateManagerFactory.instance.getGameData().subscriptionExpiryDate.AddDays(30);
        }
       GameStateManagerFactory.instance.getGameData().subscriptionStartDate = subscriptionDate;
       GameStateManagerFactory.instance.purchased(ItemCategory.monthly_subscription);
    }
    
    /// <summary>
    /// Throws KeyNotFoundException for a category that StoreInventory did not seed.
    /// </summary>
    public StoreItem getStoreItem(ItemCategory key)
    {
        return _storeInventory[key];
    }
}
