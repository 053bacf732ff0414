// The "Surf" scene: the game object (Pause, SurfBackground with its three flag backgrounds and
// three stretches of sea with their wave faces and pearl layouts) holding the character
// container, which loads "Characters/<Name><Level>_MG03"; the camera that follows the surfer, the
// push action, the shadow, the splashes, the hourglass, the chrono message, the progress bar
// toolkit, the sounds in SurfCharacter's order and the musics.
using UnityEngine;

namespace Host
{
	public static class SurfScene
	{
		/// The desktop key of the push action.
		public const KeyCode Push = KeyCode.Space;

		/// The surfer drops in from high above the water line (y 0).
		public static readonly Vector3 HeroPosition = new Vector3(0f, 20f, 0f);

		/// The flag gate of the first background the surfer meets (the one of background 0 is off);
		/// the next ones follow every 400 (SurfBackground.DIST_BETWEEN_BACKGROUND).
		public const float FirstFlagX = 300f;

		/// The speed at which the backgrounds close in: with the surfer's own (about 3) the first
		/// flag comes after 34 s or so and the next ones every 44 s, about what the first refills
		/// give (48, 46, 44, ...); time held high in the air carries a ride further.
		public const float BackgroundSpeed = 6f;

		/// The faces of the waves: every 40, the first the surfer meets at x 30, a plank turned 50°
		/// about z whose top rises from the water to a crest 8 high (the board leaves it there, or
		/// is thrown off it sooner).
		public const float FirstFaceX = 30f, FaceSpacing = 40f, FaceAngle = 50f, CrestHeight = 8f;

		[Setup]
		public static void Prefabs()
		{
			Tags.Define("LittleBonus", "BigBonus");
			Host.Build.CharacterPrefabs("_MG03", Player);
		}

		static readonly string[] Clips =
		{
			"Game03_idle_horiz", "Game03_idle_up", "Game03_idle_down", "Game03_push_horiz", "Game03_push_up", "Game03_push_down",
			"Game03_land_norm", "Game03_land_strong", "Game03_fly_horiz", "Game03_fly_up", "Game03_fly_down",
		};

		/// The surfer faces +x (the board's pitch turns about its right side); a light board, so
		/// pushing it into the water throws it back up.
		static GameObject Player(string id)
		{
			GameObject root = Host.Build.Object(id + "_MG03");
			root.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			// Gravity off, as SurfCharacter switches it on when the game starts.
			root.Add<Rigidbody>(r =>
			{
				r.mass = 0.02f;
				r.useGravity = false;
			});
			root.Add<BoxCollider>(c => c.size = new Vector3(3f, 0.6f, 3f));
			GameObject model = Host.Build.Object("Model", root.transform);
			var clips = new AnimationClip[Clips.Length];
			for (int i = 0; i < Clips.Length; i++)
			{
				clips[i] = new AnimationClip(Clips[i], 1f) { wrapMode = WrapMode.Loop };
			}
			Host.Build.Animation(model, clips);
			model.Add<SurfAnimation>();
			model.Add<MeshRenderer>();
			Host.Build.Object("Spray", root.transform).Add<ParticleSystem>();
			root.Add<SurfCharacter>(c =>
			{
				GameLayer.Art(c, "tuto_surf");
				c.m_TXLine = Host.Build.Texture("Line-Surf", 256, 8);
				c.m_TXFlag = Host.Build.Texture("Freemium_Action", 32, 32);
				c.m_TXSurf = Host.Build.Texture("Surf-Caveman", 32, 32);
			});
			return root;
		}

		/// A stretch of sea 200 long with its top at y 0, its wave faces and its pearl layouts.
		static GameObject Wave(Transform parent, int index)
		{
			GameObject wave = Host.Build.Object("Wave" + index, parent);
			wave.transform.position = new Vector3(200f * index, 0f, 0f);
			wave.Add<BoxCollider>(c =>
			{
				c.center = new Vector3(0f, -5f, 0f);
				c.size = new Vector3(200f, 10f, 20f);
			});
			// Each layout, at every face: little pearls along the water before it or on the way
			// off it, big ones high in the air past its crest, where a dive's bounce throws the board.
			Vector3[][] layouts =
			{
				new[] { new Vector3(-9f, 0.5f, 0f), new Vector3(-6f, 0.5f, 0f), new Vector3(-3f, 0.5f, 0f) },
				new[] { new Vector3(-5f, 0.5f, 0f), new Vector3(2f, 6f, 0f), new Vector3(12f, 20f, 0f) },
				new[] { new Vector3(-7f, 0.5f, 0f), new Vector3(4f, 8.5f, 0f), new Vector3(12f, 21f, 0f) },
			};
			var layers = new GameObject[layouts.Length];
			for (int l = 0; l < layouts.Length; l++)
			{
				layers[l] = Host.Build.Object("Pearls" + l, wave.transform);
				layers[l].transform.localPosition = Vector3.zero;
			}
			// Each face: a plank 1 thick, its top from 3 under the water up to the crest.
			float angle = FaceAngle * Mathf.Deg2Rad, length = CrestHeight / Mathf.Sin(angle) + 3f;
			Vector3 up = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f), normal = new Vector3(-up.y, up.x, 0f);
			for (float foot = FirstFaceX - 3f * FaceSpacing; foot < 100f; foot += FaceSpacing)
			{
				Vector3 crest = new Vector3(foot + CrestHeight / Mathf.Tan(angle), CrestHeight, 0f);
				GameObject face = Host.Build.Object("Face", wave.transform);
				face.transform.localPosition = crest - up * (length / 2f) - normal * 0.5f;
				face.transform.localRotation = Quaternion.Euler(0f, 0f, FaceAngle);
				face.Add<BoxCollider>(c => c.size = new Vector3(length, 1f, 20f));
				for (int l = 0; l < layouts.Length; l++)
				{
					for (int p = 0; p < layouts[l].Length; p++)
					{
						string tag = layouts[l][p].y > 10f ? "BigBonus" : "LittleBonus";
						GameObject pearl = Host.Build.Object(tag + p, layers[l].transform, tag);
						pearl.transform.localPosition = layouts[l][p] + new Vector3(foot, 0f, 0f);
						pearl.Add<SphereCollider>(c => c.isTrigger = true);
					}
				}
			}
			wave.Add<SurfLayerPearl>(w => w.m_PearlsLayer = layers);
			return wave;
		}

