// The "GameData" scene: the object that keeps the game's state across scenes, with the inspector
// values its scripts need.
using UnityEngine;

namespace Host
{
	public static class GameDataScene
	{
		[Scene("GameData")]
		public static void Build()
		{
			MakeGameData();
		}

		/// The GameData object; the menu also instantiates it as a prefab.
		public static GameObject MakeGameData()
		{
			GameObject go = Host.Build.Object("GameData");
			GameObject animator = Host.Build.Object("AchievementAnimator", go.transform);
			Host.Build.Animation(animator, new AnimationClip("Achievement", 3f));
			go.Add<GameData>(g =>
			{
				g.AchievementAnimator = animator;
				g.AchievementScreens = Host.Build.Textures("achievement", 16);
				g.ObjectifComplete = Host.Build.Texture("objective-complete");
				g.AchievementBg = Host.Build.Texture("achievement-bg");
				g.SkinUI = Host.Build.Skin("SkinUI", 40);
			});
			go.Add<TextManager>(t =>
			{
				// Widths of a character at each size the search tries, largest size first.
				t.SurvivantSize = new[] { 20f, 18.5f, 17f, 15.5f, 14f, 12.5f, 11f, 9.5f };
				t.EightyBrownSize = new[] { 16f, 15f, 14f, 13f, 12f };
			});
			go.Add<AdventureData>();
			go.Add<CharacterCarac>();
			go.Add<BuyPearlFixer>();
			return go;
		}
	}
}
