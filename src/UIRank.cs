/*
 * Runs the ranking panel. On the first visit it shows an animated nickname entry; otherwise, and
 * after that entry is confirmed or cancelled, it asks NetworkManager for rankings, with
 * rankHandler as the callback. handleRank builds one row per returned entry after the first,
 * stacks the rows downward, marks the row whose rank matches the player's, and centres the grid on
 * it. Closing destroys the panel and notifies the parent UIMainMenu.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIRank : MonoBehaviour {

	GameObject inputObj;
	UITexture texInput;
	GameObject btnOkObj;
	GameObject btnCancelObj;
	GameObject spriteNameObj;
	UILabel labelInput;
	UIInput inputField;
	GameObject rankGrid;
	GameObject bgObj;
	GameObject btnReturnObj;
	GameObject rankItemObj;
	UIGrid grid;
	string inputTip;
	/// <summary>
	/// Subscribed in Awake, so handleRank is attached before Start can issue the first request.
	/// </summary>
	public event eventRank rankHandler;
	GameObject labelRequstRankObj;
	GameObject myRankObj;

	void Awake()
	{
		rankHandler += handleRank;
	}

	// Use this for initialization
	void Start () {

		labelRequstRankObj = transform.FindChild ("labelRequstRank").gameObject;
		labelRequstRankObj.SetActive (false);

		btnReturnObj = transform.FindChild ("btnReturn").gameObject;
		btnReturnObj.SetActive (true);

		inputObj = transform.FindChild ("input").gameObject;
		texInput = inputObj.GetComponent <UITexture>();
		inputField = inputObj.GetComponent <UIInput>();
		// The prompt is kept in inputTip so OnClickInputOK can reject a label still showing it.
		inputField.label.text = inputTip = Singleton<LanguageManager>.Instance.getValue ("請輸入暱稱");
		btnOkObj = inputObj.transform.FindChild ("btnOK").gameObject;
		btnCancelObj = inputObj.transform.FindChild ("btnCancel").gameObject;
		spriteNameObj = inputObj.transform.FindChild ("spriteName").gameObject;
		labelInput = inputObj.transform.FindChild ("labelInput").gameObject.GetComponent <UILabel>();
		
		btnOkObj.SetActive (false);
		btnCancelObj.SetActive (false);
		spriteNameObj.SetActive (false);
		// The typed text is kept transparent until showBtnOk turns it white after the opening
		// animation.
		labelInput.color = new Color (1f , 1f , 1f , 0f);
		inputObj.SetActive (false);

		rankGrid = transform.FindChild ("rankList/Grid").gameObject;
		grid = rankGrid.GetComponent <UIGrid>();
		
		CheckNickName ();

	}

	public void OnClickReturn()
	{
		AudioManager.PlayAudioEffect (GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
		CloseRankPanel ();
	}

	public void CheckNickName()
	{
		// The flag is cleared before the input shows, so the nickname prompt appears only on the
		// first visit, even if it is cancelled.
		if (Singleton<UserData>.Instance.IsFirstEnterRank == true) {
			Singleton<UserData>.Instance.IsFirstEnterRank = false;
			showInputField ();
		}else{
			getRank();
		}
	}

	//进入排行榜界面时，先获取数据
	void getRank()
	{
		labelRequstRankObj.SetActive (true);
		labelRequstRankObj.GetComponent <UILabel>().text = Singleton<LanguageManager>.Instance.getValue("正在請求數據...");

		// The ranking request; its result comes back through rankHandler to handleRank.
		NetworkManager.instance.getRankingList (rankHandler , 20 , 20);
	}

	void showInputField()
	{
		inputObj.SetActive (true);
		
		// Grows the input texture's fill from 0 to 1 over 0.5 s, then shows the buttons and the
		// text through showBtnOk.
		Hashtable hash = new Hashtable ();
		hash.Add ("from" , 0);
		hash.Add ("to", 1);
		hash.Add ("time", 0.5f );
		hash.Add ("easetype" , iTween.EaseType.easeOutCirc );
		hash.Add ("onupdate" , "changeSpriteInputAmount");
		hash.Add ("oncomplete" , "showBtnOk");
		hash.Add ("oncompletetarget" , gameObject);

		iTween.ValueTo (gameObject , hash);
	}

	void changeSpriteInputAmount(float value)
	{
		texInput.fillAmount = value;
	}
	
	void showBtnOk()
	{
		btnOkObj.SetActive (true);
		btnCancelObj.SetActive (true);
		spriteNameObj.SetActive (true);
		labelInput.color = Color.white;
	}
	
	public void OnClickInputOK()
	{
		// Blank input, or the untouched prompt text, is ignored with no sound, so the field stays
		// open.
		if (string.IsNullOrEmpty (inputField.label.text) || inputField.label.text.Equals(inputTip)) {
			return;
		}
		AudioManager.PlayAudioEffect (GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
		
		inputObj.SetActive (false);

		Singleton<UserData>.Instance.NickName = inputField.label.text;

		getRank ();
	}
	
	void CloseRankPanel()
	{
		// Destroy takes effect at the end of the frame, so transform.parent is still usable on the
		// next line.
		Destroy (gameObject);
		transform.parent.GetComponent<UIMainMenu>().OnReturnFromRank ();
	}
	
	public void OnClickInputCancel()
	{
		AudioManager.PlayAudioEffect (GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
		
		inputObj.SetActive (false);

		getRank ();
	}

	//排行榜数据包返回
	void handleRank(List<UserInfo> rankList)
	{

		btnReturnObj.SetActive (true);

		// A null or empty list means the request failed: the loading label stays visible with an
		// error text, and the return button is the only way out.
		if (rankList == null || rankList.Count == 0) {
			labelRequstRankObj.GetComponent <UILabel>().text = Singleton<LanguageManager>.Instance.getValue("數據請求失敗");
			return;
		}

		labelRequstRankObj.SetActive (false);

		Debug.Log ("rankList.Count is " + rankList.Count);
		
		UILabel labelRank, labelNickName, labelBestScore;

		UISprite spriteFlag;

		float gridPosY = 0;

		// Element 0 is the player's own entry; it only supplies the rank used to mark a row and is
		// not drawn itself.
		UserInfo userInfo = rankList [0];

		// For example, if the rank sprites are 100 tall, the row for i=1 goes at y=-100 and the
		// row for i=2 at -200. The offset is subtracted before placement, so the first row sits
		// one height below the grid's origin.
		for (int i=1; i<rankList.Count; i ++) {
			
			GameObject obj;
			if (rankList[i].Ranking == userInfo.Ranking) {
				obj = Singleton<AssetManager>.Instance.LoadUI ("myRank");
				myRankObj = obj;
			}else{
				obj = Singleton<AssetManager>.Instance.LoadUI ("rankItem");
			}


			obj.transform.parent = rankGrid.transform;
			obj.transform.position = Vector3.zero;
			obj.transform.rotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
			// Lets a drag that starts on a row scroll the list.
			obj.AddComponent <UIDragScrollView>();
			
			float height = obj.GetComponent <UISprite>().height;

			gridPosY -= height;
			
			obj.transform.localPosition = new Vector3 (0, gridPosY , 0);
			
			labelRank = obj.transform.FindChild ("rank").GetComponent <UILabel>();
			labelNickName = obj.transform.FindChild ("nickName").GetComponent <UILabel>();
			labelBestScore = obj.transform.FindChild ("bestScore").GetComponent <UILabel>();
			spriteFlag = obj.transform.FindChild ("country/flag").GetComponent <UISprite>();
			
			
			UserInfo info = rankList [i];
			
			labelRank.text = info.Ranking.ToString ();
			labelNickName.text = info.NickName;
			labelBestScore.text = info.BestScore.ToString ();
			
			// Uses the country string as the flag sprite name when the atlas has a sprite by that
			// name; otherwise it uses "default".
			UISpriteData spriteNameData= spriteFlag.atlas.GetSprite (info.Country);
			
			if (spriteNameData != null) {
				spriteFlag.spriteName = info.Country;
			} else {
				spriteFlag.spriteName = "default";
			}
			
		}

		//让自己的位置居中
		if (myRankObj) {
			UICenterOnChild centerOnChild = rankGrid.GetComponent <UICenterOnChild>();
			// Once the first centering ends, the component is turned off, so it does not keep
			// recentering while the list is scrolled.
			centerOnChild.onFinished = this.OnCenterFinishedCallback;
			centerOnChild.CenterOn(myRankObj.transform);
		}

		Resources.UnloadUnusedAssets ();
	}

	public void OnCenterFinishedCallback()
	{
		rankGrid.GetComponent<UICenterOnChild>().enabled = false;
	}
}
