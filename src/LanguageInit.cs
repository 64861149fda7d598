using UnityEngine;

public class LanguageInit : MonoBehaviour {

    private GetGPS gps;

    public System.Action<string> onGetCountryDone;

    //初始化语言
    public SystemLanguage Language;
	// Use this for initialization
	void Start () {
        // TestLanguage is set before Init so Init sees it. The preLoad scene loads only after both
        // managers are initialised.
        Singleton<LanguageManager>.Instance.TestLanguage = Language;
        Singleton<LanguageManager>.Instance.Init();
        Singleton<UserData>.Instance.Init();
        // The country is stored in UserData, so it is asked for once the user data is loaded.
        gps = GetComponent<GetGPS>();
        onGetCountryDone = GetCountryDone;
        gps.GetUserCountryInfo(onGetCountryDone);
        Application.LoadLevel("preLoad");
		
	}

    /// <summary>
    /// Any result other than "error" is stored as the country as given.
    /// </summary>
    private void GetCountryDone(string result){
        if (result != "error")
        {
            Singleton<UserData>.Instance.Country = result;
        }
        else {
            Singleton<UserData>.Instance.Country = "unknown";
        }
    }
}
