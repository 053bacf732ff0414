// Stand-in for the MoPub ad SDK's Android binding (not the service): records whether a banner is showing and where; no ad is loaded or drawn.
using UnityEngine;

public static class MoPubAndroid
{
	public static bool BannerShown;
	public static bool BannerAtBottom;
	public static int BannersCreated;

	// false puts the banner at the top, true at the bottom (MoPubParser.CreateBannerTop/Bottom).
	public static void createBanner(bool atBottom)
	{
		BannerShown = true;
		BannerAtBottom = atBottom;
		BannersCreated++;
		Debug.Log("[MoPub stand-in] createBanner " + (atBottom ? "bottom" : "top"));
	}

	public static void destroyBanner()
	{
		BannerShown = false;
	}

	public static void ResetForTest()
	{
		BannerShown = false;
		BannerAtBottom = false;
		BannersCreated = 0;
	}
}
