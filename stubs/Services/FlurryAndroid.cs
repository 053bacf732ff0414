// Stand-in for the Flurry analytics SDK's Android binding (not the service): records that a session was started or ended; nothing is sent anywhere.
using UnityEngine;

public static class FlurryAndroid
{
	public static bool SessionStarted;

	// The two flags are the plugin's start options; the stand-in ignores them.
	public static void onStartSession(string apiKey, bool firstOption, bool secondOption)
	{
		SessionStarted = true;
		Debug.Log("[Flurry stand-in] onStartSession");
	}

	public static void onEndSession()
	{
		Debug.Log("[Flurry stand-in] onEndSession");
	}

	public static void ResetForTest()
	{
		SessionStarted = false;
	}
}
