// The "Boot" scene, the first the game starts with: the camera whose PreMainMenuCam shows the
// splash picture, starts the analytics session and loads "MainMenu".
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
		}
	}
}
