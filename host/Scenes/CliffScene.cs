// The "CliffJumping" scene: the game object (Pause, the jump sequences) holding the character
// container, which loads "Characters/<Name><Level>_MG01"; the camera that scrolls up to the hero,
// the pearl pool, the objective icons, the water trigger that ends a dive, the splashes, the roll
// actions, the sounds in CliffCharacter's order and the musics.
using UnityEngine;

namespace Host
{
	public static class CliffScene
	{
		/// The desktop keys of the actions, in CliffCharacter.JumperAction order: roll back, roll
		/// front, skip the camera scroll.
		public static readonly KeyCode[] Keys = { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Space };

		/// The pearls sit on the line the hero falls along.
		public static readonly Vector3 HeroPosition = new Vector3(1f, 0f, 0f);

		[Setup]
		public static void Prefabs()
		{
			Tags.Define("LittleBonus", "BigBonus");
			Host.Build.CharacterPrefabs("_MG01", Player);
		}

		/// The diver: CliffCharacter with its clips, and a kinematic body so the triggers reach it.
		static GameObject Player(string id)
		{
			GameObject root = Host.Build.Object(id + "_MG01");
			Host.Build.Animation(root,
				new AnimationClip("Game01_idle", 2f) { wrapMode = WrapMode.Loop },
				new AnimationClip("Game01_jump", 1.5f),
				new AnimationClip("Game01_jump_straight", 1f) { wrapMode = WrapMode.Loop },
				new AnimationClip("Game01_jump_roll_start", 0.2f),
				new AnimationClip("Game01_jump_roll", 0.5f) { wrapMode = WrapMode.Loop },
				new AnimationClip("Game01_jump_roll_end", 0.2f),
				new AnimationClip("Game01_impact_foot", 1f),
				new AnimationClip("Game01_impact_hands", 1f),
				new AnimationClip("Game01_impact_torso", 1f),
				new AnimationClip("Game01_impact_back", 1f));
			root.Add<Rigidbody>(r =>
			{
				r.isKinematic = true;
				r.useGravity = false;
			});
			root.Add<BoxCollider>(c => c.size = new Vector3(0.5f, 1.8f, 0.5f));
			root.Add<CliffCharacter>(c =>
			{
				GameLayer.Art(c, "tuto_cliff");
				c.m_TextureActionLeft = Host.Build.Texture("action_roll_back");
				c.m_TextureActionRight = Host.Build.Texture("action_roll_front");
				c.m_TXNext = Host.Build.Texture("next");
				c.m_TXBackgroundScore = Host.Build.Texture("cliff_score_bg", 64, 96);
				c.m_ObjectivesCadre = Host.Build.Texture("Cadre_Rotation", 32, 96);
				c.m_TXFlammes = Host.Build.Texture("Flammes", 320, 64);
				c.m_TXTorch = Host.Build.Texture("Torche_Eteinte", 32, 64);
				c.m_TXGobelet = Host.Build.Texture("Gobelet", 32, 32);
				c.m_TXValidate = Host.Build.Texture("validate", 64, 32);
				c.m_TXValidatePerfect = Host.Build.Texture("validate_perfect", 64, 32);
				c.m_TXFail = Host.Build.Texture("fail", 64, 32);
			});
			return root;
		}

		/// One jump: its height, its flip actions, its entry and its pearls.
		static void Sequence(Transform parent, int height, CliffAction.TYPE type1, int flips1, CliffAction.TYPE type2, int flips2,
			CliffActionDiving.POS_DIVING entry, int pearls, int bigPearls)
		{
			Host.Build.Object("Sequence" + parent.childCount, parent).Add<CliffSequence>(s =>
			{
				s.m_Height = height;
				s.m_Diving = new CliffActionDiving { m_Diving = entry };
				s.m_NbPickup = pearls;
				s.m_NbBigPickup = bigPearls;
				s.m_Actions = new[]
				{
					new CliffAction { m_Type = type1, m_NbFlip = flips1 },
					new CliffAction { m_Type = type2, m_NbFlip = flips2 },
				};
			});
		}

