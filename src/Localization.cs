/*
 * Fills each Text in texts from the TextAsset at the Resources path Begin + Lang + Endings[i]. The
 * language comes from key Set, or the default is saved there. ChangeLang persists the new choice
 * and reloads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour {

	public string[] Endings;
	public Text[] texts;
	public string Set = "Set_Lang";
	public string Begin = "Localizations/";
	public string Lang = "Russian";

	void Start () {
		if (PlayerPrefs.HasKey (Set)) {
			Lang = PlayerPrefs.GetString (Set);
		} else {
			PlayerPrefs.SetString (Set, Lang);
		}
		Load ();
	}

	public void Load () {
		int num = 0;
		foreach (Text T in texts) {
			T.text = Resources.Load<TextAsset> (Begin + Lang + Endings[num]).text;
			num++;
		}
	}

	public void ChangeLang (string nLang) {
		Lang = nLang;
		PlayerPrefs.SetString (Set, Lang);
		Load ();
	}
}
