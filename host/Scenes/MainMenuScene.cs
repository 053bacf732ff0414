// The "MainMenu" scene: the menu object with its screens (main buttons, characters, mini-games, team,
// achievements, scores) and the receivers of its messages (pearl shop, offer wall, ad banner), the
// sounds and animators they play, the GameData prefab the first load instantiates, and the objects
// the menu looks up by name: "InputManager", "TapjoyManager", "AskForReview".
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Build creates each sound, animator and shared texture once and hands the same objects to
	/// several menu components, so a change to one of them reaches every screen that holds it.
	/// </summary>
	public static class MainMenuScene
	{
		/// The keys of the six menu actions, in the order of the Menu*Navigation enums.
		public static readonly KeyCode[] MenuKeys =
		{
			KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.Escape,
		};

		/// <summary>
		/// The sounds, animators and shared textures are made before the menu object because the
		/// component initializers below assign them by reference.
		/// </summary>
		[Scene("MainMenu")]
		public static void Build()
		{
			GameObject cam = Host.Build.Object("Main Camera", null, "MainCamera");
			cam.Add<Camera>();

			// Sounds: PurchasePopup finds the first three by these names.
			GameObject valid = Sound("ValidSound");
			GameObject back = Sound("BackSound");
			GameObject select = Sound("SelectSound");
			GameObject swoosh = Sound("SwooshSound");
			// The music is not made with Sound(): its object gets "MusicItem" as the third
			// argument of Object, its own clip and value, and loops, with a MusicMuter on the same
			// object.
			GameObject music = Host.Build.Object("MusicSound", null, "MusicItem");
			Host.Build.Sound(music, "menu-music", 60f).loop = true;
			music.Add<MusicMuter>();

			// The slides: their clips end the transitions the screens wait for.
			GameObject bg = Animator("BGAnimator", 0.8f, "BGMenuEnter", "BGMenuLeave", "BGMenuLeave2", "BGMenuLeave3", "BGMenuLeave4", "BGMenuBack");
			GameObject buttons = Animator("ButtonAnimator", 0.6f, "ButtonMenuEnter", "ButtonMenuLeave");
			// Each mini-game button animator has its own enter and leave clip pair, all 0.6 long;
			// MiniGameSelection gets all four of them and ScoreBoard gets the first two.
			var gameButtons = new[]
			{
				Animator("ButtonMGAnimator1", 0.6f, "ButtonMGEnter", "ButtonMGLeave"),
				Animator("ButtonMGAnimator2", 0.6f, "ButtonMGEnter2", "ButtonMGLeave1"),
				Animator("ButtonMGAnimator3", 0.6f, "ButtonMGEnter3", "ButtonMGLeave2"),
				Animator("ButtonMGAnimator4", 0.6f, "ButtonMGEnter4", "ButtonMGLeave3"),
			};

			// These textures are loaded once and passed to several screens, so all of those
			// screens hold the same Texture2D instances.
			Texture2D back2D = Host.Build.Texture("back"), next2D = Host.Build.Texture("next"), planche = Host.Build.Texture("planche");
			Texture2D torch = Host.Build.Texture("torch"), fade = Host.Build.Texture("fade");
			// The sixteen mini-game icons are shared by MiniGameSelection and ScoreBoard.
			Texture2D[] gameIcons = Host.Build.Textures("minigame", 16);

			GameObject menu = Host.Build.Object("MainMenu");
			menu.Add<MainMenuScript>(m =>
			{
				m.SplashScreens = Host.Build.Textures("splash", 2);
				m.FadeTextures = fade;
				m.LoadingTexture = Host.Build.Texture("loading");
				m.CloserTex = Host.Build.Texture("closer");
				m.BGTexture = Host.Build.Texture("menu-bg");
				m.ButtonTexture = Host.Build.Texture("menu-button");
				m.TorchTexture = torch;
				m.NotificationTexture = Host.Build.Texture("notification");
				m.MusicOn = Host.Build.Texture("music-on");
				m.MusicOff = Host.Build.Texture("music-off");
				m.DiamondTexture = Host.Build.Texture("pearl");
				// GameDataPrefab builds the GameData object inside a prefab scope, apart from the
				// objects this scene builds directly.
				m.PrefabForGameData = GameDataPrefab();
				m.ValidSound = valid;
				m.BackSound = back;
				m.SelectSound = select;
				m.MusicSound = music;
				m.SwooshSound = swoosh;
				m.MenuSkin = Host.Build.Skin("MenuSkin", 40);
				m.BGAnimator = bg;
				m.ButtonAnimator = buttons;
			});
			menu.Add<CharacterSelection>(c =>
			{
				c.BGTexture = Host.Build.Texture("character-bg");
				c.CharactersIcons = Host.Build.Textures("character", 12);
				c.CharactersIconTop = Host.Build.Texture("character-top");
				c.PlancheTexture = planche;
				c.BackTexture = back2D;
				c.NextTexture = next2D;
				c.StarTex = Host.Build.Texture("star");
				c.StarTexGrey = Host.Build.Texture("star-grey");
				c.PowerBar = Host.Build.Texture("bar");
				c.PowerBarColor = Host.Build.Texture("bar-colour");
				c.TorchTexture = torch;
				c.PopupBg = Host.Build.Texture("popup-bg");
				c.PearlCounter = Host.Build.Texture("pearl-counter");
				c.FadeTexture = fade;
				c.ValidSound = valid;
				c.BackSound = back;
				c.SelectSound = select;
				c.SwooshSound = swoosh;
				c.BGAnimator = bg;
			});
			menu.Add<MiniGameSelection>(g =>
			{
				g.BGTexture = Host.Build.Texture("minigame-bg");
				g.BackTexture = back2D;
				g.NextTexture = next2D;
				g.MiniGamesIcons = gameIcons;
				g.PlancheTexture = planche;
				g.ValidSound = valid;
				g.BackSound = back;
				g.SelectSound = select;
				g.SwooshSound = swoosh;
				g.BGAnimator = bg;
				g.ButtonAnimator = gameButtons;
			});
			menu.Add<Achievement>(a =>
			{
				a.BGTexture = Host.Build.Texture("achievement-bg");
				a.BackTexture = back2D;
				a.PlancheTexture = planche;
				a.AchievementsIcon = Host.Build.Textures("achievement-icon", 64);
				a.ValidSound = valid;
				a.BackSound = back;
				a.SelectSound = select;
				a.SwooshSound = swoosh;
				a.BGAnimator = bg;
			});
			menu.Add<ScoreBoard>(s =>
			{
				s.BGTexture = Host.Build.Texture("score-bg");
				s.BackTexture = back2D;
				s.MiniGamesIcons = gameIcons;
				s.PlancheTexture = planche;
				s.BoardBG = Host.Build.Texture("board-bg");
				s.ValidSound = valid;
				s.BackSound = back;
				s.SelectSound = select;
				s.SwooshSound = swoosh;
				s.BGAnimator = bg;
				// A new two-element array holding the first two game button animators, which are
				// also in the four-element array that MiniGameSelection uses.
				s.ButtonAnimator = new[] { gameButtons[0], gameButtons[1] };
			});
			menu.Add<TeamSelection>(t =>
			{
				t.BGTexture = Host.Build.Texture("team-bg");
				t.BackTexture = back2D;
				t.NextTexture = next2D;
				t.PlancheTexture = planche;
				t.TeamTextures = Host.Build.Textures("team", 4);
				t.ValidSound = valid;
				t.BackSound = back;
				t.SelectSound = select;
				t.SwooshSound = swoosh;
				t.BGAnimator = bg;
			});
			// The animated torch that marks the selected button; the menus draw it themselves.
			menu.Add<Sprite>(s =>
			{
				s.m_ManageDraw = false;
				s.m_Texture = Host.Build.Texture("torch-strip", 256, 64);
				s.m_NbFrames = 4;
				s.m_FPS = 12f;
				s.m_Type = Sprite.PLAY_TYPE.LOOP;
				s.m_PlayOnAwake = true;
				s.m_RectDraw = new Rect(0f, 0f, 0.05f, 0.1f);
			});
			menu.Add<PurchasePopup>(p =>
			{
				p.m_TXBackground = Host.Build.Texture("shop-bg");
				p.m_TXPlank = planche;
				p.m_TXPearl = Host.Build.Textures("shop-pearls", 5);
				p.m_TXChoice = Host.Build.Texture("shop-choice");
				p.m_TXFade = fade;
				p.BackTexture = back2D;
				p.NextTexture = next2D;
			});
			menu.Add<TJOfferWallTester>();
			menu.Add<TJFeaturedAppTester>();
			menu.Add<MoPubParser>();
			menu.Add<AdWhirlParser>();
			menu.Add<OFInit>();
			menu.Add<EndOfFlurry>();

			// The six actions are created as children in MenuKeys order: Up, Down, Left, Right,
			// Return, then Escape.
			MakeInputManager(MenuKeys);
			Host.Build.Object("TapjoyManager").Add<TapjoyWrapper>();
			Host.Build.Object("AskForReview").Add<AskForReview>();
		}

		/// "InputManager" with one inputAction child per key, in that order.
		public static GameObject MakeInputManager(params KeyCode[] keys)
		{
			GameObject go = Host.Build.Object("InputManager");
			// Each child name carries its index, so a key that is repeated still gives a distinct
			// name; for example, MenuKeys[5] gives "Action5-Escape".
			for (int i = 0; i < keys.Length; i++)
			{
				// key is a new local on each pass, so each initializer sees its own key even if it
				// runs after the loop has moved on.
				KeyCode key = keys[i];
				Host.Build.Object("Action" + i + "-" + key, go.transform).Add<inputAction>(a =>
				{
					a.ActionKeyCode = key;
					a.ActionKeyCodeName = key.ToString();
				});
			}
			// inputManager is added only after every action child exists.
			go.Add<inputManager>();
			return go;
		}

		/// The GameData template the menu instantiates on its first load.
		static GameObject GameDataPrefab()
		{
			// The return is inside the using block, so the prefab scope is disposed after
			// MakeGameData has built the object and before the caller receives it.
			using (PlayerLoop.BeginPrefab())
			{
				return GameDataScene.MakeGameData();
			}
		}

		static GameObject Sound(string name)
		{
			// The clip has the same name as the object, so "ValidSound" plays the clip
			// "ValidSound", and every sound made here passes 0.5 as the third argument.
			GameObject go = Host.Build.Object(name);
			Host.Build.Sound(go, name, 0.5f);
			return go;
		}

		/// An animator whose clips all last that long; MainMenuAnimSpeed plays them at its speed.
		static GameObject Animator(string name, float length, params string[] clips)
		{
			GameObject go = Host.Build.Object(name);
			var list = new AnimationClip[clips.Length];
			// Every clip gets the same length; for example, BGAnimator gets six clips of 0.8 each,
			// from BGMenuEnter to BGMenuBack.
			for (int i = 0; i < clips.Length; i++)
			{
				list[i] = new AnimationClip(clips[i], length);
			}
			Host.Build.Animation(go, list);
			// MainMenuAnimSpeed is added after the Animation, on the same object.
			go.Add<MainMenuAnimSpeed>();
			return go;
		}
	}
}