		/// A stretch of shore 400 long: its flag (child 0) and the gate that scores it (child 1).
		static GameObject Background(Transform parent, int index)
		{
			GameObject bg = Host.Build.Object("Background" + index, parent);
			bg.transform.position = new Vector3(400f * index, 0f, 8f);
			Vector3 flag = new Vector3(FirstFlagX - 400f, 0f, -8f);
			Host.Build.Object("Flag", bg.transform).transform.localPosition = flag + new Vector3(0f, 2f, 0f);
			GameObject gate = Host.Build.Object("Trigger", bg.transform);
			gate.transform.localPosition = flag + new Vector3(0f, 30f, 0f);
			gate.Add<BoxCollider>(c =>
			{
				c.isTrigger = true;
				c.size = new Vector3(1f, 60f, 10f);
			});
			return bg;
		}

		[Scene("Surf")]
		public static void Build()
		{
			GameObject game = Host.Build.Object("Game");
			Pause pause = GameLayer.AddPause(game, "tuto_surf");
			pause.m_InputManagerPC.gameObject.name = "InputManagerPC";
			// Under the game, as the retry's "Reset" reaches the camera from there.
			GameObject cameraObject = Host.Build.Object("Z_SurfCamera", game.transform, "MainCamera");
			cameraObject.transform.position = new Vector3(5f, 2.8f, -10f);
			cameraObject.Add<Camera>(c => c.fieldOfView = 82f);
			cameraObject.Add<SurfCamera>();
			var backgrounds = new GameObject[3];
			for (int i = 0; i < backgrounds.Length; i++)
			{
				backgrounds[i] = Background(game.transform, i);
			}
			// Outside the game: a retry's "Reset" would clear the pearls SurfBackground has just laid.
			var waves = new GameObject[3];
			for (int i = 0; i < waves.Length; i++)
			{
				waves[i] = Wave(null, i);
			}
			game.Add<SurfBackground>(b =>
			{
				b.m_Background = backgrounds;
				b.m_Waves = waves;
				b.m_NbWavesPerLevel = 2;
				b.BACKGROUND_SPEED = BackgroundSpeed;
			});
			GameObject container = Host.Build.Object("CharacterContainer", game.transform);
			container.transform.position = HeroPosition;
			container.Add<SurfCharacterContainer>();

			GameObject input = Host.Build.Object("InputManager");
			Host.Build.Object("InputPush", input.transform).Add<inputAction>(a =>
			{
				a.ActionKeyCode = Push;
				a.Zone = new Rect(0f, 0.2f, 1f, 0.8f);
			});
			input.Add<inputManager>();

			Host.Build.Object("UIToolKit").Add<SurfGUI>();
			Host.Build.Object("Shadow");
			Host.Build.Object("SplashEffect").Add<ParticleSystem>();
			Host.Build.Animation(Host.Build.Object("splash_cone"), new AnimationClip("surf_splash", 1f));
			Host.Build.Animation(Host.Build.Object("splash_cone2"), new AnimationClip("surf_splash2", 1f));
			Host.Build.Hourglass(0.45f);
			Sprite score = Host.Build.Object("ChronoScore").Add<Sprite>(s =>
			{
				s.m_ManageDraw = false;
				s.m_Texture = Host.Build.Texture("combo_score", 256, 64);
				s.m_NbFrames = 4;
				s.m_RectDraw = new Rect(0f, 0f, 0.1f, 0.1f);
			});
			Host.Build.Object("ChronoMessage").Add<ComboMessage>(m =>
			{
				m.m_MessageType = ComboMessage.TYPE_MESSAGE.SCORE;
				m.m_TXCombo = Host.Build.Texture("chrono_bonus", 128, 32);
				m.m_SpriteScore = score;
				m.m_SpritePoints = score;
			});

			// SurfCharacter.SOUNDS_NAME order.
			GameLayer.Sounds("Sounds",
				"big_pearl", "bonus_flag", "bonus", "pearl_1", "pearl_2", "pearl_3", "pearl_4", "pearl_5", "pearl_6",
				"pearl_7", "pearl_8", "jumping_1", "jumping_2", "jumping_female_1", "jumping_female_2",
				"jumping_male_1", "jumping_male_2", "landing_1", "landing_2");
			GameLayer.Music();
		}
	}
}