		/// Thirteen jumps, the last three looping (CliffManageSequences goes back to the 13th).
		static CliffManageSequences Sequences(Transform parent)
		{
			GameObject go = Host.Build.Object("Sequences", parent);
			Transform t = go.transform;
			const CliffAction.TYPE Front = CliffAction.TYPE.FRONT_FLIP, Back = CliffAction.TYPE.BACK_FLIP, None = CliffAction.TYPE.NONE;
			Sequence(t, 20, Front, 1, None, 0, CliffActionDiving.POS_DIVING.POS_12H, 3, 1);
			Sequence(t, 20, Back, 1, None, 0, CliffActionDiving.POS_DIVING.POS_12H, 3, 1);
			Sequence(t, 20, None, 0, None, 0, CliffActionDiving.POS_DIVING.ROLL, 3, 0);
			Sequence(t, 25, Front, 1, Back, 1, CliffActionDiving.POS_DIVING.POS_12H, 4, 1);
			Sequence(t, 25, Front, 2, None, 0, CliffActionDiving.POS_DIVING.POS_6H, 4, 1);
			Sequence(t, 30, Back, 2, None, 0, CliffActionDiving.POS_DIVING.POS_3H, 4, 1);
			Sequence(t, 30, Front, 1, Back, 1, CliffActionDiving.POS_DIVING.ROLL, 4, 1);
			Sequence(t, 35, Back, 1, Front, 2, CliffActionDiving.POS_DIVING.POS_5H, 5, 1);
			Sequence(t, 35, Front, 2, Back, 1, CliffActionDiving.POS_DIVING.POS_7H, 5, 1);
			Sequence(t, 40, Front, 3, None, 0, CliffActionDiving.POS_DIVING.POS_12H, 5, 2);
			Sequence(t, 40, Back, 3, None, 0, CliffActionDiving.POS_DIVING.POS_6H, 5, 2);
			Sequence(t, 45, Front, 2, Back, 2, CliffActionDiving.POS_DIVING.POS_12H, 5, 2);
			Sequence(t, 55, Back, 2, Front, 2, CliffActionDiving.POS_DIVING.ROLL, 5, 2);
			CliffManageSequences manager = go.Add<CliffManageSequences>();
			manager.m_AllSequences = go.GetComponentsInChildren<CliffSequence>();
			return manager;
		}

		/// A pooled pearl: the tagged root placed by CliffBonus, the trigger and its look beneath.
		static void Pearl(Transform parent, string tag, int index)
		{
			GameObject root = Host.Build.Object(tag + index, parent, tag);
			GameObject pick = Host.Build.Object("Pick", root.transform);
			pick.Add<BoxCollider>(c =>
			{
				c.isTrigger = true;
				c.size = new Vector3(1f, 1f, 1f);
			});
			pick.Add<MeshRenderer>();
		}

		static void Objective(string name)
		{
			Host.Build.Object(name).Add<CliffObjective>(o =>
			{
				o.m_Texture = new[] { Host.Build.Texture(name + "_flip"), Host.Build.Texture(name + "_roll") };
				o.m_Width = 0.1f;
				o.m_Height = 0.12f;
			});
		}

		[Scene("CliffJumping")]
		public static void Build()
		{
			Camera camera = GameLayer.MainCamera(new Vector3(1f, 0f, -12f));
			camera.gameObject.Add<CliffCamera>();

			GameObject game = Host.Build.Object("Game");
			Pause pause = GameLayer.AddPause(game, "tuto_cliff");
			// The pause reads its own keys; the jump reads "InputManager".
			pause.m_InputManagerPC.gameObject.name = "InputManagerPC";
			Sequences(game.transform);
			GameObject container = Host.Build.Object("CharacterContainer", game.transform);
			container.transform.position = HeroPosition;
			container.Add<CliffCharacterContainer>();

			GameObject input = Host.Build.Object("InputManager");
			string[] actions = { "InputRollBack", "InputRollFront", "InputSkipScroll" };
			for (int i = 0; i < actions.Length; i++)
			{
				KeyCode key = Keys[i];
				Host.Build.Object(actions[i], input.transform).Add<inputAction>(a =>
				{
					a.ActionKeyCode = key;
					a.Zone = new Rect(i * 0.34f, 0f, 0.32f, 0.5f);
					a.ZoneTexture = new Rect(i * 0.34f, 0.8f, 0.15f, 0.15f);
				});
			}
			input.Add<inputManager>();

			GameObject bonus = Host.Build.Object("CliffBonus");
			for (int i = 0; i < 5; i++)
			{
				Pearl(bonus.transform, "LittleBonus", i);
			}
			for (int i = 0; i < 2; i++)
			{
				Pearl(bonus.transform, "BigBonus", i);
			}
			bonus.Add<CliffBonus>(b =>
			{
				b.m_TxBonus = new Texture[] { Host.Build.Texture("pearl"), Host.Build.Texture("pearl_faded") };
				b.m_TxBigBonus = new Texture[] { Host.Build.Texture("big_pearl"), Host.Build.Texture("big_pearl_faded") };
			});

			Objective("Objective1");
			Objective("Objective2");
			Objective("ObjectiveDiving");

			// The sea: reaching it ends the dive.
			GameObject water = Host.Build.Object("TriggerGameOver");
			water.transform.position = new Vector3(0f, -1f, 0f);
			water.Add<BoxCollider>(c =>
			{
				c.isTrigger = true;
				c.size = new Vector3(60f, 2f, 60f);
			});
			Host.Build.Object("Water Surface Splash").Add<ParticleEmitter>();
			Host.Build.Object("splash_diving").Add<ParticleSystem>();
			Host.Build.Animation(Host.Build.Object("splash_cone"), new AnimationClip("splash", 1f));
			Host.Build.Animation(Host.Build.Object("splash_cone2"), new AnimationClip("splash2", 1f));

			// CliffCharacter.SOUNDS_NAME order.
			GameLayer.Sounds("Sounds",
				"big_pearl", "jump_female_1", "jump_female_2", "jump_male_1", "jump_male_2", "move_valid",
				"pearl_1", "pearl_2", "pearl_3", "pearl_4", "pearl_5", "pearl_6", "pearl_7", "pearl_8",
				"splash_1", "splash_2", "splash_3", "bonus");
			GameLayer.Music();
		}
	}
}
