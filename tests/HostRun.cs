// Starts the game through the host as the program does, on a PlayerPrefs file of the test's own.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class HostRun : IDisposable
	{
		public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		public readonly StringWriter Log = new StringWriter();

		readonly string m_FirstScene;

		/// The program's start, or straight into the scene given.
		public HostRun(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, string firstScene = null)
		{
			m_FirstScene = firstScene;
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
			Application.platform = platform;
			Application.internetReachability = NetworkReachability.NotReachable;
			UnityEngine.Network.testResult = ConnectionTesterStatus.Error;
			Debug.Errors.Clear();
			Debug.Sink = (type, text) => Log.WriteLine(text);
			Restart();
		}

		/// A new start of the program on the same PlayerPrefs file.
		public void Restart()
		{
			PlayerLoop.Reset();
			UnityEngine.Screen.width = 1024;
			UnityEngine.Screen.height = 768;
			Host.Program.Start(m_FirstScene);
		}

		/// After the splash of a first start, the featured app covers the menu until a click closes it;
		/// the game hears of the close a frame later.
		public const string CloseFeaturedApp = "click 1 1\nframes 3";

		public void Run(params string[] commands)
		{
			foreach (string command in commands.SelectMany(c => c.Split('\n')))
			{
				Host.Program.Execute(command, Log);
			}
		}

		/// Into a scene as the program enters one: GameData (made as the menu makes it) told the
		/// scene, then the loading scene, which sets the scene's physics step, loads it and goes.
		public void Goto(string scene)
		{
			if (GameObject.Find("GameData") == null)
			{
				PlayerLoop.LoadNow("GameData", true);
			}
			Find<GameData>("GameData").SetSceneToLoad(scene);
			PlayerLoop.LoadNow("Empty");
			Run("frames 2");
		}

		/// Whether the last frame drew something with exactly that text.
		public static bool Shows(string text)
		{
			return GUI.LastFrame.Any(i => i.Text == text);
		}

		/// A field of the object or of a class it derives from, public or not.
		public static T Field<T>(object target, string field)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
				{
					return (T)f.GetValue(target);
				}
			}
			throw new MissingFieldException(field);
		}

		public static T Find<T>(string name) where T : Component
		{
			GameObject go = GameObject.Find(name);
			return go == null ? null : go.GetComponent<T>();
		}

		public string Screen()
		{
			var text = new StringWriter();
			Host.Program.PrintScreen(text);
			return text.ToString();
		}

		public void Dispose()
		{
			PlayerLoop.Reset();
			File.Delete(PrefsFile);
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", null);
		}
	}
}
