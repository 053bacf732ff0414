// The "RiverCrossing" scene: the game object (Pause, RiverBackground with its ten colour maps, two
// river stretches and two water planes) holding the character container, which loads
// "Characters/<Name><Level>_MG04"; the pooled cracked rocks, crocodiles, pearls and speed bonuses
// the maps lay out, the camera that scrolls over the river, the shadow, the sounds in
// RiverCharacter's order and the musics.
using UnityEngine;

namespace Host
{
	public static class RiverScene
	{
		/// The map cells around the start (column 3, row 1): column 3 is rock all along but a pearl
		/// cell on row 3; on row 2, column 2 is a crocodile, column 4 a cracked rock and column 5
		/// rock; column 4 is rock on rows 3 and 4, column 5 a cracked rock under a big pearl on row 4,
		/// column 6 a cracked rock that may hold a speed bonus on row 5. Every other cell is water
		/// (column 2 of row 3, for one).
		public const int StartColumn = 3;

		[Setup]
		public static void Prefabs()
		{
			Tags.Define("LittleBonus", "BigBonus", "SpeedBonus", "RiverRock", "RiverBrokenRock", "RiverCrocodile");
			Host.Build.CharacterPrefabs("_MG04", Player);
		}

		/// The hopper: RiverCharacter with its clips, and a kinematic body so the pickups reach it.
		static GameObject Player(string id)
		{
			GameObject root = Host.Build.Object(id + "_MG04");
			Host.Build.Animation(root,
				new AnimationClip("Game04_idle", 1f) { wrapMode = WrapMode.Loop },
				new AnimationClip("Game04_jump_anticip", 0.15f),
				new AnimationClip("Game04_jump", 0.45f),
				new AnimationClip("Game04_jump_land", 0.2f),
				new AnimationClip("Game04_jump_land_rock", 0.6f),
				new AnimationClip("Game04_jump_land_water", 0.6f),
				new AnimationClip("Game04_jump_land_croco", 0.6f));
			root.Add<Rigidbody>(r =>
			{
				r.isKinematic = true;
				r.useGravity = false;
			});
			root.Add<BoxCollider>(c =>
			{
				c.center = new Vector3(0f, 0.9f, 0f);
				c.size = new Vector3(1f, 1.8f, 1f);
			});
			root.Add<RiverCharacter>(c => GameLayer.Art(c, "tuto_river"));
			return root;
		}

		/// A map: one pixel a cell, 25 rows wide and 7 columns high, column c on pixel row 6 - c.
		static Texture2D Map(int index)
		{
			Texture2D map = Host.Build.Texture("river_map" + index, 25, 7);
			void Cell(int column, int row, Color colour) => map.SetPixel(row, 6 - column, colour);
			for (int row = 0; row < 25; row++)
			{
				Cell(StartColumn, row, Color.white);
			}
			Cell(3, 3, Color.green);
			Cell(2, 2, Color.black);
			Cell(4, 2, Color.red);
			Cell(5, 2, Color.white);
			Cell(4, 3, Color.white);
			Cell(4, 4, Color.white);
			Cell(5, 4, Color.blue);
			Cell(6, 5, Color.magenta);
			return map;
		}

		/// A pool entry: the tagged root the background places, with a trigger beneath for pickups.
		static GameObject Pooled(Transform parent, string tag, int index, bool pickup, params AnimationClip[] clips)
		{
			GameObject root = Host.Build.Object(tag + index, parent, tag);
			if (pickup)
			{
				Host.Build.Object("Pick", root.transform).Add<SphereCollider>(c =>
				{
					c.isTrigger = true;
					c.radius = 0.4f;
				});
			}
			if (clips.Length > 0)
			{
				Host.Build.Animation(root, clips);
			}
			return root;
		}

		[Scene("RiverCrossing")]
		public static void Build()
		{
			GameObject game = Host.Build.Object("Game");
			Pause pause = GameLayer.AddPause(game, "tuto_river");
			pause.m_InputManagerPC.gameObject.name = "InputManagerPC";
			// Under the game, as the freeze and pause messages reach the camera from there.
			GameObject cameraObject = Host.Build.Object("CameraRiver", game.transform, "MainCamera");
			cameraObject.transform.position = new Vector3(6f, 8f, -6f);
			cameraObject.Add<Camera>();
			cameraObject.Add<RiverCamera>();

			// The stretches face back (a half turn) so the maps' rows run forward from z 0 and 100.
			var stretches = new GameObject[2];
			for (int i = 0; i < stretches.Length; i++)
			{
				stretches[i] = Host.Build.Object("River" + i, game.transform);
				stretches[i].transform.position = new Vector3(6f, 0f, 100f * i);
				stretches[i].transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			}
			var water = new GameObject[2];
			for (int i = 0; i < water.Length; i++)
			{
				water[i] = Host.Build.Object("Water" + i, game.transform);
				water[i].transform.position = new Vector3(6f, 0f, 2000f * i);
			}
			var maps = new Texture2D[10];
			var rocks = new GameObject[10];
			for (int i = 0; i < maps.Length; i++)
			{
				maps[i] = Map(i);
				rocks[i] = Host.Build.Object("Rocks" + i, game.transform);
			}
			game.Add<RiverBackground>(b =>
			{
				b.m_Background = stretches;
				b.m_Water = water;
				b.m_TXSequence = maps;
				typeof(RiverBackground).GetField("m_rockSequences", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(b, rocks);
			});
			GameObject container = Host.Build.Object("CharacterContainer", game.transform);
			container.transform.position = new Vector3(2f * StartColumn, 0f, 4f);
			container.Add<RiverCharacterContainer>();

			GameObject pool = Host.Build.Object("Pool");
			for (int i = 0; i < 12; i++)
			{
				Pooled(pool.transform, "LittleBonus", i, true);
			}
			for (int i = 0; i < 4; i++)
			{
				Pooled(pool.transform, "BigBonus", i, true);
				Pooled(pool.transform, "SpeedBonus", i, true);
			}
			for (int i = 0; i < 8; i++)
			{
				Pooled(pool.transform, "RiverBrokenRock", i, false,
					new AnimationClip("Game04_rock_idle", 1f) { wrapMode = WrapMode.Loop },
					new AnimationClip("Game04_rock_idle_break", 1f) { wrapMode = WrapMode.Loop },
					new AnimationClip("Game04_rock_break", 1f));
			}
			for (int i = 0; i < 4; i++)
			{
				Pooled(pool.transform, "RiverCrocodile", i, false,
					new AnimationClip("Game04_croco_idle", 1f) { wrapMode = WrapMode.Loop },
					new AnimationClip("Game04_croco_attack", 1f));
			}

			Host.Build.Object("Shadow").Add<MeshRenderer>();

			// RiverCharacter.SOUNDS_NAME order.
			GameLayer.Sounds("Sounds",
				"super_jump_music", "big_pearl", "pearl_1", "pearl_2", "pearl_3", "pearl_4",
				"jumping_female_1", "jumping_female_2", "jumping_male_1", "jumping_male_2",
				"landing_1", "landing_2", "landing_rock_1", "landing_rock_2", "crocodile", "super_jump");
			GameLayer.Music();
		}
	}
}
