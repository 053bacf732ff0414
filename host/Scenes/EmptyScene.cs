// The "Empty" scene: the loading screen. Its SceneAsyncLoader (with the MultilineSprite it draws)
// sets the ambient light, physics step and rotation of the scene GameData says to load, loads it
// additively and removes itself.
using UnityEngine;

namespace Host
{
	public static class EmptyScene
	{
		/// The ambient light the loader gives each scene, told apart by its red part.
		public static readonly Color Cliff = new Color(0.10f, 0.4f, 0.4f, 1f);
		public static readonly Color Fruit = new Color(0.15f, 0.4f, 0.4f, 1f);
		public static readonly Color River = new Color(0.20f, 0.4f, 0.4f, 1f);
		public static readonly Color Throw = new Color(0.25f, 0.4f, 0.4f, 1f);
		public static readonly Color Surf = new Color(0.30f, 0.4f, 0.4f, 1f);
		public static readonly Color Run = new Color(0.35f, 0.4f, 0.4f, 1f);
		public static readonly Color Swim = new Color(0.40f, 0.4f, 0.4f, 1f);
		public static readonly Color Balance = new Color(0.45f, 0.4f, 0.4f, 1f);
		public static readonly Color Main = new Color(0.50f, 0.4f, 0.4f, 1f);
		public static readonly Color Adventure = new Color(0.55f, 0.4f, 0.4f, 1f);

		[Scene("Empty")]
		public static void Build()
		{
			GameObject go = Host.Build.Object("SceneAsyncLoader");
			go.Add<MultilineSprite>(s =>
			{
				// The loader draws it itself, centred, as a fraction of the screen until it wakes.
				s.m_ManageDraw = false;
				s.m_Texture = Host.Build.Texture("loading_anim", 512, 256);
				s.m_NbFrames = 8;
				s.m_LineCount = 2;
				s.m_FPS = 12f;
				s.m_Type = MultilineSprite.PLAY_TYPE.LOOP;
				s.m_PlayOnAwake = true;
				s.m_RectDraw = new Rect(0f, 0f, 0.2f, 0.2f);
			});
			go.Add<SceneAsyncLoader>(l =>
			{
				l.m_FadeTextures = Host.Build.Texture("fade");
				l.m_SpriteBGTextures = Host.Build.Texture("loading_bg");
				l.m_CliffAmbiant = Cliff;
				l.m_FruitAmbiant = Fruit;
				l.m_RiverAmbiant = River;
				l.m_ThrowAmbiant = Throw;
				l.m_SurfAmbiant = Surf;
				l.m_RunAmbiant = Run;
				l.m_SwimAmbiant = Swim;
				l.m_BalanceAmbiant = Balance;
				l.m_MainAmbiant = Main;
				l.m_AdventureAmbiant = Adventure;
			});
		}
	}
}
