// The "FruitJuice" scene: the fruit juice game. "Game" holds Pause, the blade (the player,
// "FruitBlade") and "Sequences" with the pool of fruit it launches, named as Fruit.cs reads their
// type, each splittable one with its two halves, its particle effect and its wall splash.
using UnityEngine;

namespace Host
{
	public static class FruitScene
	{
		[Scene("FruitJuice")]
		public static void Build()
		{
			GameLayer.MainCamera(new Vector3(0f, -1.5f, -14f));
			GameObject game = Host.Build.Object("Game");
			GameLayer.AddPause(game, "tuto_fruit");
			AudioSource[] musics = GameLayer.Music();
			musics[2].loop = true;
			musics[2].playOnAwake = true;
			Host.Build.Object("FruitBlade", game.transform).Add<FruitBlade>(b =>
			{
				GameLayer.Art(b, "tuto_fruit");
				b.m_Game = game;
				b.m_Musics = musics;
			});

			GameObject sequences = Host.Build.Object("Sequences", game.transform);
			sequences.Add<FruitSequenceTimed>();
			GameObject effects = Host.Build.Object("Effects");
			MakeFruit<Fruit>("orange0", "Fruit", sequences, effects);
			MakeFruit<Fruit>("orange1", "Fruit", sequences, effects);
			MakeFruit<Fruit>("pineapple0", "Fruit", sequences, effects);
			MakeFruit<Fruit>("pineapple1", "Fruit", sequences, effects);
			MakeFruit<Fruit>("banana0", "Banana", sequences, effects);
			MakeFruit<Coconut>("coconut0", null, sequences, null);
			MakeFruit<Fruit>("little_pearl0", "LittleBonus", sequences, null);
			MakeFruit<Fruit>("big_pearl0", "BigBonus", sequences, null);
		}

		/// A fruit of the pool (the sequence puts it away at the bottom of the screen). With effects
		/// given, it is splittable: two halves as its first children, and a particle effect and a
		/// wall splash of its own. It sits where its pool does: Fruit takes the halves' offsets as
		/// their local positions less the fruit's own.
		static void MakeFruit<T>(string name, string tag, GameObject pool, GameObject effects) where T : Fruit
		{
			GameObject go = Host.Build.Object(name, pool.transform, tag);
			go.Add<Rigidbody>(r => r.useGravity = false);
			go.Add<MeshRenderer>();
			ParticleSystem effect = null;
			WallSplash splash = null;
			if (effects != null)
			{
				for (int i = 0; i < 2; i++)
				{
					GameObject half = Host.Build.Object(name + "_half" + i, go.transform);
					half.transform.localPosition = new Vector3(i == 0 ? -0.3f : 0.3f, 0f, 0f);
					half.Add<Rigidbody>();
					half.Add<MeshRenderer>();
				}
				effect = Host.Build.Object(name + "_effect", effects.transform).Add<ParticleSystem>(p => p.playOnAwake = false);
				GameObject wall = Host.Build.Object(name + "_splash", effects.transform);
				wall.Add<MeshRenderer>();
				splash = wall.Add<WallSplash>(w =>
				{
					w.m_MaterialSplash = new Material { name = "splash" };
					w.m_MaterialSplashDir = new Material { name = "splash_dir" };
				});
			}
			go.Add<T>(f =>
			{
				f.m_Effect = effect;
				f.m_WallSplash = splash;
			});
		}
	}
}
