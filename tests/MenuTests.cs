// The main menu and its screens, driven through the host's "Boot" and "MainMenu" scenes
// by keys on the desktop and by taps on the phone.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
	/// <summary>
	/// xUnit makes a new instance for each test and disposes it after, so Dispose runs after every
	/// test; the assembly setting in HostRun.cs runs tests one at a time, which the static Screen,
	/// Application, GUI and wrapper state shared here depends on.
	/// </summary>
	public class MenuTests : System.IDisposable
	{
		// The splash (two pictures), the entry slide of the menu, and a click that closes the featured app.
		const string ToMainMenu = "frames 110\n" + CloseFeaturedApp;
		// A slide of the menu's animators and the 0.5 s input cooldown.
		const string Slide = "frames 40";

		/// A start of the program on the boot scene, with these PlayerPrefs saved before it.
		static HostRun Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, params (string key, object value)[] prefs)
		{
			// The wrappers are reset before the host starts; their static records (session,
			// review, dashboard pages, purchase requests, offer wall shows) are what the tests
			// assert on.
			OpenFeint.ResetForTest();
			TapjoyWrapper.ResetForTest();
			P31InAppPurchaseWrapper.ResetForTest();
			FlurryAndroid.ResetForTest();
			P31EtceteraWrapper.ResetForTest();
			// Offline by default, so the pearl shop reports no connection unless a test turns the
			// network on after Start.
			Application.internetReachability = NetworkReachability.NotReachable;
			Network.testResult = ConnectionTesterStatus.Error;
			// The boot camera shrinks the screen to 80 % at every start.
			Screen.width = 1024;
			Screen.height = 768;
			// The constructor already starts the program once, on an empty PlayerPrefs file of its
			// own.
			var run = new HostRun(platform);
			// With no prefs given, that first start is the one the test uses.
			if (prefs.Length > 0)
			{
				foreach ((string key, object value) in prefs)
				{
					// Each value must be an int or a string; any other type fails the string cast
					// and throws.
					if (value is int i)
					{
						PlayerPrefs.SetInt(key, i);
					}
					else
					{
						PlayerPrefs.SetString(key, (string)value);
					}
				}
				// The values go to the file the host was pointed at, and the restart makes the
				// program read them at boot, e.g. ("MG01Score", 1234) later shows as "Best score
				// 001,234".
				PlayerPrefs.Save();
				Screen.width = 1024;
				Screen.height = 768;
				run.Restart();
			}
			return run;
		}

		/// The screen the boot camera shrank and the network a test turned on are put back.
		public void Dispose()
		{
			Screen.width = 1024;
			Screen.height = 768;
			Application.internetReachability = NetworkReachability.NotReachable;
			Network.testResult = ConnectionTesterStatus.Error;
		}

		/// <summary>
		/// Looked up on every read, so after a Restart it gives the new start's GameData, and null
		/// when no object of that name exists.
		/// </summary>
		static GameData Data
		{
			get { return HostRun.Find<GameData>("GameData"); }
		}

		/// Clicks (or taps) the middle of what the last frame drew with that text, then lets it act.
		static void Tap(HostRun run, string text, string then = "frames 3")
		{
			// When several items share the text, the one drawn last in the frame is taken.
			GuiItem item = GUI.LastFrame.LastOrDefault(i => i.Text == text);
			Assert.True(item != null, "nothing drawn as " + text);
			// The centre is rounded to whole pixels in the invariant culture, e.g. a centre of
			// (512.4, 300.6) becomes "click 512 301"; then the given commands run, three frames by
			// default.
			run.Run(string.Format(CultureInfo.InvariantCulture, "click {0:0} {1:0}", item.Rect.center.x, item.Rect.center.y), then);
		}

		/// <summary>
		/// The score button is named Scores on the desktop and Leaderboards on the phone.
		/// </summary>
		[Theory]
		[InlineData(RuntimePlatform.WindowsPlayer, "Scores")]
		[InlineData(RuntimePlatform.Android, "Leaderboards")]
		public void SplashScreensThenTheMainMenuWithItsFourButtons(RuntimePlatform platform, string scoreButton)
		{
			using (HostRun run = Start(platform))
			{
				// Two frames after the start the boot scene has already handed over to MainMenu.
				run.Run("frames 2");
				Assert.Equal("MainMenu", Application.loadedLevelName);
				Assert.True(FlurryAndroid.SessionStarted);
				Assert.True(P31EtceteraWrapper.ReviewAsked);
				var pictures = new System.Collections.Generic.List<string>();
				// Sixty single frames are sampled, each splash picture kept once in the order
				// first seen, so the assert checks both their set and their order.
				for (int frame = 0; frame < 60; frame++)
				{
					run.Run("frames 1");
					pictures.AddRange(GUI.LastFrame.Select(i => i.Text).Where(t => t != null && t.StartsWith("<splash") && !pictures.Contains(t)));
				}
				Assert.Equal(new[] { "<splash0>", "<splash1>" }, pictures);
				run.Run("frames 110");
				// The featured app is open over the menu: the counter is hidden and a click only closes it.
				Assert.False(Shows("006,000"));
				Tap(run, "Achievements", Slide);
				Assert.True(Shows("Mini-games"));
				// MainMenuAnimSpeed plays the menu's slides at twice their speed.
				Assert.All(GameObject.Find("BGAnimator").GetComponent<Animation>().Cast<AnimationState>(), state => Assert.Equal(2f, state.speed));
				// Once the splash has played, GameData no longer asks for it.
				Assert.False(Data.ShowSplash());
				foreach (string button in new[] { "Mini-games", "Adventure", "Achievements", scoreButton })
				{
					Assert.True(Shows(button), button);
				}
				// The counter is the pearl count in six digits with a group separator; 6000 is the
				// count a fresh prefs file gives.
				Assert.True(Shows("006,000"));
				// The Free pearls button is drawn on the phone only.
				Assert.Equal(platform == RuntimePlatform.Android, Shows("Free pearls"));
			}
		}

		[Fact]
		public void ScoringPicksACharacterThenAGameAndAsksForTheEmptyScene()
		{
			using (HostRun run = Start(RuntimePlatform.WindowsPlayer, ("MG01Score", 1234), ("FirstLaunch", 0)))
			{
				// Return on the first highlighted button, Mini-games, opens the survivor screen in
				// Scoring mode.
				run.Run(ToMainMenu, "key Return", Slide);
				Assert.True(Shows("Choose your survivor"));
				Assert.Equal(GameMode.Scoring, Data.GetGameMode());
				// Five portraits, Benjamin's locked one among them, with their stars and the two bars.
				Assert.Equal(5, GUI.LastFrame.Count(i => i.Kind == "button" && i.Text == ""));
				Assert.True(Shows("<character2>"));
				Assert.True(Shows("<star-grey>") && Shows("Social") && Shows("Health"));
				run.Run("key Return", Slide);
				Assert.True(Shows("Choose a game"));
				// 1234 is padded to six digits: 001,234.
				Assert.True(Shows("Best score 001,234"));
				run.Run("key Return", Slide);
				// Confirming the game stores its scene for the loader and asks for the Empty
				// scene, found either as an error naming it or as a line in the host log.
				Assert.Equal("CliffJumping", Data.GetSceneToLoad());
				Assert.Contains(Debug.Errors.Concat(new[] { run.Log.ToString() }), e => e.Contains("'Empty'") || e.Contains("[scene] Empty"));
			}
		}

		[Fact]
		public void ConfirmingByKeyHandsTheHighlightedCharacterToGameData()
		{
			using (HostRun run = Start(RuntimePlatform.WindowsPlayer, ("RobertLevel", 3)))
			{
				run.Run(ToMainMenu, "key Return", Slide);
				// A pick left over from an earlier visit of the menu.
				Data.SetPlayerName("Sonia");
				// Confirming overwrites the name set above, so the pick comes from the highlight;
				// the level 3 comes from the saved RobertLevel.
				run.Run("key Return", Slide);
				Assert.Equal("Robert", Data.GetPlayerName());
				Assert.Equal(3u, Data.GetPlayerLevel());
			}
		}

		[Fact]
		public void ScoringOnThePhoneTapsTheMobileGrid()
		{
			using (HostRun run = Start(RuntimePlatform.Android))
			{
				run.Run(ToMainMenu);
				Tap(run, "Mini-games", Slide);
				// One tap selects a character, a second one confirms it.
				Tap(run, "<character3>");
				Assert.Equal("Sonia", Data.GetPlayerName());
				Tap(run, "<character4>", Slide);
				Assert.True(Shows("Choose a game"));
				// The phone grid holds Fruit Juice (MG02), which the desktop grid leaves out.
				Tap(run, "<minigame2>");
				Tap(run, "<minigame3>", Slide);
				Assert.Equal("FruitJuice", Data.GetSceneToLoad());
			}
		}

		[Fact]
		public void AdventureWithoutOneStartedGoesThroughCharacterAndTeam()
		{
			using (HostRun run = Start())
			{
				// Down moves the highlight from Mini-games to Adventure.
				run.Run(ToMainMenu, "key DownArrow", Slide, "key Return", Slide);
				Assert.Equal(GameMode.Adventure, Data.GetGameMode());
				// Moving the highlight already writes the name to GameData, before any confirm.
				run.Run("key LeftArrow", Slide);
				Assert.Equal("Thomas", Data.GetPlayerName());
				run.Run("key Return", Slide);
				Assert.True(Shows("Choose your tribe"));
				// Yellow is selected first; left picks Red, and each shows its own description.
				Assert.True(Shows("The Yellow tribe starts strong. A good choice for a first adventure."));
				run.Run("key LeftArrow", Slide);
				Assert.True(Shows("The Red tribe starts weak. A tough start for real survivors."));
				run.Run("key Return", Slide);
				// AdventureData sits on the same GameData object.
				AdventureData adventure = HostRun.Find<AdventureData>("GameData");
				Assert.True(adventure.IsAdventureStarted());
				Assert.Equal(AdventureData.AdvTeam.Red, adventure.GetInitialTeam());
				Assert.Equal("Thomas", adventure.GetPlayerName());
				Assert.Equal("Adventure", Data.GetSceneToLoad());
			}
		}

		[Fact]
		public void AdventureAlreadyStartedGoesStraightToIt()
		{
			using (HostRun run = Start(RuntimePlatform.Android))
			{
				run.Run(ToMainMenu);
				// An adventure started directly makes the Adventure button skip the survivor and
				// tribe screens.
				HostRun.Find<AdventureData>("GameData").StartAdventure("Robert", 1, AdventureData.AdvTeam.Yellow);
				Tap(run, "Adventure", Slide);
				Assert.False(Shows("Choose your survivor"));
				Assert.Equal("Adventure", Data.GetSceneToLoad());
			}
		}

		/// <summary>
		/// The desktop lists 14 entries, the phone 16.
		/// </summary>
		[Theory]
		[InlineData(RuntimePlatform.WindowsPlayer, 14)]
		[InlineData(RuntimePlatform.Android, 16)]
		public void AchievementsShowTheirStateTitleAndText(RuntimePlatform platform, int entries)
		{
			using (HostRun run = Start(platform, ("ACH1", 1)))
			{
				run.Run(ToMainMenu);
				Tap(run, "Achievements", Slide);
				Assert.Equal(entries, GUI.LastFrame.Count(i => i.Kind == "button" && i.Text.StartsWith("<achievement-icon")));
				// Four icons an entry: locked, locked and selected, unlocked, unlocked and selected.
				Assert.True(Shows("<achievement-icon1>") && Shows("<achievement-icon6>"));
				Assert.True(Shows("Pearl Collector") && Shows("Own 10,000 pearls."));
				Tap(run, "<achievement-icon6>");
				// The tapped entry is now drawn selected: icon7, the second entry unlocked and
				// selected.
				Assert.True(Shows("<achievement-icon7>"));
				Assert.True(Shows("Pearl Hoarder") && Shows("Own 25,000 pearls."));
			}
		}

		[Fact]
		public void ScoresShowTheTopFiveOfEachGameFromThePrefs()
		{
			using (HostRun run = Start(RuntimePlatform.WindowsPlayer, ("MG01AllScore4", 4321), ("MG01AllScoreName4", "Sonia"), ("MG04AllScore4", 777), ("MG04AllScoreName4", "Thomas")))
			{
				run.Run(ToMainMenu);
				Tap(run, "Scores", Slide);
				Assert.True(Shows("Cliff Diving"));
				// 4321 is padded to six digits as 004,321, with the saved name beside it.
				Assert.True(Shows("004,321") && Shows("Sonia"));
				// The game icons switch the list: minigame6 shows River Crossing's table.
				Tap(run, "<minigame6>");
				Assert.True(Shows("River Crossing"));
				Assert.True(Shows("000,777") && Shows("Thomas"));
			}
		}

		[Fact]
		public void ScoresOnThePhoneOpenTheLeaderboard()
		{
			using (HostRun run = Start(RuntimePlatform.Android))
			{
				run.Run(ToMainMenu);
				Tap(run, "Leaderboards", Slide);
				// On the phone the button only launches the dashboard on its leaderboard page,
				// exactly once; the menu stays.
				Assert.Equal(new[] { OpenFeint.eDashboardPage.Leaderboards }, OpenFeint.DashboardPagesLaunched);
				Assert.True(Shows("Leaderboards"));
			}
		}

		[Fact]
		public void BenjaminIsUnlockedFor25000Pearls()
		{
			using (HostRun run = Start(RuntimePlatform.WindowsPlayer, ("PearlsCount", 30000), ("FirstLaunch", 0)))
			{
				// Right moves the highlight from Robert to the locked Benjamin, and Return on him
				// opens the unlock popup.
				run.Run(ToMainMenu, "key Return", Slide, "key RightArrow", Slide, "key Return", Slide);
				Assert.True(Shows("Unlock Benjamin for 25,000 pearls?"));
				run.Run("key Return", "frames 3");
				Assert.True(Data.BenjaminIsUnlock());
				// 30000 less the 25000 price leaves 5000, and the unlock is saved as key, tab,
				// value in the prefs file.
				Assert.Equal(5000u, Data.GetDiamondCount());
				Assert.Contains("BenjaminUnlock\t1", File.ReadAllText(run.PrefsFile));
				// The portrait is drawn unlocked.
				Assert.True(Shows("<character1>"));
			}
		}

		[Fact]
		public void BenjaminIsRefusedWithFewerPearls()
		{
			using (HostRun run = Start())
			{
				run.Run(ToMainMenu, "key Return", Slide, "key RightArrow", Slide, "key Return", Slide);
				// The default 6000 pearls fall short, so the popup offers no OK.
				Assert.True(Shows("You need 25,000 pearls to unlock Benjamin."));
				Assert.False(Shows("OK"));
				// The cursor stands on Back, so confirming closes the popup.
				run.Run("key Return", "frames 3");
				Assert.False(Shows("Unlock Benjamin"));
				Assert.False(Data.BenjaminIsUnlock());
				Assert.Equal(6000u, Data.GetDiamondCount());
			}
		}

		[Fact]
		public void NextOnALockedBenjaminOpensThePopupInsteadOfTheGame()
		{
			// One pearl short of the price.
			using (HostRun run = Start(RuntimePlatform.WindowsPlayer, ("PearlsCount", 24999), ("FirstLaunch", 0)))
			{
				run.Run(ToMainMenu, "key Return", Slide, "key RightArrow", Slide);
				// Next on the locked portrait is stopped by the popup and no scene is asked for.
				Tap(run, "Next", Slide);
				Assert.True(Shows("You need 25,000 pearls to unlock Benjamin."));
				Assert.False(Shows("Choose a game"));
				// Return closes the popup on Back; the survivor screen stays and no game loads.
				run.Run("key Return", Slide);
				Assert.False(Shows("Unlock Benjamin"));
				Assert.True(Shows("Choose your survivor"));
				Assert.DoesNotContain("[scene] Empty", run.Log.ToString());
				Assert.False(Data.BenjaminIsUnlock());
				Assert.Equal(24999u, Data.GetDiamondCount());
			}
		}

		[Fact]
		public void BenjaminRefusedOnThePhoneOpensThePearlShop()
		{
			using (HostRun run = Start(RuntimePlatform.Android))
			{
				run.Run(ToMainMenu);
				Tap(run, "Mini-games", Slide);
				// On the phone one tap on the locked portrait opens the popup, whose text points
				// to Get more.
				Tap(run, "<character2>");
				Assert.True(Shows("You need 25,000 pearls to unlock Benjamin. Tap Get more to buy pearls."));
				Tap(run, "Get more");
				Assert.True(Shows("Pearl shop"));
				Assert.False(Shows("Unlock Benjamin"));
				// Closing the shop brings the unlock popup back.
				Tap(run, "Back");
				Assert.False(Shows("Pearl shop"));
				Assert.True(Shows("Unlock Benjamin"));
				Assert.False(Data.BenjaminIsUnlock());
			}
		}

		[Fact]
		public void PearlShopListsThePacksAndAPurchaseEndsUnpaid()
		{
			using (HostRun run = Start(RuntimePlatform.Android))
			{
				// The connection is turned on after Start so the shop lists its packs; Dispose
				// puts it back.
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Network.testResult = ConnectionTesterStatus.PublicIPIsConnectable;
				run.Run(ToMainMenu);
				Tap(run, "Get more");
				foreach (string pack in new[] { "Handful of pearls", "Pouch of pearls", "Bag of pearls", "Chest of pearls", "Treasure of pearls" })
				{
					Assert.True(Shows(pack), pack);
				}
				// Prices are shown as text, the largest pack's pearl count with a group separator.
				Assert.True(Shows("0.99") && Shows("49.99") && Shows("22,500"));
				Tap(run, "Pouch of pearls");
				Tap(run, "<next>", "frames 4");
				// One purchase request is recorded, 1 being the second pack counted from 0; the
				// test wrapper reports it failed, so the pearl count stays 6000.
				Assert.Equal(new[] { 1 }, P31InAppPurchaseWrapper.PurchaseRequests);
				Assert.True(Shows("The purchase failed."));
				Assert.Equal(6000u, Data.GetDiamondCount());
				// Next dismisses the failure message and Back closes the shop, still without
				// pearls added.
				Tap(run, "<next>");
				Tap(run, "Back");
				Assert.False(Shows("Pearl shop"));
				Assert.Equal(6000u, Data.GetDiamondCount());
			}
		}

		[Fact]
		public void PearlShopWithoutAConnectionSaysSo()
		{
			using (HostRun run = Start(RuntimePlatform.Android))
			{
				run.Run(ToMainMenu);
				Tap(run, "Get more");
				Assert.True(Shows("An internet connection is needed."));
				Assert.False(Shows("<next>") && Shows("Next"));
				// OK closes the message and the shop together, and no purchase was asked for.
				Tap(run, "OK");
				Assert.False(Shows("Pearl shop"));
				Assert.Empty(P31InAppPurchaseWrapper.PurchaseRequests);
			}
		}

		[Fact]
		public void OfferWallOpensAndCloses()
		{
			using (HostRun run = Start(RuntimePlatform.Android))
			{
				run.Run(ToMainMenu);
				Tap(run, "Free pearls");
				// The offer wall is run by the TapjoyWrapper on the TapjoyManager object.
				TapjoyWrapper wall = HostRun.Find<TapjoyWrapper>("TapjoyManager");
				Assert.True(wall.isOfferWallOpen());
				Assert.True(Shows("<closer>"));
				// The main buttons do nothing while the wall is up.
				Tap(run, "Achievements", Slide);
				Assert.True(Shows("Mini-games"));
				// The wall closed by the player: the tester tells the menu.
				wall.CloseOfferWall();
				// The menu needs frames to hear of the close and drop its close button.
				run.Run("frames 2");
				Assert.False(Shows("<closer>"));
				// Or the menu's own close button.
				Tap(run, "Free pearls");
				Tap(run, "<closer>");
				Assert.False(Shows("<closer>"));
				// One show for each Free pearls tap.
				Assert.Equal(2, TapjoyWrapper.OfferWallShowCount);
			}
		}

		[Fact]
		public void MusicToggleMutesTheMusicAndIsSaved()
		{
			using (HostRun run = Start(RuntimePlatform.Android))
			{
				run.Run(ToMainMenu);
				// The tap mutes the music at once and saves NeedMusic as 0.
				Tap(run, "<music-on>");
				Assert.False(Data.NeedPlayMusic());
				Assert.True(GameObject.Find("MusicSound").GetComponent<AudioSource>().mute);
				Assert.Contains("NeedMusic\t0", File.ReadAllText(run.PrefsFile));
				// The boot camera shrinks the screen at every start, so it is restored before
				// restarting.
				Screen.width = 1024;
				Screen.height = 768;
				run.Restart();
				run.Run(ToMainMenu);
				// The saved setting survives the restart: the icon reads off and the music stays
				// muted.
				Assert.True(Shows("<music-off>"));
				Assert.True(GameObject.Find("MusicSound").GetComponent<AudioSource>().mute);
				Tap(run, "<music-off>");
				Assert.False(GameObject.Find("MusicSound").GetComponent<AudioSource>().mute);
			}
		}

		[Fact]
		public void KeysReachEveryScreenAndEscapeLeavesEach()
		{
			using (HostRun run = Start())
			{
				run.Run(ToMainMenu);
				// Up on the first button stays there; the list does not wrap.
				run.Run("key UpArrow", Slide, "key Return", Slide);
				Assert.True(Shows("Choose your survivor"));
				// Right moves the game highlight from the first game to the second, Surfing.
				run.Run("key Return", Slide, "key RightArrow", Slide);
				Assert.True(Shows("Surfing"));
				// Each Escape goes back one screen.
				run.Run("key Escape", Slide);
				Assert.True(Shows("Choose your survivor"));
				run.Run("key Escape", Slide);
				Assert.True(Shows("Mini-games"));
				// Return on Adventure, then Return on the survivor, opens the tribe screen.
				run.Run("key DownArrow", Slide, "key Return", Slide, "key Return", Slide);
				Assert.True(Shows("Choose your tribe"));
				run.Run("key Escape", Slide);
				Assert.True(Shows("Choose your survivor"));
				// Back on the main menu the highlight is still on Adventure, so one Down reaches
				// Achievements.
				run.Run("key Escape", Slide, "key DownArrow", Slide, "key Return", Slide);
				Assert.True(Shows("Pearl Collector"));
				// Down moves the selection to the next entry, hiding the first one's title.
				run.Run("key DownArrow", Slide);
				Assert.False(Shows("Pearl Collector"));
				// Again one Down from the kept highlight, now on Achievements, reaches Scores.
				run.Run("key Escape", Slide, "key DownArrow", Slide, "key Return", Slide);
				Assert.True(Shows("Cliff Diving"));
				run.Run("key DownArrow", Slide);
				Assert.True(Shows("Surfing"));
				run.Run("key Escape", Slide);
				Assert.True(Shows("Mini-games") && Shows("Scores"));
				// The whole tour logs no error.
				Assert.Empty(Debug.Errors);
			}
		}
	}
}
