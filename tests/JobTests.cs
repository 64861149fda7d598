/*
 * Each test plays the game through a script of semicolon-separated commands such as wait, hold,
 * click, move, type and show, then checks the text returned: log lines of services, sounds and
 * scene loads, and for each show a dump that starts with a scene line. Splitting on a newline plus
 * "scene " puts the earlier log in element 0 and the nth dump in element n. Die and ToMenu prefix
 * scripts that need a dead run or the menu. A data dir from Game.NewDir lets a test read the save
 * or run again on it, and using-blocks keep one game across several Show and Climb steps, ending
 * with Finish.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using Xunit;

/// <summary>One short test for each job in jobs.md, played through the example host.</summary>
public class JobTests
{
	/// <summary>
	/// Paths of the main menu, its scrolling list, its role grid and the shop, as they appear in
	/// click commands and in dump lines.
	/// </summary>
	internal const string Menu = "UI Root/Camera/UIMainMenu(Clone)";
	internal const string List = Menu + "/menuList/Scroll View/wrapContent";
	internal const string Roles = Menu + "/roleList/Scroll View/Grid";
	internal const string Shop = "UI Root/Camera/UIShop(Clone)";
	// Past the right guide, one short swing, then straight into the leaf on the right: dead at 7.5 s.
	internal const string Die = "wait 5.5; hold 0.3; wait 2.2";
	// ... then the revive panel's 5 s, the game-over animation and the menu.
	internal const string ToMenu = Die + "; wait 10";

	[Fact]
	public void Job01_StartUpReadsLanguageSaveAndCountry()
	{
		string dir = Game.NewDir();
		// A fresh data dir under a Taiwan locale: the loading label must come out in traditional
		// Chinese, the dump must count 80 mayflies and the save must record the country as tw.
		string zh = Game.Run("wait 0.1; show", "zh_TW.UTF-8", dir);
		Assert.Contains("label UI Root/Camera/progress/labelLoadData = 正在讀取數據... ", zh);
		Assert.Contains("scene preLoad", zh);
		Assert.Contains("ephemera 80 ", zh);
		Assert.Equal("tw", (string)Game.ReadSave(dir)["Country"]);
		// With no locale or data dir given, the same label must read in English.
		string en = Game.Run("wait 0.1; show");
		Assert.Contains("labelLoadData = Loading data... ", en);
	}

	[Fact]
	public void Job02_LoadingScreensFollowTheLoadsAndClickThrough()
	{
		// At 0.08 s both progress textures are a fifth full; the MainScene dump is looked for only
		// in the text after the click command, so it must follow the click.
		string output = Game.Run("wait 0.08; show; wait 0.2; show; click LoadingScene; show");
		Assert.Contains("texture UI Root/Camera/progress/fg fill 0.20", output);
		Assert.Contains("texture UI Root/Camera/progress/Fg fill 0.20", output);
		Assert.Contains("label UI Root/Camera/progress/labelLoadScene = Loading scene... ", output);
		Assert.Contains("FB.Init", output);
		Assert.Contains("Loaded scene MainScene", output);
		Assert.Contains("scene MainScene", output.Split("click LoadingScene")[1]);
		// A second run clicks InitData early instead: a second later the inventory must have been
		// queried, the spring music must play at volume 1 and no exception may be logged.
		string first = Game.Run("wait 0.02; click InitData; wait 1; show");
		Assert.Contains("OpenIAB.queryInventory", first);
		Assert.Contains("audio BgMusic = M03 T01 Spring B volume 1 playing", first);
		Assert.DoesNotContain("Exception", first);
	}

	[Fact]
	public void Job03_ServicesComeUpAndSurviveTheNextRun()
	{
		// Dies, returns to the menu and starts again, so the objects made in the first run must
		// still be there in the second.
		string output = Game.Run(ToMenu + "; click " + Menu + "/Btn_Start; wait 1.5; show");
		Assert.Contains("Play BgMusic: M03 T01 Spring B", output);
		string second = output.Split("click " + Menu + "/Btn_Start")[1];
		Assert.Contains("Loaded scene MainScene", second);
		// The first objects line after the restart click; First throws if that part holds no dump.
		// The three names must stand next to each other in this order.
		string objects = second.Split('\n').First(l => l.StartsWith("objects "));
		Assert.Contains("Main, AudioManager, BgMusic", objects);
		Assert.Contains("NetworkManager", objects);
		Assert.Contains("LotusGroup0", objects);
	}

	[Fact]
	public void Job04_HoldSwingsLeftReleaseSwingsRightAndTheGuidesFreeze()
	{
		using (var game = new Game())
		{
			// At 5.5 s the right guide is up, and one more second without input must leave the
			// tadpole's x unchanged.
			string guide = game.Show("wait 5.5");
			Assert.Contains("state RightGuide", guide);
			Assert.Contains("PanelRightGuide(Clone)", guide);
			Assert.Equal(X(guide), X(game.Show("wait 1")));
			// Holding 0.8 s removes the guide, a further 0.5 s of holding must move x left, and a
			// second after release x must have moved right again.
			string held = game.Show("hold 0.8");
			Assert.DoesNotContain("PanelRightGuide", held);
			string left = game.Show("hold 0.5");
			Assert.True(X(left) < X(held));
			string right = game.Show("wait 1");
			Assert.True(X(right) > X(left));
			Assert.Contains("OnClickWaterWave(Clone)", right);
			Assert.Contains("label UI Root/Camera/labelDistance = ", right);
			game.Finish();
		}
	}

	/// <summary>
	/// Takes the second space-separated field of the first line starting with "role ", parsed with
	/// the invariant culture so "role 0.00 ..." gives 0 on any machine locale; a text with no role
	/// line makes First throw.
	/// </summary>
	static float X(string shown)
	{
		string role = shown.Split('\n').First(l => l.StartsWith("role "));
		return float.Parse(role.Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void Job05_SpringGivesWayToSummerWhichStaysLocked()
	{
		using (var game = new Game())
		{
			// Climbs until a dump reports summer, then on until Game.Distance of a dump passes
			// 470, checking that the season holds that far.
			string summer = game.Climb(s => s.Contains("season Summer"));
			string later = game.Climb(s => Game.Distance(s) > 470, "");
			string output = game.Finish();
			Assert.Contains("Play BgMusic: M04 T02 Summer A", output);
			Assert.Contains("sprite NextSceneShow = xia", output);
			Assert.Contains("season Summer", later);
			// The summer dump must not yet hold LotusGroupHead04, while the objects section of the
			// later dump must contain BgLotus0.
			Assert.DoesNotContain("LotusGroupHead04", summer);
			Assert.Contains("BgLotus0", later.Split("\nobjects ")[1]);
			// Autumn is logged as something to unlock, yet its music must never start.
			Assert.Contains("Unlock Autumn", output);
			Assert.DoesNotContain("Autumn A", output);
		}
	}

	[Fact]
	public void Job06_AMayflyIsEatenCountedAndSaved()
	{
		string dir = Game.NewDir();
		// Two dumps a second apart in a fresh dir, around the first mayfly eaten.
		string output = Game.Run("wait 1.5; show; wait 1; show", dataDir: dir);
		// Everything from the first eat sound on; IndexOf gives -1 if the sound never plays and
		// Substring then throws. From the fresh count of 80, one mayfly eaten gives 81 in the
		// dump, the label and the save.
		string after = output.Substring(output.IndexOf("S05 Eat A"));
		Assert.Contains("ephemera 81", after);
		Assert.Contains("label UI Root/Camera/ephemeraCount = 81", after);
		Assert.Contains("getEphemeraEffect(Clone)", after);
		Assert.Contains("ephemera x3", output.Substring(0, output.IndexOf("S05 Eat A")));
		Assert.Contains("ephemera x2", after);
		Assert.Equal(81, (int)Game.ReadSave(dir)["EphemeraCount"]);
	}

	[Fact]
	public void Job07_DeathOffersARevivePricedInMayfliesThenSafeMode()
	{
		RankServer server;
		string url = Game.RankServerUrl(out server);
		// A local rank server is started for the run and stopped afterwards; its URL reaches the
		// game through --rank-url.
		string output = Game.Run(Die + "; show; click UI Root/Camera/PanelRevive(Clone)/btnRevive; show; wait 4; show; wait 4; show", args: new[] { "--rank-url", url });
		server.Stop();
		string[] shows = output.Split("\nscene ");
		Assert.Contains("state GameOver", shows[1]);
		Assert.Contains("label UI Root/Camera/PanelRevive(Clone)/ephemera/count = 50", shows[1]);
		Assert.Contains("PanelRevive(Clone)/rank/rankList/Grid/myRank(Clone)/rank = 1", shows[1]);
		// The revive is priced 50 of the 81 mayflies, so 81 - 50 = 31 remain; the dump shows
		// distance 11 and the role back at x 0.
		Assert.Contains("state Playing | distance 11 | ephemera 31", shows[2]);
		Assert.Contains("role 0.00 ", shows[2]);
		Assert.Contains("state Playing", shows[3]);
		// Eight seconds after the revive the run is over again, this time with no revive panel,
		// and the main menu is up.
		Assert.Contains("state GameOver", shows[4]);
		Assert.DoesNotContain("PanelRevive", shows[4]);
		Assert.Contains("UIMainMenu(Clone)", shows[4]);
	}

	[Fact]
	public void Job07_ARankAnswerWithoutThePlayersRowLeavesTheRankHidden()
	{
		// Two rank answers are tried: an empty body, and a list with rank 7 for the player but
		// only Ann's row at rank 1. In both the revive panel must still come up and work, with no
		// rankList among its objects and no exception.
		foreach (string answer in new[] { "", "{\"rank\":7,\"ranklist\":[{\"rank\":1,\"nickname\":\"Ann\",\"score\":900,\"country\":\"cn\"}]}" })
		{
			string url;
			using (Game.Answering(answer, out url))
			{
				string output = Game.Run(Die + "; show; click UI Root/Camera/PanelRevive(Clone)/btnRevive; show", args: new[] { "--rank-url", url });
				string[] shows = output.Split("\nscene ");
				Assert.DoesNotContain("Exception", output);
				Assert.Contains("PanelRevive(Clone)", shows[1]);
				Assert.DoesNotContain("rankList", shows[1].Split("\nobjects ")[1]);
				Assert.Contains("state Playing", shows[2]);
			}
		}
	}

	[Fact]
	public void Job08_GameOverShowsTheRecordAndTheMenuThenStartsANewRun()
	{
		string dir = Game.NewDir();
		// Dies, then dumps at the game-over stamp and, 3 s later, at the menu, then starts a new
		// run.
		string output = Game.Run(Die + "; wait 6.5; show; wait 3; show; click " + Menu + "/Btn_Start; wait 1.2; show", dataDir: dir);
		string[] shows = output.Split("\nscene ");
		Assert.Contains("sprite UI Root/Camera/labelDistance/bestStamp = stamp", shows[1]);
		Assert.Contains("S07 End A", output);
		Assert.Contains("S10 Stamp A", output);
		// The dead run reached distance 5, so the menu's best label, the new run's best line and
		// the saved BestDistance all carry 5.
		Assert.Contains("label UI Root/Camera/labelBestDistance = 最佳距离 : 5", shows[2]);
		Assert.Contains("sprite " + List + "/rank/btn = rank_en", shows[2]);
		Assert.Contains("sprite " + Menu + "/Btn_Start = start", shows[2]);
		Assert.DoesNotContain(Menu + "/Btn_OpenShopScene alpha", shows[2]);
		Assert.Contains("state Playing | distance 0", shows[3]);
		Assert.Contains("BestDisLine(Clone)", shows[3]);
		Assert.Equal(5, (int)Game.ReadSave(dir)["BestDistance"]);
	}

	[Fact]
	public void Job09_PauseStopsTheTadpoleUntilResumeAndATap()
	{
		using (var game = new Game())
		{
			game.Show("wait 5.5; hold 0.3");
			string paused = game.Show("click UI Root/Camera/PauseButton; wait 1");
			Assert.Contains("state Pause", paused);
			Assert.Contains("sprite UI Root/Camera/PanelPause = pause_bg", paused);
			string resumed = game.Show("click UI Root/Camera/PanelPause/btnResume; wait 1");
			Assert.Contains("state Resume", resumed);
			// The x in the paused and resumed dumps must match, so the tadpole stays put until a
			// tap sets the state back to Playing; going to the background and back must then pause
			// it again.
			Assert.Equal(X(paused), X(resumed));
			Assert.Contains("state Playing", game.Show("tap"));
			Assert.Contains("state Pause", game.Show("background; foreground"));
			game.Finish();
		}
	}

	[Fact]
	public void Job10_TheSecondEscapeQuits()
	{
		// The first escape comes while playing and must leave the game running; the second must
		// quit, so the last show prints no dump and exactly one dump is counted.
		string output = Game.Run("wait 1; key escape; wait 1; show; key escape; wait 5; show");
		Assert.Contains("state Playing", output);
		Assert.Single(output.Split("\nscene ").Skip(1));
		Assert.Contains("Application.Quit", output);
		Assert.Contains("TalkingData OnEnd", output);
	}

	[Fact]
	public void Job11_TheMusicButtonTurnsEverySoundOffAndOn()
	{
		// Two presses of the music button: after the first, six audio lines must report volume 0,
		// after the second, six must report volume 1.
		string output = Game.Run(ToMenu + "; click " + Menu + "/music; show; click " + Menu + "/music; show");
		string[] shows = output.Split("\nscene ");
		Assert.Contains("sprite " + Menu + "/music = music_off", shows[1]);
		Assert.Equal(6, shows[1].Split('\n').Count(l => l.StartsWith("audio ") && l.Contains("volume 0")));
		Assert.Contains("sprite " + Menu + "/music = music_on", shows[2]);
		Assert.Equal(6, shows[2].Split('\n').Count(l => l.StartsWith("audio ") && l.Contains("volume 1")));
		Assert.Contains("Play AudioWaterWave: S04 Water Drop", output);
		Assert.Contains("Play AudioEffect_Common: S05 Eat A", output);
	}

	[Fact]
	public void Job11_MusicTurnedOffStaysOffWhenTheSeasonMusicComesIn()
	{
		using (var game = new Game())
		{
			game.Show(ToMenu + "; click " + Menu + "/music");
			// With music off at the menu, starts a run and climbs until the summer music is set;
			// it must come in at volume 0.
			string summer = game.Climb(s => s.Contains("audio BgMusic = M04"), "click " + Menu + "/Btn_Start; wait 5.5");
			Assert.Contains("audio BgMusic = M04 T02 Summer A volume 0 playing", summer);
			game.Finish();
		}
	}

	[Fact]
	public void Job12_TheLeaderboardAsksForANameThenShowsTheRanking()
	{
		RankServer server;
		string url = Game.RankServerUrl(out server);
		// Seeds the rank server with two posted scores before the game runs: Ann with country cn
		// and 900, Bob with country code zz and 3.
		using (var http = new HttpClient())
			foreach (var p in new[] { new[] { "a", "Ann", "cn", "900" }, new[] { "b", "Bob", "zz", "3" } })
				http.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(new Dictionary<string, string> {
					{ "uid", p[0] }, { "nickname", p[1] }, { "country", p[2] }, { "score", p[3] }, { "rows", "30" } }) });
		const string Rank = Menu + "/UIRank(Clone)";
		// Scrolls the list so the rank item sits in the middle, opens the ranking, presses OK with
		// nothing typed and again after a type with no text, then types Frog King, presses OK and
		// returns.
		string output = Game.Run(ToMenu + "; move " + List + " 0 -150; wait 0.5; click " + List + "/rank/btn; wait 1; show; click "
			+ Rank + "/input/btnOK; type " + Rank + "/input; click " + Rank + "/input/btnOK; show; type " + Rank
			+ "/input Frog King; click " + Rank + "/input/btnOK; show; click " + Rank + "/btnReturn; show", args: new[] { "--rank-url", url });
		server.Stop();
		string[] shows = output.Split("\nscene ");
		Assert.Contains("label " + Rank + "/input/labelInput = Enter your nickname", shows[1]);
		// An empty name keeps the name prompt open and brings no rows.
		Assert.Contains(Rank + "/input/spriteName", shows[2]);
		Assert.DoesNotContain("rankList/Grid/", shows[2]);
		string rows = shows[3];
		Assert.Contains("label " + Rank + "/rankList/Grid/rankItem(Clone)/nickName = Ann", rows);
		Assert.Contains("sprite " + Rank + "/rankList/Grid/rankItem(Clone)/country/flag = cn", rows);
		Assert.Contains("label " + Rank + "/rankList/Grid/myRank(Clone)/nickName = Frog King", rows);
		// The player ranks 2 behind Ann's 900, and Bob's unknown country code must show the
		// default flag.
		Assert.Contains("label " + Rank + "/rankList/Grid/myRank(Clone)/rank = 2", rows);
		Assert.Contains("sprite " + Rank + "/rankList/Grid/rankItem(Clone)/country/flag = default", rows);
		Assert.DoesNotContain("UIRank(Clone)", shows[4]);
	}

	[Fact]
	public void Job12_AnUnreachableServerOrAnEmptyAnswerShowsTheFailureText()
	{
		string empty;
		const string Rank = Menu + "/UIRank(Clone)";
		// A local URL on Game.FreePort() and a server answering an empty body must both end, after
		// the nickname prompt is cancelled, in the failure label.
		using (Game.Answering("", out empty))
			foreach (string url in new[] { "http://127.0.0.1:" + Game.FreePort() + "/", empty })
			{
				string output = Game.Run(ToMenu + "; move " + List + " 0 -150; wait 0.5; click " + List + "/rank/btn; wait 1; click "
					+ Rank + "/input/btnCancel; wait 0.1; show", args: new[] { "--rank-url", url });
				Assert.Contains("label " + Rank + "/labelRequstRank = Request failed", output);
			}
	}

	[Fact]
	public void Job13_AShopPurchaseIsRequestedAndAnsweredUnpaid()
	{
		// Opens the shop, presses the 200-mayfly purchase and dumps three times: at once, 0.04 s
		// later and after closing the purchase panel.
		string output = Game.Run(ToMenu + "; click " + Menu + "/Btn_OpenShopScene; show; click " + Shop
			+ "/Bu_Buy200; show; wait 0.04; show; click " + Shop + "/UIPurchaseSituation/btnExit; show");
		string[] shows = output.Split("\nscene ");
		Assert.Contains("sprite " + Shop + "/Bu_UnlockBg/Bu_UnlockScene = unlock", shows[1]);
		Assert.Contains("TalkingData OnChargeRequest ", output);
		Assert.Contains("购买200浮游 0.99 USD 200 GooglePlay", output);
		Assert.Contains("OpenIAB.purchaseProduct cn.com.dorbefen.tadpole.c200: unpaid", output);
		Assert.Contains("sprite " + Shop + "/UIPurchaseSituation/buying_now = buying_now", shows[2]);
		// The unpaid answer reaches the panel within 0.04 s, turning buying_now into buy_Failed,
		// and the count stays at the 81 left from the dead run's one eaten mayfly.
		Assert.Contains("sprite " + Shop + "/UIPurchaseSituation/buy_Failed = buy_Failed", shows[3]);
		Assert.Contains("ephemera 81", shows[3]);
		Assert.DoesNotContain("UIPurchaseSituation/", shows[4]);
	}

	[Fact]
	public void Job14_TheGiftBagUnlockStartsTheSeasonPurchaseAndExitCloses()
	{
		const string Gift = Menu + "/UIGiftBagForScene";
		// The same purchase flow through the gift bag's unlock button, with its own price and
		// product, ending when Exit closes the gift bag.
		string output = Game.Run(ToMenu + "; click " + Gift + "/btnUnlock; show; wait 0.04; show; click " + Gift + "/btnExit; show");
		string[] shows = output.Split("\nscene ");
		Assert.Contains("解锁场景 1.99 USD 500 GooglePlay", output);
		Assert.Contains("OpenIAB.purchaseProduct cn.com.dorbefen.tadpole.season: unpaid", output);
		Assert.Contains("sprite " + Gift + "/UIPurchaseSituation/buying_now = buying_now", shows[1]);
		Assert.Contains("sprite " + Gift + "/UIPurchaseSituation/buy_Failed = buy_Failed", shows[2]);
		Assert.DoesNotContain("UIGiftBagForScene", shows[3]);
	}

	[Fact]
	public void Job15_ShareGoesToFacebookAndLikeOpensThePage()
	{
		// Presses the like item as the menu opens, then scrolls the list up by 150 to bring the
		// share item to the middle and presses it.
		string output = Game.Run(ToMenu + "; click " + List + "/thumbUp/btn; move " + List + " 0 150; wait 0.5; click "
			+ List + "/share/btn");
		Assert.Contains("TalkingData OnEvent FacebookThumbUp FacebookThumbUp=FacebookThumbUp", output);
		Assert.Contains("OpenURL https://www.facebook.com/ExampleGamePage/", output);
		Assert.Contains("FB.ShareLink https://www.facebook.com/ExampleGamePage/", output);
	}

	[Fact]
	public void Job16_ARoleInTheSelectorShowsItsPriceOrBecomesTheCurrentRole()
	{
		using (var game = PurchaseTests.Driver("http://127.0.0.1:" + Game.FreePort() + "/"))
		{
			// Role 2 starts locked, so its price label and the get-role sprite show; after the
			// bought step it must show as owned with no price.
			string locked = game.Show(ToMenu + "; click " + Roles + "/2");
			Assert.Contains("label " + Roles + "/2/price = ¥6", locked);
			Assert.Contains("sprite " + Menu + "/roleList/roleSelector/getRole = getRole_en", locked);
			string bought = game.Show("bought");
			Assert.Contains("sprite " + Menu + "/roleList/roleSelector/owned = owned_en", bought);
			Assert.DoesNotContain(Roles + "/2/price", bought);
			string shown = game.Show("click " + Menu + "/roleShow");
			Assert.Contains("label " + Roles + "/1/price = $0.99", shown);
			Assert.Contains("sprite " + Menu + "/roleList/roleSelector/getRole = getRole_en", shown);
			string next = game.Show("click " + Roles + "/2; click " + Menu + "/Btn_Start; wait 1.5");
			// Starting with role 2 puts it in the run's state line, beside the 81 mayflies and
			// best 5 of the dead run.
			Assert.Contains("state Playing | distance 0 | ephemera 81 | season Spring | best 5 | role 2", next);
			game.Finish();
			// A new game on the same data dir must still show role 2 as owned.
			string restarted = Game.Run(ToMenu + "; click " + Roles + "/2; show", dataDir: game.DataDir);
			Assert.Contains("sprite " + Menu + "/roleList/roleSelector/owned = owned_en", restarted);
		}
	}

	[Fact]
	public void Job18_TheSaveIsEncryptedReadBackAndIgnoredWhenItIsNoJson()
	{
		string dir = Game.NewDir();
		// After 2.5 s the save under Tadpole/UserData must be uppercase hexadecimal only, yet
		// ReadSave gets 81 back from it and a new run starts with 81.
		Game.Run("wait 2.5", dataDir: dir);
		string file = Path.Combine(dir, "Tadpole", "UserData");
		Assert.Matches("^[0-9A-F]+$", File.ReadAllText(file));
		Assert.Equal(81, (int)Game.ReadSave(dir)["EphemeraCount"]);
		Assert.Contains("ephemera 81", Game.Run("wait 0.1; show", dataDir: dir));
		// An empty save file must not stop start-up: the game still reaches preLoad.
		File.WriteAllText(file, "");
		Assert.Contains("scene preLoad", Game.Run("wait 0.1; show", dataDir: dir));
		// A hex text that is no save must give a fresh state of 80 mayflies, which is then written
		// back.
		File.WriteAllText(file, "00FF00FF");
		Assert.Contains("ephemera 80", Game.Run("wait 0.1; show", dataDir: dir));
		Assert.Equal(80, (int)Game.ReadSave(dir)["EphemeraCount"]);
	}

	[Fact]
	public void Job19_OnlyTheMenuItemInTheMiddleIsClickable()
	{
		// The rank click before the move and the like click after it come while those items are
		// off the middle and must be logged as ignored; the rank click after moving by -150 goes
		// through.
		string output = Game.Run(ToMenu + "; click " + List + "/rank/btn; move " + List + " 0 -150; wait 0.5; click " + List
			+ "/thumbUp/btn; click " + List + "/rank/btn; wait 0.5; show");
		Assert.Contains("click " + List + "/rank/btn: ignored, its collider is off", output);
		Assert.Contains("click " + List + "/thumbUp/btn: ignored, its collider is off", output);
		// The accepted click's echo ends with a newline, unlike the ignored ones, which go on with
		// the reason.
		Assert.Contains("click " + List + "/rank/btn\n", output);
		Assert.Contains("UIRank(Clone)", output.Split("\nscene ").Last());
	}

	[Fact]
	public void Job20_EffectsComeAndGo()
	{
		string dir = Game.NewDir();
		// Dumps at 2.2, 3.7, 5.7, 18.2 and 19.2 s: the eat effect then the water wave, the right
		// and left guides, and Gas in the fifth dump.
		string first = Game.Run("wait 2.2; show; wait 1.5; show; wait 2; show; hold 0.3; wait 12.2; show; wait 1; show", dataDir: dir);
		string[] shows = first.Split("\nscene ");
		Assert.Contains("getEphemeraEffect(Clone)", shows[1]);
		Assert.DoesNotContain("getEphemeraEffect(Clone)", shows[2]);
		Assert.Contains("OnClickWaterWave(Clone)", shows[2]);
		Assert.Contains("PanelRightGuide(Clone)", shows[3]);
		Assert.Contains("LeftGuide", shows[3]);
		Assert.Contains("Gas(Clone)", shows[5]);
		// A second game on the first run's data dir shows the best line, which must give way to
		// its disappear effect and the stamp sound once passed.
		using (var game = new Game(dataDir: dir))
		{
			Assert.Contains("BestDisLine(Clone)", game.Show("wait 1"));
			string passed = game.Climb(s => s.Contains("BestLineDisapear(Clone)"));
			Assert.DoesNotContain("BestDisLine(Clone)", passed);
			Assert.Contains("Play AudioStamp: S09 Best Line B", game.Finish());
		}
		// In the test scene fading out reloads it, so it loads twice, and the screen click then
		// loads preLoad.
		string fades = Game.Run("click SceneFadeInOut/FadeSceneOutAndReloadScene; wait 2.5; click SceneFadeInOut/OnScreenClick; wait 0.1", args: new[] { "--scene", "test" });
		Assert.Equal(2, fades.Split("Loaded scene test").Length - 1);
		Assert.Contains("Loaded scene preLoad", fades);
	}

	[Fact]
	public void Job21_AnalyticsFollowTheSessionAndTheRun()
	{
		string dir = Game.NewDir();
		// A run to the menu in a fresh dir logs the session start on the GooglePlay channel, the
		// account from the device identifier, the run as a mission and the best distance 5.
		string first = Game.Run(ToMenu, dataDir: dir);
		Assert.Contains("TalkingData OnStart GooglePlay", first);
		Assert.Contains("TalkingData SetAccount " + UnityEngine.SystemInfo.deviceUniqueIdentifier, first);
		Assert.DoesNotContain("SetAccountName", first);
		Assert.Contains("TalkingData Mission OnBegin PlayGame", first);
		Assert.Contains("TalkingData Mission OnCompleted PlayGame", first);
		Assert.Contains("TalkingData OnEvent BestDistance bestDis=5", first);
		// The line before the last non-empty one must be the session end.
		Assert.EndsWith("TalkingData OnEnd", first.Trim().Split('\n').Reverse().Skip(1).First());
		// A second start on the same dir must set the account name, which the first run did not.
		Assert.Contains("TalkingData SetAccountName Tadpole", Game.Run("wait 0.5", dataDir: dir));
	}

	[Fact]
	public void Job22_TheTestSceneShowsTheCountryFound()
	{
		// The test scene reports tw under a Taiwan locale and error under the plain C locale.
		Assert.Contains("gui tw", Game.Run("wait 0.1; show", "zh_TW.UTF-8", null, "--scene", "test"));
		Assert.Contains("gui error", Game.Run("wait 0.1; show", "C.UTF-8", null, "--scene", "test"));
	}

	[Fact]
	public void Job23_TheAchievementPanelOpensAndReturns()
	{
		string output = Game.Run(ToMenu + "; click " + Menu + "/achievement; show; click UI Root/Camera/PanelAchievement/btnReturn; show");
		// The objects lines of the two dumps: the panel exists after its button and is gone after
		// Return.
		string[] objects = output.Split('\n').Where(l => l.StartsWith("objects ")).ToArray();
		Assert.Contains("PanelAchievement", objects[0]);
		Assert.DoesNotContain("PanelAchievement", objects[1]);
	}
}
