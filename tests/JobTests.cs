using System.IO;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using Xunit;

/// <summary>One short test for each job in jobs.md, played through the example host.</summary>
public class JobTests
{
	const string Menu = "UI Root/Camera/UIMainMenu(Clone)";
	const string List = Menu + "/menuList/Scroll View/wrapContent";
	const string Roles = Menu + "/roleList/Scroll View/Grid";
	const string Shop = "UI Root/Camera/UIShop(Clone)";
	// Past the right guide, one short swing, then straight into the leaf on the right: dead at 7.5 s.
	const string Die = "wait 5.5; hold 0.3; wait 2.2";
	// ... then the revive panel's 5 s, the game-over animation and the menu.
	const string ToMenu = Die + "; wait 10";

	[Fact]
	public void Job01_StartUpReadsLanguageSaveAndCountry()
	{
		string dir = Game.NewDir();
		string zh = Game.Run("wait 0.1; show", "zh_TW.UTF-8", dir);
		Assert.Contains("label UI Root/Camera/progress/labelLoadData = 正在讀取數據... ", zh);
		Assert.Contains("scene preLoad", zh);
		Assert.Contains("ephemera 80 ", zh);
		Assert.Equal("tw", (string)Game.ReadSave(dir)["Country"]);
		string en = Game.Run("wait 0.1; show");
		Assert.Contains("labelLoadData = Loading data... ", en);
	}

	[Fact]
	public void Job02_LoadingScreensFollowTheLoadsAndClickThrough()
	{
		string output = Game.Run("wait 0.08; show; wait 0.2; show; send LoadingScene OnClick; show");
		Assert.Contains("texture UI Root/Camera/progress/fg fill 0.20", output);
		Assert.Contains("texture UI Root/Camera/progress/Fg fill 0.20", output);
		Assert.Contains("label UI Root/Camera/progress/labelLoadScene = Loading scene... ", output);
		Assert.Contains("FB.Init", output);
		Assert.Contains("Loaded scene MainScene", output);
		Assert.Contains("scene MainScene", output.Split("click LoadingScene OnClick")[1]);
	}

	[Fact]
	public void Job03_ServicesComeUpAndSurviveTheNextRun()
	{
		string output = Game.Run(ToMenu + "; send " + Menu + "/Btn_Start OnClickStart; wait 1.5; show");
		Assert.Contains("Play BgMusic: M03 T01 Spring B", output);
		string second = output.Split("click " + Menu + "/Btn_Start")[1];
		Assert.Contains("Loaded scene MainScene", second);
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
			string guide = game.Show("wait 5.5");
			Assert.Contains("state RightGuide", guide);
			Assert.Contains("PanelRightGuide(Clone)", guide);
			Assert.Equal(X(guide), X(game.Show("wait 1")));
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
			string summer = game.Climb(s => s.Contains("season Summer"));
			string later = game.Climb(s => int.Parse(s.Split("distance ")[1].Split(' ')[0]) > 470, "");
			string output = game.Finish();
			Assert.Contains("Play BgMusic: M04 T02 Summer A", output);
			Assert.Contains("sprite NextSceneShow = xia", output);
			Assert.Contains("season Summer", later);
			Assert.Contains("Unlock Autumn", output);
			Assert.DoesNotContain("Autumn A", output);
		}
	}

	[Fact]
	public void Job06_AMayflyIsEatenCountedAndSaved()
	{
		string dir = Game.NewDir();
		string output = Game.Run("wait 1.5; show; wait 1; show", dataDir: dir);
		string after = output.Substring(output.IndexOf("S05 Eat A"));
		Assert.Contains("ephemera 81", after);
		Assert.Contains("label UI Root/Camera/ephemeraCount = 81", after);
		Assert.Contains("getEphemeraEffect(Clone)", after);
		Assert.Contains("ephemera x3", output.Substring(0, output.IndexOf("S05 Eat A")));
		Assert.Contains("ephemera x2", after);
		Assert.Equal(81, (int)Game.ReadSave(dir)["EphemeraCount"]);
	}
}
