/*
 * Asks the GetGPS component on the same object for the user's country and draws the returned
 * string at the top-left of the screen on every GUI pass; msg stays null until the callback runs.
 */
using UnityEngine;
using System;

public class _test : MonoBehaviour {

	GetGPS gps;
	public Action<string> onGetCountryDone;
	string msg;

	void Start() {
		
		onGetCountryDone = GetCountryDone;
		gps = GetComponent<GetGPS>();
		
		gps.GetUserCountryInfo(onGetCountryDone);
	}
	
	void GetCountryDone(string country) {
		
		msg = country;
	}
	
	void OnGUI() {
		
		GUI.skin.label.fontSize = 15;
		GUI.Label(new Rect(10, 10, Screen.width, Screen.height), msg);
	}
}
