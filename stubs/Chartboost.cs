// Stand-in for the Chartboost ad SDK, an ad service that is not rebuilt here: it shows no
// ad, it keeps which locations have an interstitial cached and prints the one it shows.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation HomeScreen = new CBLocation ("Home Screen");
		readonly string name;
		CBLocation (string name) { this.name = name; }
		public override string ToString () { return name; }
	}

	public static class Chartboost {
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation> ();
		public static void setAutoCacheAds (bool autoCacheAds) {}
		public static bool isInitialized () { return true; }
		public static void cacheInterstitial (CBLocation location) { cached.Add (location); }
		public static bool hasInterstitial (CBLocation location) { return cached.Contains (location); }
		public static void showInterstitial (CBLocation location) {
			cached.Remove (location);
			Debug.Log ("Chartboost: interstitial shown at " + location);
		}
	}
}
