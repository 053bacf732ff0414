// Stand-in for the MoPub ad SDK's Android binding (not the service): logs the banner asked for; no ad is loaded or drawn.
using UnityEngine;

public static class MoPubAndroid
{
	// false puts the banner at the top, true at the bottom (MoPubParser.CreateBannerTop/Bottom).
	public static void createBanner(bool atBottom)
	{
		Debug.Log("[MoPub stand-in] createBanner " + (atBottom ? "bottom" : "top"));
	}

	public static void destroyBanner()
	{
	}
}
