// The "Run" scene (MG06, the beach run): the game root with its score, the runner's container, the
// row spawner with its descriptors, the sand and background lines with their scrollers, the
// destroyer behind the runner, the pool of row elements, the camera, and the input actions in the
// order of NavigAction. The runner prefabs "Characters/<Name><Level>_MG06" carry the clips whose
// events drive the runner's states.
using UnityEngine;

namespace Host
{
	public static class RunScene
	{
		/// World speed of the rows and of the sand at speed factor 1, in units a second.
		const float Speed = 8f;

		[Setup]
		public static void Register()
		{
			Host.Build.CharacterPrefabs("_MG06", id => MakeRunner());
			Resources.Register("Run/Sequence", MakeSequence);
		}

		[Scene("Run")]
		public static void Build()
		{
			MakeInputManager();

			GameObject camera = Host.Build.Object("Main Camera", null, "MainCamera");
			camera.transform.position = new Vector3(0f, 3f, -10f);
			camera.Add<Camera>();
			Host.Build.Animation(camera, new AnimationClip("CameraShakeRun", 0.5f) { wrapMode = WrapMode.Loop });

			GameObject pool = Host.Build.Object("ObstaclesContainer");
			pool.transform.position = new Vector3(0f, -100f, 0f);
			for (int i = 0; i < 6; i++)
			{
				MakeCrate(pool.transform);
				MakeElement(pool.transform, "LowDiamond", "Diamond", 0.5f);
				MakeElement(pool.transform, "HighDiamond", "Diamond", 2.6f);
			}
			for (int i = 0; i < 4; i++)
			{
				MakeElement(pool.transform, "HighBlock", "Plank", 2f, false, new Vector3(1f, 1.4f, 1f));
			}
			for (int i = 0; i < 2; i++)
			{
				MakeElement(pool.transform, "LowBigDiamond", "BigDiamond", 0.5f);
				MakeElement(pool.transform, "HighBigDiamond", "BigDiamond", 2.6f);
				MakeElement(pool.transform, "LowFantom", "FantomItem", 0.5f).Add<FantomItem>();
				MakeElement(pool.transform, "HighFantom", "FantomItem", 2.6f).Add<FantomItem>();
			}
			MakeElement(pool.transform, "LowBonus", "BonusItem", 0.5f);
			MakeElement(pool.transform, "HighBonus", "BonusItem", 2.6f);
			foreach (Transform element in pool.transform)
			{
				element.gameObject.SetActiveRecursively(false);
			}

			GameObject root = Host.Build.Object("BeachRun");
			Sprite flame = MakeFlame(root);
			BeachRun run = root.Add<BeachRun>();
			BeachRunScore score = root.Add<BeachRunScore>();

			// The rows: the spawner's children are its descriptors, one a level, and the rows it makes
			// live under "Sequences", where the game's broadcasts reach their scrollers.
			GameObject rows = Host.Build.Object("Sequences", root.transform);
			GameObject sequenceSpawner = Host.Build.Object("SequenceSpawner", root.transform);
			sequenceSpawner.transform.localPosition = new Vector3(24f, 0f, 0f);
			string[][] levels =
			{
				new[] { "3333", "33103", "0330033", "3033", "00103" },
				new[] { "33105", "3301033", "02033", "4443", "0010710" },
				new[] { "3310403", "0201033", "33010", "44620", "1001" },
				new[] { "1030201", "02010", "3304401", "10101", "20802" },
				new[] { "1020102", "20101", "1090A02", "2020", "10201" },
			};
			var descriptors = new GameObject[levels.Length];
			for (int i = 0; i < levels.Length; i++)
			{
				descriptors[i] = Host.Build.Object("Descriptor" + (i + 1), sequenceSpawner.transform);
				string[] description = levels[i];
				descriptors[i].Add<spawnItemDescriptor>(d => d.Description = description);
			}
			GameObject sequenceTemplate = (GameObject)Resources.Load("Run/Sequence", typeof(GameObject));
			sequenceSpawner.Add<spawner>(s =>
			{
				s.SpawnInterval = 2f;
				s.SpawnItem = sequenceTemplate;
				s.SpawnParent = rows;
				s.SpawnDescriptors = descriptors;
			});

			// The sand and the background behind it: each scroller carries the spawner's container
			// (which moves the spawner on after each spawn) and the pool of tiles the destroyer refills.
			GameObject plageSpawner;
			GameObject plageScroller = MakeLine(root, "Plage", 16f, 2f, -Speed, -6f, false, out plageSpawner);
			GameObject backgroundSpawner;
			GameObject backgroundScroller = MakeLine(root, "Background", 32f, 8f, -Speed / 2f, -8f, true, out backgroundSpawner);

			GameObject runnerContainer = Host.Build.Object("RunnerContainer", root.transform);
			runnerContainer.Add<runnerContainer>(c => c.SequenceSpawner = sequenceSpawner);

			GameObject destroyer = Host.Build.Object("SpawnDestroyer", root.transform);
			destroyer.transform.localPosition = new Vector3(-13f, 0f, 0f);
			destroyer.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(2f, 30f, 30f); });
			destroyer.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			destroyer.Add<spawnDestroyer>();

