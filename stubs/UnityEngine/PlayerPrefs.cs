// Stand-in for UnityEngine.PlayerPrefs (engine API, not the engine): kept in a file whose path is a
// setting (UNITY_PLAYERPREFS, else PlayerPrefs.txt beside the program); written by Save and at quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		/// <summary>
		/// Values live in a tab-separated text file here. Unity keeps them in a platform store,
		/// such as the registry on Windows.
		/// </summary>
		static Dictionary<string, object> s_Values;

		public static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					Reload();
				}
				return s_Values;
			}
		}

		/// Reads the file again, dropping what was not saved (a restart of the program).
		public static void Reload()
		{
			s_Values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i": s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "f": s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
					default: s_Values[key] = value; break;
				}
			}
		}

		public static void Save()
		{
			var lines = Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
				(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t"
				+ Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? string.Empty;
		}
	}
}
