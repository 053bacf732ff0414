// The beach run (MG06, scene "Run") and the underwater swim (MG07, scene "Swim"), played through the
// host's scenes: keys and clicks in, the screen, the score and the saved prefs out. Where a test
// needs a given course it sets the rows' descriptors or the swim's colour maps, as the inspector
// would.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test starts a fresh HostRun on its own prefs file and begins play with "key Return"
	/// unless the tutorial is skipped; the frame counts are timings the assertions depend on, so
	/// changing speeds, spawn timing or animation lengths shifts them.
	/// </summary>
	public class RunSwimTests
	{
		// ---- helpers ----

		// The clicks below are places on a 1024x768 screen.

		static HostRun StartRun(params string[] rows)
		{
			// HostRun's Restart sets the same size again, so the click places below match the
			// screen either way.
			Screen.width = 1024;
			Screen.height = 768;
			var run = new HostRun();
			// Goto passes through GameData and the loading scene, so the scene's spawner exists
			// when the rows are set.
			run.Goto("Run");
			if (rows.Length > 0)
			{
				// With no rows given, the descriptors keep what the scene holds.
				SetRows(rows);
			}
			return run;
		}

		/// The rows the spawner draws from, at every level.
		static void SetRows(params string[] rows)
		{
			// Every level's descriptor gets the same row strings, so the course stays the same
			// when the level changes.
			foreach (spawnItemDescriptor d in GameObject.Find("SequenceSpawner").GetComponentsInChildren<spawnItemDescriptor>())
			{
				d.Description = rows;
			}
		}

		static HostRun StartSwim(Texture2D map = null)
		{
			Screen.width = 1024;
			Screen.height = 768;
			var run = new HostRun();
			run.Goto("Swim");
			if (map != null)
			{
				// Twenty copies of one map replace the sequence descriptions, so every sequence
				// drawn has the same layout.
				HostRun.Find<SequenceCreator>("ObstaclesContainer").SequenceDescription = Enumerable.Repeat(map, 20).ToArray();
			}
			return run;
		}

		/// A swim map with the colour on the given rows (0 at the sea floor) from column 2 to the
		/// last column, every other column.
		static Texture2D Map(Color color, params int[] rows)
		{
			// Pixels not set stay as a new texture holds them, the same as the blank maps passed
			// elsewhere.
			var map = new Texture2D(40, 8);
			// Starting at column 2 in steps of two, the colour lands on columns 2, 4, up to 38:
			// nineteen columns per row.
			for (int x = 2; x < 40; x += 2)
			{
				foreach (int y in rows)
				{
					map.SetPixel(x, y, color);
				}
			}
			return map;
		}

		static GameData Data
		{
			get { return HostRun.Find<GameData>("GameData"); }
		}

		static BeachRunScore RunScore
		{
			get { return HostRun.Find<BeachRunScore>("BeachRun"); }
		}

		static SwimRunScore SwimScore
		{
			get { return HostRun.Find<SwimRunScore>("SwimRun"); }
		}

		static runner Runner
		{
			get { return GameObject.Find("RunnerContainer").GetComponentInChildren<runner>(); }
		}

		static SwimRunner Swimmer
		{
			get { return GameObject.Find("RunnerContainer").GetComponentInChildren<SwimRunner>(); }
		}

		/// The left edge of the oxygen bubbles, which slide left as the oxygen goes down.
		static int O2BarX(string screen)
		{
			// The x of the "<O2Bulle>" texture is taken from the screen dump; a dump line with "at
			// (-40," gives -40, and a smaller x means less oxygen.
			return int.Parse(Regex.Match(screen, "texture \"<O2Bulle>\" +at \\((-?\\d+),").Groups[1].Value);
		}

		// ---- the run ----

		[Fact]
		public void Run_TutorialWaitsThenValidStartsTheRun()
		{
			using HostRun run = StartRun("3");
			// Ten frames in, the tutorial is still shown and the distance score is still 0, so
			// play waits for Return.
			run.Run("frames 10");
			Assert.Contains("<TutoMG06TV>", run.Screen());
			Assert.Equal(0f, HostRun.Field<float>(RunScore, "DistanceScore"));

			run.Run("key Return", "frames 60");
			string screen = run.Screen();
			Assert.DoesNotContain("<TutoMG06TV>", screen);
			// Once play starts, the score text reads "00,001" and row objects named with
			// "Sequence" have been spawned.
			Assert.Contains("\"00,001\"", screen);
			Assert.True(Runner.animation.IsPlaying("Game06_Run_Event"));
			Assert.Contains(GameObject.Find("Sequences").transform.Cast<Transform>(), t => t.name.Contains("Sequence"));
		}

		[Fact]
		public void Run_CrateHitIsALowFallThenGameOverWithBestScore()
		{
			using HostRun run = StartRun("1");
			// With only crate rows, the first reaches the runner within 100 frames after Return
			// and the runner plays the low fall.
			run.Run("frames 2", "key Return", "frames 100");
			Assert.True(Runner.animation.IsPlaying("Game06_LowFall_Event"));
			run.Run("frames 40");
			string screen = run.Screen();
			Assert.Contains("\"Game over!\"", screen);
			Assert.Contains("\"Distance:\"", screen);
			Assert.Contains("\"Pearls:\"", screen);
			Assert.Contains("\"New record!\"", screen);
			Assert.Contains("[FacebookPost.FacebookPost]", screen);
			// The prefs file is new for this run, so this is the first score saved, 2, and it
			// shows as a record.
			Assert.Equal(2, PlayerPrefs.GetInt("MG06Score"));
		}

		[Fact]
		public void Run_NewRecordIsSubmittedToTheLeaderboardWhenSignedIn()
		{
			// OpenFeint keeps its state in static members shared by tests, so it is reset before
			// and in finally; the user is marked approved so that a submission is made.
			OpenFeint.ResetForTest();
			OpenFeint.hasUserApprovedFeint = true;
			try
			{
				using HostRun run = StartRun("1");
				run.Run("frames 2", "key Return", "frames 140");
				Assert.Contains("\"New record!\"", run.Screen());
				// A single submission is expected, holding the same score 2 that the crate course
				// saves.
				Assert.Equal(new[] { new OpenFeint.SubmittedScore(2, 1145917) }, OpenFeint.SubmittedScores);
			}
			finally
			{
				OpenFeint.ResetForTest();
			}
		}

		[Fact]
		public void Run_JumpClearsTheCrateAndTakesTheHighPearl()
		{
			using HostRun run = StartRun("14");
			// Space is held 20 frames starting 85 frames after Return, so the jump clears the
			// crate and meets the pearl, counted as one.
			run.Run("frames 2", "key Return", "frames 85", "hold Space", "frames 20", "release Space", "frames 60");
			Assert.Equal(1u, RunScore.GetDiamondCount());
			Assert.DoesNotContain("Game over", run.Screen());
		}

		[Fact]
		public void Run_SlidePassesUnderTheBarAndStandingHitsIt()
		{
			using (HostRun run = StartRun("2"))
			{
				// A slide held 25 frames starting at frame 85 passes the bar; the second run, with
				// no input, ends in the high fall.
				run.Run("frames 2", "key Return", "frames 85", "hold S", "frames 25", "release S", "frames 40");
				Assert.DoesNotContain("Game over", run.Screen());
			}
			using (HostRun run = StartRun("2"))
			{
				run.Run("frames 2", "key Return", "frames 100");
				Assert.True(Runner.animation.IsPlaying("Game06_HighFall_Event"));
			}
		}

		[Fact]
		public void Run_PearlAddsOneBigPearlFive()
		{
			using HostRun run = StartRun("35");
			run.Run("frames 2", "key Return", "frames 110");
			// One pearl and one big pearl give 1 + 5 = 6, shown as "0,006".
			Assert.Equal(6u, RunScore.GetDiamondCount());
			Assert.Contains("\"0,006\"", run.Screen());
		}

		[Fact]
		public void Run_OneBonusItemARun()
		{
			using HostRun run = StartRun("9A9A");
			run.Run("frames 2", "key Return", "frames 3");
			Transform row = GameObject.Find("Sequences").transform.GetChild(0);
			// Only the first row holds a child, a single "LowBonus", and 65 frames later the
			// second row holds none, so one bonus item appears per run.
			Assert.Equal(new[] { "LowBonus" }, row.Cast<Transform>().Select(t => t.name));
			run.Run("frames 65");
			Assert.Equal(0, GameObject.Find("Sequences").transform.GetChild(1).childCount);
		}

		[Fact]
		public void Run_GhostPassesThroughCratesForSixSeconds()
		{
			using HostRun run = StartRun("71111");
			run.Run("frames 2", "key Return", "frames 5");
			// After the ghost row, only crate rows are spawned, so everything that follows must be
			// passed by the ghost.
			SetRows("1111");
			run.Run("frames 95");
			Assert.True(Camera.main.animation.IsPlaying("CameraShakeRun"));
			// During the ghost, FantomSpeedFactor reads 2 and the camera shakes; 245 frames after
			// the switch it still shakes with no game over, 40 more end the ghost, and the next
			// crate ends the run.
			Assert.Equal(2f, HostRun.Field<float>(RunScore, "FantomSpeedFactor"));
			run.Run("frames 150");
			Assert.DoesNotContain("Game over", run.Screen());
			Assert.True(Camera.main.animation.IsPlaying("CameraShakeRun"));
			run.Run("frames 40");
			Assert.False(Camera.main.animation.IsPlaying("CameraShakeRun"));
			Assert.False(HostRun.Field<bool>(RunScore, "FantomMode"));
			run.Run("frames 200");
			Assert.Contains("Game over", run.Screen());
		}

		[Fact]
		public void Run_SpeedRisesWithDistanceAndLevelWithTime()
		{
			using HostRun run = StartRun();
			spawnItemDescriptor[] levels = GameObject.Find("SequenceSpawner").GetComponentsInChildren<spawnItemDescriptor>();
			// The first level's descriptor differs from every later one, so the pearls counted
			// after the level change show which descriptors are drawn from.
			levels[0].Description = new[] { "3" };
			for (int i = 1; i < levels.Length; i++)
			{
				levels[i].Description = new[] { "5" };
			}
			// With IncreaseSpeedDistance at 2, the run animation's speed after 90 frames must be
			// 0.8 × 1.01, compared to four decimal places.
			RunScore.IncreaseSpeedDistance = 2f;
			run.Run("frames 2", "key Return", "frames 90");
			Assert.Equal(0.8f * 1.01f, Runner.animation["Game06_Run_Event"].speed, 4);

			// Level 2 comes after 15 s; from then on rows are drawn from the first two descriptors.
			run.Run("frames 360");
			uint before = RunScore.GetDiamondCount();
			run.Run("frames 270");
			Assert.True(RunScore.GetDiamondCount() - before >= 5);
		}

		[Fact]
		public void Run_PauseMenuResumesShowsHelpAndQuits()
		{
			using HostRun run = StartRun("3");
			// The click at (950, 80) pauses; the distance must not change over 30 paused frames.
			run.Run("frames 2", "key Return", "frames 30", "click 950 80", "frames 2");
			Assert.Contains("\"Pause\"", run.Screen());
			float distance = HostRun.Field<float>(RunScore, "DistanceScore");
			run.Run("frames 30");
			Assert.Equal(distance, HostRun.Field<float>(RunScore, "DistanceScore"));

			// In the pause menu the click at y 470 brings up the tutorial, the click at 300 the
			// help, and the click at 200 resumes play, after which the distance grows again.
			run.Run("click 512 470", "frames 2");
			Assert.Contains("<TutoMG06TV>", run.Screen());
			run.Run("click 512 300", "frames 2");
			Assert.Contains("\"Help\"", run.Screen());
			run.Run("click 512 200", "frames 30");
			Assert.DoesNotContain("\"Pause\"", run.Screen());
			Assert.True(HostRun.Field<float>(RunScore, "DistanceScore") > distance);

			// The keyboard's back pauses; a tap beside the menu, right of it too, resumes.
			run.Run("key Backspace", "frames 20");
			Assert.Contains("\"Pause\"", run.Screen());
			run.Run("click 900 400", "frames 20");
			Assert.DoesNotContain("\"Pause\"", run.Screen());

			// Down three times from resume and valid pick quit.
			run.Run("key Backspace", "frames 20", "key DownArrow", "frames 20", "key DownArrow", "frames 20", "key DownArrow", "frames 20");
			Assert.Contains("\"Quit\"", run.Screen());
			run.Run("key Return", "frames 3");
			Assert.Equal("MainMenu", Data.GetSceneToLoad());
			// Quit sets MainMenu as the scene to load and goes through the loading scene "Empty",
			// as the log shows.
			Assert.Contains("[scene] Empty", run.Log.ToString());
		}

		/// Takes the ghost item of the first row, waits, then retries from the pause menu into a
		/// course of crates: the new run must end on the first crate.
		static void RetryDuringGhost(HostRun run, int wait)
		{
			// The first row gives the ghost item; after five frames only "3" rows follow, and a
			// pearl count above 0 after 120 frames shows play is under way.
			SetRows("37");
			run.Run("frames 5");
			SetRows("3");
			run.Run("frames 120");
			Assert.True(RunScore.GetDiamondCount() > 0);
			run.Run("frames " + wait);
			Assert.True(Camera.main.animation.IsPlaying("CameraShakeRun"));
			// Pause, then the click at y 340 retries: pearls are back to 0, every row is removed
			// and no tutorial is shown, so the new run starts at once.
			run.Run("click 950 80", "frames 2", "click 512 340", "frames 2");
			Assert.Equal(0u, RunScore.GetDiamondCount());
			Assert.Equal(0, GameObject.Find("Sequences").transform.childCount);
			Assert.DoesNotContain("<TutoMG06TV>", run.Screen());
			// Only crate rows now; a game over within 140 frames shows the ghost did not carry
			// over into the new run.
			SetRows("1");
			run.Run("frames 140");
			Assert.Contains("Game over", run.Screen());
		}

		[Fact]
		public void Run_RetryStartsACleanRunEvenFromGhostMode()
		{
			using HostRun run = StartRun("37");
			run.Run("frames 2", "key Return");
			// Early in the ghost the runner would stay one; in its last seconds the spawner sends
			// out empty rows.
			RetryDuringGhost(run, 10);
			// Try again from the first game over starts the second round, in which the retry comes
			// 90 frames into the ghost.
			run.Run("click 512 470");
			RetryDuringGhost(run, 90);

			// Try again on the game-over screen.
			run.Run("click 512 470", "frames 5");
			Assert.DoesNotContain("Game over", run.Screen());
			// After try again, the score reads "00,000" and the runner is running.
			Assert.Contains("\"00,000\"", run.Screen());
			Assert.True(Runner.animation.IsPlaying("Game06_Run_Event"));
		}

		[Fact]
		public void Run_ShareButtonOnlyOnARecordAndItsPostCreditsFiftyPearls()
		{
			using HostRun run = StartRun("1");
			// The wrapper also keeps static state; it is reset, set to succeed, and reset again in
			// finally.
			P31FacebookWrapper.ResetForTest();
			P31FacebookWrapper.PostSucceeds = true;
			try
			{
				// The jump clears the first crate, so this run goes further than the no-input run
				// that follows and sets the record.
				run.Run("frames 2", "key Return", "frames 85", "hold Space", "frames 20", "release Space", "frames 100");
				Assert.Contains("New record", run.Screen());
				uint pearls = Data.GetDiamondCount();
				// The share button at (730, 710) makes one post, and a successful post credits 50
				// pearls to GameData's count.
				run.Run("click 730 710", "frames 2");
				Assert.Single(P31FacebookWrapper.Posts);
				Assert.Equal(pearls + 50, Data.GetDiamondCount());

				// A shorter run is no record: no button.
				run.Run("click 512 470", "frames 140");
				Assert.Contains("Game over", run.Screen());
				Assert.DoesNotContain("New record", run.Screen());
				Assert.DoesNotContain("[FacebookPost.FacebookPost]", run.Screen());
			}
			finally
			{
				P31FacebookWrapper.ResetForTest();
			}
		}

		[Fact]
		public void Run_FromTheAdventureChecksTheObjectiveAndGoesBack()
		{
			using HostRun run = StartRun("1");
			// No Return is pressed in this test, so after StopShowTuto(5) the run has to start on
			// its own; the crate course scores 2 above, and here that score must satisfy
			// IsObjectiveDone.
			Data.SetAdventureMode();
			Data.SetAdventureChallengeInfo(2, false, 0);
			Data.StopShowTuto(5);
			AdventureData adventure = Data.GetComponent<AdventureData>();
			// The day state is read before play, so a different value after Next shows that
			// leaving by Next changed the adventure's day.
			var day = adventure.GetDayState();
			run.Run("frames 180");
			Assert.True(Data.IsObjectiveDone());
			string screen = run.Screen();
			Assert.Contains("Well done!", screen);
			Assert.DoesNotContain("Try again", screen);
			Assert.Contains("\"Next\"", screen);
			// On the adventure's game over, the click at (512, 600) is Next and sets "Adventure"
			// as the scene to load.
			run.Run("click 512 600", "frames 3");
			Assert.Equal("Adventure", Data.GetSceneToLoad());
			Assert.NotEqual(day, adventure.GetDayState());
		}

		// ---- the swim ----

		[Fact]
		public void Swim_TutorialWaitsThenValidStartsTheSwim()
		{
			using HostRun run = StartSwim(new Texture2D(40, 8));
			run.Run("frames 10");
			Assert.Contains("<TutoMG07TV>", run.Screen());
			// After Return, the oxygen background is drawn and the score text reads "00,001".
			run.Run("key Return", "frames 40");
			string screen = run.Screen();
			Assert.DoesNotContain("<TutoMG07TV>", screen);
			Assert.Contains("<O2Bg>", screen);
			Assert.Contains("\"00,001\"", screen);
		}

		[Fact]
		public void Swim_DivesWhileHeldAndRisesOnRelease()
		{
			using HostRun run = StartSwim(new Texture2D(40, 8));
			run.Run("frames 2", "key Return", "frames 60");
			// The swimmer rests at y 6.5, dives to exactly 0 while Space is held, and comes back
			// to exactly 6.5 after release, so both ends are hard stops.
			Assert.Equal(6.5f, Swimmer.transform.position.y);
			run.Run("hold Space", "frames 20");
			float diving = Swimmer.transform.position.y;
			Assert.True(diving < 6.5f);
			run.Run("frames 60");
			Assert.Equal(0f, Swimmer.transform.position.y);
			run.Run("release Space", "frames 20");
			Assert.True(Swimmer.transform.position.y > 0f);
			run.Run("frames 60");
			Assert.Equal(6.5f, Swimmer.transform.position.y);
		}

		[Fact]
		public void Swim_PearlsAddOneBigPearlsFive()
		{
			// White pixels lie on row 6 and a single green one at column 3 of the top row.
			Texture2D map = Map(Color.white, 6);
			map.SetPixel(3, 7, Color.green);
			using HostRun run = StartSwim(map);
			run.Run("frames 2", "key Return", "frames 300");
			// The expected count is twelve ones plus one five, 17, shown as "0,017".
			Assert.Equal(12u + 5u, SwimScore.GetDiamondCount());
			Assert.Contains("\"0,017\"", run.Screen());
		}

		[Fact]
		public void Swim_OxygenDrainsAndBubblesAndBonusesRefillIt()
		{
			// The floor row is blue, and from column 20 the top two rows are magenta; the test
			// expects oxygen to come back while held low and to be full again after release.
			Texture2D map = Map(Color.blue, 0);
			for (int x = 20; x < 40; x++)
			{
				map.SetPixel(x, 7, Color.magenta);
				map.SetPixel(x, 6, Color.magenta);
			}
			using HostRun run = StartSwim(map);
			run.Run("frames 2", "key Return", "frames 2");
			int full = O2BarX(run.Screen());
			run.Run("hold Space", "frames 90");
			int drained = O2BarX(run.Screen());
			Assert.True(drained < full);
			run.Run("frames 60");
			Assert.True(O2BarX(run.Screen()) > drained);
			run.Run("release Space");
			bool refilled = false;
			// The bar is checked every frame, for at most 130 frames, because the exact frame it
			// reaches full is not fixed.
			for (int i = 0; i < 130 && !refilled; i++)
			{
				run.Run("frames 1");
				refilled = O2BarX(run.Screen()) == full;
			}
			Assert.True(refilled);
		}

		[Fact]
		public void Swim_NoOxygenLeftEndsTheSwim()
		{
			using HostRun run = StartSwim(new Texture2D(40, 8));
			// With a blank map nothing refills the oxygen: after 1300 frames the bubbles are red,
			// and 230 more frames bring the impact and then the game over.
			run.Run("frames 2", "key Return", "frames 1300");
			Assert.Contains("<O2BulleRed>", run.Screen());
			run.Run("frames 230");
			Assert.True(Swimmer.animation.IsPlaying("Game07_Impact_Event"));
			run.Run("frames 40");
			Assert.Contains("\"Game over!\"", run.Screen());
		}

		[Fact]
		public void Swim_GhostPassesJellyfishAndStopsTheDrain()
		{
			// Cyan over the first eight columns of the top rows gives the ghost within 120 frames;
			// the maps are then swapped for red rows only.
			Texture2D map = Map(Color.red, 6, 7);
			for (int x = 0; x < 8; x++)
			{
				map.SetPixel(x, 6, Color.cyan);
				map.SetPixel(x, 7, Color.cyan);
			}
			using HostRun run = StartSwim(map);
			run.Run("frames 2", "key Return", "frames 120");
			Assert.True(HostRun.Field<bool>(SwimScore, "FantomMode"));
			HostRun.Find<SequenceCreator>("ObstaclesContainer").SequenceDescription = Enumerable.Repeat(Map(Color.red, 6, 7), 20).ToArray();
			Assert.True(Camera.main.animation.IsPlaying("CameraShakeSwim"));
			float o2 = HostRun.Field<float>(SwimScore, "OxygenCounter");
			run.Run("frames 150");
			// Over 150 ghost frames OxygenCounter does not change and there is no game over; 300
			// frames later the ghost has ended and the red rows end the swim.
			Assert.Equal(o2, HostRun.Field<float>(SwimScore, "OxygenCounter"));
			Assert.DoesNotContain("Game over", run.Screen());
			run.Run("frames 300");
			Assert.False(HostRun.Field<bool>(SwimScore, "FantomMode"));
			Assert.Contains("Game over", run.Screen());
		}

		[Fact]
		public void Swim_SharkEatsAndJellyfishStingsThenBestScoreMG07()
		{
			using (HostRun run = StartSwim(Map(Color.black, 6, 7)))
			{
				run.Run("frames 2", "key Return", "frames 280");
				Assert.True(Swimmer.animation.IsPlaying("Game07_ImpactShark_Event"));
				// The shark hit must also set achievement 13.
				Assert.True(Data.GetAchievementStatus(13));
				run.Run("frames 60");
				string screen = run.Screen();
				Assert.Contains("\"Game over!\"", screen);
				Assert.Contains("\"New record!\"", screen);
				// The saved MG07Score is the distance rounded down, so a distance of 37.8 would
				// save 37.
				Assert.Equal(Mathf.FloorToInt(HostRun.Field<float>(SwimScore, "DistanceScore")), PlayerPrefs.GetInt("MG07Score"));
			}
			using (HostRun run = StartSwim(Map(Color.red, 6, 7)))
			{
				// Red rows at the same height give the plain impact instead of the shark's.
				run.Run("frames 2", "key Return", "frames 130");
				Assert.True(Swimmer.animation.IsPlaying("Game07_Impact_Event"));
			}
		}

		[Fact]
		public void Swim_PauseMenuResumesShowsHelpAndRetries()
		{
			using HostRun run = StartSwim(Map(Color.white, 6));
			run.Run("frames 2", "key Return", "frames 30", "click 950 80", "frames 2");
			Assert.Contains("\"Pause\"", run.Screen());
			float distance = HostRun.Field<float>(SwimScore, "DistanceScore");
			run.Run("frames 30", "click 512 470", "frames 2");
			Assert.Equal(distance, HostRun.Field<float>(SwimScore, "DistanceScore"));
			Assert.Contains("<TutoMG07TV>", run.Screen());
			run.Run("click 512 300", "frames 2", "click 512 200", "frames 30");
			Assert.DoesNotContain("\"Pause\"", run.Screen());
			Assert.True(HostRun.Field<float>(SwimScore, "DistanceScore") > distance);

			// The keyboard: up is no pause in play; back pauses, up keeps the cursor in the menu,
			// down and valid retry.
			run.Run("frames 100", "key UpArrow", "frames 20");
			Assert.DoesNotContain("\"Pause\"", run.Screen());
			run.Run("key Backspace", "frames 20", "key UpArrow", "frames 20");
			Assert.Contains("\"Pause\"", run.Screen());
			// Pearls are counted before the retry so that the drop to 0 shows the retry reset
			// them.
			Assert.True(SwimScore.GetDiamondCount() > 0);
			run.Run("key DownArrow", "frames 20", "key Return", "frames 3");
			Assert.Equal(0u, SwimScore.GetDiamondCount());
			Assert.DoesNotContain("\"Pause\"", run.Screen());
			// After the retry, every sequence object lies beyond x 15.
			Assert.All(GameObject.Find("SequenceContainer").transform.Cast<Transform>().Where(t => t.name.Contains("Sequence")), t => Assert.True(t.position.x > 15f));
		}

		[Fact]
		public void Swim_FromTheAdventureChecksTheObjectiveAndGoesBack()
		{
			using HostRun run = StartSwim(Map(Color.black, 6, 7));
			Data.SetAdventureMode();
			// As in the run's adventure test, StopShowTuto(6) lets play start without Return, and
			// the score reached on the black-row course within 380 frames must satisfy the
			// objective.
			Data.SetAdventureChallengeInfo(3, false, 0);
			Data.StopShowTuto(6);
			AdventureData adventure = Data.GetComponent<AdventureData>();
			var day = adventure.GetDayState();
			run.Run("frames 380");
			Assert.True(Data.IsObjectiveDone());
			string screen = run.Screen();
			Assert.Contains("Well done!", screen);
			Assert.DoesNotContain("Try again", screen);
			run.Run("click 512 600", "frames 3");
			Assert.Equal("Adventure", Data.GetSceneToLoad());
			Assert.NotEqual(day, adventure.GetDayState());
		}
	}
}
