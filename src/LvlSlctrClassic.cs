/*
 * Drives classic level selection from saved progress. The highest unlocked level index, read from
 * PlayerPrefs, enables the matching buttons. Starting a level writes the choice into the static
 * fields of MapControllClassic before loading GameScene, so the choice survives the scene change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LvlSlctrClassic : MonoBehaviour {

	public GameObject LvlSelector;
	public Button[] LvlBtns;
	public Text Progress;
	public Text NonstopProgress;
	public int[] Lvls;

	MainMenu MM;
	int MaxLvl;
	int MaxNonstop;
	public string ProgressKey = "Classic_Progress";
	public string ProgressEnding = "/20";
	public string NonstopProgressKey = "Classic_Nonstop_Progress";
	public string GameScene = "Classic";

	void Start () {
		MM = FindObjectOfType<MainMenu> ();
		if (PlayerPrefs.HasKey (ProgressKey)) {
			MaxLvl = PlayerPrefs.GetInt (ProgressKey);
			// Progress is shown one-based, so a stored 3 displays as 4/20.
			Progress.text = (MaxLvl + 1).ToString () + ProgressEnding;
		}
		if (PlayerPrefs.HasKey (NonstopProgressKey)) {
			MaxNonstop = PlayerPrefs.GetInt (NonstopProgressKey);
			NonstopProgress.text = (MaxNonstop + 1).ToString () + ProgressEnding;
		}
		int num = 0;
		foreach (Button b in LvlBtns) {
			// Without saved progress MaxLvl stays 0, so buttons whose Lvls entry is 0 or less stay
			// enabled. Lvls needs one entry for each button.
			if (Lvls [num] <= MaxLvl) {
				b.interactable = true;
			} else {
				b.interactable = false;
			}
			num++;
		}
	}

	public void Btn_StartClassic (int Lvl) {
		if (Lvl <= MaxLvl) {
			PlayerPrefs.SetString (MM.LastAsambKey, GameScene);
			MapControllClassic.StartNumMap = Lvl;
			MapControllClassic.NonStopMode = false;
			SceneManager.LoadScene (GameScene);
		}
	}

	public void Btn_Start_Classic_NonStop () {
		PlayerPrefs.SetString (MM.LastAsambKey, GameScene);
		MapControllClassic.StartNumMap = 0;
		MapControllClassic.NonStopMode = true;
		SceneManager.LoadScene (GameScene);
	}

	public void SwitchLvlSelector () {
		LvlSelector.SetActive (!LvlSelector.activeSelf);
	}
}
