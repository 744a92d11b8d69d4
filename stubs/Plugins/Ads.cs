// Stand-in for the ad network: keeps and prints what is showing (the banner, a cached or shown
// interstitial).
using System;

public static class AdManager
{
	public static bool bannerShowing;
	public static bool interstitialCached;

	public static void ShowBanner()
	{
		if (!bannerShowing) Console.WriteLine("[ads] banner shown");
		bannerShowing = true;
	}

	public static void HideBanner()
	{
		if (bannerShowing) Console.WriteLine("[ads] banner hidden");
		bannerShowing = false;
	}

	public static void CacheInterstitial()
	{
		interstitialCached = true;
	}

	public static void ShowInterstitial()
	{
		if (!interstitialCached) return;
		Console.WriteLine("[ads] interstitial shown");
		interstitialCached = false;
	}
}
