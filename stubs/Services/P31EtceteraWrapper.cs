// Stand-in for the Prime31 Etcetera plugin's review prompt (not the store): records that the prompt was asked for; no prompt is shown.
using UnityEngine;

public static class P31EtceteraWrapper
{
	public static bool ReviewAsked;

	public static void askForReviewIfCriteriaAreMet(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message)
	{
		ReviewAsked = true;
		Debug.Log("[Etcetera stand-in] askForReviewIfCriteriaAreMet: " + title);
	}

	public static void ResetForTest()
	{
		ReviewAsked = false;
	}
}
