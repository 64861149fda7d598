/*
 * Plain data holder for one playable role, with get/set properties and no validation.
 */
using UnityEngine;

public class RoleProp
{
    private int id;
    private string name;
    private float price;
    /// <summary>
    /// RoleShowTrigger reads this through PriceType: 1 shows ¥ and any other value shows $.
    /// </summary>
    private int priceType;
    private string itemId;
    /// <summary>
    /// RoleShowTrigger asks UserData for unlock state rather than reading this flag.
    /// </summary>
    private bool isUnlocked;
    private int rate;

    public int Rate
    {
        get { return rate; }
        set { rate = value; }
    }

    public bool IsUnlocked
    {
        get { return isUnlocked; }
        set { isUnlocked = value; }
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public float Price
    {
        get { return price; }
        set { price = value; }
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
}
