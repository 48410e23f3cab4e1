/*
 * Plain data holder for one store item's key, name, description and image.
 */
using System;

public class PersistableStoreItem
{
    public ItemCategory productKey;
    public string itemName = string.Empty;
    public string itemDescription = String.Empty;
    public string itemImage = String.Empty;

    public PersistableStoreItem()
    {
    }
}
