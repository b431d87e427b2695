/*
 * xUnit tests drive the whole game in-process through Host and Player, with no console. The
 * constructor clears the in-memory PlayerPrefs and the quit flag, then reopens the menu, so each
 * test starts from a fresh menu with default settings. Static state such as StartNumMap,
 * NonStopMode, InterstitialAd.Shown and the Player lists carries over between tests. That is why
 * the ad test compares against its own starting count, and why Play sets both map statics itself.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class GameTests {

	public GameTests () {
		PlayerPrefs.DeleteAll ();
		Player.QuitCalled = false;
		Host.Open ();
	}

	static T Find<T> () where T : Object => Object.FindObjectOfType<T> ();

	/// <summary>
	/// Loads the game scene at map n in classic mode and runs its first frame.
	/// </summary>
	static MapControllClassic Play (int n) {
		// These statics must be set before Load, because MapControllClassic.Start reads
		// StartNumMap during the Frame that follows.
		MapControllClassic.StartNumMap = n;
		MapControllClassic.NonStopMode = false;
		Player.Load ("Classic");
		Player.Frame ();
		return Find<MapControllClassic> ();
	}

	/// <summary>
	/// Each Run adds frames: one for the press, frames for the wait, and one for the release.
	/// </summary>
	static void Hold (string button, int frames) {
		Host.Run ("press " + button);
		Host.Run ("wait " + frames);
		Host.Run ("release " + button);
	}

	[Fact]
	public void LoaderSplitsWordsAndNumbers () {
		// The expected values show that spaces, repeated commas and the trailing CR only separate
		// items, and that "-3" comes back as 3.
		Assert.Equal (new[] { "w", "c12", "d" }, Loader.StringToArrayString (" w  c12,,d\r"));
		Assert.Equal (new[] { 3, 40 }, Loader.StringToArrayInt ("-3,, 40 "));
	}

	[Fact]
	public void MenuTakesTheLastSceneThemeOnlyWhenSaved () {
		Assert.Null (Find<MainMenu> ().BG.sprite);
		PlayerPrefs.SetString ("Last_Asamb", "Classic");
		Host.Open ();
		MainMenu mm = Find<MainMenu> ();
		// The sprite names come from files found under the Resources folder beside the running
		// program.
		Assert.Equal ("BGMM", mm.BG.sprite.name);
		Assert.All (mm.UIs, i => Assert.Equal ("UI", i.sprite.name));
	}

	[Fact]
	public void GameOpensTheModesAndShowsTheAdAFrameLater () {
		MainMenu mm = Find<MainMenu> ();
		int shown = InterstitialAd.Shown;
		mm.Btn_Game ();
		Assert.True (mm.AsambSel.activeSelf);
		// The stub's LoadAd raises OnAdLoaded through Player.Later, so nothing is shown until the
		// next frame runs.
		Assert.Equal (shown, InterstitialAd.Shown);
		Player.Frame ();
		Assert.Equal (shown + 1, InterstitialAd.Shown);
		Host.Run ("MainMenu.Btn_ToMain");
		Assert.False (mm.AsambSel.activeSelf);
		mm.Btn_Game ();
		// Two presses within one frame still add only one shown ad.
		mm.Btn_Game ();
		Player.Frame ();
		Assert.Equal (shown + 2, InterstitialAd.Shown);
	}

	[Fact]
	public void LanguageIsSavedAndFillsTheLabels () {
		Assert.Equal ("Russian", PlayerPrefs.GetString ("Set_Lang"));
		Assert.Equal ("Игра", Find<Localization> ().texts [0].text);
		Host.Run ("MainMenu.SwitchLang 1");
		MainMenu mm = Find<MainMenu> ();
		Assert.Equal (new[] { "Game", "Exit" }, Find<Localization> ().texts.Select (t => t.text));
		Assert.Equal (new[] { false, true }, mm.LangBtns.Select (b => b.gameObject.activeSelf));
		// The reopened menu reads the language saved in PlayerPrefs, so the English labels remain.
		Host.Open ();
		Assert.Equal ("Exit", Find<Localization> ().texts [1].text);
	}

	[Fact]
	public void LevelSelectorUnlocksUpToTheProgress () {
		// Progress 1 reads as "2/3" and unlocks levels 0 and 1.
		PlayerPrefs.SetInt ("Classic_Progress", 1);
		Host.Open ();
		LvlSlctrClassic ls = Find<LvlSlctrClassic> ();
		Assert.Equal ("2/3", ls.Progress.text);
		Assert.Equal (new[] { true, true, false }, ls.LvlBtns.Select (b => b.interactable));
		Host.Run ("LvlSlctrClassic.SwitchLvlSelector");
		Assert.True (ls.LvlSelector.activeSelf);
		Host.Run ("LvlSlctrClassic.SwitchLvlSelector");
		Assert.False (ls.LvlSelector.activeSelf);
		// Level 2 is still locked, so no load happens and the scene stays Menu.
		Host.Run ("LvlSlctrClassic.Btn_StartClassic 2");
		Assert.Equal ("Menu", Player.Scene);
		Host.Run ("LvlSlctrClassic.Btn_StartClassic 1");
		Assert.Equal ("Classic", Player.Scene);
		Assert.Single (Object.FindObjectsOfType<Antg> ());
		Assert.Equal ("Classic", PlayerPrefs.GetString ("Last_Asamb"));
	}

	[Fact]
	public void NonstopSavesItsOwnProgress () {
		Host.Run ("LvlSlctrClassic.Btn_Start_Classic_NonStop");
		Assert.True (MapControllClassic.NonStopMode);
		Assert.Empty (Object.FindObjectsOfType<Antg> ());
		Find<MapControllClassic> ().NxtMap ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Classic_Nonstop_Progress"));
		// Only the nonstop key is written, and the classic key is never created.
		Assert.False (PlayerPrefs.HasKey ("Classic_Progress"));
	}

	[Fact]
	public void HeldButtonsWalkUntilAWall () {
		MapControllClassic map = Play (0);
		Prtg p = map.prtg;
		map.Right.OnPointerDown (null);
		map.Down.OnPointerDown (null);
		Player.Frame ();
		Assert.Equal ((2, 2), (p.X, p.Y));
		Host.Run ("release Down");
		Host.Run ("wait 100");
		Assert.Equal ((2, 2), (p.X, p.Y));
		Assert.False (p.Xp);
		Host.Run ("press Up");
		Host.Run ("wait 100");
		Host.Run ("release Up");
		Host.Run ("press Right");
		Host.Run ("wait 100");
		Assert.Equal ((4, 1), (p.X, p.Y));
	}

	[Fact]
	public void CoinsOpenTheDoorThatLeadsOn () {
		MapControllClassic map = Play (0);
		Door door = Find<Door> ();
		Hold ("Right", 100);
		Assert.Single (map.coins);
		Assert.False (door.model.activeSelf);
		Host.Run ("press Down");
		Host.Run ("wait 100");
		Assert.Equal (1, PlayerPrefs.GetInt ("Classic_Progress"));
		Assert.Equal (1, MapControllClassic.StartNumMap);
		Assert.Single (Object.FindObjectsOfType<Antg> ());
		// Map 2 is the last of three, so NxtMap saves nothing and asks for the menu; wait 1 runs
		// the frame that loads it.
		Play (2).NxtMap ();
		Host.Run ("wait 1");
		Assert.Equal ("Menu", Player.Scene);
		Assert.Equal (1, PlayerPrefs.GetInt ("Classic_Progress"));
	}

	[Fact]
	public void EnemyKeepsToFreeCellsAndKillsThePlayer () {
		MapControllClassic map = Play (9);
		Prtg p = map.prtg;
		Antg a = Find<Antg> ();
		// On map 9 the enemy must stay in row 1 within columns 1 to 3 for all 3000 frames.
		for (int i = 0; i < 3000; i++) {
			Player.Frame ();
			Assert.Equal (1, a.Y);
			Assert.InRange (a.X, 1, 3);
		}
		Assert.False (p.Alive);
		Assert.Equal (.1f, p.transform.localScale.y);
		Host.Run ("press Right");
		// A dead player does not move; X stays at the start column 1.
		Assert.Equal (1, p.X);
		map.Btn_Restart ();
		Assert.True (p.Alive);
		// The start cell (1,1) times dX and dY of 2 gives (2,0,2).
		Assert.Equal (new Vector3 (2, 0, 2), p.transform.localPosition);
	}

	[Fact]
	public void BonusesBreakWallsKillEnemiesAndStopAtCoins () {
		MapControllClassic map = Play (0);
		Host.Run ("MapControllClassic.Btn_Bonus 0");
		// Cell (1,0) holds a wall until bonus 0 lets the player break it.
		Assert.False (map.Avial4Antg (1, 0));
		Hold ("Up", 30);
		Assert.Equal (0, map.prtg.Y);
		Assert.True (map.Avial4Antg (1, 0));
		map = Play (0);
		Host.Run ("MapControllClassic.Btn_Bonus 1");
		Hold ("Right", 100);
		Assert.Equal (2, map.prtg.X);
		map = Play (9);
		Host.Run ("MapControllClassic.Btn_Bonus 1");
		// The loop is capped at 5000 frames and ends as soon as no live enemy remains.
		for (int i = 0; i < 5000 && Find<Antg> (); i++) {
			Player.Frame ();
		}
		Assert.Null (Find<Antg> ());
		Assert.True (map.prtg.Alive);
	}

	[Fact]
	public void PauseStopsEverything () {
		MapControllClassic map = Play (9);
		Antg a = Find<Antg> ();
		Host.Run ("MapControllClassic.Btn_Pause");
		Host.Run ("press Right");
		Host.Run ("wait 300");
		Assert.Equal (new Vector3 (2, 0, 2), map.prtg.transform.localPosition);
		// (6,0,2) is cell (3,1); neither the player nor the enemy moved during 300 paused frames.
		Assert.Equal (new Vector3 (6, 0, 2), a.transform.localPosition);
		Host.Run ("MapControllClassic.Btn_Pause");
		// The single frame that Run adds after unpausing moves X to 2, because Right is still
		// held.
		Assert.Equal (2, map.prtg.X);
	}

	[Fact]
	public void ExitQuits () {
		Host.Run ("MainMenu.Btn_Exit");
		Assert.True (Player.QuitCalled);
	}
}
