/*
 * Plays the same press hint as LeftGuideAni on the right side. A half-second iTween fade-in shows
 * the unpressed finger, and then a coroutine swaps the unpressed and pressed finger objects in an
 * endless loop. The tween calls changeAlpha every frame and calls beginAni once when it finishes,
 * which starts the loop.
 */
using UnityEngine;
using System.Collections;

public class RightGuideAni : MonoBehaviour {


	public GameObject unpressedFiggerObj;	//　未按下手指精灵
	public GameObject pressedFiggerObj;		// 按下手指精灵
	private UITexture spriteUnpressed;		// 未按下手指精灵
	private UITexture spritePressed;		// 按下手指精灵

	public float unpressedStayTime = 0.5f;	// 未按下手指精灵出现的时间
	public float pressedStayTime = 1.0f;	// 按下手指精灵出现的时间
	
	// Use this for initialization
	void Start () {
		
		spriteUnpressed = unpressedFiggerObj.GetComponent<UITexture>();
		spritePressed = pressedFiggerObj.GetComponent<UITexture>();
		// Alpha 0 matches the tween's starting value, so the fade runs from transparent to opaque.
		spriteUnpressed.alpha = 0.0f;
		unpressedFiggerObj.SetActive(true);
		pressedFiggerObj.SetActive(false);
		showUnpressedFigger ();
	}
	
	/**
	 * 显示
	 * */
	private void showUnpressedFigger()
	{
		Hashtable param = new Hashtable();
		param.Add("from", 0);
		param.Add("to", 1);
		param.Add("time", 0.5f);
		param.Add("onupdate", "changeAlpha");
		// Both callbacks are resolved by name on the object given as oncompletetarget, here this
		// one.
		param.Add("oncomplete", "beginAni");
		param.Add("oncompletetarget", gameObject);
		iTween.ValueTo(gameObject, param);
	}
	
	private void changeAlpha(float value)
	{
		spriteUnpressed.alpha = value;
	}
	
	/**
	 * 开始动画
	 * */
	private void beginAni()
	{
		StartCoroutine ("guideTip");
	}
	
	/**
	 * 开始动画
	 * */
	IEnumerator guideTip() {
		while (true) {
			
			// The stay times are read at each wait, so values changed in the inspector take effect
			// from the next wait.
			yield return new WaitForSeconds(unpressedStayTime);
			unpressedFiggerObj.SetActive(false);
			pressedFiggerObj.SetActive(true);
			yield return new WaitForSeconds(pressedStayTime);
			
			unpressedFiggerObj.SetActive(true);
			pressedFiggerObj.SetActive(false);
		}
	}
}
