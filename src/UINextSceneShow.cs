/*
 * Shows a season banner: ShowScene picks the sprite by season, fades its alpha from 0 to 0.8 over
 * 1 s, and on completion fadeOut waits 5 s before fading back to 0 over 1 s. Both tweens write
 * through fadeSprite.
 */
using UnityEngine;
using System.Collections;

public class UINextSceneShow : MonoBehaviour {

	GameObject NextSceneShow, NextSceneShowByChild;
	UISprite spriteNextSceneShow;
	FourSeasonsState seasonState;

	// Use this for initialization
	void Start () {
		NextSceneShow = gameObject;
		spriteNextSceneShow = NextSceneShow.GetComponent<UISprite> ();
		NextSceneShowByChild = NextSceneShow.transform.GetChild (0).gameObject;

		// Hidden until ShowScene is first called.
		spriteNextSceneShow.alpha = 0f;
	}

	public void ShowScene(FourSeasonsState season)
	{
		seasonState = season;
		spriteNextSceneShow.alpha = 0f;

		fadeIn ();
	}

	void fadeSprite(float value)
	{
		spriteNextSceneShow.alpha = value;
	}

	void fadeOut()
	{
		Hashtable hash = new Hashtable();
		hash.Add ("from" , 0.8f);
		hash.Add ("to" , 0f);
		hash.Add ("time" , 1f);
		hash.Add ("delay" , 5f);
		hash.Add ("easetype" , iTween.EaseType.easeInExpo);
		hash.Add ("onupdate" , "fadeSprite");

		iTween.ValueTo (gameObject , hash);
	}

	void fadeIn()
	{
		// The season's enum value is used as the array index, so GloSeasonSpriteName must follow
		// FourSeasonsState order.
		spriteNextSceneShow.spriteName = GlobalManager.GloSeasonSpriteName [(int)seasonState];

		Hashtable hash = new Hashtable();
		hash.Add ("from" , 0f);
		hash.Add ("to" , 0.8f);
		hash.Add ("time" , 1f);
		hash.Add ("easetype" , iTween.EaseType.easeInExpo);
		hash.Add ("oncomplete" , "fadeOut");
		hash.Add ("oncompletetarget" , gameObject);
		hash.Add ("onupdate" , "fadeSprite");

		iTween.ValueTo (gameObject , hash);
	}
}
