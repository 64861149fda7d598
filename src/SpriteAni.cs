/*
 * Pulses a sprite forever. scaleToSmaller tweens the scale to ScaleToSmallerVec while alpha runs
 * from AlphaToBiggerFrom to AlphaToBiggerTo. When its ValueTo completes, it calls scaleToBigger,
 * which tweens the scale to ScaleToBiggerVec and runs alpha back, then calls scaleToSmaller again.
 * Scale and alpha use the same duration, so they finish together. With the defaults, a full cycle
 * takes 0.4 + 0.6 = 1 second.
 */
using UnityEngine;
using System.Collections;

public class SpriteAni : MonoBehaviour {

	public Vector3 ScaleToSmallerVec;
	public float ScaleToSmallerTime = 0.4f;
	
	public Vector3 ScaleToBiggerVec;
	public float ScaleToBiggerTime = 0.6f;
	
	public iTween.EaseType easetype = iTween.EaseType.easeInBack;
	
	public float AlphaToBiggerTo = 0.9f;
	public float AlphaToBiggerFrom = 0.7f;
	private SpriteRenderer sprite;
	void Start () {
		// The renderer must be stored before the first tween starts, because the alpha callbacks
		// use it on every update.
		sprite = GetComponent<SpriteRenderer>();
		
		scaleToSmaller();
	}
	
	private void scaleToSmaller(){
		Hashtable table = new Hashtable();
		table.Add("scale",ScaleToSmallerVec);
		table.Add("time",ScaleToSmallerTime);
		table.Add("easetype",easetype);
		iTween.ScaleTo(gameObject,table);
		
		Hashtable t = new Hashtable();
		t.Add("from",AlphaToBiggerFrom);
		t.Add("to",AlphaToBiggerTo);
		t.Add("time",ScaleToSmallerTime);
		t.Add("easetype",easetype);
		t.Add("onupdate","changeAlphaToBigger");
		t.Add("oncomplete","scaleToBigger");
		t.Add("oncompletetarget",gameObject);
		iTween.ValueTo(gameObject,t);
	}
	
	private void changeAlphaToBigger(float value){
		sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,value);
	}
	
	private void scaleToBigger(){
		Hashtable table = new Hashtable();
		table.Add("scale",ScaleToBiggerVec);
		table.Add("time",ScaleToBiggerTime);
		table.Add("easetype",easetype);
		iTween.ScaleTo(gameObject,table);
		
		Hashtable t = new Hashtable();
		t.Add("from",AlphaToBiggerTo);
		t.Add("to",AlphaToBiggerFrom);
		t.Add("time",ScaleToBiggerTime);
		t.Add("easetype",easetype);
		t.Add("onupdate","changeAlphaToSmaller");
		t.Add("oncomplete","scaleToSmaller");
		t.Add("oncompletetarget",gameObject);
		iTween.ValueTo(gameObject,t);
	}
	
	private void changeAlphaToSmaller(float value){
		sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,value);
	}
}
