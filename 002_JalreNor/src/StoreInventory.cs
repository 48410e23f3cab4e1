/*
 * Builds the store's item table keyed by ItemCategory, starting with one real-money entry for
 * monthly_subscription. When GCStoreManager's store setup succeeds, it fills in price, currency,
 * title and description for entries whose key matches the last dot-separated part of a store
 * product id.
 */
using System.Collections.Generic;

using UnityEngine;

public class StoreInventory : Dictionary<ItemCategory, StoreItem> 
{
    public static string skuBaseString = "com.norvoro.mtgxray.";
    public StoreInventory()
    { 
        
        UnityEngine.Debug.Log("StoreInventory StoreInventory()");
        
        

        //productItem1
        StoreItem product1Holder = new StoreItem();
        product1Holder.itemCoreData.productKey = (ItemCategory)ItemCategory.monthly_subscription;
        product1Holder.itemCoreData.itemName = "Remove Ads";
        // will set the description in the init call to the store
        product1Holder.priceType = PriceType.RealMoney;
        product1Holder.skuMap = new Dictionary<string, string>();
        // Each store id is skuBaseString plus the enum name, e.g. skuBaseString +
        // monthly_subscription, the same form BuyProductID builds.
        product1Holder.skuMap.Add("STORE_GOOGLE", skuBaseString + product1Holder.itemCoreData.productKey);
        product1Holder.skuMap.Add("appstore", skuBaseString + product1Holder.itemCoreData.productKey);
        product1Holder.skuMap.Add("wp8_store", skuBaseString + product1Holder.itemCoreData.productKey);
        this.Add(product1Holder.itemCoreData.productKey, product1Holder);
        UnityEngine.Debug.Log("StoreInventory StoreInventory(): added " + product1Holder.itemCoreData.productKey);
        

    }
}
