// The "Swim" scene (MG07, the underwater swim): the game root with its score, the swimmer's
// container, the swim spawner with its pools of static and shark sequences, the sequence container
// and the ground scroller, the destroyers behind the swimmer, the pool of course items with the
// colour maps that lay them out, the background spawner, the camera, and the input actions in the
// order of NavigActionSwim. The swimmer prefabs "Characters/<Name><Level>_MG07" carry the clips
// whose EndFall event ends the swim.
using UnityEngine;

namespace Host
{
	public static class SwimScene
	{
		/// World speed of the sequences at speed factor 1: a static and a shark sequence, each 12.8
		/// wide, every 10 seconds.
		const float Speed = 2.56f;

		[Setup]
		public static void Register()
		{
			Host.Build.CharacterPrefabs("_MG07", id => MakeSwimmer());
		}

		[Scene("Swim")]
		public static void Build()
		{
			// Back, down, the dive, up, valid. On phones the dive is a touch low on the screen.
			GameObject input = Host.Build.Object("InputManager");
			RunScene.Action(input, "Back", KeyCode.Backspace, new Rect());
			RunScene.Action(input, "Down", KeyCode.DownArrow, new Rect());
			RunScene.Action(input, "Dive", KeyCode.Space, new Rect(0f, 0f, 1f, 0.7f));
			RunScene.Action(input, "Up", KeyCode.UpArrow, new Rect());
			RunScene.Action(input, "Valid", KeyCode.Return, new Rect());
			input.Add<inputManager>();

			GameObject root = Host.Build.Object("SwimRun");
			Sprite flame = RunScene.MakeFlame(root);
			SwimRun run = root.Add<SwimRun>();
			SwimRunScore score = root.Add<SwimRunScore>();

			// The course items, hidden by SequenceCreator at start and lent to the sequences by name.
			GameObject pool = Host.Build.Object("ObstaclesContainer", root.transform);
			pool.transform.localPosition = new Vector3(0f, -100f, 0f);
			pool.Add<SequenceCreator>(c => c.SequenceDescription = Maps());
			for (int i = 0; i < 12; i++)
			{
				Pickup(pool, "Pearl");
			}
			for (int i = 0; i < 4; i++)
			{
				Pickup(pool, "BigPearl");
			}
			for (int i = 0; i < 3; i++)
			{
				Pickup(pool, "Fantom");
				Pickup(pool, "O2Bonus");
			}
			for (int i = 0; i < 6; i++)
			{
				GameObject jellyfish = Host.Build.Object("Jellyfish", pool.transform);
				GameObject body = Host.Build.Object("Jellyfish", jellyfish.transform);
				body.Add<BoxCollider>(b => b.size = new Vector3(1f, 0.8f, 1f));
				Host.Build.Animation(body, new AnimationClip("Game07_JellyfishIdle", 5f) { wrapMode = WrapMode.Loop });
				body.Add<JellyAnim>();

				GameObject shark = Host.Build.Object("Shark", pool.transform);
				shark.Add<BoxCollider>(b => b.size = new Vector3(1f, 0.3f, 1f));
				Host.Build.Animation(shark, new AnimationClip("Game07_SharkSwim", 5f) { wrapMode = WrapMode.Loop });
				shark.Add<SharkAnim>();
			}
			for (int i = 0; i < 2; i++)
			{
				MakeBubbleSpawner(pool);
			}

			// The swim spawner sits under its anchor, whose place is where sequences start; its own
			// children are the pooled sequences, four of each kind.
			GameObject sequences = Host.Build.Object("SequenceContainer", root.transform);
			Host.Build.Object("SpawnAnchor", sequences.transform);
			GameObject anchor = Host.Build.Object("SpawnerAnchor", root.transform);
			anchor.transform.localPosition = new Vector3(16f, 3.5f, 0f);
			GameObject swimSpawner = Host.Build.Object("SwimSpawner", anchor.transform);
			var statics = new GameObject[4];
			var sharks = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				statics[i] = MakeSequence(swimSpawner, "StaticSequence").gameObject;
				statics[i].Add<StaticSequence>();
				sharks[i] = MakeSequence(swimSpawner, "SharkSequence").gameObject;
				sharks[i].Add<SharkSequence>();
			}
			swimSpawner.Add<SwimSpawner>(s =>
			{
				s.ObstacleContainer = pool;
				s.SpawnParent = sequences;
				s.StaticSequenceList = statics;
				s.SharkSequenceList = sharks;
			});

