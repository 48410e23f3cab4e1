/*
 * Drives one store entry: once the store is initialized, it hides the entry when the item is
 * already bought and fills in the price label.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItemManager : MonoBehaviour
{
    public ItemCategory itemKey;

    private Text itemPrice;
    private bool itemPriceSet;

    private void Start()
    {
        itemPrice = CommonUtils.getChildGameObject(gameObject, "ItemPriceText").GetComponent<Text>();
    }

    private void Update()
    {
        // Nothing here runs until the store reports it is initialized, so the label stays unset
        // before then.
        if (GCStoreManager.instance.IsInitialized())
        {
            if (GameStateManagerFactory.instance.isPurchased(itemKey))
            {
                gameObject.SetActive(false);
            }

            // The label is rewritten each frame while the price is empty, as in "USD " with no
            // amount. The flag stops further updates once a non-empty price arrives.
            if (!itemPriceSet)
            {
                var storeItem = GCStoreManager.instance.getStoreItem(itemKey);
                itemPrice.text = storeItem.currency_code + " " + storeItem.price;
                if (storeItem.price != string.Empty)
                {
                    itemPriceSet = true;
                }
            }
        }
    }

    public void onClick()
    {
        // Purchases by the item key's enum name.
        GCStoreManager.instance.purchaseItem(itemKey.ToString());
    }
}
