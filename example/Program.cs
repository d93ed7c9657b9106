// The example host: it plays the Unity engine's and editor's part for the scripts of src/. It builds
// the three scenes in code (no art), runs frames on the engine stand-in and takes typed commands, one a
// line; after each, one frame runs and a status line is printed.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Handed to the menu's SoomlaFoo when scene 0 is built; the purchase test expects the store's
	/// goods to carry these IDs in this same order.
	/// </summary>
	public static readonly string[] PurchaseIDs = { "remove_ads", "unlock_dino2", "unlock_dino3" };

	static readonly string[] Sounds = { "mainmenu_button_click", "bgmusic", "gameplay_level_complete", "gameplay_level_fail",
		"gameplay_dino_vox (1)", "gameplay_dino_vox (2)", "gameplay_human_death", "gameplay_human_death2", "BARREL COLLIDES",
		"gameplay_barrel_fall (1)", "gameplay_barrel_fall (2)", "METAL BARREL COLLISION", "OIL BARREL (2)" };

	static GameLogic logic;
	static Image glow;

	public static void Main()
	{
		Start();
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.WriteLine(Command(line));
	}

	// Launches the game: scene 0 first, as the engine does.
	public static void Start()
	{
		// Indexed by the scene number that LoadLevel and the load command take: 0 is the menu, 1
		// gameplay, 2 the final scene; any other number throws, and Command reports it.
		Engine.Scenes = new Action[] { BuildMenu, BuildGameplay, BuildFinal };
		// The ad setup shows a banner from the start, which the gameplay scene hides.
		ConsoliAds.Instance.admobBanner = true;
		Application.LoadLevel(0);
		Engine.Frame();
	}

	public static string Command(string line)
	{
		// Split on single spaces with the rest kept whole, so "hit Oil drum" gives words[0] "hit"
		// and rest "Oil drum"; a doubled space in "move 3  0 4" makes words[2] empty, and the
		// parse fails.
		string[] words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		try
		{
			switch (words[0])
			{
				case "":
					break;
				case "level":
					GameManager.Instance.CurrentLevel = int.Parse(rest);
					break;
				case "player":
					GameManager.Instance.selectedPlayer = int.Parse(rest);
					break;
				case "load":
					Application.LoadLevel(int.Parse(rest));
					break;
				case "wait":
					// Engine.Run runs round(seconds / 0.05) frames, so "wait 1.7" runs 34 frames,
					// and the frame at the end of Command makes 35.
					Engine.Run(Number(rest));
					break;
				case "move":
					GameObject.FindWithTag("Player").transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
					break;
				case "hit":
					// What the physics reports: the active dino touching the object, the contact at the dino.
					GameObject dino = GameObject.FindWithTag("Player");
					// The single contact lies at the dino's position, so after "move 3 0 4" the
					// contact point, and the dust the tests find there, is at z 4.
					Collision collision = new Collision { gameObject = dino, contacts = new[] { new ContactPoint { point = dino.transform.position } } };
					// DontRequireReceiver keeps a target without OnCollisionEnter silent; a name
					// that is not found or whose object is inactive gives null, and that exception
					// is caught below.
					GameObject.Find(rest).SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
					break;
				default:
					// Any other word is a message to GameLogic, such as pauseBtn or Attack, and
					// words after the first are ignored; the default RequireReceiver makes a
					// misspelled one print an error line, and outside scene 1 there is no
					// GameLogic, so the command is reported as failed.
					GameObject.Find("GameLogic").SendMessage(words[0]);
					break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("cannot do '" + line.Trim() + "': " + e.Message);
		}
		Engine.Frame();
		return Status();
	}

	public static string Status()
	{
		GameManager game = GameManager.Instance;
		// Fields are space-separated name=value pairs that the tests split on spaces and '=', so
		// no value may hold either; lists inside a value use commas or slashes instead.
		string status = "scene=" + Application.loadedLevel + " level=" + game.CurrentLevel + " player=" + game.selectedPlayer;
		string[] names = { "coins", "hurdles", "panels", "camera", "cameraY", "glow", "result" };
		string[] values = names.Select(n => "-").ToArray();
		if (Application.loadedLevel == 1)
		{
			string[] panels = { "pause", "help", "info", "complete", "fail" };
			GameObject[] panelObjects = { logic.pauseObj, logic.helpObj, logic.infoDialog, logic.levelComplete, logic.levelFail };
			// The indexed Where pairs each name with the object at the same position, so the two
			// arrays must keep the same order; with pause and help both active this gives
			// "pause,help".
			string shown = string.Join(",", panels.Where((p, i) => panelObjects[i].activeSelf));
			GameObject result = logic.levelComplete.activeSelf ? logic.levelComplete : logic.levelFail.activeSelf ? logic.levelFail : null;
			// Kept in the order of names; result reads the three texts on the first child of the
			// shown panel, as ResultPanel builds it, joined as TaskReward/HurdlePoint/TotalCoins.
			values = new[] {
				GameObject.Find("CoinsVal").GetComponent<Text>().text,
				"" + game.hurdlesMoney,
				shown == "" ? "none" : shown,
				GameObject.Find("FrontCamera").GetComponent<Camera>().enabled ? "front" : "main",
				GameObject.FindWithTag("MainCamera").transform.localEulerAngles.y.ToString("0.0", CultureInfo.InvariantCulture),
				glow.color.a.ToString("0.00", CultureInfo.InvariantCulture),
				result == null ? "-" : string.Join("/", new[] { "TaskReward", "HurdlePoint", "TotalCoins" }.Select(t => result.transform.GetChild(0).FindChild(t).GetComponent<Text>().text))
			};
		}
		for (int i = 0; i < names.Length; i++)
			status += " " + names[i] + "=" + values[i];
		return status + " total_coins=" + PlayerPrefs.GetInt("total_coins") + " trackcounter=" + PlayerPrefs.GetInt("trackcounter")
			+ " remove_ads=" + PlayerPrefs.GetInt("dinoattack_remove_ads") + " dino2=" + PlayerPrefs.GetInt("dino2_is_lock")
			+ " dino3=" + PlayerPrefs.GetInt("dino3_is_lock");
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// x and z are set as given, not offset by the parent, because the stub's Transform keeps
	/// position as a plain value; so Soldier1 is made at 530 under Squad1, which is also at 530. y
	/// is always 0.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, string tag = "Untagged")
	{
		GameObject obj = new GameObject(name);
		obj.tag = tag;
		obj.transform.parent = parent == null ? null : parent.transform;
		obj.transform.position = new Vector3(x, 0, z);
		return obj;
	}

	static T Make<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Returns the same object so calls can nest; an inactive object also hides its children from
	/// Find and from the frame loop.
	/// </summary>
	static GameObject Inactive(GameObject obj)
	{
		obj.SetActive(false);
		return obj;
	}

	static void BuildMenu()
	{
		Make<LockInApps>("LockInApps");
		Make<SoomlaFoo>("SoomlaFoo").purchaseIDs = PurchaseIDs;
		Make<MenuController>("MenuController");
	}

	static void BuildFinal()
	{
		Make<SceneAds>("SceneAds");
	}

	static void BuildGameplay()
	{
		logic = Make<GameLogic>("GameLogic");
		foreach (string sound in Sounds)
			Make<AudioSource>(sound);
		GameObject.Find("bgmusic").GetComponent<AudioSource>().Play();
		Make<Text>("CoinsVal");
		Make<Image>("MobileJoystick");
		Make<Image>("joyBg");
		Make<Image>("FillBar");
		Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
		Make<Camera>("FrontCamera").enabled = false;
		glow = Make<Image>("Glow");
		glow.gameObject.AddComponent<GlowEffect>();

		logic.pauseObj = Make("PausePanel");
		logic.helpObj = Make("HelpPanel");
		logic.infoDialog = Inactive(Make("InfoDialog"));
		for (int i = 1; i <= 5; i++)
		{
			Make<Image>("Help" + i, logic.helpObj).enabled = false;
			Make<Image>("" + i, logic.infoDialog).enabled = false;
		}
		logic.levelComplete = ResultPanel("LevelComplete");
		logic.levelFail = ResultPanel("LevelFail");

		// The targets: level 1 and 2 together hold four police, level 3 two police and two army.
		logic.level1 = Inactive(Make("level1"));
		foreach (string man in new[] { "ManA", "ManB", "ManC", "ManD" })
			Make(man, logic.level1, 30 * (man[3] - 'A' + 1)).AddComponent<SWS.splineMove>();
		Make("Police1", logic.level1, 0, 30, "Police");
		logic.level2 = Inactive(Make("level2"));
		for (int i = 2; i <= 4; i++)
			Make("Police" + i, logic.level2, 0, 30 * i, "Police");
		logic.level3 = Inactive(Make("level3"));
		// A top-level marker outside the inactive level object, so Find still reaches it; its x
		// matches the 500 where the tests expect the dino on level 3.
		Make("level3Pos", null, 500);
		Make("Police5", logic.level3, 500, 30, "Police");
		Make("Police6", logic.level3, 500, 60, "Police");
		Make("Soldier1", Make("Squad1", logic.level3, 530), 530, 0, "Army");
		Make("Soldier2", Make("Squad2", logic.level3, 560), 560, 0, "Army");
		logic.level4 = Inactive(Make("level4"));
		Make("level4Pos", null, 1000);
		Make("Soldier3", Make("Squad3", logic.level4, 1030), 1030, 0, "Army");

		// Obstacles, one for each sound that a name picks.
		Transform dust = Inactive(Make("Dust")).transform;
		string[] obstacles = { "Fence", "Oil drum", "Lamp", "car", "Pine", "Sign" };
		for (int i = 0; i < obstacles.Length; i++)
			Make(obstacles[i], null, -30 * (i + 1)).AddComponent<HurdlePoint>().particle = dust;

		// The three dinos, inactive until GameLogic picks one, sharing the kill overlays and the blood.
		GameObject blood = Inactive(Make("Blood"));
		blood.AddComponent<ParticleSystem>();
		Transform splash = Inactive(Make("BloodSplash")).transform;
		GameObject[] overlays = new[] { "Police", "ManA", "ManB", "ManC", "ManD", "Army" }.Select(n => Inactive(Make(n + " overlay"))).ToArray();
		GameObject[] dinos = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			dinos[i] = Inactive(Make("Dino" + (i + 1), tag: "Player"));
			Make<Animation>("Dino" + (i + 1) + " model", dinos[i]);
			KillHuman kill = dinos[i].AddComponent<KillHuman>();
			kill.Police = overlays[0];
			kill.ManA = overlays[1];
			kill.ManB = overlays[2];
			kill.ManC = overlays[3];
			kill.ManD = overlays[4];
			kill.Army = overlays[5];
			kill.blood = blood;
			kill.particle = splash;
		}
		logic.player1 = dinos[0];
		logic.player2 = dinos[1];
		logic.player3 = dinos[2];
	}

	static GameObject ResultPanel(string name)
	{
		// The board must stay the panel's first child and its texts must keep these names, because
		// Status finds them by GetChild(0) and FindChild.
		GameObject panel = Make(name);
		GameObject board = Make(name + " board", panel);
		foreach (string text in new[] { "TaskReward", "HurdlePoint", "TotalCoins" })
			Make<Text>(text, board);
		return panel;
	}
}
