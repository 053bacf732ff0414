// The adventure mode, started as the menu starts it and played through the "Adventure"
// scene the host builds.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
	public class AdventureTests
	{
		static AdventureData Adv
		{
			get { return HostRun.Find<AdventureData>("GameData"); }
		}

		static GameData Game
		{
			get { return HostRun.Find<GameData>("GameData"); }
		}

		/// The menu's start of an adventure (adventure mode, StartAdventure, then the "Adventure" scene).
		static HostRun Begin(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
		{
			var run = new HostRun(platform);
			run.Run("frames 2");
			// The screen the host starts with (the menu's start scales it down at every start).
			Screen.width = 1024;
			Screen.height = 768;
			Game.SetAdventureMode();
			Adv.StartAdventure("Sonia", 0, AdventureData.AdvTeam.Red);
			run.Goto("Adventure");
			run.Run("frames 2");
			return run;
		}

		/// An adventure saved on that day and state, with those saved values, opened by a new start of
		/// the program.
		static HostRun Resume(int day, AdventureData.DayState state, params (string key, object value)[] saved)
		{
			return Resume(RuntimePlatform.WindowsPlayer, day, state, saved);
		}

		static HostRun Resume(RuntimePlatform platform, int day, AdventureData.DayState state, params (string key, object value)[] saved)
		{
			HostRun run = Begin(platform);
			PlayerPrefs.SetInt("PresentDay0", day);
			PlayerPrefs.SetInt("DayStatus0", (int)state);
			foreach ((string key, object value) in saved)
			{
				if (value is string text)
				{
					PlayerPrefs.SetString(key + "0", text);
				}
				else
				{
					PlayerPrefs.SetInt(key + "0", (int)value);
				}
			}
			PlayerPrefs.Save();
			run.Restart();
			run.Run("frames 2");
			Screen.width = 1024;
			Screen.height = 768;
			Game.SetAdventureMode();
			run.Goto("Adventure");
			// The board takes no taps while it fades in.
			run.Run("frames 30");
			return run;
		}

		/// Play on the challenge popup: the "Empty" loading scene is asked for, GameData holding the
		/// challenge to load; then the challenge's own scene, its tutorial closed (Valid, a tap on phones).
		static void Play(HostRun run)
		{
			Press(run, "Play");
			for (int i = 0; i < 5 && Application.loadedLevelName != "Empty"; i++)
			{
				run.Run("frames 1");
			}
			Assert.Equal("Empty", Application.loadedLevelName);
			// The loading scene goes on to the challenge's own scene.
			for (int i = 0; i < 30 && GameObject.Find("SceneAsyncLoader") != null; i++)
			{
				run.Run("frames 1");
			}
			run.Run(Application.platform == RuntimePlatform.Android ? "click 512 384" : "key Return", "frames 3");
		}

		/// The challenge's end as the game draws it, and its Next button back to the adventure.
		static void Next(HostRun run)
		{
			for (int i = 0; i < 300 && !Shows("Next"); i++)
			{
				run.Run("frames 10");
			}
			run.Run("frames 30");
			Press(run, "Next");
			for (int i = 0; i < 30 && GameObject.Find("AdventureUI") == null; i++)
			{
				run.Run("frames 1");
			}
			run.Run("frames 30");
		}

		/// Fruit juice: a stroke down the column of each fruit in flight that no coconut flies beside.
		static void CutTheFruit(HostRun run)
		{
			Fruit[] pool = GameObject.Find("Sequences").GetComponentsInChildren<Fruit>(true);
			for (int i = 0; i < 2000 && !Shows("Next"); i++)
			{
				Fruit fruit = pool.FirstOrDefault(f => f.CanBeCut() && f.GetFruitType() != Fruit.FRUIT_TYPE.COCONUT && f.transform.position.y > -5f
					&& !pool.Any(c => c.CanBeCut() && c.GetFruitType() == Fruit.FRUIT_TYPE.COCONUT && Math.Abs(FruitTests.GuiX(c) - FruitTests.GuiX(f)) < 110f));
				if (fruit == null)
				{
					run.Run("frames 1");
					continue;
				}
				FruitTests.SwipeDown(run, FruitTests.GuiX(fruit));
			}
		}

		/// Balance: the arrow keys push back against the marble's drift until the target time is
		/// held, then the marble is let go.
		static void KeepBalance(HostRun run)
		{
			BalanceCharacter player = UnityEngine.Object.FindObjectOfType<BalanceCharacter>();
			string[] keys = { "LeftArrow", "RightArrow", "UpArrow", "DownArrow" };
			for (int i = 0; i < 3000 && !Game.IsObjectiveDone(); i++)
			{
				Vector2 off = HostRun.Field<Vector2>(player, "m_PosMarble") - HostRun.Field<Rect>(player, "m_CenterCircle").position;
				bool[] push = { off.x > 4f, off.x < -4f, off.y > 4f, off.y < -4f };
				run.Run(keys.Select((k, j) => (push[j] ? "hold " : "release ") + k).Append("frames 1").ToArray());
			}
			run.Run(keys.Select(k => "release " + k).ToArray());
		}

		/// Through the intro's four pages and its fade to the first day's event, then closes it.
		static HostRun BeginDayOne(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
		{
			HostRun run = Begin(platform);
			for (int i = 0; i < 4; i++)
			{
				Tap(run, 400, 300);
			}
			run.Run("frames 40");
			Tap(run, 400, 300);
			return run;
		}

		static void Tap(HostRun run, float x, float y)
		{
			run.Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", x, y), "frames 3");
		}

		/// The calendar date of a day before today, as the adventure saves it.
		static string Yesterday
		{
			get { return DateTime.Now.AddDays(-1).ToString("d"); }
		}

		/// Taps the middle of the (last drawn) label with that text, which sits on its button.
		static void Press(HostRun run, string label)
		{
			GuiItem item = GUI.LastFrame.LastOrDefault(i => i.Kind == "label" && i.Text != null && (i.Text == label || i.Text.StartsWith(label + "\n")));
			Assert.True(item != null, "no " + label + " in\n" + run.Screen() + run.Log);
			Tap(run, item.Rect.x + item.Rect.width / 2, item.Rect.y + item.Rect.height / 2);
		}

		/// Taps the middle of the picture of that name (the board's hut and fire are buttons).
		static void PressPicture(HostRun run, string name)
		{
			GuiItem item = GUI.LastFrame.Last(i => i.Kind == "texture" && i.Text == "<" + name + ">");
			Tap(run, item.Rect.x + item.Rect.width / 2, item.Rect.y + item.Rect.height / 2);
		}

		static void NoErrors(HostRun run)
		{
			Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors) + run.Log);
		}

		/// The straw game after an action was launched: closes the description, draws a winning or
		/// losing straw and opens the result.
		static void DrawStraw(HostRun run, bool win)
		{
			run.Run("frames 40");
			Tap(run, 400, 300);
			AdvActionUI game = HostRun.Find<AdvActionUI>("AdventureUI");
			int[] straws = HostRun.Field<int[]>(game, "m_StrawValue");
			int target = HostRun.Field<int>(game, "m_TargetScore");
			int column = Array.FindIndex(straws, v => (v >= target) == win);
			Tap(run, (column + 0.5f) * Screen.width / 8f, 300);
			run.Run("frames 40");
			Tap(run, 400, 300);
		}

		/// A tap on the board's action button (opens what the day's state offers).
		static void ActionButton(HostRun run)
		{
			Press(run, GUI.LastFrame.Last(i => i.Kind == "label" && i.Rect.y > Screen.height * 0.3f && i.Rect.y < Screen.height * 0.4f && i.Rect.x < Screen.width * 0.25f).Text);
		}

		[Fact]
		public void TheIntroLeadsToTheFirstDayEventWithItsModifier()
		{
			using (HostRun run = Begin())
			{
				Assert.Contains(GUI.LastFrame, i => i.Text != null && i.Text.StartsWith("You are stranded"));
				int social = Adv.GetSocialValue();
				for (int i = 0; i < 4; i++)
				{
					Tap(run, 400, 300);
				}
				run.Run("frames 40");
				Assert.Equal(1, Adv.GetPresentDay());
				Assert.True(Shows("Day one on the island. Tonight a comfort challenge decides who sleeps well."));
				// The first comfort event's +5 social, scaled for the red tribe and rounded up.
				Assert.True(Shows("6"));
				Assert.Equal(social + 6, Adv.GetSocialValue());
				Tap(run, 400, 300);
				Assert.Equal(AdventureData.DayState.Actions, Adv.GetDayState());
				Assert.True(Shows("Actions left: 6"));
				NoErrors(run);
			}
		}

		[Fact]
		public void HelpShowsTheIntroPagesAgain()
		{
			using (HostRun run = BeginDayOne())
			{
				Press(run, "Help");
				Assert.Contains(GUI.LastFrame, i => i.Text != null && i.Text.StartsWith("You are stranded"));
				Tap(run, 400, 300);
				Assert.True(Shows("Health: eat and rest well, or you will collapse."));
				Tap(run, 400, 300);
				Tap(run, 400, 300);
				Tap(run, 400, 300);
				run.Run("frames 40");
				Assert.True(Shows("Actions left: 6"));
				Assert.Equal(1, Adv.GetPresentDay());
				Assert.Equal(AdventureData.DayState.Actions, Adv.GetDayState());
				NoErrors(run);
			}
		}

		[Theory]
		[InlineData("Go fishing", 2, true)]
		[InlineData("Pick berries", 1, false)]
		[InlineData("Make an alliance", 1, true)]
		public void EachActionPlaysTheStrawGameAndAppliesItsResult(string action, int cost, bool win)
		{
			using (HostRun run = BeginDayOne())
			{
				int health = Adv.GetHealthValue(), social = Adv.GetSocialValue(), team = Adv.GetTeamValue();
				uint pearls = Game.GetDiamondCount();
				ActionButton(run);
				Press(run, action);
				DrawStraw(run, win);
				AdvActionUI game = HostRun.Find<AdvActionUI>("AdventureUI");
				string result = win ? "OnWin" : "OnLoose";
				int h = HostRun.Field<int>(game, "m_Health" + result), s = HostRun.Field<int>(game, "m_Social" + result), t = HostRun.Field<int>(game, "m_Team" + result);
				if (action == "Go fishing")
				{
					// Won food is shared: the second tap on the chosen side confirms it.
					Press(run, "Share");
					Press(run, "Share");
					s = (int)(h * 0.5f);
					h = (int)(h * 0.25f);
				}
				else
				{
					Tap(run, 400, 300);
				}
				run.Run("frames 70");
				Assert.Equal(new[] { health + h, social + s, team + t }, new[] { Adv.GetHealthValue(), Adv.GetSocialValue(), Adv.GetTeamValue() });
				Assert.Equal((uint)(6 - cost), Adv.GetActionLeft());
				// The strategy costs its pearls (a tenth of the phone price off phones).
				Assert.Equal(pearls - (action == "Make an alliance" ? 1u : 0u), Game.GetDiamondCount());
				Assert.True(Shows("Actions left: " + (6 - cost)));
				NoErrors(run);
			}
		}

		[Fact]
		public void EveryWonFoodOffersKeepFirst()
		{
			using (HostRun run = BeginDayOne())
			{
				ActionButton(run);
				Press(run, "Go fishing");
				DrawStraw(run, true);
				Press(run, "Share");
				Press(run, "Share");
				run.Run("frames 70");
				int health = Adv.GetHealthValue(), team = Adv.GetTeamValue();
				ActionButton(run);
				Press(run, "Go fishing");
				DrawStraw(run, true);
				int h = HostRun.Field<int>(HostRun.Find<AdvActionUI>("AdventureUI"), "m_HealthOnWin");
				// One tap on the side already chosen (keep) takes the food.
				Press(run, "Keep");
				run.Run("frames 70");
				Assert.Equal(new[] { health + h, team }, new[] { Adv.GetHealthValue(), Adv.GetTeamValue() });
				Assert.Equal(2u, Adv.GetActionLeft());
			}
		}

		[Fact]
		public void WonWoodRaisesTheFireAndItsSocialGainOnce()
		{
			using (HostRun run = BeginDayOne())
			{
				int social = Adv.GetSocialValue();
				PressPicture(run, "fire1");
				Assert.True(Shows("Gather wood to feed the fire? (1 action)"));
				Press(run, "OK");
				DrawStraw(run, true);
				int shown = HostRun.Field<int>(HostRun.Find<AdvActionUI>("AdventureUI"), "m_SocialOnWin");
				Tap(run, 400, 300);
				run.Run("frames 70");
				Assert.Equal(2u, Adv.GetFireLevel());
				Assert.Equal(5u, Adv.GetActionLeft());
				// The social shown on the result (the wood's own result plus the fire's gain).
				Assert.Equal(social + shown, Adv.GetSocialValue());
				NoErrors(run);
			}
		}

		[Fact]
		public void HutRepairSpendsAnActionAndUpgradeSpendsPearls()
		{
			using (HostRun run = BeginDayOne())
			{
				Adv.DestroyHut();
				Adv.RemoveAction(5);
				run.Run("frames 2");
				PressPicture(run, "hut0");
				Assert.True(Shows("Your hut is broken. Repair it? (1 action)"));
				Press(run, "OK");
				Assert.Equal(1u, Adv.GetHutLevel());
				// The last action spent ends the day's actions and is saved with it.
				Assert.Equal(0u, Adv.GetActionLeft());
				Assert.Equal(AdventureData.DayState.Comfort, Adv.GetDayState());
				Assert.Equal(0, PlayerPrefs.GetInt("ActionLeft0"));
				uint pearls = Game.GetDiamondCount();
				PressPicture(run, "hut1");
				Assert.True(Shows("Improve your hut for 10 pearls?"));
				Press(run, "OK");
				run.Run("frames 2");
				Assert.Equal(2u, Adv.GetHutLevel());
				Assert.Equal(pearls - 10, Game.GetDiamondCount());
				NoErrors(run);
			}
		}

		[Fact]
		public void AWonComfortChallengeOffersKeepOrShareAndSharingSplitsTheReward()
		{
			using (HostRun run = Resume(RuntimePlatform.Android, 1, AdventureData.DayState.Comfort, ("ActionLeft", 0), ("NextChallenge", "FruitJuice")))
			{
				ActionButton(run);
				Assert.Contains(GUI.LastFrame, i => i.Text != null && i.Text.Contains("Score at least " + Game.GetAdventureScore() + " "));
				Play(run);
				Assert.Equal("FruitJuice", Game.GetSceneToLoad());
				Assert.False(Game.isImmunityChallenge());
				CutTheFruit(run);
				int health = Adv.GetHealthValue(), social = Adv.GetSocialValue();
				Next(run);
				Assert.True(Shows("You won the comfort challenge!"), run.Screen());
				Assert.True(Shows("Keep"));
				// The first tap chooses to share, the second confirms it: the reward of 20 goes half to
				// health, half to social (raised a tenth for the red tribe).
				Press(run, "Share");
				Press(run, "Share");
				Assert.Equal(AdventureData.DayState.Night, Adv.GetDayState());
				Assert.Equal(new[] { health + 10, social + 11 }, new[] { Adv.GetHealthValue(), Adv.GetSocialValue() });
				NoErrors(run);
			}
		}

		[Fact]
		public void LostImmunityGoesToTheCouncilWhichEliminatesTheTeammateShown()
		{
			// All social (never voted out), no team value (the tribe never wins for the player).
			using (HostRun run = Resume(2, AdventureData.DayState.Immunity, ("SocialValue", 100), ("TeamValue", 0), ("NextChallenge", "Run")))
			{
				ActionButton(run);
				Assert.Contains(GUI.LastFrame, i => i.Text != null && i.Text.EndsWith("Score at least " + Game.GetAdventureScore() + " to win immunity."));
				Play(run);
				Assert.True(Game.isImmunityChallenge());
				// The runner, left alone, falls on the first crate.
				Next(run);
				Assert.True(Shows("You failed the immunity challenge."));
				Tap(run, 400, 300);
				run.Run("frames 150");
				Tap(run, 400, 300);
				Assert.True(Shows("The tribe has spoken: you stay on the island!"), run.Screen());
				// Gauge 3 is the player's own; gauge 4 shows the third teammate.
				int gauge = HostRun.Field<int>(HostRun.Find<AdvImmunityResultUI>("AdventureUI"), "JaugeEliminated");
				int shown = Adv.GetRemovablePlayerId(gauge == 4 ? 3 : gauge);
				int[] red = HostRun.Field<int[]>(Adv, "m_aTeamRed");
				Assert.Contains(shown, red);
				Press(run, "Next");
				Assert.DoesNotContain(shown, red);
				Assert.Equal(new[] { 4u, 5u }, new[] { Adv.GetRedTeamPlayerCount(), Adv.GetYellowTeamPlayerCount() });
				Assert.Equal(AdventureData.DayState.Night, Adv.GetDayState());
			}
		}

		[Fact]
		public void ImmunityWonOnTheDesktopRiverCostsTheOtherTribeAMember()
		{
			using (HostRun run = Resume(2, AdventureData.DayState.Immunity, ("NextChallenge", "RiverCrossing")))
			{
				ActionButton(run);
				Play(run);
				// Mouse swipes hop forward until the target is passed; then the camera catches up.
				for (int i = 0; i < 40 && !Game.IsObjectiveDone(); i++)
				{
					run.Run("swipe 512 500 512 350", "frames 14");
				}
				Next(run);
				Assert.True(Shows("You won immunity! You are safe tonight."), run.Screen());
				Tap(run, 400, 300);
				Assert.Equal(new[] { 5u, 4u }, new[] { Adv.GetRedTeamPlayerCount(), Adv.GetYellowTeamPlayerCount() });
				Assert.Equal(AdventureData.DayState.Night, Adv.GetDayState());
				NoErrors(run);
			}
		}

		[Fact]
		public void SleepEndsTheDayAndTheDateChangeStartsTheNext()
		{
			using (HostRun run = Resume(1, AdventureData.DayState.Night))
			{
				Assert.True(Shows("Night time"));
				ActionButton(run);
				Press(run, "Sleep");
				Assert.Equal(AdventureData.DayState.WaitForDay, Adv.GetDayState());
				Assert.Equal(0u, Adv.GetFireLevel());
				Assert.True(Shows("Night time. Come back tomorrow for a new day"));
				// Midnight passes.
				typeof(AdventureData).GetField("m_oLastDay", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Adv, DateTime.Now.AddDays(-1));
				run.Run("frames 80");
				Assert.Equal(2, Adv.GetPresentDay());
				Assert.Equal(6u, Adv.GetActionLeft());
				Assert.True(Shows("Tonight is the first immunity challenge. The losing tribe meets at the council."));
				NoErrors(run);
			}
		}

		[Fact]
		public void WorkKeepsTheFireForTheNight()
		{
			using (HostRun run = Resume(1, AdventureData.DayState.Night))
			{
				ActionButton(run);
				// The first tap chooses work, the second confirms it.
				Press(run, "Work");
				Assert.Equal(AdventureData.DayState.Night, Adv.GetDayState());
				Press(run, "Work");
				Assert.Equal(AdventureData.DayState.WaitForDay, Adv.GetDayState());
				Assert.Equal(1u, Adv.GetFireLevel());
				NoErrors(run);
			}
		}

		[Theory]
		[InlineData(3)]
		[InlineData(4)]
		public void GoodAndBadDaysBringTheirEventsEffects(int day)
		{
			using (HostRun run = Resume(day - 1, AdventureData.DayState.WaitForDay, ("LastDay", Yesterday), ("FireLevel", 2)))
			{
				// Sonia starts with 60 health; the first start credits 6000 pearls.
				int health = 60;
				uint pearls = 6000;
				run.Run("frames 60");
				Assert.Equal(day, Adv.GetPresentDay());
				string[] events = day == 3
					? new[] { "The sea brought a crate of fruit to the beach.", "You find pearls in a shell by the lagoon.",
						"You wake up early and have time for one more action.", "A dry night: the fire burns brighter and the tribe is in good spirits." }
					: new[] { "A storm in the night soaked the camp and put out the fire.", "The wind blew the hut down.",
						"Rain fell on the campfire and you caught a cold.", "An argument broke out in the tribe." };
				int shown = Array.FindIndex(events, Shows);
				Assert.True(shown >= 0, run.Screen());
				Tap(run, 400, 300);
				Assert.Equal(AdventureData.DayState.Actions, Adv.GetDayState());
				switch (day * 10 + shown)
				{
					case 30: Assert.True(Adv.GetHealthValue() > health); break;
					case 31: Assert.Equal(pearls + 50, Game.GetDiamondCount()); break;
					case 32: Assert.Equal(7u, Adv.GetActionLeft()); break;
					case 33: Assert.Equal(3u, Adv.GetFireLevel()); break;
					case 40: Assert.Equal(0u, Adv.GetFireLevel()); break;
					case 41: Assert.Equal(0u, Adv.GetHutLevel()); break;
					case 42: Assert.Equal(1u, Adv.GetFireLevel()); break;
				}
				NoErrors(run);
			}
		}

		[Fact]
		public void NextDayBoughtWithPearlsIsRefusedWhenShortAtALaterOpening()
		{
			using (HostRun run = Resume(1, AdventureData.DayState.WaitForDay))
			{
				uint pearls = Game.GetDiamondCount();
				ActionButton(run);
				Press(run, "Next day");
				Press(run, "OK");
				run.Run("frames 80");
				Assert.Equal(2, Adv.GetPresentDay());
				Assert.Equal(pearls - 50, Game.GetDiamondCount());
				Assert.True(Shows("Tonight is the first immunity challenge. The losing tribe meets at the council."));
				// The second day passes, and the pearls run short before the next night's offer.
				Tap(run, 400, 300);
				for (int i = 0; i < 4; i++)
				{
					Adv.NextDayEvent();
				}
				Adv.RemovePearlCount(Adv.GetPearlCount() - 10);
				run.Run("frames 2");
				Assert.Equal(AdventureData.DayState.WaitForDay, Adv.GetDayState());
				ActionButton(run);
				Assert.True(Shows("Not enough pearls. This costs 50 pearls."));
				Assert.False(Shows("OK"));
				run.Run("key Return", "frames 3");
				Assert.Equal(2, Adv.GetPresentDay());
				Assert.Equal(10u, Game.GetDiamondCount());
				NoErrors(run);
			}
		}

		[Fact]
		public void TheTribesMergeOnTheMergeDay()
		{
			using (HostRun run = Resume(8, AdventureData.DayState.WaitForDay, ("LastDay", Yesterday)))
			{
				run.Run("frames 60");
				Assert.Equal(9, Adv.GetPresentDay());
				Assert.True(Shows("The two tribes merge into one! The Yellow tribe had the most survivors and leads the camp."), run.Screen());
				Assert.Equal(AdventureData.AdvTeam.Merge, Adv.GetCurrentTeam());
				Assert.Equal(10u, Adv.GetCurrentTeamCount());
				Assert.Equal(new[] { 0u, 0u }, new[] { Adv.GetRedTeamPlayerCount(), Adv.GetYellowTeamPlayerCount() });
				Tap(run, 400, 300);
				Assert.True(Shows("<team-color2>"));
				NoErrors(run);
			}
		}

		[Fact]
		public void TheDieMenuRevivesForPearlsKeptAfterARestartOrGivesUp()
		{
			using (HostRun run = Resume(1, AdventureData.DayState.Actions, ("HealthValue", 5)))
			{
				Assert.True(Shows("Your health is too low to go on. A doctor can treat you for 20 pearls."));
				uint pearls = Game.GetDiamondCount();
				Press(run, "OK");
				// The paid revive is saved: a new start of the program finds it.
				PlayerLoop.Quit();
				run.Restart();
				run.Run("frames 2");
				run.Goto("Adventure");
				run.Run("frames 30");
				Assert.False(Adv.IsPlayerDie());
				Assert.Equal(30, Adv.GetHealthValue());
				Assert.Equal(pearls - 20, Game.GetDiamondCount());
				Assert.False(Shows("Your health is too low to go on. A doctor can treat you for 20 pearls."));
				Adv.SetHealthValue(5);
				run.Run("frames 2");
				Press(run, "Give up");
				run.Run("frames 2");
				Assert.False(Adv.IsAdventureStarted());
				Assert.Equal("MainMenu", Game.GetSceneToLoad());
				Assert.Equal("Empty", Application.loadedLevelName);
				NoErrors(run);
			}
		}

		[Fact]
		public void TheDieMenuWithoutPearlsLeavesForTheMainMenu()
		{
			using (HostRun run = Resume(1, AdventureData.DayState.Actions, ("HealthValue", 5)))
			{
				Adv.RemovePearlCount(Adv.GetPearlCount());
				run.Run("frames 2");
				Assert.True(Shows("Your health is too low to go on. You need 20 pearls to call a doctor."));
				Press(run, "Main menu");
				run.Run("frames 2");
				Assert.Equal("MainMenu", Game.GetSceneToLoad());
				Assert.True(Adv.IsAdventureStarted());
				Assert.True(Adv.IsPlayerDie());
				NoErrors(run);
			}
		}

		[Fact]
		public void TheExitMenuResumesLeavesOrGivesUp()
		{
			using (HostRun run = BeginDayOne())
			{
				Press(run, "Quit");
				Press(run, "Resume");
				Assert.True(Shows("Take an action"));
				Press(run, "Quit");
				Press(run, "Main menu");
				run.Run("frames 2");
				Assert.Equal("MainMenu", Game.GetSceneToLoad());
				Assert.Equal("Empty", Application.loadedLevelName);
				Assert.True(Adv.IsAdventureStarted());
				run.Goto("Adventure");
				run.Run("frames 30");
				Press(run, "Give up");
				Assert.True(Shows("Give up this adventure? All progress will be lost."));
				Press(run, "Give up");
				run.Run("frames 2");
				Assert.False(Adv.IsAdventureStarted());
				Assert.Equal(0, PlayerPrefs.GetInt("AdventureStatus0"));
				NoErrors(run);
			}
		}

		[Fact]
		public void TheWonFinalPaysRaisesTheLevelAndUnlocksTheAchievement()
		{
			using (HostRun run = Resume(15, AdventureData.DayState.WaitForDay, ("LastDay", Yesterday)))
			{
				run.Run("frames 60");
				Assert.True(Shows("The last day. Only the final challenge stands between you and victory."));
				Tap(run, 400, 300);
				Adv.NextDayEvent();
				ActionButton(run);
				Assert.True(Shows("Final challenge"));
				Play(run);
				Assert.Equal("Balance", Game.GetSceneToLoad());
				uint pearls = Game.GetDiamondCount();
				KeepBalance(run);
				Next(run);
				Assert.True(Shows("You are the last survivor! You win 10000 pearls. Your survivor gains a level!"));
				Tap(run, 400, 300);
				run.Run("frames 2");
				Assert.Equal(pearls + 10000, Game.GetDiamondCount());
				Assert.Equal(1, HostRun.Find<CharacterCarac>("GameData").GetPlayerLevel("Sonia"));
				Assert.True(Game.GetAchievementStatus(4));
				Assert.False(Adv.IsAdventureStarted());
				Assert.Equal("MainMenu", Game.GetSceneToLoad());
			}
		}

		[Fact]
		public void TheLostFinalEliminatesUntilARetryIsBought()
		{
			using (HostRun run = Resume(16, AdventureData.DayState.Immunity, ("TeamValue", 0)))
			{
				ActionButton(run);
				Play(run);
				// Left alone, the marble drifts off the middle and the player falls.
				Next(run);
				Assert.True(Shows("You lost the final. Try again for 20 pearls?"));
				Tap(run, 400, 300);
				Assert.Equal(AdventureData.DayState.Eliminated, Adv.GetDayState());
				Assert.True(Shows("You were voted out!"));
				uint pearls = Game.GetDiamondCount();
				ActionButton(run);
				Assert.True(Shows("Replay the immunity challenge for 20 pearls?"));
				Press(run, "OK");
				Assert.Equal(AdventureData.DayState.Immunity, Adv.GetDayState());
				Assert.False(Adv.IsPlayerMustBeEliminated());
				Assert.Equal(pearls - 20, Game.GetDiamondCount());
				Assert.True(Shows("Final challenge"));
			}
		}

		[Fact]
		public void TheAdventureResumesWhereItWasLeft()
		{
			using (HostRun run = BeginDayOne())
			{
				ActionButton(run);
				Press(run, "Pick berries");
				DrawStraw(run, false);
				Tap(run, 400, 300);
				run.Run("frames 70");
				int[] values = { Adv.GetHealthValue(), Adv.GetSocialValue(), Adv.GetTeamValue() };
				int[] red = (int[])HostRun.Field<int[]>(Adv, "m_aTeamRed").Clone();
				PlayerLoop.Quit();
				run.Restart();
				run.Run("frames 2");
				run.Goto("Adventure");
				run.Run("frames 30");
				Assert.Equal(1, Adv.GetPresentDay());
				Assert.Equal(AdventureData.DayState.Actions, Adv.GetDayState());
				Assert.Equal(values, new[] { Adv.GetHealthValue(), Adv.GetSocialValue(), Adv.GetTeamValue() });
				Assert.Equal(red, HostRun.Field<int[]>(Adv, "m_aTeamRed"));
				Assert.True(Shows("Actions left: 5"));
				Assert.False(Shows("Event of the day"));
				NoErrors(run);
			}
		}

		[Fact]
		public void TheBonusLevelIsBoughtAndPlayed()
		{
			using (HostRun run = BeginDayOne(RuntimePlatform.Android))
			{
				Press(run, "Bonus level");
				Assert.True(Shows("This costs 5000 pearls."));
				Press(run, "Buy bonus");
				Press(run, "OK");
				run.Run("frames 2");
				Assert.Equal(1000u, Game.GetDiamondCount());
				Assert.Equal("Throw", Game.GetSceneToLoad());
				Assert.Equal("Empty", Application.loadedLevelName);
				Assert.False(Adv.CanPlayBonus());
				NoErrors(run);
			}
		}
	}
}
