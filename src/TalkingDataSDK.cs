/*
 * Wraps the TalkingData analytics calls. Awake starts the session with the app ID and channel,
 * Start binds the current user's ID to an account, and OnDestroy ends the session. The static
 * helpers forward custom events and mission begin and completion markers. Each entry point returns
 * early in the Unity editor, so no analytics call is made there.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalkingDataSDK : MonoBehaviour {

	/// <summary>
	/// The app identifier.描述
	/// 游戏App ID
	/// </summary>
    private string appId = "YOUR_TALKINGDATA_APP_ID"; // 在这里填写上Game ID
    public static string strChannel = "GooglePlay"; // 在这里填写上渠道号

	/// <summary>
	/// Static, so it holds the last account set by any call to SetTDAccount.
	/// </summary>
	public static TDGAAccount account;

	void Awake() {
        if (Application.isEditor) {
            return;
        }

		TalkingDataGA.OnStart(appId, strChannel);
		
	}

	void Start () {
        if (Application.isEditor) {
            return;
        }

		SetTDAccount();
	}

    public static void SetTDAccount () {
        if (Application.isEditor) {
            return;
        }
		//Set the only account ID ambassador.
		account = TDGAAccount.SetAccount(Singleton<UserData>.Instance.UserId);
		// The nickname is attached only when it is non-empty; the account stays keyed by UserId
		// either way.
		if(Singleton<UserData>.Instance.NickName != string.Empty) {
			account.SetAccountName((Singleton<UserData>.Instance.NickName));
		}
	}

	void OnDestroy()
	{
        if (Application.isEditor) {
            return;
        }

		TalkingDataGA.OnEnd();
		
	}
	
	public static void OnEvent(string eventId, Dictionary<string, object> dic)
	{
        if (Application.isEditor) {
            return;
        }

		TalkingDataGA.OnEvent (eventId, dic);
	}

    public static void OnMissionBegin(string missionName) {
        if (Application.isEditor) {
            return;
        }

        TDGAMission.OnBegin(missionName);
    }

    public static void OnMissionEnd(string missionName) {
        if (Application.isEditor) {
            return;
        }

        TDGAMission.OnCompleted(missionName);
    }
}
