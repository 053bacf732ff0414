// GameData, TextManager and CharacterCarac as the host's "GameData" scene joins them.
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test builds its own HostRun started straight in the "GameData" scene, so it works on a
	/// new PlayerPrefs file that is deleted when the run is disposed.
	/// </summary>
	public class GameDataTests
	{
		[Fact]
		public void FirstStartCreditsThePearlsOnce()
		{
			using (var run = new HostRun(firstScene: "GameData"))
			{
				// Two frames pass before the count is read, so the first-start credit has been
				// made and written to the prefs file.
				run.Run("frames 2");
				Assert.Equal(6000u, HostRun.Find<GameData>("GameData").GetDiamondCount());
				Assert.Contains("PearlsCount\t6000", File.ReadAllText(run.PrefsFile));
				// Quit and Restart start the program again on the same PlayerPrefs file, so a
				// count still at 6000 shows the first-start credit is not given a second time.
				PlayerLoop.Quit();
				run.Restart();
				run.Run("frames 2");
				Assert.Equal(6000u, HostRun.Find<GameData>("GameData").GetDiamondCount());
			}
		}

		[Fact]
		public void BestScoresAreSortedAndKeptAcrossARestart()
		{
			using (var run = new HostRun(firstScene: "GameData"))
			{
				run.Run("frames 1");
				GameData data = HostRun.Find<GameData>("GameData");
				// Each score is filed under the name set at that moment: 30 under the first name,
				// 50 and 10 under the second.
				data.SetPlayerName("Sonia");
				data.UpdateBestScoreMG01(30);
				data.SetPlayerName("Thomas");
				data.UpdateBestScoreMG01(50);
				data.UpdateBestScoreMG01(10);
				PlayerLoop.Quit();
				run.Restart();
				run.Run("frames 1");
				data = HostRun.Find<GameData>("GameData");
				// Three scores were recorded into four slots, so the lowest slot stays 0; all
				// values are read from the restarted program, which shows the table outlived the
				// restart.
				Assert.Equal(50f, data.GetBestScoreMG01());
				// The table is ascending: index 4 holds the best score.
				Assert.Equal(new[] { 0, 10, 30, 50 }, new[] { data.GetScoreMG01(1), data.GetScoreMG01(2), data.GetScoreMG01(3), data.GetScoreMG01(4) });
				// Names move with their scores when sorted: the 50 goes to slot 4 with its name,
				// and the 30 to slot 3 with the other name.
				Assert.Equal("Thomas", data.GetScoreNameMG01(4));
				Assert.Equal("Sonia", data.GetScoreNameMG01(3));
			}
		}

		[Fact]
		public void TextsLoadWithTheirArguments()
		{
			using (var run = new HostRun(firstScene: "GameData"))
			{
				// The TextManager is a component on the GameData object, so it is found by that
				// object's name.
				TextManager text = HostRun.Find<TextManager>("GameData");
				Assert.True(text.TextExist("Game_Name"));
				// The argument must appear in the text and no "{0}" may remain, so it replaces the
				// placeholder rather than being added beside it.
				Assert.Contains("1234", text.GetLocText("Facebook_Hscore", "1234"));
				Assert.DoesNotContain("{0}", text.GetLocText("Facebook_Hscore", "1234"));
			}
		}

		[Fact]
		public void CharacterMaximaComeFromCarac()
		{
			using (var run = new HostRun(firstScene: "GameData"))
			{
				CharacterCarac carac = HostRun.Find<CharacterCarac>("GameData");
				var xml = new System.Xml.XmlDocument();
				// The expected maxima are read from Carac.xml in the test's output directory, not
				// through CharacterCarac itself.
				xml.Load(Path.Combine(System.AppContext.BaseDirectory, "Resources/Adventure/Carac.xml"));
				foreach (System.Xml.XmlElement e in xml.DocumentElement.ChildNodes)
				{
					string id = e.GetAttribute("id");
					// The id's last character is taken as a one-digit level; an id ending in "3"
					// is checked at level 3.
					int level = int.Parse(id.Substring(id.Length - 1));
					Assert.Equal(int.Parse(e.GetAttribute("Health")), carac.GetPlayerMaxHealth(id, level));
					Assert.Equal(int.Parse(e.GetAttribute("Social")), carac.GetPlayerMaxSocial(id, level));
				}
				// After the restart the player's level must read 1, so the raise made before it
				// survives a new start of the program.
				carac.IncreasePlayerLevel("Sonia");
				run.Restart();
				Assert.Equal(1, HostRun.Find<CharacterCarac>("GameData").GetPlayerLevel("Sonia"));
			}
		}
	}
}
