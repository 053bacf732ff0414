// Helpers of the host for the parts every mini-game scene shares: the game object with its Pause
// menu, the desktop "InputManager", the "Sounds" and "Music" lists and the art of MainGame.
using UnityEngine;

namespace Host
{
	public static class GameLayer
	{
		/// The keys of the desktop actions, in Pause.PauseNavigation order: Up, Down, Left, Right,
		/// Valid, Back. Back is not Escape: Escape is read by the pause on its own.
		public static readonly KeyCode[] PauseKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.Backspace };

		/// An "InputManager" with one keyboard action per key, in that order.
		public static inputManager InputManager(params KeyCode[] keys)
		{
			GameObject go = Build.Object("InputManager");
			foreach (KeyCode key in keys)
			{
				Build.Object("Input" + key, go.transform).Add<inputAction>(a => a.ActionKeyCode = key);
			}
			return go.Add<inputManager>();
		}

		/// A root object whose children each hold one sound, in the order given.
		public static AudioSource[] Sounds(string name, params string[] clips)
		{
			GameObject root = Build.Object(name);
			var sources = new AudioSource[clips.Length];
			for (int i = 0; i < clips.Length; i++)
			{
				sources[i] = Build.Sound(Build.Object(clips[i], root.transform), clips[i]);
			}
			return sources;
		}

		/// The musics of MainGame: best score, game over, in-game.
		public static AudioSource[] Music()
		{
			return Sounds("Music", "music_best_score", "music_game_over", "music_main");
		}

		/// The Pause menu on the game object, with its keyboard marker (a Sprite outside the game,
		/// awake before the pause that places it) and its sounds.
		public static Pause AddPause(GameObject game, string tutorial)
		{
			inputManager input = InputManager(PauseKeys);
			GameObject marker = Build.Object("PauseMarker");
			Sprite torch = marker.Add<Sprite>(s =>
			{
				s.m_ManageDraw = false;
				s.m_Texture = Build.Texture("torch_anim", 256, 64);
				s.m_NbFrames = 4;
				s.m_FPS = 10f;
				s.m_Type = Sprite.PLAY_TYPE.LOOP;
				s.m_PlayOnAwake = true;
				s.m_RectDraw = new Rect(0f, 0f, 0.04f, 0.08f);
			});
			AudioSource[] sounds = Sounds("PauseSounds", "pause_valid", "pause_open", "pause_select", "pause_back");
			return game.Add<Pause>(p =>
			{
				p.m_TXPause = Build.Texture("Pause", 38, 64);
				p.m_Skin = Build.Skin("SkinGame", 40);
				p.FadeTextures = Build.Texture("fade");
				p.LoadingTexture = Build.Texture("loading");
				p.m_PauseBG = Build.Texture("pause_bg");
				p.m_TutorialScreen = Build.Texture(tutorial);
				p.m_TorchTexture = Build.Texture("torch");
				p.m_PlancheTexture = Build.Texture("planche");
				p.m_InputManagerPC = input;
				p.m_SpriteDrawer = torch;
				p.m_SoundValid = sounds[0];
				p.m_SoundPause = sounds[1];
				p.m_SoundSelect = sounds[2];
				p.m_SoundBack = sounds[3];
			});
		}

		/// The pictures and skin that MainGame draws with; the tutorial picture is named after the game.
		public static void Art(MainGame game, string tutorial)
		{
			game.m_TXPlank = Build.Texture("planche");
			game.m_TXPearl = Build.Texture("pearl");
			game.m_TXComfortBonus = Build.Texture("comfort_bonus");
			game.m_Skin = Build.Skin("SkinGame", 40);
			game.FadeTextures = Build.Texture("fade");
			game.LoadingTexture = Build.Texture("loading");
			game.m_TXTutorialScreen = Build.Texture(tutorial);
			game.m_TXBackgroundGameOver = Build.Texture("gameover_bg");
			game.m_TXTryAgainButton = Build.Texture("try_again");
			game.m_TXBackButton = Build.Texture("back");
			game.m_GameOverFail = Build.Texture("gameover_fail");
			game.m_GameOverWellDone = Build.Texture("gameover_welldone");
		}

		public static Camera MainCamera(Vector3 position)
		{
			GameObject go = Build.Object("Main Camera", null, "MainCamera");
			go.transform.position = position;
			return go.Add<Camera>();
		}
	}
}
