/*
 * Loads role definitions from a JSON text asset and picks roles at random, either weighted by each
 * role's Rate or uniformly. Init parses the data into RoleProp entries, sums all rates and marks
 * the roles UserData already records as unlocked. The unlock methods then draw among locked roles
 * and record each unlock both on the role and in UserData.
 */
using System;
using System.Collections;
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class RoleManager:Singleton<RoleManager>
{
	//人物数据文件路径
	private string dataPath="Data/RoleData";
	//人物prefab路径
	private string rolePrefabsPath="Roles/";

	//人物信息列表
	private ArrayList roleList=new ArrayList();
	//人物总概率
	private int roleRateCount=0;
	//人物方块缓存
	private Dictionary<int,GameObject> dicRoleObj = new Dictionary<int, GameObject>();

	public RoleManager ()
	{
	}

	//人物信息列表
	public ArrayList RoleList
	{
		get
		{
			return roleList;
		}
	}

	//------------------------解锁随机角色---------------------------
	//解锁角色信息列表，相应数量
	public void RandomUnlockRoles(int count)
	{
		//未解锁的角色ID
		int id;
		// Each draw runs over the roles still locked, so a role unlocked in one pass cannot be
		// drawn again. A draw returning 0 means nothing was left, and that pass is skipped.
		for (int i =0; i < count; i++) {
			id=GetRondomLockedRoleIdForRate();
			if(id>0)
			{
				getRole(id).IsUnlocked=true;
				Singleton<UserData>.Instance.AddUnlockedRoleIds(id);
			}
		}
	}
	//检查指定角色ID是否已解锁
	public bool CheckUnlockRoleId(int id)
	{
		foreach (RoleProp prop in roleList) {
				
			if(prop.Id==id)
			{

				return prop.IsUnlocked;
			}
			
		}
		return false;
	}
	//随机得到一个未解锁的角色ID
	private int GetRondomLockedRoleIdForRate()
	{
		int rateCount=0;

		//计算当前未解锁的所有概率
		foreach(RoleProp role in roleList)
		{
			if(!role.IsUnlocked)
			{
				rateCount+=role.Rate;
			}
		}
		// Weighted pick. With locked rates 10, 30 and 60, rateCount is 100 and dr is 0 to 99. For
		// dr = 25, the running total 10 is not above it but 40 is, so the second role wins. Roles
		// with Rate 0 never win.
		int dr=UnityEngine.Random.Range(0,rateCount);
		int retRoleId=0;
		int drCount=0;
		foreach(RoleProp role in roleList)
		{
			if(!role.IsUnlocked)
			{
				drCount+=role.Rate;
				if(dr<drCount)
				{
					return role.Id;
				}
			}
			
		}
		// Reached when no locked role has a positive rate, because Range(0,0) returns 0 and no
		// running total exceeds it.
		return retRoleId;
	}
	//随机得到一个未解锁的角色ID（不按概率）
	public int GetRondomLockedRoleId()
	{
		int retRoleId=0;
		ArrayList lockedRoleList=new ArrayList();
		//计算当前未解锁的所有角色
		foreach(RoleProp role in roleList)
		{
			if(!role.IsUnlocked)
			{
				lockedRoleList.Add(role.Id);
			}
		}
		if (lockedRoleList.Count == 0)
		{
			return 0;
		}
		int index = UnityEngine.Random.Range(0 , lockedRoleList.Count);
		retRoleId= (int)lockedRoleList[index];
		return retRoleId;
	}
	//------------------------解锁随机角色---------------------------
	
	//------------------------随机已解锁角色---------------------------
	//随机得到已解锁角色ID
	public int GetRondomUnlockedRoleId()
	{
		// Draws from UserData's unlocked ID list and redraws on an ID of 0, so the list must hold
		// at least one nonzero ID.
		int rIndex=UnityEngine.Random.Range(0,Singleton<UserData>.Instance.UnlockedRoleIds.Count);
		int roleId=(int)Singleton<UserData>.Instance.UnlockedRoleIds[rIndex];
		if(roleId==0)
		{
			return GetRondomUnlockedRoleId();
		}
		return roleId;
	}
	//得到当前已解锁角色的数量
	public int UnlockedRoleCount()
	{
		int count = 0;
		foreach (RoleProp role in roleList)
		{
			if (role.IsUnlocked)
			{
				count ++;
			}
		}
		return count;
	}
	//------------------------随机已解锁角色---------------------------
	/*
	 * 获取一个角色ID，根据概率取值
	 */
	public int getNiuDanRandomRole(){

		// Same weighted pick as above, but over all roles, locked or not, using the total summed
		// during Parse.
		int dr=UnityEngine.Random.Range(0,roleRateCount);
		int roleId=0;
		int drCount=0;
		foreach(RoleProp role in roleList){
			drCount+=role.Rate;
			if(dr<drCount){
				return role.Id;
			}
		}
		return roleId;
	}
	public GameObject getRoleObj(int id)
	{
		// Loads the prefab named by the ID under Roles/, for example Roles/3 for ID 3, and returns
		// a new instance on each call.
		return UnityEngine.Object.Instantiate(Resources.Load(rolePrefabsPath+id)) as GameObject;
	}
	public RoleProp getRole(int id)
	{
		for(int i=0;i<roleList.Count;i++)
		{
			if(((RoleProp)roleList[i]).Id==id)
			{
				return (RoleProp)roleList[i];
			}
			
		}
		return null;
	}

	/*
	 * 初始化方法
	 */
	public void Init(){
		// Run once only. Parse appends to roleList and adds to roleRateCount, so a second call
		// would duplicate every role and double the total.
		TextAsset textAsset=Resources.Load(dataPath) as TextAsset;
		string strData = textAsset.text;
		
		JsonData jsonData=JsonMapper.ToObject(strData);
		if(jsonData!=null)
		{
			Parse(jsonData);
		}
		
	}
	/*
	 * 解析文件
	 * 数据文件中 概率为 Rate
	 * 总概率为 roleRateCount
	 */
	private void Parse(JsonData jd)
	{
		for(int i=0;i<jd.Count;i++)
		{
			JsonData jdRole=jd[i];
			
			RoleProp rolePropTemp=new RoleProp();
			
			// A missing key leaves that field at its RoleProp default. A role without Rate
			// therefore adds nothing to the total and is never drawn by weight.
			if(jdRole.Keys.Contains("Id"))
			{
				rolePropTemp.Id=(int)jdRole["Id"];
			}
			
			if(jdRole.Keys.Contains("Name"))
			{
				rolePropTemp.Name=(string)jdRole["Name"];
			}
			
			if(jdRole.Keys.Contains("Price"))
			{
				// Price goes through ToString and float.Parse so that a JSON value stored as
				// either an integer or a double converts.
				rolePropTemp.Price=float.Parse(jdRole["Price"].ToString());
			}
			
			if(jdRole.Keys.Contains("PriceType"))
			{
				rolePropTemp.PriceType=(int)jdRole["PriceType"];
			}
			
			if(jdRole.Keys.Contains("ItemId"))
			{
				rolePropTemp.ItemId=(string)jdRole["ItemId"];
			}
			
			if(jdRole.Keys.Contains("Rate"))
			{
				rolePropTemp.Rate=(int)jdRole["Rate"];
				roleRateCount+=rolePropTemp.Rate;
			}
			// UserData must be ready before Init, since the unlock flag is copied from it here.
			if(Singleton<UserData>.Instance.CheckUnlockedRoleId(rolePropTemp.Id))
			{
				rolePropTemp.IsUnlocked=true;
			}
			roleList.Add(rolePropTemp);
		}
	}
}
