/*
 * Builds the shop's purchasable item list from the role data and finds entries in it by ID and
 * type.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class PurchaseManager:Singleton<PurchaseManager>
{
	
	//所有可购买项目列表

	private ArrayList allPurchaseList=new ArrayList();
	public PurchaseManager ()
	{
	}
	//所有可购买项目列表
	public ArrayList AllPurchaseList
	{
		get
		{
			return allPurchaseList;
		}
	}
	//按【类型和ID】查询购买项目
	public ShopItemProp getPurchaseItem(int id,PurchaseItemType itemType)
	{
		// Linear scan that returns the first item matching both ID and type, or null if none
		// matches.
		for(int i=0;i<allPurchaseList.Count;i++)
		{
			ShopItemProp item=(ShopItemProp)allPurchaseList[i];
			if(item.Id==id && item.ItemType==itemType)
			{
				return item;
			}
		}
		return null;
	}
	//初始化
	public void Init()
	{
		// RoleManager.Init must already have run, since this copies its RoleList. Each role
		// becomes a single-count item, and a second call would append another copy of every role.
		foreach(RoleProp role in RoleManager.Instance.RoleList)
		{
			ShopItemProp item=new ShopItemProp();
			item.Id=role.Id;
			item.ItemName=role.Name;
			item.ItemPrice =role.Price;
			item.PriceType=role.PriceType;
			item.ItemType=PurchaseItemType.Role;
			item.ItemId=role.ItemId;
			item.ItemCount=1;
			allPurchaseList.Add(item);
		}
	}
}
