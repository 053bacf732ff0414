// Stand-in for the Prime31 Etcetera plugin's review prompt (not the store): records that the prompt was asked for; no prompt is shown.
using UnityEngine;

public static class P31EtceteraWrapper
{
	public static bool ReviewAsked;
	public static int ReviewAskCount;
	public static int LastLaunchesUntilPrompt;
	public static int LastHoursUntilFirstPrompt;
	public static int LastHoursBetweenPrompts;
	public static string LastTitle;
	public static string LastMessage;

	public static void askForReviewIfCriteriaAreMet(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message)
	{
		ReviewAsked = true;
		ReviewAskCount++;
		LastLaunchesUntilPrompt = launchesUntilPrompt;
		LastHoursUntilFirstPrompt = hoursUntilFirstPrompt;
		LastHoursBetweenPrompts = hoursBetweenPrompts;
		LastTitle = title;
		LastMessage = message;
		Debug.Log("[Etcetera stand-in] askForReviewIfCriteriaAreMet: " + title);
	}

	public static void ResetForTest()
	{
		ReviewAsked = false;
		ReviewAskCount = 0;
		LastLaunchesUntilPrompt = 0;
		LastHoursUntilFirstPrompt = 0;
		LastHoursBetweenPrompts = 0;
		LastTitle = null;
		LastMessage = null;
	}
}
