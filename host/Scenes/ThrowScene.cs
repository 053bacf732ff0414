// The "Throw" scene: the slingshot game. "ThrowGame" holds the game (ThrowGame and its Pause) with
// the three coconuts and the levels under it, so the pause messages reach them; the sand ground
// "Sol", the trajectory dots, the elastic, the camera, the sounds in ThrowGame's order and the
// musics. Each level is a root with "BigBonus" and "LittleBonus" pearls and some rocks, crates and
// planks standing on the ground.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class ThrowScene
	{
		/// Where the coconut waits in the slingshot.
		public static readonly Vector3 Sling = new Vector3(-5f, 1.5f, 0f);

		/// The pearls each level asks for.
		public static readonly int[] PearlsToGet = { 3, 4, 3 };

		[Scene("Throw")]
		public static void Build()
		{
			GameLayer.MainCamera(new Vector3(0f, 2f, -10f));

			GameObject sol = Host.Build.Object("Sol");
			sol.transform.position = new Vector3(20f, -1f, 0f);
			sol.Add<BoxCollider>(c => c.size = new Vector3(100f, 2f, 2f));

			GameObject dots = Host.Build.Object("Dots");
			for (int i = 0; i < 30; i++)
			{
				Host.Build.Object("Dot" + i, dots.transform);
			}
			Host.Build.Object("Elastic").transform.position = Sling;
			Host.Build.Sound(Host.Build.Object("SoundCollisionWood"), "collision_wood");
			Host.Build.Object("SplashEffect").Add<ParticleSystem>();

			GameObject game = Host.Build.Object("ThrowGame");
			GameLayer.AddPause(game, "tuto_throw");

			AudioSource[] coconutSounds = GameLayer.Sounds("CoconutSounds", "coconut_sand_1", "coconut_sand_2", "coconut_wood");
			var coconuts = new ThrowCoconut[3];
			for (int i = 0; i < coconuts.Length; i++)
			{
				GameObject coconut = Host.Build.Object("Coconut" + i, game.transform);
				// The first waits in the slingshot, the others on the sand behind it.
				coconut.transform.position = i == 0 ? Sling : new Vector3(-7.3f - 0.7f * i, 0.25f, 0f);
				coconut.Add<Rigidbody>();
				coconut.Add<SphereCollider>(c => c.radius = 0.25f);
				coconut.Add<MeshRenderer>();
				coconuts[i] = coconut.Add<ThrowCoconut>(c => c.m_Sounds = coconutSounds);
			}

			Array levels = Levels(game.transform);

			// ThrowGame.SOUNDS_NAME order.
			AudioSource[] sounds = GameLayer.Sounds("Sounds",
				"big_pearl", "pearl_1", "pearl_2", "pearl_3", "pearl_4", "pearl_5", "pearl_6", "pearl_7", "pearl_8",
				"bend", "collision_sand_1", "collision_sand_2", "collision_wood", "fly", "throw_1", "throw_2", "last_pearl");
			AudioSource[] music = GameLayer.Music();

			game.Add<ThrowGame>(g =>
			{
				GameLayer.Art(g, "tuto_throw");
				g.m_Game = game;
				g.m_Coconuts = coconuts;
				g.m_Sounds = sounds;
				g.m_Musics = music;
				g.m_TXBackgroundScore = Host.Build.Texture("score_bg", 64, 80);
				g.m_TXBamboo = Host.Build.Texture("bamboo", 128, 16);
				typeof(ThrowGame).GetField("m_Levels", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, levels);
			});
		}

		/// The levels (ThrowGame's own Level records), each root hidden until the game shows it.
		static Array Levels(Transform parent)
		{
			Type levelType = typeof(ThrowGame).GetField("m_Levels", BindingFlags.Instance | BindingFlags.NonPublic).FieldType.GetElementType();
			// Pearls (x, y) big then little, on the paths of a full pull at 20, 30, 45 or 60 degrees,
			// and the objects on the sand: (kind, x, height); a plank stands in a path.
			var layouts = new[]
			{
				(big: new[] { new Vector2(2.1f, 5.2f) }, little: new[] { new Vector2(-2.3f, 2.45f), new Vector2(1.7f, 3.15f), new Vector2(5.7f, 2.85f) },
					things: new[] { ("rock", 3f, 1f), ("plank", 8f, 3f), ("crate", 10f, 1f) }),
				(big: new[] { new Vector2(3.7f, 5.4f) }, little: new[] { new Vector2(-2.1f, 1.96f), new Vector2(2.2f, 1.93f), new Vector2(-1.2f, 4.04f), new Vector2(8.6f, 4.5f) },
					things: new[] { ("crate", 0f, 1f), ("plank", 6.5f, 2f), ("rock", 10f, 1f) }),
				(big: new[] { new Vector2(-1.15f, 5.97f) }, little: new[] { new Vector2(-3.45f, 3.58f), new Vector2(-0.3f, 2.92f), new Vector2(3.7f, 3.13f) },
					things: new[] { ("rock", 5f, 1f), ("plank", 9.5f, 2.5f), ("crate", 12.5f, 1f) }),
			};
			Array levels = Array.CreateInstance(levelType, layouts.Length);
			for (int l = 0; l < layouts.Length; l++)
			{
				GameObject root = Host.Build.Object("Level" + (l + 1), parent);
				Pearls(root, "BigBonus", layouts[l].big);
				Pearls(root, "LittleBonus", layouts[l].little);
				int n = 0;
				foreach ((string kind, float x, float height) in layouts[l].things)
				{
					GameObject thing = Host.Build.Object(kind + "_" + (++n), root.transform);
					float width = kind == "plank" ? 0.4f : 1f;
					thing.transform.position = new Vector3(x, height / 2f, 0f);
					thing.Add<Rigidbody>(r => r.mass = kind == "rock" ? 3f : kind == "crate" ? 1f : 0.5f);
					thing.Add<BoxCollider>(c => c.size = new Vector3(width, height, 1f));
					thing.Add<MeshRenderer>();
					if (kind == "plank")
					{
						thing.Add<BreakablePlank>();
					}
					else
					{
						thing.Add<MovingObject>();
					}
				}
				root.SetActiveRecursively(false);
				object level = Activator.CreateInstance(levelType, true);
				levelType.GetField("m_level").SetValue(level, root);
				levelType.GetField("pearlsToGet").SetValue(level, PearlsToGet[l]);
				levels.SetValue(level, l);
			}
			return levels;
		}

		static void Pearls(GameObject level, string tag, Vector2[] places)
		{
			GameObject group = Host.Build.Object(tag, level.transform, tag);
			for (int i = 0; i < places.Length; i++)
			{
				GameObject pearl = Host.Build.Object(tag + "Pearl" + i, group.transform);
				pearl.transform.position = places[i];
				pearl.Add<SphereCollider>(c =>
				{
					c.isTrigger = true;
					c.radius = 0.35f;
				});
				pearl.Add<MeshRenderer>();
				pearl.Add<ThrowPearls>();
			}
		}
	}
}
