/*
 * Keeps the player's saved profile as a singleton: points, best distance, unlocked roles and gift
 * bags, flags and identity. Init runs once. It reads persistentDataPath/UserData, decrypts it with
 * RC4Crypt using a key extended by the device id, and lets Parse copy in whichever keys exist,
 * leaving defaults for the rest. Every setter and Add method then calls Save, which rewrites the
 * whole file from the current fields. Init must therefore run before any setter, or the file is
 * written with the unextended key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using System.Text;


public class UserData : Singleton<UserData>
{
	// 用户唯一ID
	private string userId = string.Empty;

	// 解锁的角色ID列表
	private ArrayList alUnlockedRoleIds = new ArrayList();

	// 浮游的数量
	private int ephemeraCount = 80;
	
	// 最佳成绩 - 距离
	private int bestDistance = 0;
	// 离开本地地图存储的坐标值
	private float bestDistancePosY = 0.0f;
	// 已领取的礼包数量 - 体验
	private int fetchGiftBagCount = 0;
	// 上次领取的礼包时间戳
	private long lastFetchGiftBagTimestamp = 0;
	// 玩家昵称
	private string nickName = string.Empty;
	// 玩家所在国家
	private string country = "unknown";
	// 玩家当前选用的角色
	private int currentRoleId = 0;
	// 角色公司免费礼包列表
	private ArrayList roleGiftBagList = new ArrayList();
	// 是否从来没有获取过分数
	private bool isNeverGetScore = true;
	
	// 数据存储路径 Resources 或者 persistentDataPath
	private string dataPath = Application.persistentDataPath + "/UserData";
	// 数据加密使用的关键字
	private string RC4CryptKey = "RC4_CRYPT_KEY_PLACEHOLDER";
	// 用户首次进入好友排行榜
	private bool isFirstEnterRank = true;
	// 默认排行榜榜单
	private string rankDataPath = "Data/RankData";

	// 本地排行榜数据
	private List<UserInfo> localRankList = new List<UserInfo>();

	// 是否已初始化
	private bool isInit = false;

	/**
	 * 是否解锁极地
	 * */
	private bool isUnlockSeason = false;

	// 是否已发放补偿浮游
	private bool isCompensationPoint = false;

	/// <summary>
	/// Each setter assigns and saves at once, so setting several properties in a row rewrites the
	/// file each time.
	/// </summary>
	public bool IsCompensationPoint
	{
		get
		{
			return isCompensationPoint;
		}
		set
		{
			isCompensationPoint = value;
			Save();
		}
	}
	public bool IsUnlockSeason
	{
		get
		{
			return isUnlockSeason;
		}
		set
		{
			isUnlockSeason = value;
			Save ();
		}
	}
	/**
	 * getter setter
	 * */	
	public List<UserInfo> LocalRankList
	{
		get
		{
			return localRankList;
		}
		set
		{
			// Save never writes this list, so the assigned list and rows from AddLocalRank exist
			// only in memory, even though both trigger a save.
			localRankList = value;
			this.Save();
		}
	}

	// 添加到本地排行榜单中
	public void AddLocalRank(UserInfo info)
	{
		// Appends without a duplicate check, unlike AddRoleGiftBag and AddUnlockedRoleIds.
		localRankList.Add (info);
		this.Save ();
	}

	/**
	 * getter setter
	 * */
	public string Country
	{
		get
		{
			return country;
		}
		set
		{
			country = value;
			Save();
		}
	}
	
	/**
	 * getter setter
	 * */
	public float BestDistancePosY
	{
		get
		{
			return bestDistancePosY;
		}
		set
		{
			bestDistancePosY = value;
			this.Save();
		}
	}
	
	/**
	 * 是否没有得到过分数
	 * */
	public bool IsNeverGetScore
	{
		get
		{
			return isNeverGetScore;
		}
		set
		{
			isNeverGetScore = value;
			this.Save();
		}
	}
	/**
	 * 用户首次进入排行
	 * */
	public bool IsFirstEnterRank
	{
		get
		{
			return isFirstEnterRank;
		}
		set
		{
			isFirstEnterRank = value;
			this.Save ();
		}
	}
	
	/**
	 * getter setter
	 * */
	public int CurrentRoleId
	{
		get
		{
			return currentRoleId;
		}
		set
		{
			currentRoleId = value;
			this.Save();
		}
	}
	
	/**
	 * getter setter
	 * */
	public string NickName
	{
		get
		{
			return nickName;
		}
		set
		{
			nickName = value;
			this.Save();
		}
	}
	
	/**
	 * getter 
	 * */
	public string UserId
	{
		get
		{
			return userId;
		}
	}
	
	/**
	 * getter setter 
	 * */
	public int BestDistance
	{
		get
		{
			return bestDistance;
		}
		set
		{
			bestDistance = value;
			this.Save();
		}
	}
	
	/**
	 * getter setter 
	 * */
	public int EphemeraCount
	{
		get
		{
			return ephemeraCount;
		}
		set
		{
			ephemeraCount = value;
			this.Save();
		}
	}
	
	/**
	 * getter setter
	 * */
	public int FetchPrizeCount
	{
		get
		{
			return fetchGiftBagCount;
		}
		set
		{
			fetchGiftBagCount = value;
			this.Save();
		}
	}
	
	/**
	 * getter setter
	 * */
	public long LastFectchPrizeTimestamp
	{
		get
		{
			return lastFetchGiftBagTimestamp;
		}
		set
		{
			lastFetchGiftBagTimestamp = value;
			this.Save();
		}
	}
	
	/**
	 * getter 
	 * */
	public ArrayList UnlockedRoleIds
	{
		get
		{
			return alUnlockedRoleIds;	
		}
	}
	
	/**
	 * 添加解锁的礼包
	 * */
	public void AddRoleGiftBag(int id)
	{
		// Adds and saves only when the id is new; repeated calls keep one entry and skip the
		// write.
		if (CheckRoleGiftBag (id) == false) {
			
			roleGiftBagList.Add(id);
			Save ();	
		}
	}

	/**
	 * 校验用户是否领取过某公司的礼包
	 * */
	public bool CheckRoleGiftBag(int id)
	{
		for(int i = 0; i < roleGiftBagList.Count; i ++)
		{
			// Entries are boxed ints; the unboxing cast requires exactly int, which Parse and the
			// Add methods supply.
			if((int)roleGiftBagList[i] == id)
			{
				return true;
			}
		}
		return false;
	}
	
	/**
	 * 添加一个已经解锁的角色ID
	 * */
	public void AddUnlockedRoleIds(int id)
	{		
		if(this.CheckUnlockedRoleId(id) == false)
		{
			alUnlockedRoleIds.Add(id);
			this.Save();
		}
	}
	
	/**
	 * 校验一个给定的角色ID是否是已解锁状态
	 * */
	public bool CheckUnlockedRoleId(int id)
	{
		for(int i = 0;i < alUnlockedRoleIds.Count;i ++)
		{
			if(id == (int)alUnlockedRoleIds[i])
			{				
				return true;
			}
		}
		return false;
	}
	
	private void loadShareTexture()
	{
		
		if(File.Exists(Application.persistentDataPath + "/sharePNG.png"))
		{
			return;
		}
		Texture2D map = Resources.Load ("SharePicture/sharePicture") as Texture2D;
		
		byte[] bytes = map.EncodeToPNG ();
		File.WriteAllBytes(Application.persistentDataPath + "/sharePicture.png", bytes);
		
	}
	
	// 初始化本地排行榜数据
	private void initLocalRankList()
	{

		// 从Resource中读取数据
		TextAsset rankData = Resources.Load (rankDataPath) as TextAsset;
		string text = rankData.text;
		// 解析排行榜
		JsonData jsonData = JsonMapper.ToObject (text);
		// The top-level rank becomes a row holding only Ranking and is appended before the
		// ranklist rows. The list is not cleared first, so a second call would append everything
		// again.
		if (jsonData.Keys.Contains ("rank")) {


			UserInfo userInfo = new UserInfo ();
			userInfo.Ranking = int.Parse (jsonData ["rank"].ToString ());
			localRankList.Add (userInfo);

		}

		if (jsonData.Keys.Contains ("ranklist")) {

			JsonData ranklist = jsonData ["ranklist"];
			for (int i = 0; i < ranklist.Count; i++) {
				
				UserInfo userInfo = new UserInfo ();
				JsonData info = ranklist [i];
				// rank and score go through ToString and int.Parse, so numbers and numeric strings
				// both work; nickname and country must be JSON strings for the casts.
				userInfo.Ranking = int.Parse (info ["rank"].ToString ());
				userInfo.NickName = (string)info ["nickname"];
				userInfo.BestScore = int.Parse (info ["score"].ToString ());
				userInfo.Country = (string)info ["country"];
				localRankList.Add (userInfo);			
			}
		}
		// 保存
		this.Save ();
	}

	/**
	 * 从文件中读取用户数据
	 * */
	public void Init()	
	{
		
		// The guard makes Init run once, so the key below is extended only on the first call.
		if(isInit)
		{
			return;
		}
		
		userId = SystemInfo.deviceUniqueIdentifier;		
		// Key = fixed string + device id + device id, so the save file is tied to that device's
		// id.
		RC4CryptKey += userId;
		RC4CryptKey += userId;
		
		if(File.Exists(dataPath))
		{
			// Any read, decrypt or parse failure is swallowed. Fields keep their defaults, or
			// whatever Parse set before the failure, and the next Save overwrites the file.
			try
			{
				string jstr = RC4Crypt.Decrypt(File.ReadAllText(dataPath),RC4CryptKey);			
				JsonData jd = JsonMapper.ToObject(jstr);
				
				if (jd != null) {
					Parse(jd);
				}
			}
			catch
			{
				
			}			
		}

		// 校验是否已发放过解锁season补偿金
		if (isUnlockSeason == false) {
			
			// A profile without the season unlock is marked compensated without getting points, so
			// the 500 below reaches only unlocked profiles that were not yet compensated. The
			// setter also saves.
			this.IsCompensationPoint = true;

		}

		// 检测玩家是否获得过补偿浮游
		if (isCompensationPoint == false) {
			
			// The points are added directly and persisted by the flag setter's Save on the next
			// line, so both land in one write.
			this.ephemeraCount += 500;
			this.IsCompensationPoint = true;
		}

		isInit = true;

	}
	
	/**
	 * 进行数据解析
	 * */
	public void Parse(JsonData jd)
	{
		// Each key is optional. The (bool) and (int) casts throw if the stored value is another
		// JSON type, and Init's catch absorbs that.
		if(jd.Keys.Contains("IsNeverGetScore"))
		{
			isNeverGetScore = (bool)jd["IsNeverGetScore"];
		}

		if (jd.Keys.Contains ("IsFirstEnterRank")) {
			isFirstEnterRank = (bool)jd["IsFirstEnterRank"];
		}
		
		if(jd.Keys.Contains("CurrentRoleId"))
		{
			currentRoleId = (int)jd["CurrentRoleId"];
		}
		
		if(jd.Keys.Contains("BestDistance"))
		{
			bestDistance = (int)jd["BestDistance"];
		}
		
		if(jd.Keys.Contains("BestDistance"))
		{
			bestDistance = (int)jd["BestDistance"];
		}
		
		if(jd.Keys.Contains("BestDistancePosY"))
		{
			// The float is read through its text and float.Parse rather than a direct cast.
			bestDistancePosY = float.Parse(jd["BestDistancePosY"].ToString());
		}
		
		if(jd.Keys.Contains("EphemeraCount"))
		{
			ephemeraCount = (int)jd["EphemeraCount"];
		}
		
		if(jd.Keys.Contains("FetchPrizeCount"))
		{
			fetchGiftBagCount = (int)jd["FetchPrizeCount"];
		}
		
		if(jd.Keys.Contains("LastFetchPrizeTimestamp"))
		{
			// Parsing the text accepts the timestamp whether the reader produced an int or a long.
			lastFetchGiftBagTimestamp = long.Parse(jd["LastFetchPrizeTimestamp"].ToString());
		}
		
		if(jd.Keys.Contains("NickName"))
		{
			nickName = jd["NickName"].ToString();
		}

		if(jd.Keys.Contains("Country"))
		{
			country = jd["Country"].ToString();
		}
		// 是否解锁season
		if (jd.Keys.Contains ("IsUnlockSeason")) {
			isUnlockSeason = (bool)jd["IsUnlockSeason"];
		}
		// 是否已发放补偿浮游
		if (jd.Keys.Contains ("IsCompensationPoint")) {
			isCompensationPoint = (bool)jd["IsCompensationPoint"];
		}
		// 解锁的角色ID列表
		if (jd.Keys.Contains ("UnlockedRoleIds")) {
			// Lists are appended to, not replaced, so a second Parse on a loaded profile would
			// duplicate entries; Init calls it only once.
			for (int i = 0; i < jd["UnlockedRoleIds"].Count; i++) {
				alUnlockedRoleIds.Add ((int)jd["UnlockedRoleIds"][i]);
			}
		}
		// 角色公司免费礼包列表
		if (jd.Keys.Contains ("RoleGiftBagList")) {
			for (int i = 0; i < jd["RoleGiftBagList"].Count; i++) {
				roleGiftBagList.Add ((int)jd["RoleGiftBagList"][i]);
			}
		}
	}
	
	/**
	 * 彩绘数据存储
	 * */
	private void Save()
	{
		// Serializes every persisted field on each call. UserId is written, but Parse never reads
		// it back, because Init takes it from the device.
		StringBuilder sb = new StringBuilder ();
		JsonWriter jw = new JsonWriter (sb);
		jw.WriteObjectStart ();
		jw.WritePropertyName ("CurrentRoleId");
		jw.Write (currentRoleId);
		jw.WritePropertyName ("UserId");
		jw.Write (userId);
		jw.WritePropertyName ("NickName");
		jw.Write (nickName);
		jw.WritePropertyName("Country");
		jw.Write(country);
		jw.WritePropertyName ("BestDistance");
		jw.Write (bestDistance);
		jw.WritePropertyName ("BestDistancePosY");
		jw.Write (bestDistancePosY);
		jw.WritePropertyName ("EphemeraCount");
		jw.Write (ephemeraCount);
		jw.WritePropertyName ("FetchPrizeCount");
		jw.Write (fetchGiftBagCount);
		jw.WritePropertyName ("LastFetchPrizeTimestamp");
		jw.Write (lastFetchGiftBagTimestamp);
		jw.WritePropertyName ("IsNeverGetScore");
		jw.Write (isNeverGetScore);
		jw.WritePropertyName("IsFirstEnterRank");
		jw.Write(isFirstEnterRank);
		// 极地解锁
		jw.WritePropertyName ("IsUnlockSeason");
		jw.Write (isUnlockSeason);
		// 补偿浮游
		jw.WritePropertyName ("IsCompensationPoint");
		jw.Write (isCompensationPoint);
		// 解锁的角色ID列表
		jw.WritePropertyName ("UnlockedRoleIds");
		jw.WriteArrayStart ();
		foreach (int id in alUnlockedRoleIds) {
			jw.Write (id);
		}
		jw.WriteArrayEnd ();
		// 角色公司免费礼包列表
		jw.WritePropertyName ("RoleGiftBagList");
		jw.WriteArrayStart ();
		foreach (int id in roleGiftBagList) {
			jw.Write (id);
		}
		jw.WriteArrayEnd ();

		jw.WriteObjectEnd ();
		// 先写临时文件再替换，写到一半中断不会毁掉原存档
		File.WriteAllText(dataPath + ".tmp", RC4Crypt.Encrypt(sb.ToString(), RC4CryptKey));
		// The overwrite flag lets the move replace an existing save file.
		File.Move(dataPath + ".tmp", dataPath, true);
	}
}
/// <summary>
/// A plain row of ranking data; UIRevive displays these rows and uses Country as a flag sprite
/// name.
/// </summary>
public class UserInfo
{
	public int Ranking;			// 排名
	public string NickName;		// 昵称
	public int BestScore;		// 最佳成绩
	public string Country;		// 所属国家弄

}
