/*
 * Sets this UISprite's name from the language entry at SpriteNameKey, then makes it pixel-perfect.
 */
using UnityEngine;

public class SpriteLanguageControll : MonoBehaviour {
	public string SpriteNameKey ;
	private UISprite sprite;
	// Use this for initialization
	void Awake () {
		sprite = GetComponent<UISprite>();		
		sprite.spriteName = Singleton<LanguageManager>.Instance.getValue(SpriteNameKey);
		sprite.MakePixelPerfect();
		
	}
	
}
