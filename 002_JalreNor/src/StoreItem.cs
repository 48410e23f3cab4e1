/*
 * Holds a store product's price text, currency code, price type and SKU map, along with core data
 * created up front.
 */
using System.Collections.Generic;

using Stores;
using Stores.Samsung;

public class StoreItem
{
    public string price = string.Empty;
    public string currency_code = "N/A";
    public PriceType priceType;

    public PersistableStoreItem itemCoreData;

    public Dictionary<string, string> skuMap;

    public StoreItem ()
	{
		itemCoreData = new PersistableStoreItem ();
	}
}  
