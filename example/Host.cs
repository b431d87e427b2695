// Console start: does the Unity player's part on the engine stand-in in stubs/. It builds the two
// scenes as their scene files would, runs frames, passes typed taps on and shows the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Static helper shared by the console loop and the tests. It holds no state of its own: scenes,
/// frames and the quit flag all live in Player.
/// </summary>
public static class Host {

	/// <summary>
	/// The screen is printed once at start and again after each command. The loop ends when input
	/// runs out or when Application.Quit has set Player.QuitCalled.
	/// </summary>
	public static void Main () {
		Open ();
		Print ();
		string line;
		while (!Player.QuitCalled && (line = Console.ReadLine ()) != null) {
			Run (line);
			Print ();
		}
	}

	/// <summary>
	/// Register overwrites by name, so calling Open again, as the tests do, simply reloads the
	/// menu. The one frame runs the menu's Start methods before anything is printed or asserted.
	/// </summary>
	public static void Open () {
		Player.Register ("Menu", Menu);
		Player.Register ("Classic", Classic);
		Player.Load ("Menu");
		Player.Frame ();
	}

	/// <summary>
	/// Runs a command (Type.Method [arg], press NAME, release NAME, wait N), then one frame, or N for
	/// wait; a frame that loads a scene is followed by one more, so that the new scene starts.
	/// </summary>
	public static void Run (string line) {
		// RemoveEmptyEntries lets extra spaces pass; a blank line leaves w empty and only runs one
		// frame.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w [1] : null;
		int frames = 1;
		if (w.Length == 0) {
		} else if (w [0] == "wait") {
			// int.Parse throws when the count is missing or not a number, so "wait" alone fails
			// instead of running frames.
			frames = int.Parse (arg);
		} else if (w [0] == "press" || w [0] == "release") {
			// Only live buttons are searched, so a button under an inactive parent gives "No
			// button".
			CtrlBtn b = Object.FindObjectsOfType<CtrlBtn> ().FirstOrDefault (c => c.gameObject.name == arg);
			if (!b) {
				Console.WriteLine ("No button " + arg);
			} else if (w [0] == "press") {
				// No pointer data is built; null is passed as the event argument.
				b.OnPointerDown (null);
			} else {
				b.OnPointerUp (null);
			}
		} else {
			string[] tm = w [0].Split ('.');
			// Takes the first live component whose type name matches, e.g. "MainMenu.SwitchLang 1"
			// gives tm = ["MainMenu", "SwitchLang"].
			Component c = Object.FindObjectsOfType<Component> ().FirstOrDefault (k => k.GetType ().Name == tm [0]);
			// m stays null when no component matches, the dot is missing or no public method has
			// that name. GetMethod throws if the name is overloaded.
			MethodInfo m = c && tm.Length > 1 ? c.GetType ().GetMethod (tm [1]) : null;
			if (m == null) {
				Console.WriteLine ("Unknown: " + w [0]);
			} else {
				// Every int parameter is parsed from the same arg and every other parameter gets
				// arg as text, so "MapControllClassic.Btn_Bonus 0" calls Btn_Bonus(0).
				m.Invoke (c, m.GetParameters ().Select (p => p.ParameterType == typeof (int) ? (object)int.Parse (arg) : arg).ToArray ());
			}
		}
		for (int i = 0; i < frames; i++) {
			// SceneManager.LoadScene only takes effect at the end of Frame, so the new scene's
			// Start has not run yet. Comparing Loads detects that, and one extra frame is run. For
			// example, "wait 3" with a load in the second frame runs 4 frames.
			int loads = Player.Loads;
			Player.Frame ();
			if (Player.Loads != loads) {
				Player.Frame ();
			}
		}
	}

	static void Print () {
		MapControllClassic map = Object.FindObjectOfType<MapControllClassic> ();
		if (!map) {
			MainMenu mm = Object.FindObjectOfType<MainMenu> ();
			// With no map, MainMenu and LvlSlctrClassic are assumed to exist; otherwise this
			// dereferences null.
			Console.WriteLine ("Menu: modes panel " + mm.AsambSel.activeSelf + ", levels panel " + Object.FindObjectOfType<LvlSlctrClassic> ().LvlSelector.activeSelf + ", background " + (mm.BG.sprite ? mm.BG.sprite.name : "none"));
			foreach (Text t in Object.FindObjectsOfType<Text> ()) {
				Console.WriteLine ("  " + t.gameObject.name + ": " + t.text);
			}
			foreach (Button b in Object.FindObjectsOfType<Button> ()) {
				Console.WriteLine ("  [" + b.gameObject.name + "]" + (b.interactable ? "" : " locked"));
			}
			return;
		}
		// Later writes win: walls, then coins, shown doors, enemies, and the player last, so '@'
		// or 'x' is never hidden.
		Dictionary<(int, int), char> cells = new Dictionary<(int, int), char> ();
		foreach (Wall o in Object.FindObjectsOfType<Wall> ()) {
			cells [(o.X, o.Y)] = '#';
		}
		foreach (Coin o in Object.FindObjectsOfType<Coin> ()) {
			cells [(o.X, o.Y)] = '$';
		}
		foreach (Door o in Object.FindObjectsOfType<Door> ()) {
			if (o.model.activeSelf) {
				cells [(o.X, o.Y)] = 'D';
			}
		}
		foreach (Antg o in Object.FindObjectsOfType<Antg> ()) {
			cells [(o.X, o.Y)] = 'E';
		}
		cells [(map.prtg.X, map.prtg.Y)] = map.prtg.Alive ? '@' : 'x';
		// The grid size comes from the largest X and Y present, and missing cells print '.'. For
		// example, a wall at (4,3) gives 4 rows of 5 characters.
		for (int y = 0; y <= cells.Keys.Max (k => k.Item2); y++) {
			Console.WriteLine (new string (Enumerable.Range (0, cells.Keys.Max (k => k.Item1) + 1).Select (x => cells.GetValueOrDefault ((x, y), '.')).ToArray ()));
		}
		Console.WriteLine ("Pause " + map.Pause + ", bonus 0 " + map.isBonusActivated [0] + ", bonus 1 " + map.isBonusActivated [1]);
	}

