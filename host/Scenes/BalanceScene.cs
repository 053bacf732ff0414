// The "Balance" scene: the game object (Pause, BalanceInput, ManageSequences) holding the character
// container, which loads the player's "Characters/<Name><Level>_MG08" prefab; the hourglass, the
// splash, the sounds in BalanceCharacter's order, the musics and the water.
using UnityEngine;

namespace Host
{
	public static class BalanceScene
	{
		/// The twelve blend clips, in BalanceAnimation's order: tilts, ends, looping ends.
		public static readonly string[] TiltClips =
		{
			"Game08_top", "Game08_down", "Game08_left", "Game08_right",
			"Game08_top_end", "Game08_down_end", "Game08_left_end", "Game08_right_end",
			"Game08_top_end_loop", "Game08_down_end_loop", "Game08_left_end_loop", "Game08_right_end_loop",
		};

		[Setup]
		public static void Prefabs()
		{
			Host.Build.CharacterPrefabs("_MG08", Player);
		}

		/// The balancing character: BalanceCharacter on the root, the animated model with its
		/// BalanceAnimation, and the hip joint where the splash lands.
		static GameObject Player(string id)
		{
			GameObject root = Host.Build.Object(id + "_MG08");
			GameObject model = Host.Build.Object("Model", root.transform);
			var clips = new AnimationClip[TiltClips.Length + 1];
			clips[0] = new AnimationClip("Game08_idle", 2f) { wrapMode = WrapMode.Loop };
			for (int i = 0; i < TiltClips.Length; i++)
			{
				clips[i + 1] = new AnimationClip(TiltClips[i], 3f) { wrapMode = WrapMode.Loop };
			}
			Host.Build.Animation(model, clips);
			BalanceAnimation animations = model.Add<BalanceAnimation>(a => a.m_NameAnimations = TiltClips);
			Host.Build.Object("anim:Jnt_hanche", model.transform).transform.localPosition = new Vector3(0f, 1f, 0f);
			root.Add<BalanceCharacter>(c =>
			{
				GameLayer.Art(c, "tuto_balance");
				c.m_TXBoussole = Host.Build.Texture("boussole");
				c.m_TXRedCircle = Host.Build.Texture("red_circle");
				c.m_TXMarble = Host.Build.Texture("marble");
				c.m_Animations = animations;
			});
			return root;
		}

		[Scene("Balance")]
		public static void Build()
		{
			Camera camera = GameLayer.MainCamera(new Vector3(0f, 2f, -6f));
			GameObject game = Host.Build.Object("Game");
			GameLayer.AddPause(game, "tuto_balance");
			game.Add<BalanceInput>(i => i.m_Camera = camera);
			game.Add<ManageSequences>();
			Host.Build.Object("CharacterContainer", game.transform).Add<BalanceCharacterContainer>();

			Host.Build.Hourglass(0.1f);
			Host.Build.Object("Splash").Add<ParticleSystem>();
			Host.Build.Animation(Host.Build.Object("splash_cone"), new AnimationClip("balance_splash", 1f));
			Host.Build.Animation(Host.Build.Object("splash_cone2"), new AnimationClip("balance_splash2", 1f));

			// BalanceCharacter.SOUNDS_NAME order.
			GameLayer.Sounds("Sounds",
				"falling_female_1", "falling_female_2", "falling_male_1", "falling_male_2", "fall_water",
				"losing_balance_female_1", "losing_balance_female_2", "losing_balance_female_3",
				"losing_balance_male_1", "losing_balance_male_2", "losing_balance_male_3",
				"wind_1", "wind_2", "wind_3", "wind_big", "wood");
			GameLayer.Music();

			Water();
		}

		/// The sea under the plank: real water or the two fake planes, as the quality decides.
		public static void Water()
		{
			GameObject water = Host.Build.Object("Water");
			GameObject real = Host.Build.Object("RealWater", water.transform);
			GameObject realPost = Host.Build.Object("RealPost", water.transform);
			GameObject fakeA = Host.Build.Object("FakeWaterA", water.transform);
			GameObject fakeB = Host.Build.Object("FakeWaterB", water.transform);
			GameObject fakePost = Host.Build.Object("FakePost", water.transform);
			water.Add<ManageWater>(w =>
			{
				w.m_RealWater = real;
				w.m_RealPost = realPost;
				w.m_FakeWaterPlaneA = fakeA;
				w.m_FakeWaterPlaneB = fakeB;
				w.m_FakePost = fakePost;
			});
		}
	}
}
