// Stand-in for UnityEngine.Application, Time, Debug, Screen, SystemInfo and Network (engine API, not
// the engine). Platform, screen size and system language are settings of the stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation,
		Landscape = LandscapeLeft,
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception,
	}

	public static partial class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static SystemLanguage systemLanguage = LanguageFromLocale();
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		public static int targetFrameRate = -1;
		public static string loadedLevelName = string.Empty;
		public static int loadedLevel = -1;

		/// The language of the environment's locale (LANGUAGE, LC_ALL, LC_MESSAGES, LANG), as a device reports its own.
		public static SystemLanguage LanguageFromLocale()
		{
			string locale = null;
			foreach (string name in new[] { "LANGUAGE", "LC_ALL", "LC_MESSAGES", "LANG" })
			{
				locale = Environment.GetEnvironmentVariable(name);
				if (!string.IsNullOrEmpty(locale))
				{
					break;
				}
			}
			// Only six language codes are recognised below; any other code gives Unknown, while a
			// device running Unity reports many more languages.
			string code = (locale ?? string.Empty).Split('_', '.', ':', '-')[0].ToLowerInvariant();
			switch (code)
			{
				case "fr": return SystemLanguage.French;
				case "nl": return SystemLanguage.Dutch;
				case "es": return SystemLanguage.Spanish;
				case "it": return SystemLanguage.Italian;
				case "de": return SystemLanguage.German;
				case "en": return SystemLanguage.English;
				default: return code.Length == 0 || code == "c" || code == "posix" ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(string name)
		{
			PlayerLoop.RequestLoad(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			PlayerLoop.RequestLoad(name, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Async(PlayerLoop.RequestLoad(name, true));
		}

		static AsyncOperation Async(AsyncOperation op)
		{
			if (op != null)
			{
				op.m_Async = true;
			}
			return op;
		}

		public static bool quitRequested { get; private set; }
	}

	public static partial class Time
	{
		/// The fixed step of a frame (a setting), so that runs repeat.
		public static float frameStep = 1f / 30f;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		static float s_Time;
		static float s_Realtime;
		static int s_Frame;

		/// Set by the frame loop while FixedUpdate and the physics step run.
		internal static bool inFixedStep;

		/// Inside FixedUpdate the engine answers the fixed step.
		public static float deltaTime
		{
			// Unity measures each frame's real duration, but this stub always returns frameStep
			// (or fixedDeltaTime inside the fixed step) times timeScale.
			get { return (inFixedStep ? fixedDeltaTime : frameStep) * timeScale; }
		}

		public static float time
		{
			get { return s_Time; }
		}

		public static float realtimeSinceStartup
		{
			get { return s_Realtime; }
		}

		public static int frameCount
		{
			get { return s_Frame; }
		}

		internal static void BeginFrame()
		{
			if (s_Frame > 0)
			{
				s_Time += deltaTime;
				// Real time advances by exactly one frameStep per frame, unaffected by timeScale,
				// rather than following the wall clock as in Unity.
				s_Realtime += frameStep;
			}
			s_Frame++;
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_Realtime = 0f;
			s_Frame = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static partial class Debug
	{
		/// Where the log goes; the host prints it, tests may read it.
		public static Action<LogType, string> Sink = (type, text) => Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
		public static readonly List<string> Errors = new List<string>();

		public static void Log(object message)
		{
			Sink(LogType.Log, Convert.ToString(message, CultureInfo.InvariantCulture));
		}

		public static void LogWarning(object message)
		{
			Sink(LogType.Warning, Convert.ToString(message, CultureInfo.InvariantCulture));
		}

		public static void LogError(object message)
		{
			string text = Convert.ToString(message, CultureInfo.InvariantCulture);
			Errors.Add(text);
			Sink(LogType.Error, text);
		}

		public static void LogException(Exception exception)
		{
			string text = exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace;
			Errors.Add(text);
			Sink(LogType.Exception, text);
		}
	}

	public static partial class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
		public static int sleepTimeout;

		/// <summary>
		/// The fullscreen argument is ignored and the size changes at once, while Unity also
		/// switches fullscreen mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static partial class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static partial class SystemInfo
	{
		/// <summary>
		/// These are fixed values, unlike Unity, which reports the actual device.
		/// </summary>
		public static string deviceModel = "Headless stand-in";
		public static string operatingSystem = "Android OS 4.0.4 / API-15";
		public static int graphicsMemorySize = 256;
		public static int systemMemorySize = 1024;
	}

	public enum ConnectionTesterStatus
	{
		Error = -2,
		Undetermined = -1,
		PrivateIPNoNATPunchthrough = 0,
		PublicIPIsConnectable = 1,
		PublicIPPortBlocked = 2,
		PublicIPNoServerStarted = 3,
		LimitedNATPunchthroughPortRestricted = 4,
		LimitedNATPunchthroughSymmetric = 5,
		NATpunchthroughFullCone = 6,
		NATpunchthroughAddressRestrictedCone = 7,
	}

	public static partial class Network
	{
		/// No network here: the test ends in an error, as on a device without a connection.
		public static ConnectionTesterStatus testResult = ConnectionTesterStatus.Error;

		public static ConnectionTesterStatus TestConnection()
		{
			return testResult;
		}

		/// <summary>
		/// forceTest is ignored and the preset testResult comes back, whereas Unity runs a real
		/// connection test.
		/// </summary>
		public static ConnectionTesterStatus TestConnection(bool forceTest)
		{
			return testResult;
		}
	}
}
