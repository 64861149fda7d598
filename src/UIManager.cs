/*
 * Runs the in-game UI and run flow for one play session. Awake spawns the chosen role at
 * RoleStartPos, points the main camera at it, and caches the UI objects by path; Start then seeds
 * the season globals, the ephemera label and a default nickname, and sets the static instance.
 * UpdateRoleDistance turns the role's height into the distance label and steps the season state in
 * GlobalManager. The pickup, pause, revive and purchase handlers update UserData and show or hide
 * panels. OnGameOver starts a chain of iTween callbacks: stamp, then best distance, then showMenu
 * on the loaded main menu.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Callback type for rank results. UIManager hands one to NetworkManager.getReviveRankingList, and
/// UIRank hands one to getRankingList.
/// </summary>
public delegate void eventRank(List<UserInfo> InfoList);

public class UIManager : MonoBehaviour {

	GameObject labelEphemeraCountObj;
	GameObject btnPurchaseObj;
	GameObject newRecordObj;
	Camera nguiCamera;
	GameObject nguiCameraObj;
	GameObject fadeSceneObj;
	UILabel labelNewRecord;
	GameObject mainMenu;
	GameObject distanceObj;
	UILabel labelDistance;
	GameObject bestStampObj;
	GameObject labelBestDistanceObj;
	UILabel labelBestDistance;
	GameObject shopObj;
	GameObject achievementObj;
	GameObject NextSceneShow;
	UILabel labelEphemeraCount;
	GameObject reviveObj;
	GameObject roleObj;
	GameObject panelPauseObj;
	GameObject pauseBtnObj;
	public Transform RoleStartPos;
	public bool IsNewRecord;

	/// <summary>
	/// Starts empty; Start adds handleLocalRank, so updateLocalRank sends a working callback only
	/// after Start has run.
	/// </summary>
	eventRank handleRank;
	
	/// <summary>
	/// Assigned in Start, not Awake, so it stays null for other scripts until this object's Start
	/// has run.
	/// </summary>
	public static UIManager instance = null;

	/// <summary>
	/// Ephemera picked up since the last report in OnJudgeRevive, kept apart from the saved total
	/// in UserData.
	/// </summary>
	static int gotEphemeraCount;

	/// <summary>
	/// Init runs here so the cached objects exist before Start reads labelEphemeraCountObj.
	/// </summary>
	void Awake()
	{
		Init ();
	}

	// Use this for initialization
	void Start () {
		instance = this;
		TalkingDataSDK.OnMissionBegin("PlayGame");

		// A stored height above 0 means an earlier run set a best; the marker effect is placed at
		// that world Y.
		if(Singleton<UserData>.Instance.BestDistancePosY > 0)
		{
			GameObject effect = Singleton<AssetManager>.Instance.LoadEffect("BestDisLine");
			effect.transform.position = new Vector3(0 , Singleton<UserData>.Instance.BestDistancePosY,0);
		}

		// Season globals are static, so each run restarts them here at Spring with an entry
		// distance of 0.
		GlobalManager.GloCurrentSeason = SeasonState.Spring;
		GlobalManager.GloEnterSeasonDistance = 0;
		
		UILabel labelEphemeraCount = labelEphemeraCountObj.GetComponent<UILabel> ();
		labelEphemeraCount.text = Singleton<UserData>.Instance.EphemeraCount.ToString ();

		handleRank += handleLocalRank;

		IsNewRecord = false;

		// Builds a default nickname from a localized word plus a random number from 1001 to 9998
		// (the upper bound of Range is exclusive); for example, a draw of 4321 appends "4321".
		if (string.IsNullOrEmpty (Singleton<UserData>.Instance.NickName)) {
			int randomNum = UnityEngine.Random.Range (1001,9999);
			Singleton<UserData>.Instance.NickName = Singleton<LanguageManager>.Instance.getValue("蝌蚪");
			Singleton<UserData>.Instance.NickName += randomNum.ToString ();
		}

		AudioManager.PlayMoveBGMusic ();

	}

	/// <summary>
	/// Replaces the saved local rank list with the server result, entry by entry through
	/// AddLocalRank.
	/// </summary>
	void handleLocalRank(List<UserInfo> list)
	{
		Debug.Log ("list.cout is " + list.Count);

		// An empty result leaves the earlier saved list as it is, rather than wiping it.
		if (list.Count != 0) {

			Singleton<UserData>.Instance.LocalRankList.Clear();
			
			for (int i=0; i<list.Count; i++) {
				Singleton<UserData>.Instance.AddLocalRank(list[i]);
			}
		}
		
		for (int i=0; i<Singleton<UserData>.Instance.LocalRankList.Count; i++) {
		}
	}

	void updateLocalRank()
	{

		// The result arrives later through handleRank, which calls handleLocalRank.
		NetworkManager.instance.getReviveRankingList (handleRank);

	}

	/// <summary>
	/// GameObject.Find only finds active objects, so each panel is found and cached first and then
	/// hidden; later SetActive(true) calls use these cached references.
	/// </summary>
	void Init()
	{
		roleObj = Singleton<AssetManager>.Instance.LoadRole (Singleton<UserData>.Instance.CurrentRoleId);
		roleObj.transform.position = RoleStartPos.position;
		roleObj.transform.rotation = RoleStartPos.rotation;

		CameraFollow roleFollow = GameObject.Find ("Main Camera").GetComponent <CameraFollow>();
		roleFollow.targetObject = roleObj;

		achievementObj = GameObject.Find ("UI Root/Camera/PanelAchievement");
		achievementObj.SetActive (false);
		distanceObj = GameObject.Find ("UI Root/Camera/labelDistance");
		labelDistance = distanceObj.GetComponent <UILabel>();
		bestStampObj = distanceObj.transform.FindChild("bestStamp").gameObject;
		bestStampObj.SetActive (false);
		
		labelBestDistanceObj = GameObject.Find ("UI Root/Camera/labelBestDistance");
		labelBestDistance = labelBestDistanceObj.GetComponent <UILabel>();
		labelBestDistanceObj.SetActive (false);

		nguiCameraObj = GameObject.Find ("UI Root/Camera");
		nguiCamera = nguiCameraObj.GetComponent <Camera>();
		
		labelEphemeraCountObj = GameObject.Find ("UI Root/Camera/ephemeraCount");
		
		newRecordObj = GameObject.Find ("UI Root/Camera/score/newRecord");
		
		fadeSceneObj = GameObject.Find ("UI Root/Camera/FadeScene");

		panelPauseObj = GameObject.Find ("UI Root/Camera/PanelPause");
		panelPauseObj.SetActive (false);

		NextSceneShow = GameObject.Find ("NextSceneShow");
		
		pauseBtnObj = GameObject.Find ("UI Root/Camera/PauseButton");
		pauseBtnObj.SetActive (true);
	}

	/// <summary>
	/// Forwards the season to the banner component on the NextSceneShow object.
	/// </summary>
	public void ChangeSceneSprite(FourSeasonsState season)
	{
		NextSceneShow.GetComponent<UINextSceneShow>().ShowScene (season);
	}

	public void OnPause()
	{
		// Pausing works only from Playing, so repeated taps or taps after game over do nothing.
		if (GlobalManager.GloCurrentGameState == GameState.Playing) {
			panelPauseObj.SetActive (true);
			GlobalManager.GloCurrentGameState = GameState.Pause;
		}
	}

	public void OnResume()
	{
		if (GlobalManager.GloCurrentGameState == GameState.Pause) {
			// Resume sets the Resume state rather than Playing directly, and only when the game is
			// paused.
			GlobalManager.GloCurrentGameState = GameState.Resume;
			panelPauseObj.SetActive (false);
		}
	}

	//更新当前距离
	public void UpdateRoleDistance(Vector3 roleCurrentPos)
	{

		// Distance is the height gained since RoleStartPos, cut to a whole number; for example, a
		// start Y of 2 and a role Y of 57.8 give 55.
		float currentDis = roleCurrentPos.y - RoleStartPos.position.y;
		
		labelDistance.text = ((int)currentDis).ToString ();

		GlobalManager.GloCurrentDistance = (int)currentDis;

		// Distance covered since the current season began; GloEnterSeasonDistance grows by one
		// season length at each season change.
		int enterSeasonDis = (int)currentDis - GlobalManager.GloEnterSeasonDistance;
		
		// In the Head and Tail states this switch only sets GloNextSeason and never changes
		// GloCurrentSeason. Only the four main seasons move on, to their Tail state, by length.
		switch (GlobalManager.GloCurrentSeason) {
		case SeasonState.SpringHead:
			GlobalManager.GloNextSeason = SeasonState.Spring;
			break;
		case SeasonState.Spring:
			// For example, with a spring length of 300 and an entry distance of 0, a distance of
			// 301 moves the state to SpringTail and the entry distance to 300.
			if (enterSeasonDis > GlobalManager.GloSeasonSpringDistance) {
				GlobalManager.GloNextSeason = SeasonState.SpringTail;
				GlobalManager.GloCurrentSeason = SeasonState.SpringTail;
				GlobalManager.GloEnterSeasonDistance += GlobalManager.GloSeasonSpringDistance;
			}
			break;
		case SeasonState.SpringTail:
			GlobalManager.GloNextSeason = SeasonState.SummerHead;
			break;
		case SeasonState.SummerHead:
			GlobalManager.GloNextSeason = SeasonState.Summer;
			break;
		case SeasonState.Summer:
			if (enterSeasonDis > GlobalManager.GloSeasonSummerDistance) {
				GlobalManager.GloNextSeason = SeasonState.SummerTail;
				GlobalManager.GloCurrentSeason = SeasonState.SummerTail;
				GlobalManager.GloEnterSeasonDistance += GlobalManager.GloSeasonSummerDistance;
			}
			break;
		case SeasonState.SummerTail:	
			GlobalManager.GloNextSeason = SeasonState.AutumnHead;
			break;
		case SeasonState.AutumnHead:
			GlobalManager.GloNextSeason = SeasonState.Autumn;
			break;
		case SeasonState.Autumn:
			if (enterSeasonDis > GlobalManager.GloSeasonAutumnDistance) {
				GlobalManager.GloNextSeason = SeasonState.AutumnTail;
				GlobalManager.GloCurrentSeason = SeasonState.AutumnTail;
				GlobalManager.GloEnterSeasonDistance += GlobalManager.GloSeasonAutumnDistance;
			}
			break;
		case SeasonState.AutumnTail:
			GlobalManager.GloNextSeason = SeasonState.WinterHead;
			break;
		case SeasonState.WinterHead:
			GlobalManager.GloNextSeason = SeasonState.Winter;
			break;
		case SeasonState.Winter:
			if (enterSeasonDis > GlobalManager.GloSeasonWinterDistance) {
				GlobalManager.GloNextSeason = SeasonState.WinterTail;
				GlobalManager.GloCurrentSeason = SeasonState.WinterTail;
				GlobalManager.GloEnterSeasonDistance += GlobalManager.GloSeasonWinterDistance;
			}
			break;
		case SeasonState.WinterTail:
			GlobalManager.GloNextSeason = SeasonState.SpringHead;
			break;
		}

		// With seasons locked, a Summer that has just run out goes straight back to Summer.
		// GloEnterSeasonDistance has already moved forward, so the check repeats every summer
		// length and GloNextSeason stays SummerTail.
		if (GlobalManager.GloNextSeason == SeasonState.SummerTail) {
			if(!Singleton<UserData>.Instance.IsUnlockSeason)
			{
				GlobalManager.GloCurrentSeason = SeasonState.Summer;
				Debug.Log("Unlock Autumn");
				return;

			}
		} 
	}

	public void OnBtnAchievementClick()
	{
		achievementObj.SetActive (true);
	}
	public void OnAchievementPanelReturn()
	{
		achievementObj.SetActive (false);
	}

	public void OnClickShopPanel()
	{
		if (shopObj.activeSelf == false) {
			shopObj.SetActive (true);
		}
	}

	public void OnShopPanelReturn ()
	{
		shopObj.SetActive (false);
	}

	/// <summary>
	/// Adds one to both the saved total and the per-run static count, then pulses the label.
	/// </summary>
	public void OnGetEphemera(Vector3 position)
	{
		UILabel labelEphemeraCount = labelEphemeraCountObj.GetComponent<UILabel>();
		Singleton<UserData>.Instance.EphemeraCount++;
		// gotEphemeraCount is static, so the count gathered this run survives a scene reload until
		// it is reported at the revive prompt.
		gotEphemeraCount++;
		
		labelEphemeraCount.text = Singleton<UserData>.Instance.EphemeraCount.ToString();
		playGetEphemeraEffect ();
	}

	void playBestScoreEffect()
	{
		if (Singleton<UserData>.Instance.IsNeverGetScore) {
			return;
		}
		if (!newRecordObj.activeSelf) {
			labelNewRecord.trueTypeFont = Singleton<LanguageManager>.Instance.getFont();
			labelNewRecord.text = Singleton<LanguageManager>.Instance.getValue("NewRecord");
			newRecordObj.SetActive(true);
		}
		
		
		// The two tweens are queued at once and timed in sequence: grow to 1.5 from 0.2 s to 0.5
		// s, then shrink back to 1 from 0.5 s to 0.8 s.
		Hashtable hash1 = new Hashtable ();
		hash1.Add ("scale", new Vector3 (1.5f, 1.5f, 1f));
		hash1.Add ("time", 0.3f);
		hash1.Add ("easetype", iTween.EaseType.easeOutCubic);
		hash1.Add ("delay", 0.2f);
		
		iTween.ScaleTo (newRecordObj, hash1);
		
		Hashtable hash2 = new Hashtable ();
		hash2.Add ("scale", Vector3.one);
		hash2.Add ("time", 0.3f);
		hash2.Add ("easetype", iTween.EaseType.easeOutCubic);
		hash2.Add ("delay", 0.5f);
		
		iTween.ScaleTo (newRecordObj, hash2);

	}

	/// <summary>
	/// Same grow-then-shrink pulse as the record effect, applied to the ephemera counter.
	/// </summary>
	void playGetEphemeraEffect()
	{
		Hashtable hash1 = new Hashtable ();
		hash1.Add ("scale", new Vector3 (1.5f, 1.5f, 1f));
		hash1.Add ("time", 0.3f);
		hash1.Add ("easetype", iTween.EaseType.easeOutCubic);
		hash1.Add ("delay", 0.2f);
		
		iTween.ScaleTo (labelEphemeraCountObj, hash1);
		
		Hashtable hash2 = new Hashtable ();
		hash2.Add ("scale", Vector3.one);
		hash2.Add ("time", 0.3f);
		hash2.Add ("easetype", iTween.EaseType.easeOutCubic);
		hash2.Add ("delay", 0.5f);
		
		iTween.ScaleTo (labelEphemeraCountObj, hash2);
	}

	public void OnClickThumbUp()
	{
		Dictionary<string, object> temp = new Dictionary<string, object>();
		temp.Add("FacebookThumbUp","FacebookThumbUp");
		TalkingDataSDK.OnEvent("FacebookThumbUp", temp);
		Application.OpenURL ("https://www.facebook.com/ExampleGamePage/");
	}

	public void OnJudgeRevive()
	{
		pauseBtnObj.SetActive (false);
		reviveObj = Singleton<AssetManager>.Instance.LoadUI ("PanelRevive");
		// Parenting under the UI camera and resetting local position and scale puts the panel at
		// the UI origin at its authored size.
		reviveObj.transform.parent = nguiCameraObj.transform;
		reviveObj.transform.localPosition = Vector3.zero;
		reviveObj.transform.localScale = Vector3.one;

		// Reports the ephemera gathered since the last report and then zeroes the count, so each
		// pickup is reported once.
		if (gotEphemeraCount > 0) {
			TDGAVirtualCurrency.OnReward(gotEphemeraCount ,"游戏获取浮游数量");
			gotEphemeraCount = 0;
		}
	}

	public void OnRevive()
	{
		// SendMessage calls any OnRevive method on the role object's components.
		roleObj.SendMessage("OnRevive");
		pauseBtnObj.SetActive (true);
	}
	public void DecreaseEphemeraCount(int count)
	{
		UILabel labelEphemeraCount = labelEphemeraCountObj.GetComponent<UILabel>();
		// The cost is taken only if the balance covers it; for example, a balance of 3 and a cost
		// of 5 leave 3. The label is refreshed either way, and the caller gets no result.
		if (Singleton<UserData>.Instance.EphemeraCount >= count) {
			Singleton<UserData>.Instance.EphemeraCount -= count;
		}
		labelEphemeraCount.text = Singleton<UserData>.Instance.EphemeraCount.ToString();
	}

	/// <summary>
	/// Ends the play-session analytics, tells the role it died, and builds the main menu. The end
	/// screen then takes one of two paths, and both finish by calling showMenu.
	/// </summary>
	public void OnGameOver()
	{
		TalkingDataSDK.OnMissionEnd("PlayGame");
		Dictionary<string, object> temp = new Dictionary<string, object>();
		temp.Add("bestDis",Singleton<UserData>.Instance.BestDistance);
		TalkingDataSDK.OnEvent("BestDistance", temp);
		roleObj.SendMessage ("RoleDie");

		pauseBtnObj.SetActive (false);

		mainMenu = Singleton<AssetManager>.Instance.LoadUI ("UIMainMenu");
		mainMenu.transform.parent = nguiCameraObj.transform;
		mainMenu.transform.localPosition = new Vector3 (0 , 2 , 0);
		mainMenu.transform.localScale = Vector3.one;
		// New record: save the distance and play the stamp, which calls showBestDistance(0.5) when
		// done; otherwise the best distance appears after 2 s.
		if (IsNewRecord) {
			Singleton<UserData>.Instance.BestDistance = GlobalManager.GloCurrentDistance;
			showStamp ();

		}
		if (!IsNewRecord) {
			showBestDistance (2f);
		}
		Resources.UnloadUnusedAssets ();
		NextSceneShow.SetActive (false);
	}

	/// <summary>
	/// The stamp shrinks from 2x to its normal size while fading in, both from 2.0 s to 2.2 s. Its
	/// completion starts showBestDistance with a 0.5 s delay, so the best-distance label appears at
	/// about 2.7 s.
	/// </summary>
	void showStamp()
	{
		bestStampObj.SetActive (true);
		Hashtable hash1 = new Hashtable();
		hash1.Add ("scale" , new Vector3 (2f,2f,2f));
		hash1.Add ("time" , 0.2f);
		hash1.Add ("delay" , 2);
		hash1.Add ("easetype" , iTween.EaseType.easeInExpo);
		hash1.Add ("oncomplete", "showBestDistance");
		hash1.Add ("oncompletetarget", gameObject);
		hash1.Add ("oncompleteparams", 0.5f);
		
		iTween.ScaleFrom (bestStampObj , hash1);
		
		Hashtable hash2 = new Hashtable();
		// Runs in parallel with the scale tween and writes the alpha through fadeSprite.
		hash2.Add ("from",0f);
		hash2.Add ("to",1);
		hash2.Add ("time", 0.2f);
		hash2.Add ("delay" , 2);
		hash2.Add ("easetype",iTween.EaseType.easeInExpo);
		hash2.Add ("onupdate", "fadeSprite");
		
		
		iTween.ValueTo (gameObject , hash2);
	}

	void fadeSprite(float value)
	{
		bestStampObj.GetComponent <UISprite>().alpha = value;
	}

	/// <summary>
	/// The delay comes from OnGameOver (2 s) or from the stamp's completion callback (0.5 s). The
	/// stamp sound plays only on the record path.
	/// </summary>
	void showBestDistance(float delay)
	{
		if (IsNewRecord) {
			AudioManager.PlayAudioEffect ("S10 Stamp A" ,AudioEffectType.Stamp );
		}
		// Alpha starts at 0 so the label stays invisible until fadeSprite2 raises it, even though
		// the object is active.
		labelBestDistance.alpha = 0f;
		labelBestDistance.text = "最佳距离 : " + Singleton<UserData>.Instance.BestDistance;
		labelBestDistanceObj.SetActive (true);

		Hashtable hash1 = new Hashtable();
		hash1.Add ("scale" , new Vector3 (1.5f,1.5f,1.5f));
		hash1.Add ("time" , 0.1f);
		hash1.Add ("easetype" , iTween.EaseType.easeInExpo);
		hash1.Add ("delay" , delay);
		// The main menu's items show only after this label's 0.1 s pop-in ends.
		hash1.Add ("oncomplete" , "showMenu");
		hash1.Add ("oncompletetarget" , gameObject);

		iTween.ScaleFrom (labelBestDistanceObj , hash1);

		Hashtable hash2 = new Hashtable();
		hash2.Add ("from",0f);
		hash2.Add ("to",1);
		hash2.Add ("time", 0.1f);
		hash2.Add ("delay" , delay);
		hash2.Add ("easetype",iTween.EaseType.easeInExpo);
		hash2.Add ("onupdate", "fadeSprite2");
		
		
		iTween.ValueTo (gameObject , hash2);
	}

	/// <summary>
	/// SendMessage calls showMenus on any component of the main menu object.
	/// </summary>
	void showMenu()
	{
		mainMenu.SendMessage ("showMenus");
	}

	void fadeSprite2(float value)
	{
		labelBestDistance.alpha = value;
	}

	public void OnBuySucceed(ShopItemProp sip)
	{
		// The main menu exists only after OnGameOver, and a destroyed Unity object tests false, so
		// earlier calls do nothing.
		if (mainMenu) {
			mainMenu.SendMessage ("OnBuySucceed");		
		}
	}

	public void OnPurchaseFail(ShopItemProp sip)
	{
	}

	

	public void OnClickStartGame()
	{
		AudioManager.PlayBgMusic (GlobalManager.GloSeasonMusicName [0]);
		AudioManager.PlayMoveBGMusic ();
		NextSceneShow.SetActive (true);
		// Enabling the TweenAlpha component starts the fade it is set up with.
		fadeSceneObj.GetComponent <TweenAlpha>().enabled = true;
		pauseBtnObj.SetActive (true);
		distanceObj.SetActive (false);
		labelBestDistanceObj.SetActive (false);
		
		// mainMenu is set only after a game over, so before that there is no menu list to hide.
		if (mainMenu) {
			GameObject menus = mainMenu.transform.FindChild("menuList").gameObject;
			menus.SetActive(false);
		} 
	}

	public void CanRestartGame()
	{	
		// Reloads the current scene. Static fields such as gotEphemeraCount and the season globals
		// are not reset by the reload.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void OnClickMusicOn()
	{
	}
	public void OnClickMusicOff()
	{
	}

	public void OnClickShare()
	{
	}

	public void OnClickRoleShow()
	{
	}
}
