// Plays the Unity editor's part: the level list, each scene's objects with the fields their
// scripts use, and a typed line run as Unity would run a click, a trigger or time passing.
using System;
using System.Globalization;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects when SceneManager loads it and turns typed lines into messages and
/// frames; both the program and the tests go through it.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Level 1 to 3 all load the scene Level and differ only in their arguments "0" to "2".
	/// Removing Build before adding it keeps repeated Setup calls (one per test) from building
	/// every object twice.
	/// </summary>
	public static void Setup()
	{
		MadLevel.levels.Clear();
		MadLevel.levels.Add(new MadLevel.Entry("Level Select", MadLevel.Type.Other, "LevelSelect", ""));
		for (int i = 0; i < 3; i++)
			MadLevel.levels.Add(new MadLevel.Entry("Level " + (i + 1), MadLevel.Type.Level, "Level", i.ToString()));
		SceneManager.sceneLoaded -= Build;
		SceneManager.sceneLoaded += Build;
	}

	static GameObject Obj(string name, bool active = true)
	{
		var g = new GameObject(name);
		g.SetActive(active);
		return g;
	}

	static Text Txt(string name) => Obj(name).AddComponent<Text>();

	static Transform Place(string name, float x, float z)
	{
		var t = Obj(name).transform;
		t.position = new Vector3(x, 0, z);
		return t;
	}

	/// <summary>
	/// LoadScene has destroyed the old objects before this runs, so what is made here is the whole
	/// scene. A name with no case, such as LevelSelect, gives an empty scene.
	/// </summary>
	static void Build(Scene scene, LoadSceneMode mode)
	{
		switch (scene.name)
		{
		case "MainMenu":
			var menu = Obj("MainMenu").AddComponent<MainMenu>();
			menu.MainPanel = Obj("MainPanel");
			// Panels start inactive: they are hidden on the screen and get no messages or frames
			// until something shows them.
			menu.rate = Obj("RatePanel", false);
			menu.exit = Obj("ExitPanel", false);
			menu.settings = Obj("SettingsPanel", false);
			menu.VolOn = new Sprite { name = "VolOn" };
			menu.VolOff = new Sprite { name = "VolOff" };
			var volume = Obj("Volume");
			menu.Volume = volume.AddComponent<Button>();
			volume.AddComponent<Image>().sprite = menu.VolOn;
			break;
		case "InAppPurchase":
			var shop = Obj("InappPurchase").AddComponent<InappPurchase>();
			shop.Players = new GameObject[4];
			for (int i = 0; i < 4; i++) shop.Players[i] = Obj("Car_" + (i + 1));
			shop.CarPosition = Place("CarPosition", 0, 5);
			shop.BuyWindow = Obj("BuyWindow", false);
			shop.NotEnoughMoney = Obj("NotEnoughMoney", false);
			shop.TotalScore = Txt("TotalScore");
			shop.CarPrice = Txt("CarPrice");
			shop.Play = Obj("Play");
			shop.Buy = Obj("Buy");
			break;
		case "Level":
			var pop = Obj("PopWindows").AddComponent<PopWindows>();
			pop.CanLevelUp = Obj("LevelUpWindow", false);
			pop.CanLevelfail = Obj("LevelFailWindow", false);
			pop.CanPause = Obj("PauseWindow", false);
			pop.TimerText = Txt("Timer");
			pop.TotalScore = Txt("TotalScore");
			pop.misTxt = Txt("Mistakes");
			pop.FmisTxt = Txt("FailMistakes");
			pop.FSTxt = Txt("FailScore");
			pop.SmisTxt = Txt("LevelUpMistakes");
			pop.SSisTxt = Txt("LevelUpScore");
			pop.PmisTxt = Txt("PauseMistakes");
			pop.PSisTxt = Txt("PauseScore");
			pop.Players = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				pop.Players[i] = Obj("Taxi_" + (i + 1));
				pop.Players[i].AddComponent<RCC_CarControllerV3>();
				pop.Players[i].AddComponent<Rigidbody>();
			}
			// One target per level, in level order, each 10 units from the arrow at the origin.
			Obj("Arrow").AddComponent<Arrow>().Levels = new[] { Place("Target_1", 10, 0), Place("Target_2", 0, 10), Place("Target_3", -10, 0) };
			var cull = Obj("Culling").AddComponent<culling>();
			cull.coll = cull.gameObject.AddComponent<SphereCollider>();
			foreach (var name in new[] { "Tree", "House" })
			{
				var scenery = Obj(name);
				scenery.AddComponent<Renderer>();
				scenery.AddComponent<Collider>();
			}
			break;
		}
	}

	// `wait SECONDS` runs frames of 0.1 s, `level NAME` loads a level, `Method [ARG]` is sent to
	// every active object; then a frame that takes no time runs.
	public static void Run(string line)
	{
		// Only the first space splits, so "level Level 1" gives "level" and "Level 1".
		var words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : null;
		// wait runs seconds × 10 frames, rounded: "wait 80.1" is 801 frames, and "wait 0.04" runs
		// none.
		if (words[0] == "wait")
			for (int n = (int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) * 10); n > 0; n--) PlayerLoop.Frame(0.1f);
		else if (words[0] == "level")
			MadLevel.LoadLevelByName(arg);
		else if (words[0] != "")
		{
			// The argument becomes a bool, else an int, else the Collider of the object so named,
			// else null. For example, "true" gives true, "3" gives 3 and "Tree" gives the Tree's
			// collider.
			object value = arg == null ? null : bool.TryParse(arg, out bool b) ? b : int.TryParse(arg, out int i) ? i
				: GameObject.Find(arg)?.GetComponent<Collider>();
			// Only active objects get the message, and each of their scripts with a method of that
			// name is called.
			foreach (var g in SceneManager.GetActiveScene().GetRootGameObjects())
				if (g && g.activeSelf) g.SendMessage(words[0], value);
		}
		// This zero-time frame gives objects built by a level load their Start, and lets Update
		// react to the message just sent.
		PlayerLoop.Frame(0);
	}

	// The scene's name and its active objects, then one line for each that shows a value.
	public static string Screen()
	{
		// Objects with a Text, Image or Renderer get a line each, with Text taking precedence over
		// Image and Image over Renderer; the rest are only named in the header.
		string names = "[" + SceneManager.GetActiveScene().name + "]", values = "";
		foreach (var g in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			if (!g.activeSelf) continue;
			var text = g.GetComponent<Text>();
			var image = g.GetComponent<Image>();
			var renderer = g.GetComponent<Renderer>();
			if (text || image || renderer)
				values += "\n  " + g.name + ": " + (text ? text.text : image ? image.sprite.name : renderer.enabled ? "shown" : "hidden");
			else
				names += " " + g.name;
		}
		return names + values;
	}
}
