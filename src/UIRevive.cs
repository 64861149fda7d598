/*
 * Runs the revive prompt: a five-second countdown bar, the points cost of reviving, and a short
 * friends ranking around the player. Start looks up its child widgets by path, asks NetworkManager
 * for the ranking through the handleRank delegate, and starts an iTween countdown whose end calls
 * gameOver. Both the revive button and the end of the countdown finish by destroying this object.
 * The ranking panel stays hidden unless the callback delivers entries that include the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRevive : MonoBehaviour {

	private UISprite spriteCounterProgress;			// 复活倒计时的时间进度显示精灵
	private UILabel labelEphemeraCount;				// 复活所需浮游消失
	private GameObject counterProgressObj;			// 复活倒计时的精灵
	private GameObject rankGrid;					// 好友排名列表显示
	private UILabel labelM;							// 差多少米

	private GameObject rankObj;

	private eventRank handleRank;						// 接收好友排名回调函数
	private GameObject myRankObj;						// 我的排名
	private List<UserInfo> rankList = new List<UserInfo>();	// 排名表

	// Use this for initialization
	void Start () {
		// The panel is hidden here and only shown by handleLocalRank, so an empty ranking result
		// leaves it hidden.
		rankObj = transform.FindChild("rank").gameObject;
		rankGrid = transform.FindChild("rank/rankList/Grid").gameObject;
		rankObj.SetActive(false);

		counterProgressObj = transform.FindChild("progress/fg").gameObject;
		spriteCounterProgress = counterProgressObj.GetComponent<UISprite>();
		labelEphemeraCount = transform.FindChild("ephemera/count").GetComponent<UILabel> ();
		labelEphemeraCount.text = GlobalManager.GloNeedEphemeraCountToRevive.ToString();
		labelM = transform.FindChild ("rank/tip/m").GetComponent<UILabel> ();

		// 获取好友排名
		handleRank += handleLocalRank;
		// handleRank is subscribed before the request, so the delegate passed to NetworkManager
		// already has a target.
		getRankList();

		CountDown();
	}

	private void getRankList()
	{
		NetworkManager.instance.getReviveRankingList (handleRank);
	}

	/**
	 * 获取排名然后进行排名
	 * */
	void handleLocalRank(List<UserInfo> list)
	{
		// A null or empty list returns early; otherwise the entries replace rankList in the order
		// received.
		if (list == null || list.Count == 0) {
			return;
		}
		if (list.Count != 0) {
			rankList.Clear ();
			for (int i = 0; i < list.Count; i++) {
				rankList.Add (list [i]);
			}
		}
		rankObj.SetActive (true);
		showRank ();
	}

	// 倒计时，计时结束 ==> 游戏结束
	private void CountDown()
	{
		Hashtable param = new Hashtable();
		// The fill runs from 1 down to 0 over 5 seconds; after 2.5 s the bar is half full.
		param.Add("from", 1);
		param.Add("to", 0);
		param.Add("time", 5);
		param.Add("onupdate", "updateProgress");
		param.Add("oncomplete", "gameOver");
		param.Add("oncompletetarget", gameObject);
		iTween.ValueTo(gameObject, param);
	}

	// 更新复活倒计时进度显示
	private void updateProgress(float value)
	{
		spriteCounterProgress.fillAmount = value;
	}

	// 结束附活倒计时
	private void gameOver()
	{
		UIManager.instance.OnGameOver();
		
		Destroy(gameObject);
	}

	/// <summary>
	/// Deducts the revive cost, records it and revives. Destroying the object at the end also
	/// removes the tween running on it, so gameOver is not reached afterward.
	/// </summary>
	public void OnBtnReviveClick()
	{
		// 播放按钮音效
		AudioManager.PlayAudioEffect(GlobalManager.GloAudioStartName, AudioEffectType.Normal);

		// 停止倒计时
		StopCoroutine("CountDown");
		
		// 扣除浮游
		// 减少玩家剩余的浮游数
		UIManager.instance.DecreaseEphemeraCount(GlobalManager.GloNeedEphemeraCountToRevive);
		// 代币消费统计(浮游)
		TDGAItem.OnPurchase("消耗浮游", 1, GlobalManager.GloNeedEphemeraCountToRevive);
		// 复活
		UIManager.instance.OnRevive();
		
		// 销毁当前UI
		Destroy(gameObject);
	}

	/**
	 * 展示排名
	 * */
	private void showRank()
	{
		UILabel labelRank;		// 排名
		UILabel labelNickName;	// 昵称
		UILabel labelBestScore;	// 最佳成绩
		UISprite spriteFlag;	// 国旗

		float currentPosY = 0.0f;
		// 找到自己，


		UserInfo currentUserInfo = rankList [0];

		// rankList[0] is taken as the player's own entry. The loop finds the first later row with
		// the same Ranking, which is the player's row within the list.
		int j = 1;
		for (; j < rankList.Count; j++) {
			UserInfo info = rankList[j];
			if (info.Ranking == currentUserInfo.Ranking) {
				break;
			}

		}
		// 列表中没有自己，不展示排名
		if (j == rankList.Count) {
			// Reaching the end without a match means the player's row is absent, so the panel is
			// hidden again.
			rankObj.SetActive (false);
			return;
		}
		currentUserInfo = rankList [j];
		UserInfo lastUserInfo = null;
		// currentPos is the row just above the player. When j is 1, that row is index 0, the
		// player's own entry, so the gap shown is 0.
		int currentPos = j - 1;
		lastUserInfo = rankList [currentPos];

		// 与好友中最后一个人的距离
		if (currentPos >= 1) {
			// The gap to the person directly above is their best score minus the local
			// BestDistance.
			labelM.text = (lastUserInfo.BestScore - Singleton<UserData>.Instance.BestDistance).ToString ();
		} else {
			labelM.text = "0";
		}



		int startIndex = 1;
		// 展示排名列表
		if (currentPos >= 0 && currentPos < 3) {
			startIndex = 1;
		} else if (currentPos >= 3) {
			startIndex = currentPos - 2;
		}
		int count = 0;
		for (int i = startIndex; i <= j; i++) {

			GameObject go;
			// The player's own row uses the myRank prefab and is kept in myRankObj; every other
			// row uses rankItem.
			if(i == j)
			{
				go = Singleton<AssetManager>.Instance.LoadUI("myRank");
				myRankObj = go;

			}
			else
			{
				go = Singleton<AssetManager>.Instance.LoadUI("rankItem");
			}

			go.transform.parent = rankGrid.transform;
			go.transform.position = Vector3.zero;
			go.transform.rotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.AddComponent<UIDragScrollView>();
			
			float height = go.GetComponent<UISprite>().height;
			// Rows stack downward. Each row's Y drops by its sprite height first, so the first row
			// already sits one height below the grid origin.
			currentPosY -= height;
			go.transform.localPosition = new Vector3(0.0f, currentPosY, 0.0f);

			labelRank = go.transform.FindChild("rank").GetComponent<UILabel>();
			labelNickName = go.transform.FindChild("nickName").GetComponent<UILabel>();
			labelBestScore = go.transform.FindChild("bestScore").GetComponent<UILabel>();
			spriteFlag = go.transform.FindChild("country/flag").GetComponent<UISprite>();
			
			UserInfo info = rankList[i];
			labelRank.text = info.Ranking.ToString();
			labelNickName.text = info.NickName;
			labelBestScore.text = info.BestScore.ToString();
			// Country doubles as the sprite name in the flag atlas; a code the atlas lacks falls
			// back to the default sprite.
			UISpriteData spriteData = spriteFlag.atlas.GetSprite(info.Country);
			if(spriteData != null)
			{
				spriteFlag.spriteName = info.Country;
			}
			else
			{
				spriteFlag.spriteName = "default";
			}
			count++;
		}
		// 进入小于5个
		int needCount = 5;
		// Fills up to five rows in total with the people below the player. In the j = 6 example
		// four rows were drawn, so index 7 is added if the list has it; with j = 2, rows 3 to 5
		// follow.
		int deCount = needCount - count;
		int end = j + deCount;
		for (int k = j + 1;  k <= end && k < rankList.Count; k++) {
			
			GameObject go = Singleton<AssetManager>.Instance.LoadUI("rankItem");
			
			go.transform.parent = rankGrid.transform;
			go.transform.position = Vector3.zero;
			go.transform.rotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.AddComponent<UIDragScrollView>();
			
			float height = go.GetComponent<UISprite>().height;
			currentPosY -= height;
			go.transform.localPosition = new Vector3(0.0f, currentPosY, 0.0f);
			
			labelRank = go.transform.FindChild("rank").GetComponent<UILabel>();
			labelNickName = go.transform.FindChild("nickName").GetComponent<UILabel>();
			labelBestScore = go.transform.FindChild("bestScore").GetComponent<UILabel>();
			spriteFlag = go.transform.FindChild("country/flag").GetComponent<UISprite>();

			UserInfo info = rankList[k];
			labelRank.text = info.Ranking.ToString();
			labelNickName.text = info.NickName;
			labelBestScore.text = info.BestScore.ToString();
			UISpriteData spriteData = spriteFlag.atlas.GetSprite(info.Country);
			if(spriteData != null)
			{
				spriteFlag.spriteName = info.Country;
			}
			else
			{
				spriteFlag.spriteName = "default";
			}
		}
		// 释放不使用的资源
		Resources.UnloadUnusedAssets ();
	}
}
