// Stand-in for the OpenFeint leaderboard SDK (not the service): records submitted scores and dashboard requests; the user is not signed in unless a test sets it.
using System.Collections.Generic;
using UnityEngine;

public static class OpenFeint
{
	public enum eDashboardPage
	{
		Leaderboards
	}

	public struct SubmittedScore
	{
		public long score;
		public long leaderboardId;

		public SubmittedScore(long score, long leaderboardId)
		{
			this.score = score;
			this.leaderboardId = leaderboardId;
		}
	}

	// Nobody is signed in to the stand-in: false unless a test sets it.
	public static bool hasUserApprovedFeint = false;

	// Every SubmitHighScore call, in order, whether or not the user approved (the game checks first).
	public static readonly List<SubmittedScore> SubmittedScores = new List<SubmittedScore>();

	// Every LaunchDashboard call, in order; no dashboard is shown.
	public static readonly List<eDashboardPage> DashboardPagesLaunched = new List<eDashboardPage>();

	public static void SubmitHighScore(long score, long leaderboardId)
	{
		SubmittedScores.Add(new SubmittedScore(score, leaderboardId));
		Debug.Log("[OpenFeint stand-in] SubmitHighScore " + score + " on board " + leaderboardId);
	}

	public static void LaunchDashboard(eDashboardPage page)
	{
		DashboardPagesLaunched.Add(page);
		Debug.Log("[OpenFeint stand-in] LaunchDashboard " + page);
	}

	public static void ResetForTest()
	{
		hasUserApprovedFeint = false;
		SubmittedScores.Clear();
		DashboardPagesLaunched.Clear();
	}
}
