/// <summary>
/// Purchasable item kinds; Role is the only one and the zero value.
/// </summary>
public enum PurchaseItemType {
	Role
}
