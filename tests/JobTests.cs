/*
 * Each test drives the example host through Host.Start and Host.Command and checks the fields of
 * the status line, the lines printed and the objects the engine keeps. The constructor swaps
 * Console output for a StringWriter, so every ad, audio, animation and error line gathers in one
 * buffer that Printed reads and empties. It also empties PlayerPrefs and resets GameManager's
 * level and player, because GameManager.Instance is static and shared by all tests. Run returns
 * the last status as a dictionary, and Bite, Shown and Joystick build on Run and GameObject.Find.
 * Tests run one at a time because they share that static state and the one prefs file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, then the rules they rest on, played through the example host as a
// user types it: a fresh first launch (scene 0) before each test.
public class JobTests
{
	readonly StringWriter output = new StringWriter();

	public JobTests()
	{
		Console.SetOut(output);
		// Emptied before launching, so scene 0 starts as a first launch and seeds the keys the
		// first test checks.
		PlayerPrefs.DeleteAll();
		GameManager.Instance.CurrentLevel = 1;
		GameManager.Instance.selectedPlayer = 2;
		Host.Start();
	}

	// Runs the commands and returns the fields of the last status line.
	Dictionary<string, string> Run(params string[] commands)
	{
		string status = "";
		foreach (string command in commands)
			status = Host.Command(command);
		// Each field splits at '=' into name and value; with no commands, status stays empty, the
		// lone field has no '=' and f[1] throws, so Run needs at least one command.
		return status.Split(' ').Select(f => f.Split('=')).ToDictionary(f => f[0], f => f[1]);
	}

	string Printed()
	{
		string printed = output.ToString();
		// Clearing the builder behind the writer leaves the next call only what was printed after
		// this one.
		output.GetStringBuilder().Clear();
		return printed;
	}

	void AssertPrinted(params string[] lines)
	{
		string printed = Printed();
		Assert.All(lines, line => Assert.Contains(line, printed));
	}

	static bool Shown(string parent, string image)
	{
		// Find needs the parent to be active, while FindChild walks the child list and so also
		// reaches inactive children.
		return GameObject.Find(parent).transform.FindChild(image).GetComponent<Image>().enabled;
	}

	static bool Joystick()
	{
		return GameObject.Find("MobileJoystick").GetComponent<Image>().enabled && GameObject.Find("joyBg").GetComponent<Image>().enabled;
	}

	// Moves the dino beside a target, bites and waits out the bite.
	Dictionary<string, string> Bite(int x, int z)
	{
		// The move and the Attack take one frame each and the wait takes 35 (34 from round(1.7 /
		// 0.05) plus one from the command), 37 frames in all.
		return Run("move " + x + " 0 " + z, "Attack", "wait 1.7");
	}

	[Fact]
	public void FirstLaunchSeedsThePrefsAndALaterLaunchKeepsThem()
	{
		string[] keys = { "isFirstTime", "dinoattack_remove_ads", "dino2_is_lock", "dino3_is_lock", "total_coins", "trackcounter" };
		Assert.All(keys, key => Assert.True(PlayerPrefs.HasKey(key)));
		// Paired with the keys by position: only isFirstTime and trackcounter start at 1.
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 1 }, keys.Select(PlayerPrefs.GetInt));
		Run("load 1", "hit Fence");
		// A second launch reloads scene 0 without clearing the prefs, so the 10 coins from the
		// fence stay.
		Host.Start();
		Assert.Equal("10", Run("load 1")["total_coins"]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PurchaseEventsRemoveAdsAndUnlockTheDinos(bool market)
	{
		VirtualGood[] goods = SoomlaStore.Goods;
		Assert.Equal(Host.PurchaseIDs, goods.Select(g => g.ItemId));
		Printed();
		foreach (VirtualGood good in goods)
			if (market)
				StoreEvents.OnMarketPurchase(good, "", new Dictionary<string, string>());
			else
				StoreEvents.OnItemPurchased(good, "");
		Dictionary<string, string> status = Run("");
		Assert.Equal(("1", "1", "1"), (status["remove_ads"], status["dino2"], status["dino3"]));
		Assert.True(ConsoliAds.Instance.hideAds);
		string printed = Printed();
		Assert.Contains("ad: HideBanner()", printed);
		Assert.DoesNotContain("error", printed);
	}

	[Theory]
	[InlineData(1, "level1", 0, "help")]
	[InlineData(2, "level1 level2", 0, "info")]
	[InlineData(3, "level3", 500, "info")]
	[InlineData(4, "level4", 1000, "info")]
	[InlineData(5, "level1 level2 level3 level4", 0, "info")]
	public void LevelStartShowsTheChosenDinoAndLevel(int level, string levels, int x, string panel)
	{
		PlayerPrefs.SetInt("total_coins", 70);
		GameManager.Instance.isPause = true;
		Dictionary<string, string> status = Run("player 3", "level " + level, "load 1");
		Assert.Equal(("70", panel), (status["coins"], status["panels"]));
		Assert.False(GameManager.Instance.isPause);
		Assert.Equal(new[] { "Dino3" }, GameObject.FindGameObjectsWithTag("Player").Select(p => p.name));
		Assert.Equal(x, GameObject.FindWithTag("Player").transform.position.x);
		// Find sees only active objects, so this lists the level objects left shown; level 2 keeps
		// level1 shown as well.
		Assert.Equal(levels, string.Join(" ", Enumerable.Range(1, 4).Select(i => "level" + i).Where(l => GameObject.Find(l))));
		if (level > 1)
			Assert.True(Shown("InfoDialog", "" + level));
		AssertPrinted("ad: HideBanner()");
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void HelpShowsFiveImagesAndStopHelpOpensTheInfoDialog(bool paused)
	{
		Run("load 1");
		Assert.False(Joystick());
		Transform help = GameObject.Find("HelpPanel").transform;
		Run("wait 2.5");
		Assert.All(Enumerable.Range(0, 5), i => Assert.True(help.GetChild(i).GetComponent<Image>().enabled));
		// Printed has not been drained in this test, so the five button clicks are counted over
		// all output since the launch.
		Assert.Equal(5, Printed().Split('\n').Count(l => l == "audio play: mainmenu_button_click"));
		Assert.Equal("info", Run("stopHelp")["panels"]);
		Assert.True(Shown("InfoDialog", "1"));
		Assert.All(Enumerable.Range(0, 5), i => Assert.False(help.GetChild(i).GetComponent<Image>().enabled));
		// Help shown again later: closing it opens no dialog and gives the joystick back unless paused.
		Dictionary<string, string> status = Run("hideInfoDialog", "Attack", "showHelpScreen", paused ? "pauseBtn" : "", "stopHelp");
		Assert.Equal(paused ? "pause" : "none", status["panels"]);
		Assert.Equal(!paused, Joystick());
		// Closing help leaves a bite that was under way to end.
		Assert.Equal("main", Run("wait 1.6")["camera"]);
		Assert.False(GameManager.Instance.isAttack);
	}

	[Fact]
	public void InfoDialogShowsTheLevelImageUntilClosed()
	{
		Assert.Equal("info", Run("level 2", "load 1")["panels"]);
		Assert.True(Shown("InfoDialog", "2"));
		Assert.False(Joystick());
		GameObject dialog = GameObject.Find("InfoDialog");
		Assert.Equal("none", Run("hideInfoDialog")["panels"]);
		Assert.False(dialog.transform.FindChild("2").GetComponent<Image>().enabled);
		Assert.True(Joystick());
	}

	[Fact]
	public void CameraTurnsByAnAngleThatGrowsThenShrinks()
	{
		Run("level 2", "load 1");
		List<float> turns = new List<float>();
		float y = 0;
		for (int press = 0; press < 19; press++)
		{
			float turned = float.Parse(Run("cameraBtn", "wait 1.5")["cameraY"]);
			turns.Add(turned - y);
			y = turned;
		}
		// Turns grow by 20 per press up to 340, then come 340 again and 320; the y read back is
		// never wrapped, so after 17 presses it reads 20 × 153 = 3060.
		Assert.Equal(Enumerable.Range(1, 17).Select(i => 20f * i).Concat(new[] { 340f, 320f }), turns);
	}

	[Fact]
	public void PauseShowsThePanelAndAnAdAndResumeHidesIt()
	{
		Run("level 2", "load 1", "hideInfoDialog");
		Printed();
		Assert.Equal("pause", Run("pauseBtn")["panels"]);
		Assert.False(Joystick());
		AssertPrinted("ad: ShowAd(2)");
		Assert.Equal("none", Run("ResumeBtn")["panels"]);
		Assert.True(Joystick());
	}

	[Fact]
	public void BiteKillsAPasserByAndCompletesLevelOne()
	{
		Run("player 1", "load 1", "stopHelp", "hideInfoDialog", "move 25 0 0");
		Assert.Equal("front", Run("Attack")["camera"]);
		Dictionary<string, string> status = Run("wait 0.1");
		// One passer-by pays 20, counted both in the level's coins and in the saved total.
		Assert.Equal(("20", "20"), (status["coins"], status["total_coins"]));
		Assert.Null(GameObject.Find("ManA"));
		Assert.NotNull(GameObject.Find("ManA overlay"));
		Assert.NotNull(GameObject.Find("Blood"));
		AssertPrinted("animation play: Dino1 model bite (Once)", "audio play: gameplay_human_death");
		status = Run("wait 1.6");
		Assert.Equal(("complete", "front", "20/0/20"), (status["panels"], status["camera"], status["result"]));
		Assert.Null(GameObject.Find("ManA overlay"));
		AssertPrinted("animation play: Dino1 model idle (Loop)");
	}

	[Fact]
	public void AReloadDuringAKillLeavesTheNextKillPossible()
	{
		Run("load 1", "stopHelp", "hideInfoDialog", "move 25 0 0", "Attack", "wait 0.1", "replay", "stopHelp", "hideInfoDialog");
		// 40 is the 20 from the interrupted kill plus 20 from this one.
		Assert.Equal("40", Bite(25, 0)["total_coins"]);
	}

	[Fact]
	public void LevelTwoCompletesAfterFourPolice()
	{
		Run("level 2", "load 1", "hideInfoDialog");
		// Bites at z 25, 55 and 85 stop 5 short of Police1, Police2 and Police3, which stand 30
		// apart.
		for (int police = 1; police <= 3; police++)
			Assert.Equal("none", Bite(0, 30 * police - 5)["panels"]);
		Assert.Equal(3, GameManager.Instance.Objectives);
		// The fourth bite, at z 115, reaches Police4 and completes the level.
		Assert.Equal(("complete", "80/0/80"), (Bite(0, 115)["panels"], Run("")["result"]));
	}

	[Fact]
	public void LevelThreeCompletesAfterTwoPoliceAndTwoArmy()
	{
		Run("level 3", "load 1", "hideInfoDialog");
		// Each bite stops 5 short of its target: Police5 at z 30, Police6 at z 60, then the
		// soldiers at x 530 and 560.
		Bite(500, 25);
		Bite(500, 55);
		Assert.Equal("none", Bite(525, 0)["panels"]);
		Assert.Equal((2, 1), (GameManager.Instance.policeCount, GameManager.Instance.armyCount));
		Assert.Null(GameObject.Find("Squad1"));
		Assert.Equal("complete", Bite(555, 0)["panels"]);
	}

	[Fact]
	public void ObstaclesPayOnceAndSoundByName()
	{
		Run("level 2", "load 1", "hideInfoDialog", "move 3 0 4");
		var sounds = new[] { ("Fence", "BARREL COLLIDES"), ("Oil drum", "OIL BARREL (2)"), ("Lamp", "METAL BARREL COLLISION"),
			("car", "gameplay_barrel_fall (2)"), ("Pine", "gameplay_barrel_fall (1)"), ("Sign", "BARREL COLLIDES") };
		foreach (var (name, sound) in sounds)
		{
			Printed();
			Run("hit " + name);
			AssertPrinted("audio play: " + sound);
		}
		// The clone's z of 4 is the dino's z from the move, where the contact points lie.
		Assert.Equal(4, GameObject.Find("Dust(Clone)").transform.position.z);
		Dictionary<string, string> status = Run("hit Fence");
		// Six obstacles at 10 each make 60; the repeated fence adds nothing and plays no sound.
		Assert.Equal(("60", "60", "60"), (status["coins"], status["hurdles"], status["total_coins"]));
		Assert.DoesNotContain("audio play", Printed());
	}

	[Fact]
	public void LevelCompleteShowsRewardsAndUnlocksTheNextLevel()
	{
		Run("level 2", "load 1", "hideInfoDialog", "hit Fence");
		Printed();
		Dictionary<string, string> status = Run("showLevelComplete");
		// With no kills, the task reward still reads 80 and the hurdle reward 10 from the fence;
		// trackcounter goes from 1 to 3.
		Assert.Equal(("complete", "80/10/10", "3"), (status["panels"], status["result"], status["trackcounter"]));
		AssertPrinted("audio stop: bgmusic", "audio play: gameplay_level_complete", "ad: ShowAd(4)");
		// An earlier level played again keeps the later levels unlocked, and next goes on from it.
		PlayerPrefs.SetInt("trackcounter", 5);
		Assert.Equal("5", Run("replay", "hideInfoDialog", "showLevelComplete")["trackcounter"]);
		Assert.Equal("3", Run("nextLevel")["level"]);
	}

	[Fact]
	public void LevelFailShowsNoRewardAndHidesTheControls()
	{
		Run("level 2", "load 1", "hideInfoDialog", "hit Fence");
		Printed();
		Dictionary<string, string> status = Run("showLevelFail");
		// Failing gives no task reward and leaves trackcounter at its first-launch 1.
		Assert.Equal(("fail", "0/10/10", "1"), (status["panels"], status["result"], status["trackcounter"]));
		Assert.False(Joystick());
		Assert.False(GameObject.Find("FillBar").GetComponent<Image>().enabled);
		AssertPrinted("audio play: gameplay_level_fail", "ad: ShowAd(3)");
	}

	[Theory]
	[InlineData("showLevelComplete", "showLevelFail", "complete")]
	[InlineData("showLevelFail", "showLevelComplete", "fail")]
	public void AnEndedLevelShowsNoOtherEnd(string first, string second, string panel)
	{
		Run("level 2", "load 1", "hideInfoDialog", first);
		Printed();
		Assert.Equal(panel, Run(second)["panels"]);
		// The second end call prints nothing at all: no sound, ad or error.
		Assert.Equal("", Printed());
	}

	[Fact]
	public void RemovedAdsAreNotShown()
	{
		StoreEvents.OnItemPurchased(SoomlaStore.Goods[0], "");
		Run("level 2", "load 1", "pauseBtn", "showLevelComplete", "replay", "showLevelFail", "load 2");
		Assert.DoesNotContain("ShowAd", Printed());
	}

	[Fact]
	public void ReplayNextLevelAndMenuReloadWithAFreshLevelState()
	{
		Run("load 1", "stopHelp", "hideInfoDialog", "showLevelComplete");
		Dictionary<string, string> status = Run("nextLevel");
		Assert.Equal(("1", "2", "info"), (status["scene"], status["level"], status["panels"]));
		Assert.False(GameManager.Instance.isGameComplete);
		Run("showLevelFail");
		Assert.Equal(("2", "info"), (Run("replay")["level"], Run("")["panels"]));
		Assert.False(GameManager.Instance.isGameOver);
		Assert.Equal("0", Run("pauseBtn", "menu")["scene"]);
		Assert.False(GameManager.Instance.isPause);
	}

	[Fact]
	public void GlowRisesAndFallsBySteps()
	{
		Run("load 1");
		Image glow = GameObject.Find("Glow").GetComponent<Image>();
		List<float> alphas = new List<float>();
		for (int frame = 0; frame < 80; frame++)
		{
			Engine.Frame();
			// Only changes are recorded, so each entry is a new alpha over the 80 frames (4
			// seconds).
			if (alphas.Count == 0 || alphas[alphas.Count - 1] != glow.color.a)
				alphas.Add(glow.color.a);
		}
		Assert.Equal(1.08, alphas.Max(), 3);
		Assert.InRange(alphas.Min(), -0.09, 0);
		// Steps are checked from the second entry on, so the jump from the first recorded alpha is
		// not held to 0.09.
		Assert.All(alphas.Skip(1).Zip(alphas.Skip(2), (a, b) => Math.Abs(b - a)), step => Assert.Equal(0.09, step, 3));
	}

	[Fact]
	public void FinalSceneShowsAnAdAndLogsIt()
	{
		Printed();
		Run("load 2");
		AssertPrinted("ad: ShowAd(2)", "ad: LogEvent(ButtonClick, FinalScene, pause, 0)", "ad: LogScreen(FinalScene)");
	}

	[Fact]
	public void GetBoolFallsBackToTheDefaultOnlyForAMissingKey()
	{
		Assert.True(PlayerPrefsX.GetBool("missing", true));
		PlayerPrefsX.SetBool("missing", false);
		Assert.False(PlayerPrefsX.GetBool("missing", true));
	}
}
