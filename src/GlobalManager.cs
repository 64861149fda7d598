/*
 * Holds the game's shared static state: audio clip names that AudioManager looks up, music and
 * sprite names for each season, season distances, and the current game, role, season and revive
 * values.
 */
using UnityEngine;

public class GlobalManager {
	public static string GloAudioLandscapeName = "A02 Forest Wind A";
	
	public static string GloAudioButtonName = "S01 Button A";
	
	public static string GloAudioStartName = "S02 Start Ring A";
	
	public static string GloAudioMoveName = "S03 Moving A";
	
	/// <summary>
	/// Both arrays are indexed by season in the order spring, summer, autumn, winter; AudioManager
	/// starts with entry 0.
	/// </summary>
	public static string[] GloSeasonMusicName = {"M03 T01 Spring B","M04 T02 Summer A","M05 T03 Autumn A","M06 T04 Winter A"};
	public static string[] GloSeasonSpriteName = {"chun","xia","qiu","dong"};
	
	public static GameState GloCurrentGameState = GameState.None;
	
	public static int GloSeasonSpringDistance = 200;
	public static int GloSeasonSummerDistance = 200;
	public static int GloSeasonAutumnDistance = 150;
	public static int GloSeasonWinterDistance = 150;
	
	public static int GloEnterSeasonDistance = 0;
	public static int GloCurrentDistance = 0;
	
	public static float  GloRoleDeadPosY = 0f;
	public static RoleState GloRoleCurrentState = RoleState.None;
	
	public static int GloReviveCount = 0;
	public static int GloNeedEphemeraCountToRevive = 1;
	
	public static int GloSelectedRoleId = 0;
	
	public static SdkType GloCurrentSdkType = SdkType.AnySDK;
	
	public static SeasonState GloCurrentSeason = SeasonState.Spring;
	public static SeasonState GloNextSeason = SeasonState.Spring;
}
