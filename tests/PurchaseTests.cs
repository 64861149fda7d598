/*
 * Runs the game as a separate process through Driver.dll and checks the text it returns after shop
 * commands. Some tests point its receipt check at a local server from Game.Answering that replies
 * with a fixed JSON body: status 0 is a passed check and status 1 a failed one. Each test opens
 * the shop, then sends a purchase outcome ("paid", "failed" or "restore") and searches the
 * returned dump for the mayfly balance, labels and sprites. Finish ends the game and returns the
 * rest of its output, which holds the later log lines.
 */
using Xunit;

/// <summary>Behind the billing check: the test driver gives the test's own paid answers to Shop.</summary>
public class PurchaseTests
{
	const string Shop = JobTests.Shop;
	const string Menu = JobTests.Menu;
	/// <summary>
	/// Every test starts from the shop scene, reached by the menu steps in ToMenu followed by a
	/// click on the shop button.
	/// </summary>
	const string OpenShop = JobTests.ToMenu + "; click " + Menu + "/Btn_OpenShopScene";

	internal static Game Driver(string receiptUrl, string dir = null)
	{
		// The first argument is a free local port for the driver's own address and the second is
		// the receipt URL. Tests that need no receipt server pass a URL on a fresh free port with
		// nothing listening.
		return new Game(dataDir: dir, program: "Driver.dll", args: new[] { "http://127.0.0.1:" + Game.FreePort() + "/", receiptUrl });
	}

	[Fact]
	public void PaidPurchasesPassTheReceiptCheckAndCreditTheirMayflies()
	{
		string url;
		// The receipt server is declared first, so it outlives the game and is disposed after it.
		using (var receipts = Game.Answering("{\"status\":0}", out url))
		using (var game = Driver(url))
		{
			game.Show(OpenShop);
			// 81 is the balance these tests expect on a fresh data directory, as the failed-check
			// test also shows.
			int expected = 81;
			foreach (var sku in new[] { new object[] { "c200", 200 }, new object[] { "c440", 440 }, new object[] { "c1200", 1100 },
				new object[] { "c2600", 2300 }, new object[] { "c7000", 5800 }, new object[] { "c30000", 24000 } })
			{
				// The expected balance is a running sum of the credits. Bigger packs credit less
				// than their names: 81 + 200 = 281, + 440 = 721, + 1100 = 1821.
				expected += (int)sku[1];
				string shown = game.Show("paid cn.com.dorbefen.tadpole." + sku[0] + "; wait 0.1");
				// The trailing space keeps, for example, 281 from also matching 2810.
				Assert.Contains("ephemera " + expected + " ", shown);
				Assert.Contains("label UI Root/Camera/ephemeraCount = " + expected, shown);
				Assert.Contains("sprite " + Shop + "/UIPurchaseSituation/buy_Succes = buy_Succes", shown);
			}
			// Only the consume call for the last product is checked, in the output left after
			// Finish.
			Assert.Contains("OpenIAB.consumeProduct cn.com.dorbefen.tadpole.c30000", game.Finish());
		}
	}

	[Fact]
	public void AFailedReceiptCheckEndsInFailedWithoutCredit()
	{
		string url;
		using (var receipts = Game.Answering("{\"status\":1}", out url))
		using (var game = Driver(url))
		{
			game.Show(OpenShop);
			string shown = game.Show("paid cn.com.dorbefen.tadpole.c200; wait 0.1");
			Assert.Contains("ephemera 81 ", shown);
			Assert.Contains("sprite " + Shop + "/UIPurchaseSituation/buy_Failed = buy_Failed", shown);
			game.Finish();
		}
	}

	[Fact]
	public void AlreadyOwnedUnlocksTheSeasonOnceWithItsMayflies()
	{
		using (var game = Driver("http://127.0.0.1:" + Game.FreePort() + "/"))
		{
			game.Show(OpenShop);
			// 581 is the starting 81 plus the 500 mayflies that come with the season unlock.
			string owned = game.Show("failed 7; wait 0.1");
			Assert.Contains("ephemera 581 ", owned);
			Assert.Contains("sprite " + Shop + "/Bu_UnlockBg/Bu_lock = lock", owned);
			Assert.DoesNotContain("Bu_UnlockScene", owned);
			// A second "failed 7" and a restore leave the balance at 581, so the unlock credits
			// its mayflies only once.
			Assert.Contains("ephemera 581 ", game.Show("failed 7; wait 0.1; restore; wait 0.1"));
			Assert.Contains("TalkingData OnReward 500 赠送500浮游", game.Finish());
		}
	}

	[Fact]
	public void ARestoredUnlockGivesTheSeasonAndItsMayflies()
	{
		using (var game = Driver("http://127.0.0.1:" + Game.FreePort() + "/"))
		{
			game.Show(OpenShop);
			string restored = game.Show("restore; wait 0.1");
			Assert.Contains("ephemera 581 ", restored);
			Assert.Contains("sprite " + Shop + "/Bu_UnlockBg/Bu_lock = lock", restored);
			game.Finish();
		}
	}

	[Fact]
	public void Job05_WithTheSeasonUnlockedAutumnAndWinterFollowAndTheCycleGoesRound()
	{
		string url;
		using (var receipts = Game.Answering("{\"status\":0}", out url))
		using (var game = Driver(url))
		{
			// Buys the season unlock with a passing receipt, then leaves the shop so the run can
			// start from the menu.
			game.Show(OpenShop + "; paid cn.com.dorbefen.tadpole.season; wait 0.1; click " + Shop + "/btnExit");
			game.Show("click " + Menu + "/Btn_Start; wait 1.5");
			game.Climb(s => Game.Distance(s) > 850);
			string output = game.Finish();
			Assert.Contains("Play BgMusic: M05 T03 Autumn A", output);
			Assert.Contains("sprite NextSceneShow = qiu", output);
			Assert.Contains("Play BgMusic: M06 T04 Winter A", output);
			Assert.Contains("sprite NextSceneShow = dong", output);
			// Exactly two Spring B starts are expected: the first spring and the one after winter
			// wraps round.
			Assert.Equal(2, output.Split("Play BgMusic: M03 T01 Spring B").Length - 1);
			// Looks only at output after Winter A, to show the season reported there has gone back
			// to Spring.
			Assert.Contains("season Spring ", output.Substring(output.IndexOf("M06 T04 Winter A")));
		}
	}
}
