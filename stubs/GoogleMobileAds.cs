// Stand-in for the mobile ad SDK: no network; an ad loads on the next frame, unless destroyed, and
// showing it is counted and printed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class InterstitialAd {
		public static int Shown;
		public event EventHandler<EventArgs> OnAdLoaded;

		public InterstitialAd (string adUnitId) {
		}

		public void LoadAd (AdRequest request) {
			Player.Later (() => OnAdLoaded?.Invoke (this, EventArgs.Empty));
		}

		public void Destroy () {
			OnAdLoaded = null;
		}

		public void Show () {
			Shown++;
			Console.WriteLine ("Ad stand-in: interstitial shown.");
		}
	}
}
