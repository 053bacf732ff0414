// Stand-in for the Flurry analytics SDK's Android binding (not the service): records that a session was started or ended; nothing is sent anywhere.
using UnityEngine;

public static class FlurryAndroid
{
	public static bool SessionStarted;
	public static bool SessionEnded;
	public static int SessionStartCount;
	public static int SessionEndCount;
	public static string LastApiKey;

	// The two flags are the plugin's start options; the stand-in ignores them.
	public static void onStartSession(string apiKey, bool firstOption, bool secondOption)
	{
		SessionStarted = true;
		SessionEnded = false;
		SessionStartCount++;
		LastApiKey = apiKey;
		Debug.Log("[Flurry stand-in] onStartSession");
	}

	public static void onEndSession()
	{
		SessionEnded = true;
		SessionEndCount++;
		Debug.Log("[Flurry stand-in] onEndSession");
	}

	public static void ResetForTest()
	{
		SessionStarted = false;
		SessionEnded = false;
		SessionStartCount = 0;
		SessionEndCount = 0;
		LastApiKey = null;
	}
}
