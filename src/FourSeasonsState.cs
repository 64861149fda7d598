// The value indexes GlobalManager.GloSeasonMusicName and GloSeasonSpriteName, so the order is fixed.
public enum FourSeasonsState {
	Spring,
	Summer,
	Autumn,
	Winter
}
