/*
 * Posts the player's id, nickname, country and best distance to a ranking service. It turns the
 * JSON reply into UserInfo entries and hands them to a callback. Requests run as coroutines on
 * this persistent object. instance is set only in Start, so it is null before then.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using System.Collections.Generic;

public class NetworkManager : MonoBehaviour {
	
	public static NetworkManager instance;
	public string rankUrl = "http://203.0.113.10/game/gate/tadpole/gate.php";
	private string checkOrderURL = "http://203.0.113.10/game/anysdk/api/payment/check_order";
	
	private List<UserInfo> rankingList = new List<UserInfo>();
	private List<UserInfo> reviveRankingList = new List<UserInfo>();
	
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start () {
		
		style = new GUIStyle();
		style.fontSize = 40;
		style.normal.textColor = Color.red;
		instance = this;
	}
	
	/// <summary>
	/// Returns the lowercase hex digest, two digits per byte: byte 10 gives "a", padded to "0a", so
	/// the result is always 32 characters.
	/// </summary>
	public static string MD5(string myString){
		MD5CryptoServiceProvider get_md5 = new MD5CryptoServiceProvider();
  		byte[] myStr =  Encoding.UTF8.GetBytes(myString);
  		byte[] newStr = get_md5.ComputeHash(myStr);
  		get_md5.Clear();
		string md5Str = string.Empty;
		
  		for(int i =0;i<newStr.Length;i++){
   			md5Str = md5Str + newStr[i].ToString("x").PadLeft(2,'0');
  		}
  		return md5Str;
 	}
	
	public void getReviveRankingList(eventRank handleRanking){
		// The list is cleared for each request, and the callback gets this same stored list, so a
		// later request empties the list an earlier caller still holds.
		reviveRankingList.Clear();
		StartCoroutine( loadRankingData(handleRanking, reviveRankingList, 10, 5));
	}
	
	public void getRankingList(eventRank handleRanking, int topRows , int downRows){
		rankingList.Clear();
		StartCoroutine( loadRankingData(handleRanking, rankingList, topRows, downRows));
	}
	
	IEnumerator loadRankingData(eventRank e ,List<UserInfo> list, int topRows =-1 , int downRows = -1){
		WWWForm form = new WWWForm();
		form.AddField("uid", Singleton<UserData>.Instance.UserId);
		form.AddField("nickname", Singleton<UserData>.Instance.NickName);
		form.AddField("channel", "test");
		form.AddField("country", Singleton<UserData>.Instance.Country);
		form.AddField("score", Singleton<UserData>.Instance.BestDistance);
		// A plain 30-row request is sent only when both counts are -1; otherwise the top and down
		// counts are sent with action "c".
		if(topRows == -1 &&downRows == -1){
			form.AddField("rows", 30);
		} else{
			form.AddField("toprows", topRows);
			form.AddField("downrows", downRows);
			form.AddField("action", "c");
		}
		
		WWW w = new WWW(rankUrl, form);
		yield return w;
		// On a network error the callback gets null instead of a list.
		if(!string.IsNullOrEmpty(w.error)){
			e(null);
		}else{
			Parse( w.text , list);
			e(list);
		}
		
	}
	private void Parse(string data, List<UserInfo> list){
		if(string.IsNullOrEmpty(data)){
			return;
		}
		JsonData jd = JsonMapper.ToObject(data);
		// A top-level "rank" becomes an entry with only Ranking set, placed before the ranklist
		// entries. Parsing through ToString accepts either numbers or numeric strings.
		if(jd.Keys.Contains("rank")){
			UserInfo info = new UserInfo();
			info.Ranking = int.Parse(jd["rank"].ToString());
			list.Add(info);
		}
		if(jd.Keys.Contains("ranklist")){
			JsonData ranklist = jd["ranklist"];
			for(int i=0 ; i< ranklist.Count ; i++){
				UserInfo info = new UserInfo();
				JsonData rank = ranklist[i];
				info.Ranking = int.Parse(rank["rank"].ToString());
				info.NickName = (string)rank["nickname"];
				info.BestScore = int.Parse(rank["score"].ToString());
				info.Country = (string)rank["country"];
				list.Add(info);
			}
		}
	}
	
	GUIStyle style;
	string msg1 ;
	string msg2 ;
	string msg3 ;
	
	string order_id;
}
