// The fruit juice game ("FruitJuice"): the blade (FruitBlade) cuts the fruit the sequence
// (FruitSequenceTimed) launches, reached as the menu and the adventure reach it.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FruitTests
	{
		static readonly Fruit.FRUIT_TYPE[] Splittable = { Fruit.FRUIT_TYPE.ORANGE, Fruit.FRUIT_TYPE.PINEAPPLE, Fruit.FRUIT_TYPE.BANANAS };

		/// Into the game as the menu or the adventure leaves it: GameData told the scene, then the
		/// loading scene, which loads it; the tutorial is closed where it shows.
		static HostRun Play(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, Action<GameData> before = null)
		{
			HostRun run = Start(platform);
			PlayerLoop.LoadNow("GameData", true);
			GameData data = HostRun.Find<GameData>("GameData");
			before?.Invoke(data);
			run.Goto("FruitJuice");
			run.Run("frames 3");
			if (Blade.m_MainState == MainGame.MAIN_STATE.TUTO)
			{
				run.Run(FormattableString.Invariant($"click {UnityEngine.Screen.width / 2} {UnityEngine.Screen.height / 2}"), "frames 2");
			}
			return run;
		}

		static HostRun Start(RuntimePlatform platform)
		{
			UnityEngine.Screen.width = 1024;
			UnityEngine.Screen.height = 768;
			UnityEngine.Random.seed = 7;
			return new HostRun(platform);
		}

		static FruitBlade Blade
		{
			get { return HostRun.Find<FruitBlade>("FruitBlade"); }
		}

		static GameData Data
		{
			get { return HostRun.Find<GameData>("GameData"); }
		}

		static Fruit[] Pool
		{
			get { return GameObject.Find("Sequences").GetComponentsInChildren<Fruit>(true); }
		}

		static int Score
		{
			get { return int.Parse(Blade.getValueOnPlank().Replace(",", "").Replace(" ", "")); }
		}

		/// Frame by frame until a fruit of one of those types flies uncut in the middle of the screen.
		static Fruit WaitFlying(HostRun run, params Fruit.FRUIT_TYPE[] types)
		{
			for (int i = 0; i < 3000; i++)
			{
				Fruit fruit = Pool.FirstOrDefault(f => f.CanBeCut() && types.Contains(f.GetFruitType()) && f.transform.position.y > -5f);
				if (fruit != null)
				{
					return fruit;
				}
				run.Run("frames 1");
			}
			throw new Exception("no " + string.Join("/", types) + " launched");
		}

		/// Frame by frame until a fruit of one of those types flies with no other fruit near its
		/// column, so that a stroke down the column meets it only.
		static Fruit WaitAlone(HostRun run, params Fruit.FRUIT_TYPE[] types)
		{
			for (int i = 0; i < 3000; i++)
			{
				Fruit fruit = WaitFlying(run, types);
				if (Alone(fruit))
				{
					return fruit;
				}
				run.Run("frames 1");
			}
			throw new Exception("no " + string.Join("/", types) + " flying alone");
		}

		static bool Alone(Fruit fruit)
		{
			return !Pool.Any(f => f != fruit && f.CanBeCut() && Math.Abs(GuiX(f) - GuiX(fruit)) < 90f);
		}

		/// Frame by frame until a fruit of that type and another splittable one that suits it fly
		/// uncut together.
		static (Fruit, Fruit) WaitFlyingWith(HostRun run, Fruit.FRUIT_TYPE type, Func<Fruit, Fruit, bool> suits)
		{
			for (int i = 0; i < 3000; i++)
			{
				Fruit first = WaitFlying(run, type);
				Fruit other = Pool.FirstOrDefault(f => f != first && f.CanBeCut() && Splittable.Contains(f.GetFruitType()) && suits(first, f));
				if (other != null)
				{
					return (first, other);
				}
				run.Run("frames 1");
			}
			throw new Exception("no " + type + " flying with another");
		}

		internal static float GuiX(Fruit fruit)
		{
			return Camera.main.WorldToScreenPoint(fruit.transform.position).x;
		}

		/// A stroke down the fruit's column, from under the HUD to the bottom of the screen.
		internal static void SwipeDown(HostRun run, float x)
		{
			run.Run(FormattableString.Invariant($"swipe {x:F0} {UnityEngine.Screen.height * 0.17f:F0} {x:F0} {UnityEngine.Screen.height - 2:F0}"), "frames 7");
		}

		/// A click on the button under that label.
		static void Click(HostRun run, string label)
		{
			GuiItem item = GUI.LastFrame.Last(i => i.Text == label);
			run.Run(FormattableString.Invariant($"click {item.Rect.center.x:F0} {item.Rect.center.y:F0}"), "frames 3");
		}

		[Theory]
		[InlineData(RuntimePlatform.WindowsPlayer)]
		[InlineData(RuntimePlatform.Android)]
		public void ASwipeAcrossAFruitCutsItAndScores(RuntimePlatform platform)
		{
			using HostRun run = Play(platform);
			Fruit fruit = WaitAlone(run, Fruit.FRUIT_TYPE.ORANGE, Fruit.FRUIT_TYPE.PINEAPPLE);
			SwipeDown(run, GuiX(fruit));

			Assert.False(fruit.CanBeCut());
			Assert.False(fruit.renderer.enabled);
			Assert.True(fruit.transform.GetChild(0).gameObject.active);
			Assert.Equal(1, Score);
			Assert.Contains("\"00,001\"", run.Screen());
		}

		[Fact]
		public void FruitAreLaunchedInWavesIntoFreeDepthSlots()
		{
			using HostRun run = Play();
			Assert.DoesNotContain(Pool, f => f.IsBusy());
			int most = 0;
			for (int i = 0; i < 60 * 30; i++)
			{
				run.Run("frames 1");
				Fruit[] flying = Pool.Where(f => f.IsBusy()).ToArray();
				most = Math.Max(most, flying.Length);
				// Each fruit in flight has a depth slot of its own.
				Assert.Equal(flying.Length, flying.Select(f => f.transform.position.z).Distinct().Count());
			}
			Assert.True(most >= 3, "most fruit at once: " + most);
		}

		[Fact]
		public void ASwipedPearlAddsPearlsAndLeaves()
		{
			using HostRun run = Play();
			Fruit pearl = WaitAlone(run, Fruit.FRUIT_TYPE.LITTLE_PEARL, Fruit.FRUIT_TYPE.BIG_PEARL);
			SwipeDown(run, GuiX(pearl));

			Assert.Equal(pearl.GetFruitType() == Fruit.FRUIT_TYPE.BIG_PEARL ? 5 : 1, Blade.m_NbPearls);
			Assert.False(pearl.gameObject.active);
			Assert.Equal(0, Score);
		}

		[Fact]
		public void AnUncutFruitThatFallsCostsAPointButNeverBelowZero()
		{
			using HostRun run = Play();
			Fruit first = WaitFlying(run, Splittable);
			while (first.IsBusy())
			{
				run.Run("frames 1");
			}
			Assert.Equal(0, Score);

			SwipeDown(run, GuiX(WaitAlone(run, Splittable)));
			int scored = Score;
			Assert.True(scored >= 1);
			Fruit missed = WaitFlying(run, Splittable);
			while (missed.IsBusy())
			{
				run.Run("frames 1");
			}
			Assert.Equal(scored - 1, Score);
		}

		[Fact]
		public void CuttingABananaCutsEveryOtherFruitInFlight()
		{
			using HostRun run = Play();
			// Another fruit away from the banana's column, so the stroke does not reach it.
			(Fruit banana, Fruit other) = WaitFlyingWith(run, Fruit.FRUIT_TYPE.BANANAS, (b, f) => Math.Abs(GuiX(f) - GuiX(b)) > 150f);
			SwipeDown(run, GuiX(banana));

			Assert.False(banana.CanBeCut());
			Assert.False(other.CanBeCut());
			Assert.False(other.renderer.enabled);
			Assert.True(Score >= 2);
		}

		[Fact]
		public void TheCoconutBumpsAwayFromAFruitNearIt()
		{
			using HostRun run = Play();
			(Fruit coconut, Fruit fruit) = WaitFlyingWith(run, Fruit.FRUIT_TYPE.COCONUT, (c, f) => true);
			// The fruit brought alongside the coconut, whose x speed only the bump changes.
			fruit.transform.position = coconut.transform.position + new Vector3(-0.3f, 0f, 5f);
			fruit.rigidbody.velocity = coconut.rigidbody.velocity;
			float before = coconut.rigidbody.velocity.x;
			run.Run("frames 2");
			Assert.True(coconut.rigidbody.velocity.x > before + 0.05f);
			Assert.True(fruit.CanBeCut());
		}

		[Fact]
		public void HittingTheCoconutCostsFivePoints()
		{
			using HostRun run = Play();
			Fruit coconut = null;
			CutUntil(run, () => Score >= 6 && (coconut = Pool.FirstOrDefault(f => f.CanBeCut() && f.GetFruitType() == Fruit.FRUIT_TYPE.COCONUT && f.transform.position.y > -5f && Alone(f))) != null);
			int scored = Score;
			SwipeDown(run, GuiX(coconut));
			Assert.False(coconut.CanBeCut());
			Assert.False(coconut.renderer.enabled);
			Assert.True(coconut.IsBusy());
			Assert.Equal(scored - 5, Score);
		}

		/// Strokes down the column of the fruit nearest to falling out, pearls included, away from
		/// the coconut, until done or the round is over.
		static void CutUntil(HostRun run, Func<bool> done)
		{
			while (!done() && Blade.m_MainState == MainGame.MAIN_STATE.GAME)
			{
				Fruit[] coconuts = Pool.Where(f => f.CanBeCut() && f.GetFruitType() == Fruit.FRUIT_TYPE.COCONUT).ToArray();
				Fruit fruit = Pool.Where(f => f.CanBeCut() && !coconuts.Any(c => Math.Abs(GuiX(c) - GuiX(f)) < 90f))
					.OrderBy(f => f.transform.position.y + (f.rigidbody.velocity.y < 0f ? 0f : 100f)).FirstOrDefault();
				if (fruit != null)
				{
					SwipeDown(run, GuiX(fruit));
				}
				else
				{
					run.Run("frames 1");
				}
			}
		}

		/// Cuts what it can until the chrono runs out, then waits for the game over.
		static void PlayToTheEnd(HostRun run)
		{
			CutUntil(run, () => false);
			// BEFORE_END, then the second the game over waits before reading the keys.
			run.Run("frames 150");
		}

		[Fact]
		public void TheRoundEndsWhenTheChronoRunsOutAndKeepsTheBestScore()
		{
			using HostRun run = Play();
			Color color = Color.white;
			Assert.Equal("60", Blade.getChrono(ref color).Trim());
			run.Run("frames 900");
			Assert.Equal(MainGame.MAIN_STATE.GAME, Blade.m_MainState);
			PlayToTheEnd(run);

			Assert.Equal(MainGame.MAIN_STATE.END, Blade.m_MainState);
			int score = Score;
			Assert.True(score > 0);
			Assert.Equal(score, Data.GetBestScoreMG02());
			string screen = run.Screen();
			Assert.Contains("Game over!", screen);
			Assert.Contains("New record!", screen);
			Assert.Contains("Try again", screen);
		}

		[Fact]
		public void ThePauseStopsTheFruitAndTheChronoUntilResumed()
		{
			using HostRun run = Play();
			Fruit fruit = WaitFlying(run, Splittable);
			Color color = Color.white;
			string chrono = Blade.getChrono(ref color);
			Vector3 spin = fruit.rigidbody.angularVelocity;
			run.Run("key Escape", "frames 2");
			Vector3 held = fruit.transform.position;
			run.Run("frames 60");
			Assert.Equal(held, fruit.transform.position);
			Assert.Equal(chrono, Blade.getChrono(ref color));
			Assert.Contains("\"Resume\"", run.Screen());

			run.Run("frames 20", "key Escape", "frames 5");
			Assert.NotEqual(held, fruit.transform.position);
			// It flies on as it flew, still spinning.
			Assert.True(fruit.rigidbody.angularVelocity.magnitude > spin.magnitude / 2f);
			Assert.DoesNotContain("\"Resume\"", run.Screen());
		}

		[Fact]
		public void TryAgainStartsANewRoundFromTheGameOver()
		{
			using HostRun run = Play();
			PlayToTheEnd(run);
			Assert.Equal(MainGame.MAIN_STATE.END, Blade.m_MainState);

			Click(run, "Try again");
			Assert.Equal(MainGame.MAIN_STATE.GAME, Blade.m_MainState);
			Assert.Equal(0, Score);
			Assert.DoesNotContain(Pool, f => f.IsBusy());
			Color color = Color.white;
			Assert.True(int.Parse(Blade.getChrono(ref color)) >= 59);
			run.Run("frames 150");
			Assert.Contains(Pool, f => f.IsBusy());
		}

		[Fact]
		public void OnAPhoneTheMenuLeadsToTheGame()
		{
			using HostRun run = Start(RuntimePlatform.Android);
			run.Run("frames 120", HostRun.CloseFeaturedApp);
			Click(run, "Mini-games");
			run.Run("frames 60");
			Click(run, "Next");
			run.Run("frames 60");
			Click(run, "<minigame2>");
			run.Run("frames 30");
			Assert.Contains("\"Fruit Juice\"", run.Screen());
			Click(run, "Next");
			run.Run("frames 90");

			Assert.Equal("FruitJuice", Data.GetSceneToLoad());
			Assert.Equal(MainGame.MAIN_STATE.TUTO, Blade.m_MainState);
			Assert.Contains("<tuto_fruit>", run.Screen());
			run.Run(FormattableString.Invariant($"click {UnityEngine.Screen.width / 2} {UnityEngine.Screen.height / 2}"), "frames 150");
			Assert.Equal(MainGame.MAIN_STATE.GAME, Blade.m_MainState);
			Assert.Contains(Pool, f => f.IsBusy());
		}

		[Fact]
		public void FromTheAdventureTheGameOverLeadsBackToTheAdventure()
		{
			using HostRun run = Play(RuntimePlatform.Android, d =>
			{
				d.SetAdventureMode();
				d.SetAdventureChallengeInfo(3, false, 0);
			});
			PlayToTheEnd(run);
			Assert.True(Score >= 3);
			string screen = run.Screen();
			Assert.Contains("\"Well done!\"", screen);
			Assert.DoesNotContain("Try again", screen);

			Click(run, "Next");
			Assert.Equal("Adventure", Data.GetSceneToLoad());
		}
	}
}
