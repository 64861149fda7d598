/*
 * Plain data holder for one shop purchase: an id, display name, price with its currency code,
 * store item id, PurchaseItemType and item count, each a get/set property with no checks.
 */
using UnityEngine;

public class ShopItemProp
{
    private int id;
    private string itemName;
    private float itemPrice;
    private int priceType;
    /// <summary>
    /// This string id is kept separate from the numeric Id, so each item carries both.
    /// </summary>
    private string itemId;
    private PurchaseItemType itemType;
    private int itemCount;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public string ItemName
    {
        get { return itemName; }
        set { itemName = value; }
    }

    public float ItemPrice
    {
        get { return itemPrice; }
        set { itemPrice = value; }
    }
    /// <summary>
    /// 0 $
    /// 1 rmb
    /// </summary>
    /// <value>The type of the price.</value>
    public int PriceType
    {
        get { return priceType; }
        set { priceType = value; }
    }

    public string ItemId
    {
        get { return itemId; }
        set { itemId = value; }
    }

    public PurchaseItemType ItemType
    {
        get { return itemType; }
        set { itemType = value; }
    }

    public int ItemCount
    {
        get { return itemCount; }
        set { itemCount = value; }
    }
}
