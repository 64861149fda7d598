/*
 * Plays a ripple once: the object grows to ScaleTo while fading to zero over the same Time, then
 * removes itself when the fade completes.
 */
using UnityEngine;
using System.Collections;

public class WaterWave : MonoBehaviour {

	public Vector3 ScaleTo = new Vector3(1.5f,1.5f,1f);
	public float Time = 2f;
	public iTween.EaseType easeType = iTween.EaseType.easeOutCubic;
	void Start () {
		Hashtable t = new Hashtable();
		t.Add("scale",ScaleTo);
		t.Add("time",Time);
		t.Add("easetype",easeType);
		iTween.ScaleTo(gameObject,t);
		
		Hashtable h = new Hashtable();
		h.Add("amount",0);
		h.Add("time",Time);
		h.Add("easetype",easeType);
		h.Add("oncomplete","destroySelf");
		h.Add("oncompletetarget",gameObject);
		iTween.FadeTo(gameObject,h);
		
	}
	
	private void destroySelf(){
		Destroy(gameObject);
	}
}
