// The "Boot" scene, the first the game starts with: the camera whose PreMainMenuCam shows the
// splash picture, starts the analytics session and loads "MainMenu"; and the leaderboard SDK's
// "NativeUnityManager", kept across scene loads, whose presence the games check before submitting a score.
using UnityEngine;

namespace Host
{
	public static class BootScene
	{
		[Scene("Boot")]
		public static void Build()
		{
			GameObject cam = Host.Build.Object("Main Camera", null, "MainCamera");
			cam.Add<Camera>();
			cam.Add<PreMainMenuCam>(p => p.SplashTexture = Host.Build.Texture("boot-splash"));
			Object.DontDestroyOnLoad(Host.Build.Object("NativeUnityManager"));
		}
	}
}
