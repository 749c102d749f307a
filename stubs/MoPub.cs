// Stand-in for the MoPub ad plug-in: it shows no ads, it prints what it was asked to load and show.
using System;

public enum MoPubAdPosition { BOTTOM_CENTER }

public static class MoPubAds {
	public static string _bannerAdUnitId = "banner", _interstitialOnGpEndId = "interstitial-end", _interstitialOnExit = "interstitial-exit";
	public static void initBanner(string adUnitId, MoPubAdPosition position) { Console.WriteLine("ad: init banner " + adUnitId + " " + position); }
	public static void loadAd(string adUnitId) { Console.WriteLine("ad: load " + adUnitId); }
	public static void showBanner() { Console.WriteLine("ad: show banner"); }
	public static void showAd(string adUnitId) { Console.WriteLine("ad: show " + adUnitId); }
}
