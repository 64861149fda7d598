/*
 * Moves the object toward DestPos while fading it out over one second, then destroys it two
 * seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class scoreEffect : MonoBehaviour {
	public Transform DestPos;
	// Use this for initialization
	void Start () {
		Hashtable t = new Hashtable();
		t.Add("position",DestPos);
		t.Add("time",1f);
		t.Add("easetype",iTween.EaseType.easeOutSine);
		iTween.MoveTo(gameObject,t);
		
		Hashtable th = new Hashtable();
		th.Add("alpha",0);
		th.Add("time",1f);
		th.Add("easetype",iTween.EaseType.easeOutSine);
		iTween.FadeTo(gameObject,th);
		
		Destroy(gameObject,2f);
	}
}