			GameObject sounds = Host.Build.Object("Sounds", root.transform);
			run.RunnerContainer = runnerContainer;
			run.SequenceSpawner = sequenceSpawner;
			run.PlageSpawner = plageSpawner;
			run.BackgroundSpawner = backgroundSpawner;
			run.PlageScroller = plageScroller;
			run.BackgroundScroller = backgroundScroller;
			run.SoundValid = SoundObject(sounds, "SoundValid");
			run.Skin = Host.Build.Skin("SkinRun", 40);
			run.TutorialScreen = Host.Build.Texture("TutoMG06");
			run.TutorialScreenTV = Host.Build.Texture("TutoMG06TV");
			run.TutorialScreenTVButton1 = Host.Build.Texture("TutoMG06Button1");
			run.TutorialScreenTVButton2 = Host.Build.Texture("TutoMG06Button2");

			score.SoundMusicObject = SoundObject(sounds, "SoundMusic");
			score.SoundMusicBonusObject = SoundObject(sounds, "SoundMusicBonus");
			score.SoundAmbObject = SoundObject(sounds, "SoundAmb");
			score.SoundGameOverObject = SoundObject(sounds, "SoundGameOver");
			score.SoundVictoryObject = SoundObject(sounds, "SoundVictory");
			score.SoundValid = run.SoundValid;
			score.SoundSelect = SoundObject(sounds, "SoundSelect");
			score.SoundPause = SoundObject(sounds, "SoundPause");
			score.SoundSuper = SoundObject(sounds, "SoundSuper");
			score.SoundBigPearl = SoundObject(sounds, "SoundBigPearl");
			score.SoundPearl = new GameObject[8];
			for (int i = 0; i < 8; i++)
			{
				score.SoundPearl[i] = SoundObject(sounds, "SoundPearl" + i);
			}
			score.Skin = run.Skin;
			score.PauseButton = Host.Build.Texture("PauseButton");
			score.Planche = Host.Build.Texture("Planche");
			score.DiamondCounter = Host.Build.Texture("DiamondCounter");
			score.GameButton = new[] { Host.Build.Texture("GameButton"), Host.Build.Texture("GameButtonPressed") };
			score.FadeTextures = Host.Build.Texture("Fade");
			score.LoadingTexture = Host.Build.Texture("Loading");
			score.PauseBG = Host.Build.Texture("PauseBG");
			score.GameOverBG = Host.Build.Texture("GameOverBG");
			score.TutorialScreen = run.TutorialScreen;
			score.TutorialScreenTV = run.TutorialScreenTV;
			score.TutorialScreenTVButton1 = run.TutorialScreenTVButton1;
			score.TutorialScreenTVButton2 = run.TutorialScreenTVButton2;
			score.TryAgainButton = Host.Build.Texture("TryAgain");
			score.BackButton = Host.Build.Texture("Back");
			score.WellDone = Host.Build.Texture("WellDone");
			score.GameOver = Host.Build.Texture("GameOver");
			score.TorchTexture = flame.m_Texture;
		}

		/// The flame cursor of the pause and game-over menus, drawn by the score script itself.
		public static Sprite MakeFlame(GameObject root)
		{
			return root.Add<Sprite>(s =>
			{
				s.m_Texture = Host.Build.Texture("Torch", 256, 64);
				s.m_NbFrames = 4;
				s.m_FPS = 8f;
				s.m_ManageDraw = false;
				s.m_PlayOnAwake = true;
				s.m_Type = Sprite.PLAY_TYPE.LOOP;
				s.m_RectDraw = new Rect(0f, 0f, 0.04f, 0.1f);
			});
		}

		public static GameObject SoundObject(GameObject parent, string name)
		{
			GameObject go = Host.Build.Object(name, parent.transform);
			Host.Build.Sound(go, name);
			return go;
		}

		/// The actions in NavigAction order: slide, jump, valid, back, down, up. On phones the two
		/// game actions are the bottom halves of the screen.
		static void MakeInputManager()
		{
			GameObject input = Host.Build.Object("InputManager");
			Action(input, "Slide", KeyCode.S, new Rect(0f, 0f, 0.5f, 0.3f));
			Action(input, "Jump", KeyCode.Space, new Rect(0.5f, 0f, 0.5f, 0.3f));
			Action(input, "Valid", KeyCode.Return, new Rect());
			Action(input, "Back", KeyCode.Backspace, new Rect());
			Action(input, "Down", KeyCode.DownArrow, new Rect());
			Action(input, "Up", KeyCode.UpArrow, new Rect());
			input.Add<inputManager>();
		}

		public static void Action(GameObject input, string name, KeyCode key, Rect zone)
		{
			Host.Build.Object(name, input.transform).Add<inputAction>(a =>
			{
				a.ActionKeyCode = key;
				a.ActionKeyCodeName = key.ToString();
				a.Zone = zone;
			});
		}

		/// A scenery line: the scroller holds the spawner's container and the pool of tiles. Tiles
		/// carry a trigger low under the course, so the destroyer takes them back into the pool.
		static GameObject MakeLine(GameObject root, string name, float size, float interval, float speed, float colliderY, bool twoAhead, out GameObject spawnerObject)
		{
			GameObject scroller = Host.Build.Object(name + "Scroller", root.transform);
			scroller.Add<scrollAxis>(s => { s.ScrollXSpeed = speed; s.MoveAtStartup = false; });
			GameObject container = Host.Build.Object("SpawnerContainer", scroller.transform);
			if (twoAhead)
			{
				container.Add<backgroundSpawnContainer2>(c => c.SpawnSizeX = size);
			}
			else
			{
				container.Add<backgroundSpawnContainer>(c => c.SpawnSizeX = size);
			}
			GameObject old = Host.Build.Object("OldSpawnItem", scroller.transform);
			for (int i = 0; i < 3; i++)
			{
				GameObject tile = Host.Build.Object(name + "Tile", old.transform);
				tile.Add<BoxCollider>(b => { b.isTrigger = true; b.center = new Vector3(0f, colliderY, 0f); b.size = new Vector3(size, 1f, 1f); });
				tile.SetActive(false);
			}
			spawnerObject = Host.Build.Object(name + "Spawner", container.transform);
			spawnerObject.Add<spawner>(s =>
			{
				s.SpawnInterval = interval;
				s.SpawnParent = scroller;
				s.OldItemParent = old;
				s.reuseOldInstance = true;
			});
			return scroller;
		}

		/// A row element: its root (the name the descriptor's code stands for), a positioner at the
		/// element's height and the collider under it, the name the runner reads.
		static GameObject MakeElement(Transform pool, string name, string colliderName, float y, bool trigger = true, Vector3? size = null)
		{
			GameObject element = Host.Build.Object(name, pool);
			GameObject positioner = Host.Build.Object(name + "Positioner", element.transform);
			positioner.transform.localPosition = new Vector3(0f, y, 0f);
			GameObject body = Host.Build.Object(colliderName, positioner.transform);
			body.Add<BoxCollider>(b => { b.isTrigger = trigger; b.size = size ?? new Vector3(0.6f, 0.6f, 0.6f); });
			return body;
		}

		/// A crate on the sand, with its explosion and its broken pieces beside it.
		static void MakeCrate(Transform pool)
		{
			GameObject crate = MakeElement(pool, "LowBlock", "Crate", 0.5f, false, Vector3.one);
			crate.Add<Crate>();
			Transform positioner = crate.transform.parent;
			Host.Build.Object("ExplosionEmitter", positioner).Add<ParticleEmitter>(e => e.emit = false);
			Host.Build.Sound(Host.Build.Object("crate_broken_01", positioner), "crate_broken_01");
		}

		/// The row: blocks 0.05 apart in its own space, so a scale of 20 makes them a unit apart. Its
		/// trigger, low under the course, spans the row for the destroyer.
		static GameObject MakeSequence()
		{
			GameObject row = Host.Build.Object("RunSequence");
			row.transform.localScale = new Vector3(20f, 20f, 20f);
			row.Add<sequence>();
			row.Add<scrollAxis>(s => s.ScrollXSpeed = -Speed);
			row.Add<BoxCollider>(b => { b.isTrigger = true; b.center = new Vector3(0.3f, -0.2f, 0f); b.size = new Vector3(0.7f, 0.05f, 0.05f); });
			return row;
		}

		static GameObject MakeRunner()
		{
			GameObject go = Host.Build.Object("Runner");
			Host.Build.Animation(go,
				new AnimationClip("Game06_Run_Event", 0.6f, (0.05f, "OnStep1"), (0.2f, "OnStep2"), (0.35f, "OnStep3"), (0.5f, "OnStep4")) { wrapMode = WrapMode.Loop },
				new AnimationClip("Game06_Jump_Event", 0.8f, (0f, "OnJumpSound"), (0.25f, "EndJump"), (0.8f, "EndFly")),
				new AnimationClip("Game06_Drop_Event", 0.4f, (0.2f, "EndDrop"), (0.4f, "EndLanding")),
				new AnimationClip("Game06_Slide_Event", 1.2f, (0f, "OnSlideSound"), (0.1f, "EndCrouch"), (1.2f, "EndSlide")),
				new AnimationClip("Game06_Raise_Event", 0.3f, (0.3f, "EndRaise")),
				new AnimationClip("Game06_LowFall_Event", 1f, (0.1f, "OnOuchSound"), (1f, "EndFall")),
				new AnimationClip("Game06_HighFall_Event", 1f, (0.1f, "OnOuchSound"), (1f, "EndFall")));
			go.Add<BoxCollider>(b => { b.center = RunnerPose.Standing; b.size = RunnerPose.StandingSize; });
			go.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			go.Add<RunnerPose>();

			GameObject shadow = Host.Build.Object("RunnerShadow", go.transform);
			Host.Build.Animation(shadow,
				new AnimationClip("RunnerShadowJump", 0.3f), new AnimationClip("RunnerShadowHighIdle", 0.5f),
				new AnimationClip("RunnerShadowDrop", 0.3f), new AnimationClip("RunnerShadowIdle", 0.5f),
				new AnimationClip("RunnerShadowLowFall", 1f), new AnimationClip("RunnerShadowHighFall", 1f));
			GameObject dust = Host.Build.Object("DustEmitter", go.transform);
			dust.Add<ParticleEmitter>(e => e.emit = false);

			go.Add<runnerAnim>(a => a.RunnerShadow = shadow);
			go.Add<runner>(r =>
			{
				r.SoundStep1GameObject = SoundObject(go, "Step1");
				r.SoundStep2GameObject = SoundObject(go, "Step2");
				r.SoundStep3GameObject = SoundObject(go, "Step3");
				r.SoundStep4GameObject = SoundObject(go, "Step4");
				r.SoundJumpGameObject = new[] { SoundObject(go, "Jump1"), SoundObject(go, "Jump2") };
				r.SoundSlideGameObject = SoundObject(go, "Slide");
				r.SoundOuchGameObject = SoundObject(go, "Ouch");
				r.DustEmitter = dust;
			});
			return go;
		}
	}

	/// Stands in for the runner clips' curves, which the engine stand-in does not sample: while the
	/// jump or the drop plays the runner's body is up in the air, while the slide or the rise plays it
	/// is low on the sand.
	public class RunnerPose : MonoBehaviour
	{
		public static readonly Vector3 Standing = new Vector3(0f, 1f, 0f);
		public static readonly Vector3 StandingSize = new Vector3(0.6f, 2f, 0.6f);

		public void LateUpdate()
		{
			var body = GetComponent<BoxCollider>();
			if (animation.IsPlaying("Game06_Jump_Event") || animation.IsPlaying("Game06_Drop_Event"))
			{
				body.center = new Vector3(0f, 2.6f, 0f);
				body.size = StandingSize;
			}
			else if (animation.IsPlaying("Game06_Slide_Event") || animation.IsPlaying("Game06_Raise_Event"))
			{
				body.center = new Vector3(0f, 0.4f, 0f);
				body.size = new Vector3(0.6f, 0.8f, 0.6f);
			}
			else
			{
				body.center = Standing;
				body.size = StandingSize;
			}
		}
	}
}
