/*
 * Starts the game once inside the test process and then calls its managers and controllers
 * directly to check game rules. SaveCryptTests needs no running game and only uses the hex
 * encryption helpers. Each RuleTests instance calls InProcessGame.Start, but the Lazy runs startup
 * only the first time. After that every test shares the same singletons, globals and scene
 * objects, so tests set the globals they rely on before they act. InProcessGame.Call reaches
 * non-public instance methods through reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game started once in this process (scenes from the example host), up to a run in MainScene.</summary>
static class InProcessGame
{
	/// <summary>
	/// The order matters: the data path and culture are set before any scene loads, so saves go to
	/// a new directory and language lookup sees French.
	/// </summary>
	static readonly Lazy<bool> started = new Lazy<bool>(() =>
	{
		Application.persistentDataPath = Path.Combine(Game.NewDir(), "Tadpole");
		CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("fr-FR");
		// Engine output is discarded because these tests read state directly instead of parsing
		// printed lines.
		Engine.Output = line => { };
		Scenes.Register();
		Engine.LoadScene("Start");
		// A fixed 50 steps let the start scene run forward before any test reads objects from it.
		for (int i = 0; i < 50; i++) Engine.Step();
		return true;
	});

	public static void Start() { Assert.True(started.Value); }

	public static object Call(object target, string method, params object[] args)
	{
		// Only non-public instance methods are found. If the name is missing, GetMethod returns
		// null and Invoke throws NullReferenceException.
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
	}
}

public class SaveCryptTests
{
	[Fact]
	public void RC4CryptRoundTripsThroughHexAndRefusesBadHex()
	{
		string hex = RC4Crypt.Encrypt("{\"EphemeraCount\":80}", "key");
		// Encrypt produces uppercase hex, and decrypting with another key does not give back the
		// input.
		Assert.Matches("^[0-9A-F]+$", hex);
		Assert.NotEqual("{\"EphemeraCount\":80}", hex);
		Assert.Equal("{\"EphemeraCount\":80}", RC4Crypt.Decrypt(hex, "key"));
		Assert.NotEqual("{\"EphemeraCount\":80}", RC4Crypt.Decrypt(hex, "other"));
		Assert.Equal(new byte[] { 0x0A, 0xFF }, RC4Crypt.HexToByte("0AFF"));
		// HexToByte returns null for an odd length, for non-hex characters and for an empty
		// string.
		Assert.Null(RC4Crypt.HexToByte("ABC"));
		Assert.Null(RC4Crypt.HexToByte("ZZ"));
		Assert.Null(RC4Crypt.HexToByte(""));
	}
}

public class RuleTests
{
	public RuleTests() { InProcessGame.Start(); }

	[Fact]
	public void ALanguageMissingFromTheDataFallsBackToEnglish()
	{
		Assert.Equal(SystemLanguage.French, Application.systemLanguage);
		Assert.Equal("Tadpole", Singleton<LanguageManager>.Instance.getValue("蝌蚪"));
		// A key that is not in the data yields an empty string, not null.
		Assert.Equal("", Singleton<LanguageManager>.Instance.getValue("no such key"));
	}

	[Fact]
	public void RolesAreUnlockedAtRandomByRateUntilNoneIsLeft()
	{
		RoleManager roles = Singleton<RoleManager>.Instance;
		Assert.Equal(3, roles.RoleList.Count);
		Assert.Null(roles.getRole(0));
		Assert.Equal(0, roles.UnlockedRoleCount());
		Assert.Contains(roles.GetRondomLockedRoleId(), new[] { 1, 2, 3 });
		Assert.Contains(roles.getNiuDanRandomRole(), new[] { 1, 2, 3 });
		roles.RandomUnlockRoles(2);
		Assert.Equal(2, roles.UnlockedRoleCount());
		int unlocked = roles.GetRondomUnlockedRoleId();
		Assert.True(roles.CheckUnlockRoleId(unlocked));
		Assert.True(Singleton<UserData>.Instance.CheckUnlockedRoleId(unlocked));
		int locked = roles.GetRondomLockedRoleId();
		Assert.False(roles.CheckUnlockRoleId(locked));
		// Asking for five unlocks when only one role is still locked stops at three. After that
		// GetRondomLockedRoleId returns 0, meaning no locked role is left.
		roles.RandomUnlockRoles(5);
		Assert.Equal(3, roles.UnlockedRoleCount());
		Assert.Equal(0, roles.GetRondomLockedRoleId());
		Assert.Equal(3, Singleton<UserData>.Instance.UnlockedRoleIds.Count);
	}

	[Fact]
	public void AGiftBagIsRecordedOncePerCompany()
	{
		UserData user = Singleton<UserData>.Instance;
		Assert.False(user.CheckRoleGiftBag(7));
		user.AddRoleGiftBag(7);
		// Adding the same id twice still leaves 7 as the first saved entry. The save is read from
		// the parent of persistentDataPath.
		user.AddRoleGiftBag(7);
		Assert.True(user.CheckRoleGiftBag(7));
		Assert.False(user.CheckRoleGiftBag(8));
		Assert.Equal(7, (int)Game.ReadSave(Path.GetDirectoryName(Application.persistentDataPath))["RoleGiftBagList"][0]);
	}

	[Fact]
	public void TweenMoveSwingsItsObjectToTheSide()
	{
		Transform moving = new GameObject("moving").AddComponent<tweenMove>().transform;
		for (int i = 0; i < 50; i++) Engine.Step();
		Assert.True(moving.position.x < -10f);
	}

	[Fact]
	public void EveryRoleIsAPurchaseItemLookedUpByIdAndType()
	{
		PurchaseManager purchases = Singleton<PurchaseManager>.Instance;
		Assert.Equal(3, purchases.AllPurchaseList.Count);
		ShopItemProp item = purchases.getPurchaseItem(2, PurchaseItemType.Role);
		Assert.Equal("Goldfish", item.ItemName);
		Assert.Equal(6f, item.ItemPrice);
		Assert.Equal(1, item.PriceType);
		Assert.Equal("cn.com.dorbefen.tadpole.role2", item.ItemId);
		// Role 4 does not exist among the three items, so the lookup gives null.
		Assert.Null(purchases.getPurchaseItem(4, PurchaseItemType.Role));
	}

	[Fact]
	public void TheLotusPoolHandsSeasonsOnAndReturnsAGroupAfterFivePasses()
	{
		ObjectPool pool = Singleton<ObjectPool>.Instance;
		// Taking a tail group moves the season on to the next head, and taking a head group moves
		// it to the season itself while recording the current distance as the entry distance.
		// WinterTail wraps round to SpringHead.
		Assert.Equal("LotusGroupTail01", pool.getLotusGroup(SeasonState.SpringTail).name);
		Assert.Equal(SeasonState.SummerHead, GlobalManager.GloCurrentSeason);
		GlobalManager.GloCurrentDistance = 321;
		Assert.Equal("LotusGroup00", pool.getLotusGroup(SeasonState.SummerHead).name);
		Assert.Equal(SeasonState.Summer, GlobalManager.GloCurrentSeason);
		Assert.Equal(321, GlobalManager.GloEnterSeasonDistance);
		pool.getLotusGroup(SeasonState.WinterTail);
		Assert.Equal(SeasonState.SpringHead, GlobalManager.GloCurrentSeason);

		GameObject group = pool.getLotusGroup(SeasonState.Summer);
		Assert.Equal(5, pool.availableSummerObjects.Count);
		Assert.DoesNotContain(group, pool.availableSummerObjects.Cast<GameObject>());
		// After the group is taken, five recycle calls still leave five available groups. Only the
		// sixth call puts this group back.
		for (int i = 0; i < 5; i++) pool.recycleLotusGroup();
		Assert.Equal(5, pool.availableSummerObjects.Count);
		pool.recycleLotusGroup();
		Assert.Contains(group, pool.availableSummerObjects.Cast<GameObject>());
	}

	[Fact]
	public void DistanceMovesTheSeasonOnButSummerStaysLockedWithoutTheUnlock()
	{
		UIManager ui = UIManager.instance;
		float start = ui.RoleStartPos.position.y;
		GlobalManager.GloCurrentSeason = SeasonState.Spring;
		GlobalManager.GloEnterSeasonDistance = 0;
		// The season stays Spring at 200.5 above the start and turns to SpringTail at 201.5. Then
		// the entry distance is 200 and the shown distance is 201.
		ui.UpdateRoleDistance(new Vector3(0, start + 200.5f, 0));
		Assert.Equal(SeasonState.Spring, GlobalManager.GloCurrentSeason);
		ui.UpdateRoleDistance(new Vector3(0, start + 201.5f, 0));
		Assert.Equal(SeasonState.SpringTail, GlobalManager.GloCurrentSeason);
		Assert.Equal(200, GlobalManager.GloEnterSeasonDistance);
		Assert.Equal(201, GlobalManager.GloCurrentDistance);
		Assert.Equal("201", GameObject.Find("UI Root/Camera/labelDistance").GetComponent<UILabel>().text);
		// Moving a little further stays in SpringTail, with SummerHead queued as the next season.
		ui.UpdateRoleDistance(new Vector3(0, start + 202f, 0));
		Assert.Equal(SeasonState.SpringTail, GlobalManager.GloCurrentSeason);
		Assert.Equal(SeasonState.SummerHead, GlobalManager.GloNextSeason);

		Assert.False(Singleton<UserData>.Instance.IsUnlockSeason);
		GlobalManager.GloCurrentSeason = SeasonState.Summer;
		// Without the season unlock, passing 400 in Summer queues SummerTail but the current
		// season stays Summer, while the entry distance moves to 400.
		ui.UpdateRoleDistance(new Vector3(0, start + 401f, 0));
		Assert.Equal(SeasonState.SummerTail, GlobalManager.GloNextSeason);
		Assert.Equal(SeasonState.Summer, GlobalManager.GloCurrentSeason);
		Assert.Equal(400, GlobalManager.GloEnterSeasonDistance);
	}

	[Fact]
	public void TheReviveCostFallsByTwoADeathDownToThirtyAndNeedsTheMayflies()
	{
		PolliwogController role = GameObject.Find("Role(Clone)").GetComponent<PolliwogController>();
		var costs = new List<int>();
		// The revive cost is 50 minus 2 per death with a floor of 30: 0 deaths give 50, 1 gives
		// 48, and 10 or 11 give 30.
		foreach (int deaths in new[] { 0, 1, 10, 11 })
		{
			GlobalManager.GloReviveCount = deaths;
			InProcessGame.Call(role, "judgeRevive");
			costs.Add(GlobalManager.GloNeedEphemeraCountToRevive);
		}
		Assert.Equal(new[] { 50, 48, 30, 30 }, costs);
		Assert.NotNull(GameObject.Find("PanelRevive(Clone)"));
		Assert.Null(GameObject.Find("UIMainMenu(Clone)"));
		// With 29 mayflies, below the cost of 30, judgeRevive opens the main menu instead of the
		// revive panel.
		Singleton<UserData>.Instance.EphemeraCount = 29;
		InProcessGame.Call(role, "judgeRevive");
		Assert.NotNull(GameObject.Find("UIMainMenu(Clone)"));
	}

	[Fact]
	public void SpendingMoreMayfliesThanTheBalanceIsRefused()
	{
		UserData user = Singleton<UserData>.Instance;
		user.EphemeraCount = 40;
		// Spending 41 of 40 changes nothing, but spending exactly the balance is allowed and the
		// label shows 0.
		UIManager.instance.DecreaseEphemeraCount(41);
		Assert.Equal(40, user.EphemeraCount);
		UIManager.instance.DecreaseEphemeraCount(40);
		Assert.Equal(0, user.EphemeraCount);
		Assert.Equal("0", GameObject.Find("UI Root/Camera/ephemeraCount").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TheServerAnswerIsReadAsTheOwnRankThenTheRows()
	{
		var list = new List<UserInfo>();
		// Parse first adds an entry that holds only the player's own rank, then one entry per
		// ranklist row. An empty ranklist or an empty string adds nothing.
		InProcessGame.Call(NetworkManager.instance, "Parse",
			"{\"rank\":2,\"ranklist\":[{\"rank\":1,\"nickname\":\"Ann\",\"score\":900,\"country\":\"cn\"},{\"rank\":2,\"nickname\":\"Me\",\"score\":5,\"country\":\"tw\"}]}", list);
		Assert.Equal(3, list.Count);
		Assert.Equal(2, list[0].Ranking);
		Assert.Null(list[0].NickName);
		Assert.Equal("Ann", list[1].NickName);
		Assert.Equal(900, list[1].BestScore);
		Assert.Equal("tw", list[2].Country);
		list.Clear();
		InProcessGame.Call(NetworkManager.instance, "Parse", "{\"ranklist\":[]}", list);
		InProcessGame.Call(NetworkManager.instance, "Parse", "", list);
		Assert.Empty(list);
	}
}
