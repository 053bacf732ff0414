// The program's start: the engine stand-in has no editor or scenes of its own, so this host builds
// the scenes the scripts look up, loads the first one, runs frames and feeds the scripted input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// Marks a static method that builds the scene of that name.
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SceneAttribute : Attribute
	{
		public readonly string Name;

		public SceneAttribute(string name)
		{
			Name = name;
		}
	}

	/// Marks a static method that registers prefabs, textures and tags before the first scene.
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SetupAttribute : Attribute
	{
	}

	public static class Program
	{
		/// The scene the game starts with: the boot scene where the host has one, else GameData.
		public static string FirstScene
		{
			get { return PlayerLoop.HasScene("Boot") ? "Boot" : "GameData"; }
		}

		public static int Main(string[] args)
		{
			// The engine's scripting runtime formats numbers under the invariant culture, whatever the machine's locale.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			TextReader script = Console.In;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--platform":
						Application.platform = args[++i].ToLowerInvariant() == "desktop" ? RuntimePlatform.WindowsPlayer
							: (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i], true);
						break;
					case "--screen":
						string[] size = args[++i].Split('x');
						Screen.width = int.Parse(size[0], CultureInfo.InvariantCulture);
						Screen.height = int.Parse(size[1], CultureInfo.InvariantCulture);
						break;
					case "--script":
						script = new StreamReader(args[++i]);
						break;
					case "--prefs":
						Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.GetFullPath(args[++i]));
						break;
					case "--online":
						// The stand-in has no network: this answers as a connected phone would, so the
						// pearl shop reaches the stand-in store.
						Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
						UnityEngine.Network.testResult = ConnectionTesterStatus.PublicIPIsConnectable;
						break;
					case "--seed":
						UnityEngine.Random.seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
						break;
					default:
						// The game's own flags (-fr, -dut, -sp, -it, -en) are read by the game from the command line.
						break;
				}
			}
			Start();
			string line;
			while ((line = script.ReadLine()) != null)
			{
				if (!Execute(line, Console.Out))
				{
					break;
				}
			}
			PlayerLoop.Quit();
			return 0;
		}

		/// Registers every scene and prefab of the host, then loads the first scene (or the one given).
		public static void Start(string scene = null)
		{
			foreach (MethodInfo m in typeof(Program).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
			{
				if (m.GetCustomAttribute<SetupAttribute>() != null)
				{
					m.Invoke(null, null);
				}
				SceneAttribute attribute = m.GetCustomAttribute<SceneAttribute>();
				if (attribute != null)
				{
					PlayerLoop.RegisterScene(attribute.Name, (Action)Delegate.CreateDelegate(typeof(Action), m));
				}
			}
			PlayerLoop.LoadNow(scene ?? FirstScene);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Application.quitRequested; i++)
			{
				PlayerLoop.Frame();
			}
		}

		/// Runs one command of the script; false at "quit".
		public static bool Execute(string line, TextWriter output)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return true;
			}
			float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
			switch (words[0])
			{
				case "frames":
					Frames(words.Length > 1 ? int.Parse(words[1], CultureInfo.InvariantCulture) : 1);
					break;
				case "key":
					Input.Tap(Key(words[1]));
					break;
				case "hold":
					Input.Hold(Key(words[1]));
					break;
				case "release":
					Input.Release(Key(words[1]));
					break;
				case "click":
					Input.Click(F(1), F(2));
					break;
				case "swipe":
					Input.Swipe(F(1), F(2), F(3), F(4));
					break;
				case "tilt":
					Input.acceleration = new Vector3(F(1), F(2), F(3));
					break;
				case "screen":
					PrintScreen(output);
					break;
				case "quit":
					return false;
				default:
					output.WriteLine("unknown command: " + line);
					break;
			}
			return !Application.quitRequested;
		}

		static KeyCode Key(string name)
		{
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		/// The texts, buttons and pictures the last frame drew, with their rectangles.
		public static void PrintScreen(TextWriter output)
		{
			output.WriteLine("--- screen " + Screen.width + "x" + Screen.height + ", scene " + Application.loadedLevelName + ", frame " + Time.frameCount);
			foreach (GuiItem item in GUI.LastFrame)
			{
				output.WriteLine(item);
			}
			foreach (UIElement element in UIToolkit.Elements)
			{
				if (!element.hidden && element.manager != null && element.manager.gameObject.activeInHierarchy)
				{
					output.WriteLine(element);
				}
			}
			output.WriteLine("---");
		}
	}
}
