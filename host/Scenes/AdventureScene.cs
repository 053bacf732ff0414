// The "Adventure" scene: the adventure's logic object with its tables, the UI object with the board
// and every adventure menu, the input actions, and the characters' adventure prefabs.
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class AdventureScene
	{
		[Setup]
		public static void Prefabs()
		{
			Host.Build.CharacterPrefabs("_Adv", id =>
			{
				GameObject go = Host.Build.Object(id + "_Adv");
				Host.Build.Animation(go, new AnimationClip("Board_Idle", 2f), new AnimationClip("Board_IdleBad", 2f),
					new AnimationClip("Board_IdleGood", 2f), new AnimationClip("Board_Sleep", 2f),
					new AnimationClip("Board_GoToSleep", 1f), new AnimationClip("Board_Raise", 1f),
					new AnimationClip("Board_GameOver", 2f), new AnimationClip("Board_Victory", 2f));
				return go;
			});
		}

		[Scene("Adventure")]
		public static void Build()
		{
			GameObject camera = Host.Build.Object("Main Camera", null, "MainCamera");
			camera.Add<Camera>();

			// Input actions in AdvUIManager.AdvInput order: Back, Valid, Up, Down, Right, Left.
			GameObject input = Host.Build.Object("InputManager");
			KeyCode[] keys = { KeyCode.Backspace, KeyCode.Return, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow };
			foreach (KeyCode key in keys)
			{
				Host.Build.Object("Action" + key, input.transform).Add<inputAction>(a => a.ActionKeyCode = key);
			}
			input.Add<inputManager>();

			// The pearl shop's offer-wall link.
			Host.Build.Object("TapjoyManager").Add<TapjoyWrapper>();

			GameObject game = Host.Build.Object("AdventureGame");
			game.Add<DayEventManager>(d => d.m_EventChronologie = new[] {
				DayEventManager.DayEventType.FirstComfort, DayEventManager.DayEventType.FirstImmunity,
				DayEventManager.DayEventType.Good, DayEventManager.DayEventType.Bad, DayEventManager.DayEventType.Good,
				DayEventManager.DayEventType.Bad, DayEventManager.DayEventType.Good, DayEventManager.DayEventType.Bad,
				DayEventManager.DayEventType.MergeTeam, DayEventManager.DayEventType.Good, DayEventManager.DayEventType.Bad,
				DayEventManager.DayEventType.Good, DayEventManager.DayEventType.Bad, DayEventManager.DayEventType.Good,
				DayEventManager.DayEventType.Bad, DayEventManager.DayEventType.FinalDay });
			game.Add<ActionManager>();
			game.Add<ImmunityAndComfortManager>(c =>
			{
				// Difficulty per day (1..16) for each player level; it indexes the score tables.
				c.m_DifficultyLevel0 = new[] { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 8 };
				c.m_DifficultyLevel1 = new[] { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 9 };
				c.m_DifficultyLevel2 = new[] { 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 10 };
				c.m_DifficultyLevel3 = new[] { 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 11 };
				// Targets at the scale of these scenes: at difficulty 0 a good round wins and a poor or idle
				// one loses (idle: run under 10, swim 50, balance 20 s, fruit 0, surf 1160 or 1470 with a flag met by
				// chance; a cliff jump without its flips scores 0, a clean one about 2600); the last ones stay
				// within a very good round's reach.
				c.m_ParkourScore = Scores(35, 4);
				c.m_CliffScore = Scores(6000, 1000);
				c.m_UnderwaterScore = Scores(60, 3);
				c.m_BalanceScore = Scores(27, 3);
				c.m_SurfScore = Scores(1500, 20);
				c.m_RiverScore = Scores(60, 10);
				c.m_FruitJuiceScore = Scores(10, 1);
			});
			game.Add<AdventureManager>();

			GameObject ui = Host.Build.Object("AdventureUI");
			GameObject select = Sound("SelectSound", ui);
			GameObject valid = Sound("ValidSound", ui);
			GameObject back = Sound("BackSound", ui);
			GameObject day = Host.Build.Object("DayBackground", ui.transform);
			GameObject night = Host.Build.Object("NightBackground", ui.transform);
			GameObject player = Host.Build.Object("PlayerContainer", ui.transform);
			player.Add<AdvPlayerContainer>();
			GameObject star = Host.Build.Object("StarAnimator", ui.transform);
			// The star's position is read as (x, y) screen offsets and z the scale: the rest pose.
			star.transform.position = new Vector3(0f, 0f, 1f);
			Host.Build.Animation(star, new AnimationClip("StarAnimation", 1f));
			GameObject[] torches = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				torches[i] = Host.Build.Object("CouncilTorch" + i, ui.transform);
				torches[i].Add<Sprite>(s => Torch(s));
			}

			ui.Add<Sprite>(s => Torch(s));
			ui.Add<PurchasePopup>(p => p.m_TXPearl = Host.Build.Textures("pearl-pack", 5));
			ui.Add<AdvIntroUI>();
			ui.Add<AdvBoardUI>(b =>
			{
				b.m_aHutLevel = Host.Build.Textures("hut", 4);
				b.m_aFireLevel = Host.Build.Textures("fire", 4);
				b.m_aLeftColor = Host.Build.Textures("team-color", 3);
			});
			ui.Add<AdvExitMenu>();
			ui.Add<AdvBuyBonusMenu>();
			ui.Add<AdvBuyDayMenu>();
			ui.Add<AdvBuyRetryMenu>();
			ui.Add<AdvDayEventUI>();
			ui.Add<AdvSelectNightActionUI>(n =>
			{
				// By hut level (0 broken..3) and by fire level (0 off..3).
				n.m_OnSleepHutHealthModifier = new[] { -5, 2, 3, 5 };
				n.m_OnSleepFireHealthModifier = new[] { -5, 1, 2, 3 };
				n.m_OnWorkHutHealthModifier = new[] { -8, -4, -3, -2 };
				n.m_OnWorkFireHealthModifier = new[] { -5, -2, -1, 0 };
				n.m_OnSleepHutSocialModifier = new[] { 0, 0, 1, 1 };
				n.m_OnSleepFireSocialModifier = new[] { 0, 0, 1, 1 };
				n.m_OnWorkHutSocialModifier = new[] { 2, 3, 4, 5 };
				n.m_OnWorkFireSocialModifier = new[] { 0, 1, 2, 2 };
				n.m_OnSleepHutTeamModifier = new[] { 0, 0, 0, 1 };
				n.m_OnSleepFireTeamModifier = new[] { 0, 0, 0, 1 };
				n.m_OnWorkHutTeamModifier = new[] { 2, 2, 3, 3 };
				n.m_OnWorkFireTeamModifier = new[] { 1, 1, 2, 2 };
			});
			ui.Add<AdvChallengeUI>();
			ui.Add<AdvFireMenu>();
			ui.Add<AdvHutMenu>();
			ui.Add<AdvImmunityResultUI>(r =>
			{
				r.m_AllTorch = torches;
				r.m_oPlayerHead = Host.Build.Textures("player-head", 5);
			});
			ui.Add<AdvComfortResultUI>();
			ui.Add<AdvFinalMenu>(f =>
			{
				f.m_oStarAnimator = star;
				f.m_oPearlSound = Sound("PearlSound", ui);
			});
			ui.Add<AdvDieMenu>();
			ui.Add<AdvActionMenu>();
			ui.Add<AdvActionUI>(a =>
			{
				a.m_ActionIcon = Host.Build.Textures("action-icon", 5);
				a.m_StrawIcon = Host.Build.Textures("straw", 4);
				a.m_StrawResultIcon = Host.Build.Textures("straw-result", 8);
			});
			ui.Add<AdvUIManager>(m =>
			{
				m.m_oSkin = Host.Build.Skin("AdvSkin", 40);
				m.m_oSelectSound = select;
				m.m_oValidSound = valid;
				m.m_oBackSound = back;
				m.m_oQuitSound = back;
				m.m_oActionWinSound = Sound("ActionWinSound", ui);
				m.m_oActionLooseSound = Sound("ActionLooseSound", ui);
				m.m_oActionLoose2Sound = Sound("ActionLoose2Sound", ui);
				m.m_oSwooshSound = Sound("SwooshSound", ui);
				m.m_oStarSound = Sound("StarSound", ui);
				m.m_DayBg = day;
				m.m_NightBg = night;
				m.m_PlayerContainer = player;
			});
			foreach (MonoBehaviour b in ui.GetComponents<MonoBehaviour>())
			{
				Blank(b);
			}
		}

		/// Twelve targets from a start value, one step apart: longer than the largest difficulty.
		static int[] Scores(int first, int step)
		{
			int[] scores = new int[12];
			for (int i = 0; i < scores.Length; i++)
			{
				scores[i] = first + i * step;
			}
			return scores;
		}

		static GameObject Sound(string name, GameObject parent)
		{
			GameObject go = Host.Build.Object(name, parent.transform);
			Host.Build.Sound(go, name);
			return go;
		}

		/// A torch drawn by the menus that own it, not on its own.
		static void Torch(Sprite s)
		{
			s.m_ManageDraw = false;
			s.m_Texture = Host.Build.Texture("torch");
			s.m_NbFrames = 4;
			s.m_FPS = 8f;
			s.m_Type = Sprite.PLAY_TYPE.LOOP;
			s.m_PlayOnAwake = true;
			s.m_RectDraw = new Rect(0f, 0f, 0.05f, 0.1f);
		}

		/// A blank picture, named after its field, in every picture field the inspector left empty.
		static void Blank(MonoBehaviour b)
		{
			foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if ((f.FieldType == typeof(Texture2D) || f.FieldType == typeof(Texture)) && f.GetValue(b) == null)
				{
					f.SetValue(b, Host.Build.Texture(f.Name));
				}
			}
		}
	}
}
