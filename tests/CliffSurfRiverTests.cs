// Cliff jumping, surf and river crossing, as the host's "CliffJumping", "Surf" and
// "RiverCrossing" scenes join them.
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CliffSurfRiverTests
	{
		/// The game started from GameData as the menu or the adventure leaves it, straight in the scene.
		static HostRun Start(string scene, bool adventure = false, int objective = 0, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
		{
			var run = new HostRun(platform, "GameData");
			run.Run("frames 1");
			GameData data = Data;
			if (adventure)
			{
				data.SetAdventureMode();
				data.SetAdventureChallengeInfo(objective, false, 0);
			}
			data.SetPlayerCharacteristics(1f, 0);
			data.SetSceneToLoad(scene);
			run.Goto(scene);
			run.Run("frames 2");
			return run;
		}

		static GameData Data
		{
			get { return HostRun.Find<GameData>("GameData"); }
		}

		// ---- Cliff jumping ----

		static CliffCharacter Diver
		{
			get { return Object.FindObjectOfType<CliffCharacter>(); }
		}

		/// The camera scrolls up to the diver (skipped with Space once the half second that follows
		/// the menu is over), the diver jumps with a roll (front: RightArrow, back: LeftArrow),
		/// holds that roll for a flip its way (or does nothing) and the dive ends on the score
		/// screen.
		static void Jump(HostRun run, string roll, bool flip, bool skipScroll = true)
		{
			run.Run("frames 20");
			if (skipScroll)
			{
				run.Run("key Space", "frames 3");
			}
			for (int i = 0; !skipScroll && i < 300 && HostRun.Field<object>(Diver, "m_State").ToString() == "SCROLL_CAM"; i++)
			{
				run.Run("frames 1");
			}
			Assert.Equal("STAND", HostRun.Field<object>(Diver, "m_State").ToString());
			Assert.True(Mathf.Abs(Camera.main.transform.position.y - (Diver.transform.position.y - 5f)) < 0.6f);
			run.Run("key " + roll, "frames 37");
			if (flip)
			{
				// Held until the turn nearly counts as a flip: the spin carries on after the release,
				// completes the flip and brings the body out near upright.
				run.Run("hold " + roll);
				for (int i = 0; i < 150 && Mathf.Abs(HostRun.Field<float>(Diver, "m_AngleSaved")) < 310f; i++)
				{
					run.Run("frames 1");
				}
				run.Run("release " + roll);
			}
			run.Run("frames 200");
		}

		[Fact]
		public void CliffJumpScoresAFlipAndItsPearlsThenFailedJumpsSpendTheTorches()
		{
			using (HostRun run = Start("CliffJumping"))
			{
				run.Run("key Return");
				Jump(run, "RightArrow", true, false);
				CliffCharacter diver = Diver;
				// One front flip asked and done, a feet-first entry: the jump is won.
				Assert.Equal(1, HostRun.Field<int>(diver, "m_NbFrontFlip"));
				Assert.True(HostRun.Field<bool>(diver, "m_JumpSucceed"));
				Assert.True(Mathf.Abs(HostRun.Field<float>(diver, "m_AngleDiving")) < 60f);
				// Three pearls and a big one, all taken, are banked with the +20 for taking them all.
				Assert.Equal(8, diver.m_NbPearls);
				int score = HostRun.Field<int>(diver, "m_Score");
				Assert.Equal(Mathf.FloorToInt(HostRun.Field<float>(diver, "m_TempScore")) + 8 + 1000 + 150 + 20, score);

				// The next jumps leave out the flips they ask for: each falls short and costs a torch.
				for (int tries = 2; tries <= 4; tries++)
				{
					run.Run("key Return");
					Jump(run, "LeftArrow", false);
					Assert.False(HostRun.Field<float>(diver, "m_TempScore") >= HostRun.Field<float>(diver, "m_ScoreTotal"));
					Assert.Equal(tries, HostRun.Field<int>(diver, "m_NbTries"));
					Assert.Equal(MainGame.MAIN_STATE.GAME, diver.m_MainState);
				}
				run.Run("key Return", "frames 5");
				Assert.Equal(MainGame.MAIN_STATE.END, diver.m_MainState);
				Assert.Equal(score, Data.GetBestScoreMG01());

				// Retry (selected on the game-over box): the torches are back and the diver jumps again.
				run.Run("frames 40", "key Return", "frames 5");
				Assert.Equal(MainGame.MAIN_STATE.GAME, diver.m_MainState);
				Assert.Equal(1, HostRun.Field<int>(diver, "m_NbTries"));
				Jump(run, "RightArrow", false);
				Assert.Equal("END", HostRun.Field<object>(diver, "m_State").ToString());
			}
		}

		[Fact]
		public void CliffRollEntryCountsOnlyWhenTheDiverRollsIntoTheSea()
		{
			using (HostRun run = Start("CliffJumping"))
			{
				run.Run("key Return");
				Jump(run, "RightArrow", true, false);
				run.Run("key Return");
				Jump(run, "LeftArrow", true);
				CliffCharacter diver = Diver;
				int score = HostRun.Field<int>(diver, "m_Score");
				// The third jump asks for a roll entry: straight into the sea it is missed.
				run.Run("key Return");
				Jump(run, "RightArrow", false);
				Assert.Equal(2, HostRun.Field<int>(diver, "m_JumpNumber"));
				Assert.False(HostRun.Field<bool>(diver, "m_JumpSucceed"));
				Assert.Equal(2, HostRun.Field<int>(diver, "m_NbTries"));
				// The roll held into the sea: the entry is judged and scored.
				run.Run("key Return", "frames 20", "key Space", "frames 3", "key RightArrow", "frames 37", "hold RightArrow");
				for (int i = 0; i < 300 && HostRun.Field<object>(diver, "m_State").ToString() != "DIVING"; i++)
				{
					run.Run("frames 1");
				}
				run.Run("release RightArrow", "frames 80");
				Assert.True(HostRun.Field<bool>(diver, "m_DivingRoll"));
				Assert.True(HostRun.Field<bool>(diver, "m_JumpSucceed"));
				Assert.True(HostRun.Field<int>(diver, "m_Score") >= score + 100);
				string screen = run.Screen();
				Assert.Contains("<ObjectiveDiving_roll>", screen);
				Assert.Contains("\"OK\"", screen);
				// The round goes on to the fourth jump.
				run.Run("key Return", "frames 5");
				Assert.Equal(3, HostRun.Field<int>(diver, "m_JumpNumber"));
				Assert.Equal(MainGame.MAIN_STATE.GAME, diver.m_MainState);
			}
		}

		[Fact]
		public void CliffTapsOnThePhonesDrawnRollButtonJumpAndFlipTheDiver()
		{
			using (HostRun run = Start("CliffJumping", platform: RuntimePlatform.Android))
			{
				run.Run("click 512 384", "frames 20");
				CliffCharacter diver = Diver;
				for (int i = 0; i < 300 && HostRun.Field<object>(diver, "m_State").ToString() == "SCROLL_CAM"; i++)
				{
					run.Run("frames 1");
				}
				// A tap at the top of the screen, away from the buttons, leaves the diver standing.
				run.Run("click 512 100", "frames 5");
				Assert.Equal("STAND", HostRun.Field<object>(diver, "m_State").ToString());
				string front = null;
				foreach (GuiItem item in GUI.LastFrame)
				{
					if (item.Text == "<action_roll_front>")
					{
						front = "click " + (int)item.Rect.center.x + " " + (int)item.Rect.center.y;
					}
				}
				Assert.NotNull(front);
				// A tap on the drawn button jumps; taps on it in the air turn a front flip.
				run.Run(front, "frames 37");
				Assert.Equal("JUMP", HostRun.Field<object>(diver, "m_State").ToString());
				for (int i = 0; i < 17; i++)
				{
					run.Run(front, "frames 2");
				}
				run.Run("frames 200");
				Assert.Equal(1, HostRun.Field<int>(diver, "m_NbFrontFlip"));
				Assert.True(HostRun.Field<bool>(diver, "m_JumpSucceed"));
				Assert.Contains("\"OK\"", run.Screen());
			}
		}

		// ---- Surf ----

		[Fact]
		public void SurfDiveThrowsTheBoardUpForABonusWhileTheChronoStandsAndItsEndEndsTheRide()
		{
			using (HostRun run = Start("Surf"))
			{
				SurfCharacter surfer = Object.FindObjectOfType<SurfCharacter>();
				// The board waits in the air while the tutorial shows.
				run.Run("frames 30");
				Assert.Equal(Host.SurfScene.HeroPosition.y, surfer.transform.position.y);
				run.Run("key Return", "frames 2");
				Assert.Equal(MainGame.MAIN_STATE.GAME, surfer.m_MainState);
				// Pressing drives the board down far faster than it falls.
				run.Run("hold Space", "frames 6");
				Assert.True(surfer.rigidbody.velocity.y < -50f);
				// Let go before the water: the board bounces off it and flies.
				run.Run("release Space");
				float top = 0f;
				bool combo = false;
				var chronoHigh = new System.Collections.Generic.List<float>();
				for (int i = 0; i < 240; i++)
				{
					run.Run("frames 1");
					top = Mathf.Max(top, surfer.transform.position.y);
					if (surfer.transform.position.y > 18f)
					{
						combo |= run.Screen().Contains("<chrono_bonus>");
						chronoHigh.Add(HostRun.Field<float>(surfer, "m_Chrono"));
					}
				}
				Assert.True(top > 18f);
				Assert.True(combo);
				// High above the waves the chrono stands still.
				Assert.True(chronoHigh.Count > 60);
				Assert.Equal(chronoHigh[0], chronoHigh[chronoHigh.Count - 1]);

				for (int i = 0; i < 200 && surfer.m_MainState == MainGame.MAIN_STATE.GAME; i++)
				{
					run.Run("frames 30");
				}
				Assert.Equal(MainGame.MAIN_STATE.END, surfer.m_MainState);
				float distance = HostRun.Field<float>(surfer, "m_ValueOnPlank");
				Assert.True(distance > 100f);
				Assert.Equal(distance, Data.GetBestScoreMG03());
			}
		}

		[Fact]
		public void SurfFlagGateMetWithinTheChronoRefillsIt()
		{
			using (HostRun run = Start("Surf"))
			{
				run.Run("key Return", "frames 2");
				SurfCharacter surfer = Object.FindObjectOfType<SurfCharacter>();
				float before = 0f, after = 0f;
				for (int i = 0; i < 1500 && after <= before; i++)
				{
					before = HostRun.Field<float>(surfer, "m_Chrono");
					run.Run("frames 1");
					after = HostRun.Field<float>(surfer, "m_Chrono");
				}
				// A ride left alone meets the first flag with time to spare, and it sets the chrono to 48.
				Assert.True(before > 10f);
				Assert.True(after > 47f);
				Assert.Equal(48f, HostRun.Field<float>(surfer, "m_CurrentTimeDist"));
			}
		}

		[Fact]
		public void SurfReleaseWhileClimbingAWaveThrowsTheBoardUpAgain()
		{
			using (HostRun run = Start("Surf"))
			{
				// The first flight, from the drop.
				run.Run("key Return", "hold Space", "frames 6", "release Space", "frames 120");
				SurfCharacter surfer = Object.FindObjectOfType<SurfCharacter>();
				Assert.True(surfer.transform.position.y > 18f);
				// Back on the water the board rides to the first wave; held there, it stops on the
				// face and turns its nose up.
				for (int i = 0; i < 900 && surfer.transform.position.x < Host.SurfScene.FirstFaceX - 2f; i++)
				{
					run.Run("frames 1");
				}
				run.Run("hold Space", "frames 30");
				Assert.True(HostRun.Field<float>(surfer, "m_SavedAngle") < -Host.SurfScene.FaceAngle + 5f);
				// Let go: it is thrown off the face, over the crest.
				run.Run("release Space");
				float top = 0f;
				for (int i = 0; i < 150 && (top < 1f || surfer.rigidbody.velocity.y > 0f); i++)
				{
					run.Run("frames 1");
					top = Mathf.Max(top, surfer.transform.position.y);
				}
				Assert.True(top > Host.SurfScene.CrestHeight);
			}
		}

		// ---- River crossing ----

		/// On a phone (the river reads touches only), past the tutorial.
		static RiverCharacter River(HostRun run)
		{
			run.Run("click 512 384", "frames 5");
			RiverCharacter hopper = Object.FindObjectOfType<RiverCharacter>();
			Assert.Equal(MainGame.MAIN_STATE.GAME, hopper.m_MainState);
			return hopper;
		}

		const string Forward = "swipe 512 500 512 350", Left = "swipe 512 500 420 420", Right = "swipe 512 500 604 420";

		static void Hop(HostRun run, string swipe)
		{
			run.Run(swipe, "frames 20");
		}

		static void At(float x, float z, RiverCharacter hopper)
		{
			Vector3 p = hopper.transform.position;
			Assert.True(Mathf.Abs(p.x - x) < 0.05f && Mathf.Abs(p.z - z) < 0.05f, "at " + p);
		}

		[Fact]
		public void RiverSwipesHopAcrossTheRocksUntilTheCameraCatchesUp()
		{
			using (HostRun run = Start("RiverCrossing", platform: RuntimePlatform.Android))
			{
				RiverCharacter hopper = River(run);
				Hop(run, Forward);
				At(6f, 8f, hopper);
				// The pearl cell holds two pearls.
				Hop(run, Forward);
				Assert.Equal(2, hopper.m_NbPearls);
				Hop(run, Right);
				At(8f, 16f, hopper);
				Hop(run, Left);
				At(6f, 20f, hopper);
				Assert.Equal(MainGame.MAIN_STATE.GAME, hopper.m_MainState);
				// Waiting on a rock: the scrolling camera passes the hopper and the run ends.
				for (int i = 0; i < 40 && hopper.m_MainState == MainGame.MAIN_STATE.GAME; i++)
				{
					run.Run("frames 10");
				}
				Assert.Equal(MainGame.MAIN_STATE.END, hopper.m_MainState);
				Assert.Equal(20f, Data.GetBestScoreMG04());
			}
		}

		[Fact]
		public void RiverLandingsEndTheRunInWaterOnACrocodileOrOnACrackedRockLeftTooLate()
		{
			// A crocodile: the run ends, and the first one gives its own trophy (11), not the
			// 1000 m one (10).
			using (HostRun run = Start("RiverCrossing", platform: RuntimePlatform.Android))
			{
				RiverCharacter hopper = River(run);
				Hop(run, Left);
				Assert.Equal(MainGame.MAIN_STATE.BEFORE_END, hopper.m_MainState);
				Assert.True(Data.GetAchievementStatus(11));
				Assert.False(Data.GetAchievementStatus(10));
				run.Run("frames 100");
				Assert.Equal(MainGame.MAIN_STATE.END, hopper.m_MainState);
			}
			// Water.
			using (HostRun run = Start("RiverCrossing", platform: RuntimePlatform.Android))
			{
				RiverCharacter hopper = River(run);
				Hop(run, Forward);
				Hop(run, Left);
				Assert.Equal(MainGame.MAIN_STATE.BEFORE_END, hopper.m_MainState);
			}
			// A cracked rock holds for a second: hopping off in time goes on, waiting breaks it.
			using (HostRun run = Start("RiverCrossing", platform: RuntimePlatform.Android))
			{
				RiverCharacter hopper = River(run);
				Hop(run, Right);
				Hop(run, Forward);
				Assert.Equal(MainGame.MAIN_STATE.GAME, hopper.m_MainState);
			}
			using (HostRun run = Start("RiverCrossing", platform: RuntimePlatform.Android))
			{
				RiverCharacter hopper = River(run);
				Hop(run, Right);
				Assert.Equal(MainGame.MAIN_STATE.GAME, hopper.m_MainState);
				run.Run("frames 30");
				Assert.Equal(MainGame.MAIN_STATE.BEFORE_END, hopper.m_MainState);
			}
		}

		[Fact]
		public void RiverSpeedBonusJumpsTenRows()
		{
			using (HostRun run = Start("RiverCrossing", platform: RuntimePlatform.Android))
			{
				Data.ActivateSpeedBonus();
				RiverCharacter hopper = River(run);
				run.Run("frames 120");
				At(6f, 44f, hopper);
				Assert.Equal(MainGame.MAIN_STATE.GAME, hopper.m_MainState);
				// Back on the rocks the swipes work again.
				Hop(run, Forward);
				At(6f, 48f, hopper);
			}
		}

		// ---- From the adventure ----

		[Fact]
		public void AdventureObjectivesAreMetByTheJumpTheRideAndTheCrossing()
		{
			using (HostRun run = Start("CliffJumping", true, 1000))
			{
				run.Run("key Return");
				Jump(run, "RightArrow", true);
				Assert.True(Data.IsObjectiveDone());
			}
			using (HostRun run = Start("Surf", true, 30))
			{
				run.Run("key Return", "frames 150");
				Assert.False(Data.IsObjectiveDone());
				run.Run("frames 300");
				Assert.True(Data.IsObjectiveDone());
			}
			using (HostRun run = Start("RiverCrossing", true, 12, RuntimePlatform.Android))
			{
				RiverCharacter hopper = River(run);
				Hop(run, Forward);
				Assert.False(Data.IsObjectiveDone());
				Hop(run, Forward);
				// The hopper comes to rest on the 12th row a full second after the swipe.
				run.Run("frames 15");
				Assert.True(Data.IsObjectiveDone());
				for (int i = 0; i < 40 && hopper.m_MainState == MainGame.MAIN_STATE.GAME; i++)
				{
					run.Run("frames 10");
				}
				Assert.Equal(MainGame.MAIN_STATE.END, hopper.m_MainState);
				string screen = run.Screen();
				Assert.Contains("\"Well done!", screen);
				// The adventure goes on with the next day.
				Match next = Regex.Match(screen, @"button  ""<planche>""\s+at \((\d+),(\d+)\) (\d+)x(\d+)");
				Assert.True(next.Success);
				Assert.Contains("\"Next\"", screen);
				int x = int.Parse(next.Groups[1].Value) + int.Parse(next.Groups[3].Value) / 2;
				int y = int.Parse(next.Groups[2].Value) + int.Parse(next.Groups[4].Value) / 2;
				run.Run("click " + x + " " + y, "frames 5");
				Assert.Equal("Adventure", Data.GetSceneToLoad());
			}
		}
	}
}
