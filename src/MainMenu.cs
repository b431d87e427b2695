/*
 * Runs the main menu. At Start it reskins the background and UI images from Resources, using the
 * scene name last saved under LastAsambKey, and signs in the social user. Opening the game
 * selector also requests an interstitial ad, which shows itself once loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine.SocialPlatforms;
using System;

public class MainMenu : MonoBehaviour {

	public GameObject AsambSel;
	public Image BG;
	public Image[] UIs;
	public GameObject StrtBtn;
	public Button[] LangBtns;
	public string[] Langs;
	public string LastAsambKey = "Last_Asamb";
	public string PathToAsamb = "Assambleys/";
	public string PathToBGMM = "/BGMM";
	public string PathToUI = "/UI";

	Localization local;
	string LastAsamb;

	void Start () {
		local = FindObjectOfType<Localization> ();
		if (PlayerPrefs.HasKey (LastAsambKey)) {
			LastAsamb = PlayerPrefs.GetString (LastAsambKey);
			// The path is PathToAsamb + saved name + PathToBGMM, for example
			// Assambleys/Classic/BGMM after LvlSlctrClassic saves Classic.
			BG.sprite = Resources.Load<Sprite> (PathToAsamb + LastAsamb + PathToBGMM);
			foreach (Image i in UIs) {
				i.sprite = Resources.Load<Sprite> (PathToAsamb + LastAsamb + PathToUI);
			}
		}
		Social.localUser.Authenticate ((bool success) => {
			
		});
	}

	private InterstitialAd ad;

	public void LoadAd () {
		string ID = "YOUR_AD_UNIT_ID";
		// Each press creates a new ad object; the previous one is released first.
		if (ad != null) {
			ad.OnAdLoaded -= HandleOnAdLoaded;
			ad.Destroy ();
		}
		ad = new InterstitialAd (ID);
		AdRequest request = new AdRequest.Builder ().Build ();
		ad.LoadAd (request);
		ad.OnAdLoaded += HandleOnAdLoaded;
	}

	public void HandleOnAdLoaded (object sender, EventArgs args) {
		ad.Show ();
	}

	public void Btn_Game () {
		AsambSel.SetActive (true);
		LoadAd ();
	}

	public void Btn_Exit () {
		Application.Quit ();
	}

	public void Btn_Sound () {
	}

	public void Btn_Music () {
	}

	public void Btn_More () {
	}

	public void Btn_ToMain () {
		AsambSel.SetActive (false);
	}

	/// <summary>
	/// Hides every language button and reactivates only the one at id, then switches the text
	/// language to Langs[id].
	/// </summary>
	public void SwitchLang (int id) {
		foreach (Button b in LangBtns) {
			b.gameObject.SetActive (false);
		}
		LangBtns [id].gameObject.SetActive (true);
		local.ChangeLang (Langs [id]);
	}
}
