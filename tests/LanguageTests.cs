// The texts in the five languages, as the GameData object's TextManager loads them.
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LanguageTests
	{
		[Fact]
		public void EveryLanguageHoldsTheEnglishIdsAndLoadsFromTheSystemLanguage()
		{
			XmlDocument english = new XmlDocument();
			// The English file is the reference: each id it lists must exist in every other
			// language.
			english.LoadXml(((TextAsset)Resources.Load("Lang/text_en")).ToString());
			XmlNodeList ids = english.DocumentElement.SelectNodes("text");
			Assert.NotEmpty(ids);
			// Without a flag the system language chooses; any other language (German here) falls back to English.
			var languages = new[] {
				(SystemLanguage.French, "Aventure"), (SystemLanguage.Dutch, "Avontuur"), (SystemLanguage.Spanish, "Aventura"),
				(SystemLanguage.Italian, "Avventura"), (SystemLanguage.German, "Adventure") };
			// The system language is changed for each run, so the earlier value is kept here and
			// restored in finally, even when an assertion fails.
			SystemLanguage saved = Application.systemLanguage;
			try
			{
				foreach (var (language, adventure) in languages)
				{
					Application.systemLanguage = language;
					// A new program start for each language, after the system language has been
					// set.
					using (var run = new HostRun())
					{
						run.Run("frames 5");
						Assert.Empty(Debug.Errors);
						TextManager text = HostRun.Find<TextManager>("GameData");
						Assert.Equal(adventure, text.GetLocText("MainMenu_Adventure"));
						foreach (XmlNode node in ids)
						{
							string id = node.Attributes["id"].Value;
							Assert.True(text.TextExist(id), language + " lacks " + id);
							// Placeholders are compared as sorted lists, so a translation may
							// reorder them but must keep the same set, duplicates included.
							Assert.True(Placeholders(node.Attributes["text"].Value) == Placeholders(text.GetLocText(id)), language + " placeholders of " + id);
						}
					}
				}
			}
			finally
			{
				Application.systemLanguage = saved;
			}
		}

		static string Placeholders(string text)
		{
			// Sorting makes "{1} then {0}" and "{0} then {1}" both give "{0},{1}".
			return string.Join(",", Regex.Matches(text, @"\{\d+\}").Select(m => m.Value).OrderBy(v => v));
		}
	}
}
