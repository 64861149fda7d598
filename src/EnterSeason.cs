/*
 * On trigger entry, plays this season's background track from GlobalManager, keeps the land track
 * only in spring and summer, and swaps the scene sprite.
 */
using UnityEngine;

public class EnterSeason : MonoBehaviour {
	public FourSeasonsState Season = FourSeasonsState.Spring;

	void OnTriggerEnter2D(Collider2D coll) {
		AudioManager.PlayBgMusic(GlobalManager.GloSeasonMusicName[(int)Season]);
		if(Season == FourSeasonsState.Spring || Season == FourSeasonsState.Summer) {
			AudioManager.PlayLandBGMusic();
		}
		else {
			AudioManager.StopLandBGMusic();
		}
		UIManager.instance.ChangeSceneSprite(Season);
	}
}