	static void Menu () {
		GameObject menu = new GameObject ("Menu");
		MainMenu mm = menu.AddComponent<MainMenu> ();
		Localization loc = menu.AddComponent<Localization> ();
		LvlSlctrClassic ls = menu.AddComponent<LvlSlctrClassic> ();
		mm.BG = Ui<Image> ("Background", menu);
		mm.StrtBtn = Child ("Game", menu);
		GameObject exit = Child ("Exit", menu);
		mm.UIs = new Image[] { mm.StrtBtn.AddComponent<Image> (), exit.AddComponent<Image> () };
		loc.Endings = new string[] { "_Game", "_Exit" };
		loc.texts = new Text[] { mm.StrtBtn.AddComponent<Text> (), exit.AddComponent<Text> () };
		mm.Langs = new string[] { "Russian", "English" };
		mm.LangBtns = mm.Langs.Select (l => Ui<Button> (l, menu)).ToArray ();
		mm.AsambSel = Child ("Modes", menu);
		// Inactive panels make their children not live, so FindObjectsOfType skips them until they
		// are shown.
		mm.AsambSel.SetActive (false);
		ls.Progress = Ui<Text> ("Classic", mm.AsambSel);
		ls.NonstopProgress = Ui<Text> ("Nonstop", mm.AsambSel);
		ls.Progress.text = ls.NonstopProgress.text = "1/3";
		ls.ProgressEnding = "/3";
		ls.LvlSelector = Child ("Levels", mm.AsambSel);
		ls.LvlSelector.SetActive (false);
		ls.Lvls = new int[] { 0, 1, 2 };
		ls.LvlBtns = ls.Lvls.Select (l => Ui<Button> ("Level " + l, ls.LvlSelector)).ToArray ();
	}

	/// <summary>
	/// Each piece is built with Prefab, which keeps it out of the scene. Only the copies that
	/// MapControllClassic.Start instantiates are found and updated.
	/// </summary>
	static void Classic () {
		MapControllClassic map = new GameObject ("Map").AddComponent<MapControllClassic> ();
		Wall wall = Prefab ("Wall").AddComponent<Wall> ();
		wall.prefabs = Enumerable.Range (0, 4).Select (i => Prefab ("Corner")).ToArray ();
		wall.sound = Sound ();
		Coin coin = Prefab ("Coin").AddComponent<Coin> ();
		coin.sound = Sound ();
		Door door = Prefab ("Door").AddComponent<Door> ();
		door.model = Child ("Model", door.gameObject);
		door.sound = Sound ();
		Antg antg = Prefab ("Enemy").AddComponent<Antg> ();
		antg.model = Child ("Model", antg.gameObject);
		antg.sound = Sound ();
		antg.sound2 = Sound ();
		// The ids match the cell strings of the map text. Pieces without dynamic, here only the
		// wall, make Avial4Antg return false.
		map.Pieces = new List<PieceOfMap> {
			new PieceOfMap { id = "w", prefab = wall.gameObject },
			new PieceOfMap { id = "c", dynamic = true, prefab = coin.gameObject },
			new PieceOfMap { id = "d", dynamic = true, prefab = door.gameObject },
			new PieceOfMap { id = "p", dynamic = true, prefab = Prefab ("Player").AddComponent<Prtg> ().gameObject },
			new PieceOfMap { id = "a", dynamic = true, prefab = antg.gameObject }
		};
		GameObject ui = new GameObject ("Canvas");
		map.Up = Ui<CtrlBtn> ("Up", ui);
		map.Down = Ui<CtrlBtn> ("Down", ui);
		map.Left = Ui<CtrlBtn> ("Left", ui);
		map.Right = Ui<CtrlBtn> ("Right", ui);
		// With 3 maps, NxtMap on map 2 goes back to the menu.
		map.NumMaps = 3;
	}

	static GameObject Prefab (string name) {
		GameObject g = new GameObject (name);
		Player.KeepOut (g);
		return g;
	}

	static AudioSource Sound () {
		// Each sound lives on its own kept-out object, not as a child of the piece.
		AudioSource s = Prefab ("Sound").AddComponent<AudioSource> ();
		s.clip = new AudioClip { length = .5f };
		return s;
	}

	static GameObject Child (string name, GameObject parent) {
		GameObject g = new GameObject (name);
		g.transform.SetParent (parent.transform);
		return g;
	}

	static T Ui<T> (string name, GameObject parent) where T : Component, new () {
		return Child (name, parent).AddComponent<T> ();
	}
}