			GameObject ground = Host.Build.Object("GroundContainer", root.transform);
			ground.Add<scrollAxis>(s => { s.ScrollXSpeed = -Speed; s.MoveAtStartup = false; });

			GameObject runnerContainer = Host.Build.Object("RunnerContainer", root.transform);
			runnerContainer.transform.localPosition = new Vector3(0f, 3f, 0f);

			GameObject camera = Host.Build.Object("Main Camera", root.transform, "MainCamera");
			camera.transform.localPosition = new Vector3(0f, 3.5f, -10f);
			Camera cam = camera.Add<Camera>();
			Host.Build.Animation(camera, new AnimationClip("CameraShakeSwim", 0.5f) { wrapMode = WrapMode.Loop });
			camera.Add<SwimCamera>(c => c.RunnerContainer = runnerContainer);
			runnerContainer.Add<SwimRunContainer>(c =>
			{
				c.ObstaclesSpawner = swimSpawner;
				c.AllCamera = new[] { cam };
			});

			GameObject destroyer = Host.Build.Object("SequenceDestroyer", root.transform);
			destroyer.transform.localPosition = new Vector3(-14f, 3.5f, 0f);
			destroyer.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(2f, 40f, 10f); });
			destroyer.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			destroyer.Add<spawnDestroyerSwimSequence>(d => d.OldSequenceContainer = swimSpawner);

			MakeBackground(root);

			GameObject sounds = Host.Build.Object("Sounds", root.transform);
			run.RunnerContainer = runnerContainer;
			run.SequenceSpawner = swimSpawner;
			run.PlageScroller = ground;
			run.SoundValid = RunScene.SoundObject(sounds, "SoundValid");
			run.Skin = Host.Build.Skin("SkinSwim", 40);
			run.TutorialScreen = Host.Build.Texture("TutoMG07");
			run.TutorialScreenTV = Host.Build.Texture("TutoMG07TV");
			run.TutorialScreenTVButton1 = Host.Build.Texture("TutoMG07Button1");

			score.SoundMusicObject = RunScene.SoundObject(sounds, "SoundMusic");
			score.SoundMusicBonusObject = RunScene.SoundObject(sounds, "SoundMusicBonus");
			score.SoundAmbObject = RunScene.SoundObject(sounds, "SoundAmb");
			score.SoundGameOverObject = RunScene.SoundObject(sounds, "SoundGameOver");
			score.SoundVictoryObject = RunScene.SoundObject(sounds, "SoundVictory");
			score.SoundValid = run.SoundValid;
			score.SoundSelect = RunScene.SoundObject(sounds, "SoundSelect");
			score.SoundPause = RunScene.SoundObject(sounds, "SoundPause");
			score.SoundSuper = RunScene.SoundObject(sounds, "SoundSuper");
			score.SoundBigPearl = RunScene.SoundObject(sounds, "SoundBigPearl");
			score.SoundPearl = new GameObject[8];
			for (int i = 0; i < 8; i++)
			{
				score.SoundPearl[i] = RunScene.SoundObject(sounds, "SoundPearl" + i);
			}
			score.Skin = run.Skin;
			score.PauseButton = Host.Build.Texture("PauseButton");
			score.Planche = Host.Build.Texture("Planche");
			score.DiamondCounter = Host.Build.Texture("DiamondCounter");
			score.O2Bg = Host.Build.Texture("O2Bg");
			score.O2Bulle = Host.Build.Texture("O2Bulle");
			score.O2BulleRed = Host.Build.Texture("O2BulleRed");
			score.O2Planche = Host.Build.Texture("O2Planche");
			score.FadeTextures = Host.Build.Texture("Fade");
			score.LoadingTexture = Host.Build.Texture("Loading");
			score.PauseBG = Host.Build.Texture("PauseBG");
			score.GameOverBG = Host.Build.Texture("GameOverBG");
			score.TutorialScreen = run.TutorialScreen;
			score.TutorialScreenTV = run.TutorialScreenTV;
			score.TutorialScreenTVButton1 = run.TutorialScreenTVButton1;
			score.TryAgainButton = Host.Build.Texture("TryAgain");
			score.BackButton = Host.Build.Texture("Back");
			score.WellDone = Host.Build.Texture("WellDone");
			score.GameOver = Host.Build.Texture("GameOver");
			score.TorchTexture = flame.m_Texture;
			score.SwimSpawnerObject = swimSpawner;
			score.RunnerContainerObject = runnerContainer;
			score.GroundContainer = ground;
			score.SequenceContainer = sequences;
		}

		/// A pooled sequence: a map spans one unit of its own space, so the scale makes it 12.8 wide
		/// and 8 rows high. Its trigger spans it for the destroyer.
		static Transform MakeSequence(GameObject swimSpawner, string name)
		{
			GameObject sequence = Host.Build.Object(name, swimSpawner.transform);
			sequence.transform.localScale = new Vector3(12.8f, 8f, 1f);
			sequence.Add<scrollAxis>(s => s.ScrollXSpeed = -Speed);
			sequence.Add<BoxCollider>(b => b.isTrigger = true);
			sequence.SetActive(false);
			return sequence.transform;
		}

		/// A pickup: its root, a body, and the trigger under it named as the swimmer reads it.
		static void Pickup(GameObject pool, string name)
		{
			GameObject item = Host.Build.Object(name, pool.transform);
			GameObject body = Host.Build.Object(name + "Body", item.transform);
			Host.Build.Object(name, body.transform).Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 0.3f; });
		}

		/// The oxygen carrier on the sea floor and the bubbles it lets rise.
		static void MakeBubbleSpawner(GameObject pool)
		{
			GameObject carrier = Host.Build.Object("O2Spawner", pool.transform);
			carrier.Add<BoxCollider>(b => b.size = new Vector3(0.6f, 0.6f, 0.6f));
			GameObject bubbles = Host.Build.Object("BubbleContainer", carrier.transform);
			GameObject spawned = Host.Build.Object("SpawnBubbleContainer", carrier.transform);
			for (int i = 0; i < 4; i++)
			{
				GameObject bubble = Host.Build.Object("Bubble", bubbles.transform);
				GameObject body = Host.Build.Object("BubbleBody", bubble.transform);
				Host.Build.Object("Oxygen", body.transform).Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 0.6f; });
			}
			GameObject pop = RunScene.SoundObject(carrier, "PopSound");
			carrier.Add<BubbleSpawner>(b =>
			{
				b.BubbleContainer = bubbles;
				b.SpawnBubbleContainer = spawned;
				b.PopSound = pop;
			});
		}

		/// The background: tiles let out every 25.6 units by their spawner, each with its caustics
		/// and the decorations the descriptor chooses from, taken back into the pool by a destroyer
		/// below the course; and the far background, moved 900 on when it leaves its own destroyer.
		static void MakeBackground(GameObject root)
		{
			GameObject line = Host.Build.Object("SwimBgLine", root.transform);
			GameObject container = Host.Build.Object("SpawnerContainer", line.transform);
			GameObject old = Host.Build.Object("OldSpawnItem", line.transform);
			GameObject first = null;
			for (int i = 0; i < 5; i++)
			{
				GameObject tile = Host.Build.Object("SwimBgTile", i == 0 ? line.transform : old.transform);
				GameObject caustic = Host.Build.Object("Caustic", tile.transform);
				Host.Build.Animation(caustic, new AnimationClip("Game07_CausticX", 2f) { wrapMode = WrapMode.Loop });
				Host.Build.Object("Rocks", tile.transform);
				Host.Build.Object("Weeds", tile.transform);
				tile.Add<SwimBg>(b => b.FirstCaustic = caustic);
				tile.Add<scrollAxis>(s => { s.ScrollXSpeed = -Speed; s.MoveAtStartup = i == 0; });
				tile.Add<BoxCollider>(b => { b.isTrigger = true; b.center = new Vector3(0f, -30f, 0f); b.size = new Vector3(25.6f, 1f, 1f); });
				if (i == 0)
				{
					first = tile;
				}
				else
				{
					tile.SetActive(false);
				}
			}
			GameObject bgSpawner = Host.Build.Object("SwimBgSpawner", container.transform);
			bgSpawner.transform.localPosition = new Vector3(25.6f, 0f, 0f);
			GameObject descriptor = Host.Build.Object("BgDescriptor", bgSpawner.transform);
			descriptor.Add<spawnItemDescriptor>(d => d.Description = new[] { "Rocks", "Weeds" });
			bgSpawner.Add<SwimBgSpawner>(s =>
			{
				s.SpawnInterval = 10f;
				s.SpawnParent = line;
				s.OldItemParent = old;
				s.reuseOldInstance = true;
				s.PreviousBg = first;
				s.SpawnDescriptors = new[] { descriptor, descriptor, descriptor, descriptor };
			});
			GameObject destroyer = Host.Build.Object("BgDestroyer", root.transform);
			destroyer.transform.localPosition = new Vector3(-40f, -30f, 0f);
			destroyer.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(2f, 4f, 10f); });
			destroyer.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			destroyer.Add<spawnDestroyer>();

			GameObject far = Host.Build.Object("SwimFarBg", root.transform);
			far.Add<scrollAxis>(s => s.ScrollXSpeed = -Speed / 4f);
			for (int i = 0; i < 2; i++)
			{
				GameObject bg = Host.Build.Object("SwimBgCollider", far.transform);
				bg.transform.localPosition = new Vector3(450f * i, 0f, 0f);
				bg.Add<BoxCollider>(b => { b.isTrigger = true; b.center = new Vector3(0f, -50f, 0f); b.size = new Vector3(450f, 1f, 1f); });
			}
			GameObject farDestroyer = Host.Build.Object("FarBgDestroyer", root.transform);
			farDestroyer.transform.localPosition = new Vector3(-240f, -50f, 0f);
			farDestroyer.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(2f, 4f, 10f); });
			farDestroyer.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			farDestroyer.Add<spawnDestroyerSwimBg>();
		}

		/// The maps, 40 columns by 8 rows (row 0 at the sea floor): white pearl, green big pearl,
		/// cyan ghost, magenta oxygen, red jellyfish, blue oxygen carrier, black shark. Four maps a
		/// level, harder as the level rises; the top rows, where the swimmer floats, stay free of
		/// jellyfish and sharks.
		public static Texture2D[] Maps()
		{
			var maps = new Texture2D[20];
			for (int level = 0; level < 5; level++)
			{
				for (int n = 0; n < 4; n++)
				{
					Texture2D map = Host.Build.Texture("SwimMap" + (level * 4 + n), 40, 8);
					int row = (n * 2 + level) % 6 + 1;
					for (int x = 4; x < 36; x += 3)
					{
						map.SetPixel(x, row, Color.white);
					}
					map.SetPixel(20, (row + 3) % 8, Color.green);
					if (n == 0)
					{
						map.SetPixel(30, 4, Color.magenta);
					}
					if (n == 1)
					{
						map.SetPixel(12, 0, Color.blue);
					}
					if (n == 3)
					{
						map.SetPixel(26, (row + 2) % 8, Color.cyan);
					}
					for (int j = 0; j < level; j++)
					{
						map.SetPixel(8 + j * 7, 1 + (row + 3 + j) % 5, Color.red);
					}
					for (int j = 0; j < level; j++)
					{
						map.SetPixel(14 + j * 6, 1 + (row + 4 + 2 * j) % 5, Color.black);
					}
					maps[level * 4 + n] = map;
				}
			}
			return maps;
		}

		static GameObject MakeSwimmer()
		{
			GameObject go = Host.Build.Object("Swimmer");
			Host.Build.Animation(go,
				new AnimationClip("Game07_Idle_Event", 1f) { wrapMode = WrapMode.Loop },
				new AnimationClip("Game07_Swim_Event", 1f) { wrapMode = WrapMode.Loop },
				new AnimationClip("Game07_SwimUp_Event", 1f) { wrapMode = WrapMode.Loop },
				new AnimationClip("Game07_SwimDown_Event", 1f) { wrapMode = WrapMode.Loop },
				new AnimationClip("Game07_Impact_Event", 1f, (1f, "EndFall")),
				new AnimationClip("Game07_ImpactShark_Event", 1.5f, (1.5f, "EndFall")));
			go.Add<SphereCollider>(s => s.radius = 0.4f);
			go.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			GameObject bubbles = Host.Build.Object("BubbleEmitter", go.transform);
			bubbles.Add<ParticleSystem>();
			go.Add<SwimRunnerAnim>();
			go.Add<SwimRunner>(s =>
			{
				s.MinY = 0f;
				s.MaxY = 6.5f;
				s.BubbleEmitter = bubbles;
				s.OuchSound = RunScene.SoundObject(go, "Ouch");
				s.BreathSound = new[] { RunScene.SoundObject(go, "Breath1"), RunScene.SoundObject(go, "Breath2") };
			});
			return go;
		}
	}
}
