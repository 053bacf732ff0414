// The loading scene, the shared mini-game layer (MainGame, Pause), Balance and Throw, as
// the host's "Empty", "Balance" and "Throw" scenes join them.
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BalanceThrowTests
	{
		/// The game started from GameData as the menu or the adventure leaves it, straight in the scene.
		static HostRun Start(string scene, bool adventure = false, RuntimePlatform platform = RuntimePlatform.WindowsPlayer, float health = 1f)
		{
			HostRun run = Boot(platform);
			GameData data = Data;
			if (adventure)
			{
				data.SetAdventureMode();
			}
			data.SetPlayerCharacteristics(health, 0);
			data.SetSceneToLoad(scene);
			run.Goto(scene);
			run.Run("frames 2");
			return run;
		}

		/// The program started, with the GameData object that the menu would have made.
		static HostRun Boot(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
		{
			var run = new HostRun(platform);
			PlayerLoop.LoadNow("GameData", true);
			run.Run("frames 1");
			return run;
		}

		static GameData Data
		{
			get { return HostRun.Find<GameData>("GameData"); }
		}

		/// The first drawn item of that kind and text, with its rectangle, or null.
		static Rect? Drawn(HostRun run, string kind, string text)
		{
			foreach (string line in run.Screen().Split('\n'))
			{
				Match m = Regex.Match(line, @"^(\w+)\s+""(.*?)""\s+at \((-?\d+),(-?\d+)\) (\d+)x(\d+)");
				if (m.Success && m.Groups[1].Value == kind && m.Groups[2].Value == text)
				{
					return new Rect(float.Parse(m.Groups[3].Value), float.Parse(m.Groups[4].Value), float.Parse(m.Groups[5].Value), float.Parse(m.Groups[6].Value));
				}
			}
			return null;
		}

		static void ClickOn(HostRun run, string kind, string text)
		{
			Rect r = Drawn(run, kind, text) ?? throw new Xunit.Sdk.XunitException(kind + " \"" + text + "\" is not drawn:\n" + run.Screen());
			run.Run("click " + (int)r.center.x + " " + (int)r.center.y, "frames 2");
		}

		static BalanceCharacter Balancer
		{
			get { return Object.FindObjectOfType<BalanceCharacter>(); }
		}

		/// Where the marble is drawn; it blinks at first, so this waits for a frame showing it.
		static Vector2 Marble(HostRun run)
		{
			Rect? marble = Drawn(run, "texture", "<marble>");
			for (int i = 0; i < 10 && marble == null; i++)
			{
				run.Run("frames 1");
				marble = Drawn(run, "texture", "<marble>");
			}
			return (marble ?? throw new Xunit.Sdk.XunitException("no marble:\n" + run.Screen())).position;
		}

		/// Dismisses the tutorial picture with the Valid key.
		static void SkipTutorial(HostRun run)
		{
			run.Run("key Return", "frames 2");
		}

		/// Pushes the marble out of the circle to the right until the game-over box is up.
		static void Fall(HostRun run)
		{
			run.Run("hold RightArrow", "frames 140", "release RightArrow", "frames 100");
		}

		// ---- loading ----

		[Fact]
		public void TheLoaderSetsUpTheChosenSceneAndRemovesItself()
		{
			using (HostRun run = Boot())
			{
				Data.SetSceneToLoad("Balance");
				Application.LoadLevel("Empty");
				run.Run("frames 4");
				Assert.NotNull(Balancer);
				Assert.Null(GameObject.Find("SceneAsyncLoader"));
				Assert.Equal(EmptyScene.Balance, RenderSettings.ambientLight);
				Assert.Equal(0.033f, Time.fixedDeltaTime);
				Assert.False(Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight || Screen.autorotateToPortrait);

				Data.SetSceneToLoad("Throw");
				Application.LoadLevel("Empty");
				run.Run("frames 4");
				Assert.NotNull(HostRun.Find<ThrowGame>("ThrowGame"));
				Assert.Null(GameObject.Find("SceneAsyncLoader"));
				Assert.Equal(EmptyScene.Throw, RenderSettings.ambientLight);
				Assert.Equal(0.02f, Time.fixedDeltaTime);
				Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
				// The offer-wall sync is told to stop, by a name GameData answers.
				Assert.DoesNotContain("no receiver", run.Log.ToString());
			}
		}

		// ---- the shared layer ----

		[Fact]
		public void TutorialThenPauseByEscapeIconAndBackWithHelpAndResume()
		{
			using (HostRun run = Start("Balance"))
			{
				Assert.Equal(MainGame.MAIN_STATE.TUTO, Balancer.m_MainState);
				Assert.NotNull(Drawn(run, "texture", "<tuto_balance>"));
				SkipTutorial(run);
				Assert.Equal(MainGame.MAIN_STATE.GAME, Balancer.m_MainState);

				run.Run("frames 20", "key Escape", "frames 2");
				Assert.NotNull(Drawn(run, "label", "Resume"));
				Assert.Null(Drawn(run, "texture", "<boussole>"));
				ClickOn(run, "label", "Help");
				Assert.NotNull(Drawn(run, "texture", "<tuto_balance>"));
				run.Run("click 400 300", "frames 2");
				Assert.NotNull(Drawn(run, "label", "Help"));
				ClickOn(run, "label", "Resume");
				Assert.Null(Drawn(run, "label", "Resume"));
				Assert.NotNull(Drawn(run, "texture", "<boussole>"));

				// The pause icon, then the Back action, open it too; Escape closes it.
				Rect icon = Drawn(run, "texture", "<Pause>").Value;
				run.Run("frames 20", "click " + (int)icon.center.x + " " + (int)icon.center.y, "frames 2");
				Assert.NotNull(Drawn(run, "label", "Resume"));
				run.Run("frames 20", "key Escape", "frames 2");
				Assert.Null(Drawn(run, "label", "Resume"));
				run.Run("frames 20", "key Backspace", "frames 2");
				Assert.NotNull(Drawn(run, "label", "Resume"));
			}
		}

		[Fact]
		public void PauseRetryAndQuitFollowTheMode()
		{
			// Free play: retry and quit to the main menu.
			using (HostRun run = Start("Balance"))
			{
				SkipTutorial(run);
				run.Run("hold RightArrow", "frames 30", "release RightArrow", "key Escape", "frames 2");
				Assert.NotNull(Drawn(run, "label", "Try again"));
				ClickOn(run, "label", "Try again");
				Assert.Equal(MainGame.MAIN_STATE.GAME, Balancer.m_MainState);
				Assert.Contains("Time 00 : 00", run.Screen());
				run.Run("frames 20", "key Escape", "frames 2");
				ClickOn(run, "label", "Quit");
				run.Run("frames 3");
				Assert.Equal("MainMenu", Data.GetSceneToLoad());
				Assert.NotNull(GameObject.Find("MainMenu"));
			}
			// Adventure: neither; the bonus game Throw alone may be left, paying its pearls.
			using (HostRun run = Start("Balance", adventure: true))
			{
				SkipTutorial(run);
				run.Run("frames 20", "key Escape", "frames 2");
				Assert.NotNull(Drawn(run, "label", "Resume"));
				Assert.Null(Drawn(run, "label", "Try again"));
				Assert.Null(Drawn(run, "label", "Quit"));
			}
			using (HostRun run = Start("Throw", adventure: true, platform: RuntimePlatform.Android))
			{
				uint before = Data.GetDiamondCount();
				ClickOn(run, "button", "");
				Throw(run, 30f);
				run.Run("frames 40");
				int pearls = HostRun.Find<ThrowGame>("ThrowGame").m_NbPearls;
				Assert.Equal(3, pearls);
				Rect icon = Drawn(run, "texture", "<Pause>").Value;
				run.Run("click " + (int)icon.center.x + " " + (int)icon.center.y, "frames 2");
				Assert.Null(Drawn(run, "label", "Try again"));
				ClickOn(run, "label", "Quit");
				run.Run("frames 1");
				Assert.Equal(before + 3, Data.GetDiamondCount());
				Assert.Equal("Adventure", Data.GetSceneToLoad());
			}
		}

		[Fact]
		public void GameOverBoxKeepsTheBestScoreFromSixtySecondsAndRetries()
		{
			// No wind at the strongest health, so the marble stays put until pushed.
			using (HostRun run = Start("Balance", health: 2f))
			{
				SkipTutorial(run);
				run.Run("frames 1830");
				Fall(run);
				Assert.Equal(MainGame.MAIN_STATE.END, Balancer.m_MainState);
				Assert.NotNull(Drawn(run, "label", "Game over!"));
				Assert.NotNull(Drawn(run, "label", "New record!"));
				float best = Data.GetBestScoreMG08();
				Assert.InRange(best, 60f, 70f);
				Assert.NotNull(Drawn(run, "label", Mathf.FloorToInt(best).ToString("000")));
				Assert.True(Data.GetAchievementStatus(15));

				ClickOn(run, "label", "Try again");
				Assert.Equal(MainGame.MAIN_STATE.GAME, Balancer.m_MainState);
				Fall(run);
				// Under sixty seconds the score is nothing and the best score stays.
				Assert.NotNull(Drawn(run, "label", "000"));
				Assert.Null(Drawn(run, "label", "New record!"));
				Assert.Equal(best, Data.GetBestScoreMG08());
				ClickOn(run, "label", "Back");
				run.Run("frames 3");
				Assert.Equal("MainMenu", Data.GetSceneToLoad());
				Assert.NotNull(GameObject.Find("MainMenu"));
			}
		}

		// ---- Balance ----

		[Fact]
		public void ArrowKeysMoveTheMarbleAndTheCircleShrinks()
		{
			using (HostRun run = Start("Balance", health: 2f))
			{
				SkipTutorial(run);
				Vector2 centre = Marble(run);
				float circle = Drawn(run, "texture", "<red_circle>").Value.width;
				run.Run("hold LeftArrow", "frames 20", "release LeftArrow", "hold UpArrow", "frames 20", "release UpArrow", "frames 10");
				Vector2 moved = Marble(run);
				Assert.True(moved.x < centre.x - 10f && moved.y < centre.y - 10f, centre + " -> " + moved);
				Assert.True(Drawn(run, "texture", "<red_circle>").Value.width < circle);
			}
		}

		[Fact]
		public void TiltMovesTheMarbleOnThePhoneAndWindGustsPushIt()
		{
			using (HostRun run = Start("Balance", platform: RuntimePlatform.Android, health: 2f))
			{
				run.Run("click 400 300", "frames 5");
				Vector2 centre = Marble(run);
				// The first reading is the rest position; tilting from it moves the marble.
				run.Run("tilt 0 -0.2 -1", "frames 20");
				Vector2 moved = Marble(run);
				Assert.True(moved.x > centre.x + 10f, centre + " -> " + moved);
			}
			using (HostRun run = Start("Balance"))
			{
				SkipTutorial(run);
				Vector2 centre = Marble(run);
				run.Run("frames 150");
				Assert.NotEqual(centre, Marble(run));
			}
		}

		[Fact]
		public void LeavingTheCircleFallsIntoTheWater()
		{
			using (HostRun run = Start("Balance", health: 2f))
			{
				SkipTutorial(run);
				run.Run("hold RightArrow", "frames 140");
				Assert.Equal(MainGame.MAIN_STATE.BEFORE_END, Balancer.m_MainState);
				run.Run("release RightArrow", "frames 30");
				Assert.True(GameObject.Find("Splash").GetComponent<ParticleSystem>().isPlaying);
				Assert.True(GameObject.Find("splash_cone").animation.IsPlaying("balance_splash"));
				run.Run("frames 60");
				Assert.Equal(MainGame.MAIN_STATE.END, Balancer.m_MainState);
			}
		}

		// ---- Throw ----

		/// A full pull of the slingshot at that angle, as a swipe on the screen.
		static void Throw(HostRun run, float degrees, float pull = 1.8f)
		{
			// The coconut follows the finger to the fourth of the swipe's five held steps.
			Vector3 end = ThrowScene.Sling - pull / 0.8f * new Vector3(Mathf.Cos(degrees * Mathf.Deg2Rad), Mathf.Sin(degrees * Mathf.Deg2Rad), 0f);
			run.Run("swipe " + ScreenPoint(ThrowScene.Sling) + " " + ScreenPoint(end), "frames 6");
		}

		/// Three short throws that take no pearl, and the wait until the level is judged lost.
		static void MissThreeTimes(HostRun run)
		{
			for (int i = 0; i < 3; i++)
			{
				Throw(run, 20f, 0.5f);
				run.Run("frames 40");
			}
			run.Run("frames 200");
		}

		static string ScreenPoint(Vector3 world)
		{
			Vector3 s = Camera.main.WorldToScreenPoint(world);
			return (int)s.x + " " + (int)(Screen.height - s.y);
		}

		[Fact]
		public void ACoconutFliesTakesPearlsAndBreaksThePlank()
		{
			using (HostRun run = Start("Throw", adventure: true, platform: RuntimePlatform.Android))
			{
				ClickOn(run, "button", "");
				ThrowGame game = HostRun.Find<ThrowGame>("ThrowGame");
				GameObject coconut = GameObject.Find("Coconut0");
				Collider plank = GameObject.Find("plank_2").collider;
				Throw(run, 30f);
				Vector3 v = coconut.rigidbody.velocity;
				run.Run("frames 10");
				Assert.True(coconut.rigidbody.velocity.y < v.y);
				Assert.True(coconut.transform.position.x > ThrowScene.Sling.x);
				run.Run("frames 40");
				Assert.Equal(3, game.m_NbPearls);
				Assert.False(plank.enabled);
				// It lands on the sand, and the next coconut waits in the slingshot.
				Assert.Equal(ThrowScene.Sling, GameObject.Find("Coconut1").transform.position);
			}
		}

		[Fact]
		public void APauseKeepsTheFlyingCoconutAndAStruckCrateMoving()
		{
			using (HostRun run = Start("Throw", adventure: true, platform: RuntimePlatform.Android))
			{
				ClickOn(run, "button", "");
				ThrowGame game = HostRun.Find<ThrowGame>("ThrowGame");
				Transform coconut = GameObject.Find("Coconut0").transform;
				Rigidbody crate = GameObject.Find("crate_3").rigidbody;
				Throw(run, 30f);
				run.Run("frames 10");
				// The crate as a hit leaves it, sliding away.
				crate.velocity = new Vector3(3f, 0f, 0f);
				ClickOn(run, "texture", "<Pause>");
				Vector3 coconutAtPause = coconut.position;
				float crateAtPause = crate.position.x;
				run.Run("frames 20");
				Assert.Equal(coconutAtPause, coconut.position);
				ClickOn(run, "label", "Resume");
				run.Run("frames 5");
				Assert.True(crate.position.x > crateAtPause);
				// The flight goes on where it stopped: the same pearls and the plank as without a pause.
				run.Run("frames 35");
				Assert.Equal(3, game.m_NbPearls);
				Assert.False(GameObject.Find("plank_2").collider.enabled);
			}
		}

		[Fact]
		public void EveryPearlWinsTheLevelAndOkShowsTheNext()
		{
			using (HostRun run = Start("Throw", adventure: true, platform: RuntimePlatform.Android))
			{
				ClickOn(run, "button", "");
				Throw(run, 30f);
				run.Run("frames 40");
				Throw(run, 45f);
				run.Run("frames 120");
				Assert.NotNull(Drawn(run, "label", "Coconut Throw 1"));
				Assert.Equal(8, HostRun.Find<ThrowGame>("ThrowGame").m_NbPearls);
				ClickOn(run, "button", "OK");
				Assert.False(GameObject.Find("ThrowGame").transform.Find("Level1").gameObject.activeSelf);
				Assert.True(GameObject.Find("Level2").activeSelf);
				Assert.NotNull(Drawn(run, "label", " / 4"));
			}
		}

		[Fact]
		public void ThreeMissesLoseAndTheRetryCostsPearls()
		{
			using (HostRun run = Start("Throw", adventure: true, platform: RuntimePlatform.Android))
			{
				ClickOn(run, "button", "");
				ThrowGame game = HostRun.Find<ThrowGame>("ThrowGame");
				// Three pearls, then two short throws: enough, once everything has stopped.
				Throw(run, 30f);
				run.Run("frames 40");
				Throw(run, 20f, 0.5f);
				run.Run("frames 40");
				Throw(run, 20f, 0.5f);
				run.Run("frames 200");
				Assert.Equal(3, game.m_NbPearls);
				Assert.NotNull(Drawn(run, "label", "Coconut Throw 1"));
				ClickOn(run, "button", "OK");

				// Three short throws on the next level lose it; going on costs 40% of the pearls.
				MissThreeTimes(run);
				Assert.NotNull(Drawn(run, "label", "Continue for 2 pearls ?"));
				ClickOn(run, "button", "Yes");
				Assert.Equal(1, game.m_NbPearls);
				Assert.True(GameObject.Find("Level2").activeSelf);
				Assert.NotNull(Drawn(run, "label", " / 4"));

				uint before = Data.GetDiamondCount();
				MissThreeTimes(run);
				ClickOn(run, "button", "No");
				Assert.Equal(before + 1, Data.GetDiamondCount());
				run.Run("frames 2");
				Assert.Equal("Adventure", Data.GetSceneToLoad());
			}
		}

		[Theory]
		[InlineData(0)]
		[InlineData(3)]
		public void TheLastLevelPaysThePearlsAndTheBonus(int retries)
		{
			using (HostRun run = Start("Throw", adventure: true, platform: RuntimePlatform.Android))
			{
				ClickOn(run, "button", "");
				ThrowGame game = HostRun.Find<ThrowGame>("ThrowGame");
				// A win after every retry is used still ends on the completion bonus.
				for (int retry = 0; retry < retries; retry++)
				{
					MissThreeTimes(run);
					ClickOn(run, "button", "Yes");
				}
				foreach (float[] level in new[] { new[] { 30f, 45f }, new[] { 20f, 45f }, new[] { 60f, 30f } })
				{
					foreach (float angle in level)
					{
						Throw(run, angle);
						run.Run("frames 40");
					}
					run.Run("frames 120");
					if (level[0] != 60f)
					{
						ClickOn(run, "button", "OK");
					}
				}
				Assert.NotNull(Drawn(run, "label", "Completion bonus"));
				Assert.True(Data.GetAchievementStatus(14));
				uint before = Data.GetDiamondCount();
				int pearls = game.m_NbPearls;
				ClickOn(run, "button", "OK");
				Assert.Equal(before + (uint)pearls + 500, Data.GetDiamondCount());
				Assert.Equal("Adventure", Data.GetSceneToLoad());
			}
		}

		// ---- adventure ----

		[Fact]
		public void InAdventureTheSeenTutorialIsSkippedAndNextGoesBackToAdventure()
		{
			using (HostRun run = Start("Balance", adventure: true, health: 2f))
			{
				SkipTutorial(run);
				Fall(run);
				Assert.Null(Drawn(run, "label", "Try again"));
				ClickOn(run, "label", "Next");
				Assert.Equal("Adventure", Data.GetSceneToLoad());
				Assert.DoesNotContain("no receiver", run.Log.ToString());
				Assert.False(Data.NeedShowTuto(7));
				// The tutorial picture is not shown again.
				Data.SetSceneToLoad("Balance");
				run.Goto("Balance");
				run.Run("frames 3");
				Assert.Equal(MainGame.MAIN_STATE.GAME, Balancer.m_MainState);
			}
		}

		// ---- faults ----

		[Fact]
		public void WaterQualityReadsDesktopAndOldPhoneVersions()
		{
			string os = SystemInfo.operatingSystem;
			try
			{
				SystemInfo.operatingSystem = "Windows 7 Service Pack 1 (6.1.7601) 64bit";
				using (HostRun run = Start("Balance"))
				{
					Assert.True(GameObject.Find("Water").transform.Find("RealWater").gameObject.activeSelf);
				}
				// Up to Android 2.3 the water is the cheap one; 1.6 is older still.
				SystemInfo.operatingSystem = "Android OS 1.6 / API-4";
				using (HostRun run = Start("Balance"))
				{
					Assert.False(GameObject.Find("Water").transform.Find("RealWater").gameObject.activeSelf);
					Assert.True(GameObject.Find("FakeWaterA").activeSelf);
				}
			}
			finally
			{
				SystemInfo.operatingSystem = os;
			}
		}
	}
}
