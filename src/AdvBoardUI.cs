/*
 * Draws the adventure board screen with Unity's immediate-mode GUI and routes its buttons and keys
 * to AdvUIManager menus. DrawBoard is the entry point for each GUI pass: it draws the two side
 * panels, level marks, team count and time bar, then calls DrawSocialHealthTeamBar, DrawLeft and
 * DrawRight, and finally KeyboardNavigation when not on a mobile platform. m_eBoardState holds the
 * keyboard selection: KeyboardNavigation changes it, and the draw methods read it to place the
 * selection mark. m_fEnterFade runs an entry fade and blocks some clicks until it ends, while
 * WaitInputClear and WaitInputReturn are 0.5 s input cooldowns. Update, which runs separately,
 * pulses the alpha of the action notification icon. Awake must run before the first draw because
 * it looks up the input, data and text components.
 */
using UnityEngine;

public class AdvBoardUI : MonoBehaviour {

	/// <summary>
	/// The items that keyboard navigation can select, arranged as two columns of three: Action,
	/// Quit and GiveUp on the left and Hut, Fire and Help on the right. Up and Down move within a
	/// column, and Left and Right move between columns on the same row. Moves past an edge leave
	/// the selection unchanged.
	/// </summary>
	public enum BoardItem
	{
		Action = 0,
		Quit,
		GiveUp,
		Hut,
		Fire,
		Help
	};

	/// <summary>
	/// Current keyboard selection. It starts on Action and only KeyboardNavigation changes it. Off
	/// mobile, the draw code puts m_oBoardMark beside the matching button.
	/// </summary>
	private BoardItem m_eBoardState = BoardItem.Action;

	public Texture2D m_oExitButton;
	/// <summary>
	/// Indexed directly by GetHutLevel(), so it needs an entry for every level the data can report,
	/// or the draw throws an index exception.
	/// </summary>
	public Texture2D[] m_aHutLevel;
	/// <summary>
	/// Indexed directly by GetFireLevel(), with the same need for an entry at every reported level.
	/// </summary>
	public Texture2D[] m_aFireLevel;
	public Texture2D m_oPearlCounter;

	public Texture2D m_oActionButton;

	public Texture2D m_BonusLevel;
	public Texture2D m_ActionLevel;

	public Texture2D m_oBoardBottom1;
	public Texture2D m_oBoardLeft;
	public Texture2D m_oBoardLevel;
	public Texture2D m_oBoardLevelMark;
	/// <summary>
	/// Indexed by the current team value converted to an int, so its order must follow the AdvTeam
	/// enum values.
	/// </summary>
	public Texture2D[] m_aLeftColor;

	public Texture2D m_oPowerBarColor;
	public Texture2D m_oPowerBar;
	public Texture2D m_HeathMark;
	public Texture2D m_SocialMark;
	public Texture2D m_TeamMark;

	public Texture2D m_TimeBar;
	public Texture2D m_TimeBarMark;
	public Texture2D m_oFadeTexture;
	public Texture2D m_oNotification;
	public Texture2D m_oBoardMark;

	private AdvUIManager m_oManager;
	private AdventureData m_oAdventureData;

	private TextManager m_oTexts;
	private inputManager m_oInput;
	/// <summary>
	/// One-pixel texture built in Awake. DrawSocialHealthTeamBar stretches it over the empty part
	/// of each bar.
	/// </summary>
	private Texture2D m_oGreyTex;
	
	/// <summary>
	/// The styles are created together on the first DrawBoard call, with GUITextStyle as the null
	/// check. Their sizes come from the screen size at that moment and are not recomputed
	/// afterwards.
	/// </summary>
	private GUIStyle GUITextStyle;
	private GUIStyle GUITextRightStyle;
	private GUIStyle GUITextStyleHut;
	private GUIStyle GUITextStyleAlign;
	private GUIStyle GUITextStyleGetMore;
	private GUIStyle GUITextStyleBig;
	private GUIStyle GUITextStyleVerySmallButton;

	/// <summary>
	/// Set in Awake for Android and iPhone. On mobile, keyboard navigation and the selection mark
	/// are skipped, and the bonus button, the Get More label and the pearl buy button are shown.
	/// </summary>
	private bool OnMobile;

	/// <summary>
	/// Entry fade alpha. It starts at 1 and drops by deltaTime on each DrawBoard call until it
	/// reaches 0. While it is above 0, DrawBoard returns false, and the action and exit buttons in
	/// DrawLeft ignore clicks.
	/// </summary>
	private float m_fEnterFade = 1.0f;
	/// <summary>
	/// Cooldown for keyboard navigation. Each handled press sets it to 0.5 s, and it is held at 0.5
	/// while the board is inactive.
	/// </summary>
	private float WaitInputClear = 0.5f;
	/// <summary>
	/// Cooldown for the Escape key. Only DrawLeft counts it down. DrawBoard's give-up Escape check
	/// also reads it.
	/// </summary>
	private float WaitInputReturn = 0.5f;

	// Use this for initialization
	void Awake ()
	{
		// GameObject.Find returns null when no object has that name, so these lookups need objects
		// named InputManager and GameData in the scene, or GetComponent throws here.
		m_oManager = GetComponent<AdvUIManager>();
		m_oInput = GameObject.Find("InputManager").GetComponent<inputManager>();
		m_oAdventureData = GameObject.Find("GameData").GetComponent<AdventureData>();
		m_oTexts = GameObject.Find("GameData").GetComponent<TextManager>();

		// Apply uploads the single set pixel, and it must follow SetPixel for the colour to show
		// when drawn.
		m_oGreyTex = new Texture2D(1, 1);
		m_oGreyTex.SetPixel(0, 0, new Color(0.25f, 0.2f, 0.0f, 1.0f));
		m_oGreyTex.Apply();

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			OnMobile = true;
		}
	}

	/// <summary>
	/// Direction and speed of the notification pulse, in alpha per second. Update flips its sign at
	/// each bound.
	/// </summary>
	private float m_fAlphaTimeMutiplierNotification = -1.0f;
	private float m_fCurrentAlphaNotification = 1.0f;

	/// <summary>
	/// Ping-pongs the notification alpha between 0.5 and 1 at one unit per second. Starting at 1
	/// and going down, it reaches the 0.5 clamp after about 0.5 s, flips, and climbs back, so a
	/// full cycle takes about one second.
	/// </summary>
	void Update ()
	{
		m_fCurrentAlphaNotification += Time.deltaTime * m_fAlphaTimeMutiplierNotification;
		m_fCurrentAlphaNotification = Mathf.Max(0.5f, m_fCurrentAlphaNotification);
		m_fCurrentAlphaNotification = Mathf.Min(1.0f, m_fCurrentAlphaNotification);

		// The clamps above make the bounds reachable exactly, which is what lets this check catch
		// them and reverse the direction.
		if (m_fCurrentAlphaNotification >= 1.0f || m_fCurrentAlphaNotification <= 0.5f) 
		{
			m_fAlphaTimeMutiplierNotification = -1.0f * m_fAlphaTimeMutiplierNotification;
		}
	}

	/// <summary>
	/// Draws the whole board and returns false while the entry fade is still running. a_bActif
	/// enables clicks, Escape and keyboard navigation. a_oGroupPos and a_oGroupSize place the time
	/// bar and the give-up and help buttons along the bottom of the central area.
	/// </summary>
	public bool DrawBoard(Vector2 a_oGroupPos, Vector2 a_oGroupSize, bool a_bActif)
	{
		bool bResult = true;
		// Each side panel is a quarter of the screen wide and 87.89% of it tall, anchored to the
		// bottom. For example, at 1920x1080 the panel is 480 by 949.2 and starts at y 130.8.
		Vector2 LateralBgSize = new Vector2(Screen.width * 0.25f, Screen.height * 0.8789f);
		float LateralBgY = Screen.height - LateralBgSize.y;

		Vector2 LevelSize = new Vector2(LateralBgSize.x * 0.2598f, LateralBgSize.y * 0.2474f);
		// Places the level plate just left of the right panel. At 1920x1080 its width is 480 *
		// 0.2598 = 124.7, so x = 1920 - 480 - 124.7 = 1315.3.
		Vector2 LevelPos = new Vector2(Screen.width - LateralBgSize.x - LevelSize.x, LateralBgSize.y * 0.0385f + LateralBgY);

		Vector2 LeftColorSize = new Vector2(LateralBgSize.x * 0.4763f, LateralBgSize.y * 0.2414f);
		Vector2 LeftColorPos = new Vector2(LateralBgSize.x * 0.99f, LateralBgSize.y * 0.035f + LateralBgY);

		// Width of the gap between the two side panels, for example 1920 - 2 * 480 = 960.
		float fReverseBottomWidth = Screen.width - (2.0f * LateralBgSize.x);

		Vector2 BoardMarkSize = new Vector2(LateralBgSize.x * 0.2f, LateralBgSize.x * 0.2f * 0.95f);


		if (GUITextStyle == null)
		{
			GUITextRightStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				                                            TextAnchor.MiddleCenter,
				                                            24,
				                                            LateralBgSize.x * 0.75f);

			GUITextStyleGetMore = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				                                               TextAnchor.MiddleCenter,
				                                               16,
				                                               LateralBgSize.x * 0.75f);

			GUITextStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				                                        TextAnchor.MiddleCenter,
				                                        20,
				                                        LateralBgSize.x * 0.75f);

			GUITextStyleAlign = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				                                             TextAnchor.MiddleCenter,
				                                             10,
				                                             LateralBgSize.x * 0.75f);

			GUITextStyleBig = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				                                          TextAnchor.MiddleCenter,
				                                          1,
				                                          LeftColorSize.x * 0.5f);

			GUITextStyleHut = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				                                           TextAnchor.LowerRight,
				                                           1,
				                                           LeftColorSize.x * 0.3f);

			GUITextStyleVerySmallButton = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				                                                       TextAnchor.MiddleCenter,
				                                                       10,
				                                                       a_oGroupSize.x * 1.0f / 6.0f);
		}

		// Draws the fade texture over the whole screen at the remaining fade alpha, then restores
		// GUI.color so later draws are not faded.
		if (m_fEnterFade > 0.0f)
		{
			m_fEnterFade = Mathf.Max(0.0f, m_fEnterFade - Time.deltaTime);
			Color oPreviousColor = GUI.color;
			Color oFadeColor = oPreviousColor;

			oFadeColor.a = m_fEnterFade;
			GUI.color = oFadeColor;
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), m_oFadeTexture);
			GUI.color = oPreviousColor;

			bResult = false;
		}

		GUI.DrawTexture(new Rect(0.0f, LateralBgY, LateralBgSize.x, LateralBgSize.y), m_oBoardLeft);
		// Starts at the right screen edge with a negative width, so the left panel texture is
		// reused, mirrored, for the right panel.
		GUI.DrawTexture(new Rect(Screen.width, LateralBgY, -LateralBgSize.x, LateralBgSize.y), m_oBoardLeft);

		GUI.DrawTexture(new Rect(LateralBgSize.x, LateralBgSize.y * 0.9365f + LateralBgY, fReverseBottomWidth, fReverseBottomWidth * 0.03515f), m_oBoardBottom1);
		GUI.DrawTexture(new Rect(LateralBgSize.x, LateralBgSize.y * 0.7295f + LateralBgY, fReverseBottomWidth, fReverseBottomWidth * 0.03515f), m_oBoardBottom1);
		GUI.DrawTexture(new Rect(LateralBgSize.x * 0.985f, LateralBgSize.y * 0.7945f + LateralBgY, fReverseBottomWidth * 1.013f, fReverseBottomWidth * 0.03125f), m_oBoardBottom1);

		GUI.DrawTexture(new Rect(LevelPos.x, LevelPos.y, LevelSize.x, LevelSize.y), m_oBoardLevel);
	
		// The team value is converted to an int to pick the matching side colour texture.
		GUI.DrawTexture(new Rect(LeftColorPos.x, LeftColorPos.y, LeftColorSize.x, LeftColorSize.y), m_aLeftColor[System.Convert.ToInt32(m_oAdventureData.GetCurrentTeam())]);

		// One level mark is drawn for each level reached, up to three: level 1 draws the mark at
		// 0.25 of the plate height, level 2 adds 0.5, and level 3 or more adds 0.73.
		if (m_oAdventureData.GetPlayerLevel() >= 1)
		{
			GUI.DrawTexture(new Rect(LevelPos.x, LevelPos.y + LevelSize.y * 0.25f, LevelSize.x, LevelSize.y * 0.2095f), m_oBoardLevelMark);

			if (m_oAdventureData.GetPlayerLevel() >= 2)
			{
				GUI.DrawTexture(new Rect(LevelPos.x, LevelPos.y + LevelSize.y * 0.5f, LevelSize.x, LevelSize.y * 0.2095f), m_oBoardLevelMark);

				if (m_oAdventureData.GetPlayerLevel() >= 3)
				{
					GUI.DrawTexture(new Rect(LevelPos.x, LevelPos.y + LevelSize.y * 0.73f, LevelSize.x, LevelSize.y * 0.2095f), m_oBoardLevelMark);
				}
			}
		}

		uint uValue = m_oAdventureData.GetCurrentTeamCount();
		GUI.Label(new Rect(LeftColorPos.x - LeftColorSize.x * 0.05f, LeftColorPos.y, LeftColorSize.x, LeftColorSize.y), uValue.ToString(), GUITextStyleBig);

		// These are drawn after the panels so that they appear on top of them.
		DrawSocialHealthTeamBar();

		DrawLeft(LateralBgSize, LateralBgY, a_bActif);
		DrawRight(LateralBgSize, LateralBgY, a_bActif);

		// The time bar is two thirds of the group width, starts one sixth in so that it is
		// centred, and is a tenth of its own width tall. It sits on the bottom edge given by
		// a_oGroupSize.y.
		Vector2 TimeBarSize = new Vector2(a_oGroupSize.x * 2.0f / 3.0f, a_oGroupSize.x * 2.0f / 3.0f * 0.1f);
		Vector2 TimeBarPos = new Vector2(a_oGroupPos.x + a_oGroupSize.x * 1.0f / 6.0f, a_oGroupSize.y - TimeBarSize.y);
		GUI.DrawTexture(new Rect(TimeBarPos.x, TimeBarPos.y, TimeBarSize.x, TimeBarSize.y), m_TimeBar);

		Vector2 TimeCaseSize = new Vector2(TimeBarSize.y * 0.4f, TimeBarSize.y);

		// Day marker x = bar x + 0.7 * case width + (day - 1) * spacing. The spacing shrinks
		// slightly from day 5 and again from day 10. For example, with a group width of 960 the
		// bar is 640 by 64, the case is 25.6 wide, and day 10 sits at bar x + 17.92 + 9 * 37.632 =
		// bar x + 356.6.
		float fDaySpacing = TimeCaseSize.x * 1.5f;

		if (m_oAdventureData.GetPresentDay() >= 5)
		{
			fDaySpacing = TimeCaseSize.x * 1.48f;
		}

		if (m_oAdventureData.GetPresentDay() >= 10)
		{
			fDaySpacing = TimeCaseSize.x * 1.47f;
		}

		float fTimeCasePos =  TimeBarPos.x + TimeCaseSize.x * 0.7f + (m_oAdventureData.GetPresentDay() - 1) * fDaySpacing;
		GUI.DrawTexture(new Rect(fTimeCasePos, TimeBarPos.y, TimeCaseSize.x, TimeCaseSize.y), m_TimeBarMark);


		// Bottom buttons are one sixth of the group width wide and as tall as the time bar.
		Vector2 ButtonSize = new Vector2(a_oGroupSize.x * 1.0f / 6.0f, a_oGroupSize.x * 2.0f / 3.0f * 0.1f);

		string sReturnlText = m_oTexts.GetLocText("Adv_GiveUp");

		// The give-up button runs from the screen's left edge to the group x plus one button
		// width, on the same row as the time bar.
		Rect oReturnButton = new Rect(0.0f, a_oGroupSize.y - ButtonSize.y, a_oGroupPos.x + ButtonSize.x, ButtonSize.y);

		GUI.DrawTexture(oReturnButton, m_oActionButton);

		if (!OnMobile && m_eBoardState == BoardItem.GiveUp )
		{
			GUI.DrawTexture(new Rect(oReturnButton.x + oReturnButton.width * 0.85f, 
				                    oReturnButton.y + oReturnButton.height * 0.1f, 
				                    BoardMarkSize.x, 
				                    BoardMarkSize.y), m_oBoardMark);
		}

		GUI.color = Color.black;
		// Each label is drawn twice: first in black, offset by one pixel, as a shadow, then in
		// white on top. GUI.color is left white afterwards.
		GUI.Label(new Rect(oReturnButton.x + 1, oReturnButton.y + 1, oReturnButton.width, oReturnButton.height), sReturnlText, GUITextStyleVerySmallButton);

		GUI.color = Color.white;
		GUI.Label(oReturnButton, sReturnlText, GUITextStyleVerySmallButton);

		if (a_bActif)
		{
			// A click, or Escape once WaitInputReturn has reached 0, opens the exit menu with
			// true. DrawLeft has already run in this pass, and when it handles the same Escape
			// press it resets WaitInputReturn, so the check here then fails.
			if (GUI.Button(oReturnButton, string.Empty) || (Input.GetKeyDown(KeyCode.Escape) && WaitInputReturn <= 0.0f))
			{
				WaitInputReturn = 0.5f;
			
				m_oManager.PlayBackSound();

				m_oManager.OpenExitMenu(true);
			}
		}
	
		string sHelpText = m_oTexts.GetLocText("Game_Help");

		// The help button starts at the right end of the time bar and uses the same width as the
		// give-up button.
		Rect oHelpMenu = new Rect(TimeBarPos.x + TimeBarSize.x, a_oGroupSize.y - ButtonSize.y, a_oGroupPos.x + ButtonSize.x, ButtonSize.y);

		GUI.DrawTexture(oHelpMenu, m_oActionButton);

		if (!OnMobile && m_eBoardState == BoardItem.Help)
		{
			GUI.DrawTexture(new Rect(oHelpMenu.x - BoardMarkSize.x * 0.5f, 
				                    oHelpMenu.y + oHelpMenu.height * 0.1f, 
				                    BoardMarkSize.x, 
				                    BoardMarkSize.y), m_oBoardMark);
		}

		GUI.color = Color.black;
		GUI.Label(new Rect(oHelpMenu.x, oHelpMenu.y, oHelpMenu.width, oHelpMenu.height), sHelpText, GUITextStyleVerySmallButton);

		GUI.color = Color.white;
		GUI.Label(oHelpMenu, sHelpText, GUITextStyleVerySmallButton);

		// Unlike the give-up button, this button has no keyboard shortcut here. It can also be
		// reached through the Help item in KeyboardNavigation.
		if (a_bActif && GUI.Button(oHelpMenu, string.Empty))
		{
			m_oManager.PlayValidSound();
			m_oManager.ShowHelp();
		}

		// Runs after all drawing, so a selection change made here shows its mark on the next GUI
		// pass.
		if (!OnMobile)
		{
			KeyboardNavigation(a_bActif);
		}

		return bResult;
	}

	/// <summary>
	/// Handles Back, Valid and the four direction inputs. Once the cooldown has elapsed, each input
	/// is checked in turn within the same call. Valid is checked before the moves, so it acts on
	/// the selection from before any move in this call.
	/// </summary>
	private void KeyboardNavigation(bool Actif)
	{
		if (Actif)
		{
			// The cooldown only counts down while the board is active.
			WaitInputClear = Mathf.Max(0.0f, WaitInputClear - Time.deltaTime);

			if (WaitInputClear <= 0.0f)
			{
				// Back acts like the Quit item and opens the exit menu with false.
				if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Back) > 0.0f)
				{
					WaitInputClear = 0.5f;
					m_oManager.PlayBackSound();
					m_oManager.OpenExitMenu(false);
				}

				if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Valid) > 0.0f)
				{
					WaitInputClear = 0.5f;

					// Action follows the same routing as a click on the action button in DrawLeft.
					// Elimination takes priority over the day state.
					if (m_eBoardState == BoardItem.Action)
					{
						m_oManager.PlaySelectSound();

						if (m_oAdventureData.IsPlayerMustBeEliminated() == true)
						{
							m_oManager.OpenBuyRetryMenu();
						}
						else
						{
							// States not listed here, such as DayEvent, do nothing when confirmed.
							switch(m_oAdventureData.GetDayState())
							{
							case AdventureData.DayState.Actions:
								m_oManager.OpenActionMenu();
								break;

							case AdventureData.DayState.Immunity:
								m_oManager.OpenPlayImmunity();
								break;

							case AdventureData.DayState.Comfort:
								m_oManager.OpenPlayComfort();
								break;

							case AdventureData.DayState.Night:
								m_oManager.OpenSelectNightActionMenu();
								break;

							case AdventureData.DayState.WaitForDay:
								m_oManager.OpenBuyDayMenu();
								break;
							}
						}
					}
					else if (m_eBoardState == BoardItem.Quit)
					{
						m_oManager.PlayBackSound();
						m_oManager.OpenExitMenu(false);
					}
					else if (m_eBoardState == BoardItem.GiveUp)
					{
						m_oManager.PlayBackSound();
						m_oManager.OpenExitMenu(true);
					}
					else if (m_eBoardState == BoardItem.Hut)
					{
						m_oManager.PlaySelectSound();
						m_oManager.OpenHutMenu();
					}
					else if (m_eBoardState == BoardItem.Fire)
					{
						m_oManager.PlaySelectSound();
						m_oManager.OpenFireMenu();
					}
					else if (m_eBoardState == BoardItem.Help)
					{
						m_oManager.PlayBackSound();
						m_oManager.ShowHelp();
					}
				}

				// Up moves toward the top of the current column. Action and Hut are the top items
				// and stay where they are.
				if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Up) > 0.0f)
				{
					WaitInputClear = 0.5f;

					if (m_eBoardState == BoardItem.Action)
					{
					}
					else if (m_eBoardState == BoardItem.Quit)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Action;
					}
					else if (m_eBoardState == BoardItem.GiveUp)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Quit;
					}
					else if (m_eBoardState == BoardItem.Hut)
					{
					}
					else if (m_eBoardState == BoardItem.Fire)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Hut;
					}
					else if (m_eBoardState == BoardItem.Help)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Fire;
					}
				}

				// Down moves toward the bottom of the current column. GiveUp and Help are the
				// bottom items and stay where they are.
				if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Down) > 0.0f)
				{
					WaitInputClear = 0.5f;

					if (m_eBoardState == BoardItem.Action)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Quit;
					}
					else if (m_eBoardState == BoardItem.Quit)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.GiveUp;
					}
					else if (m_eBoardState == BoardItem.GiveUp)
					{
					}
					else if (m_eBoardState == BoardItem.Hut)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Fire;
					}
					else if (m_eBoardState == BoardItem.Fire)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Help;
					}
					else if (m_eBoardState == BoardItem.Help)
					{
					}
				}

				// Left moves from the right column to the left item on the same row. Items already
				// in the left column stay where they are.
				if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Left) > 0.0f)
				{
					WaitInputClear = 0.5f;

					if (m_eBoardState == BoardItem.Action)
					{
					}
					else if (m_eBoardState == BoardItem.Quit)
					{
					}
					else if (m_eBoardState == BoardItem.GiveUp)
					{
					}
					else if (m_eBoardState == BoardItem.Hut)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Action;
					}
					else if (m_eBoardState == BoardItem.Fire)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Quit;
					}
					else if (m_eBoardState == BoardItem.Help)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.GiveUp;
					}
				}

				// Right moves from the left column to the right item on the same row. Items
				// already in the right column stay where they are.
				if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Right) > 0.0f)
				{
					WaitInputClear = 0.5f;

					if (m_eBoardState == BoardItem.Action)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Hut;
					}
					else if (m_eBoardState == BoardItem.Quit)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Fire;
					}
					else if (m_eBoardState == BoardItem.GiveUp)
					{
						m_oManager.PlaySelectSound();
						m_eBoardState = BoardItem.Help;
					}
					else if (m_eBoardState == BoardItem.Hut)
					{
					}
					else if (m_eBoardState == BoardItem.Fire)
					{
					}
					else if (m_eBoardState == BoardItem.Help)
					{
					}
				}
			}
		}
		else
		{
			// Holding the cooldown at 0.5 while inactive makes navigation wait half a second after
			// the board becomes active again.
			WaitInputClear = 0.5f;
		}
	}
	
	/// <summary>
	/// Draws the health, social and team bars, filled from values on a 0–100 scale. Merge shows only
	/// health and social, centred. Other teams show all three, spread across the screen.
	/// </summary>
	private void DrawSocialHealthTeamBar()
	{
		// The bar strip covers the bottom 23% of the screen, and each bar is about a third of the
		// screen wide. At 1920x1080 a bar is 619.4 by 112.9.
		Vector2 HudGroupSize = new Vector2(Screen.width, Screen.height * 0.23f);

		Vector2 LifeBarSize = new Vector2(HudGroupSize.x / 3.1f, HudGroupSize.y / 2.2f);

		// The empty fraction of each bar. For example, a health of 75 gives 0.25,
		// so the grey cover spans the right quarter of the inner bar.
		float fHealthEmpty = 1.0f - 1.0f * m_oAdventureData.GetHealthToShow() / 100.0f;
		float fSocialEmpty = 1.0f - 1.0f * m_oAdventureData.GetSocialToShow() / 100.0f;
		float fTeamEmpty = 1.0f - 1.0f * m_oAdventureData.GetTeamToShow() / 100.0f;
		
		// Merge is the only team that shows two bars instead of three.
		if (m_oAdventureData.GetCurrentTeam() != AdventureData.AdvTeam.Merge)
		{
			Vector2 HealthBarPos = new Vector2(0.0f, Screen.height - HudGroupSize.y + LifeBarSize.y * 0.2f);
			Vector2 SocialBarPos = new Vector2(Screen.width / 2.0f - LifeBarSize.x / 2.0f, HealthBarPos.y);
			Vector2 TeamBarPos = new Vector2(Screen.width - LifeBarSize.x, HealthBarPos.y);
			
			// Inner fill area, stored as x, y, width and height: it starts 3% of the bar width in,
			// spans 95% of it, and is inset vertically.
			Vector4 HealthFill = new Vector4(HealthBarPos.x + LifeBarSize.x * 0.03f, HealthBarPos.y + LifeBarSize.y * 0.11f, LifeBarSize.x * 0.95f, LifeBarSize.y * 0.8f);
			Vector4 SocialFill = new Vector4(SocialBarPos.x + LifeBarSize.x * 0.03f, HealthFill.y, LifeBarSize.x * 0.95f, HealthFill.w);
			Vector4 TeamFill = new Vector4(TeamBarPos.x + LifeBarSize.x * 0.03f, HealthFill.y, LifeBarSize.x * 0.95f, HealthFill.w);
			
			// The layers go in this order: colour fill, grey cover over the empty part, bar frame
			// on top, then the icon.
			GUI.DrawTexture(new Rect(HealthBarPos.x, HealthBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBarColor);
			GUI.DrawTexture(new Rect(SocialBarPos.x, SocialBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBarColor);
			GUI.DrawTexture(new Rect(TeamBarPos.x, TeamBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBarColor);
			
			// The grey cover starts where the filled part ends. With a health of 75 and a fill
			// width of 588.4, it starts 441.3 in and is 147.1 wide, plus one extra pixel.
			Rect HealthCrop = new Rect(HealthFill.x + (1.0f - fHealthEmpty) * HealthFill.z, HealthFill.y, fHealthEmpty * HealthFill.z + 1.0f, HealthFill.w);
			GUI.DrawTexture(HealthCrop, m_oGreyTex);
			
			Rect SocialCrop = new Rect(SocialFill.x + (1.0f - fSocialEmpty) * SocialFill.z, SocialFill.y, fSocialEmpty * SocialFill.z + 1.0f, SocialFill.w);
			GUI.DrawTexture(SocialCrop, m_oGreyTex);
			
			Rect TeamCrop = new Rect(TeamFill.x + (1.0f - fTeamEmpty) * TeamFill.z, HealthFill.y, fTeamEmpty * TeamFill.z + 1.0f, TeamFill.w);
			GUI.DrawTexture(TeamCrop, m_oGreyTex);
			
			GUI.DrawTexture(new Rect(HealthBarPos.x, HealthBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBar);
			GUI.DrawTexture(new Rect(SocialBarPos.x, SocialBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBar);
			GUI.DrawTexture(new Rect(TeamBarPos.x, TeamBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBar);
			
			// Each icon is a square 1.1 times the bar height, raised half a bar height above the
			// bar.
			GUI.DrawTexture(new Rect(HealthBarPos.x + LifeBarSize.y * 0.1f, HealthBarPos.y - LifeBarSize.y * 0.5f, LifeBarSize.y * 1.1f, LifeBarSize.y * 1.1f), m_HeathMark);
			GUI.DrawTexture(new Rect(SocialBarPos.x + LifeBarSize.y * 0.1f, SocialBarPos.y - LifeBarSize.y * 0.5f, LifeBarSize.y * 1.1f, LifeBarSize.y * 1.1f), m_SocialMark);
			GUI.DrawTexture(new Rect(TeamBarPos.x + LifeBarSize.y * 0.1f, TeamBarPos.y - LifeBarSize.y * 0.5f, LifeBarSize.y * 1.1f, LifeBarSize.y * 1.1f), m_TeamMark);
		}
		else
		{
			// The two bars sit on either side of the screen centre, each 0.05 bar widths away from
			// it.
			Vector2 HealthBarPos = new Vector2(Screen.width / 2.0f - LifeBarSize.x * 1.05f , Screen.height - HudGroupSize.y + LifeBarSize.y * 0.2f);
			Vector2 SocialBarPos = new Vector2(Screen.width / 2.0f + LifeBarSize.x * 0.05f, HealthBarPos.y);
			
			Vector4 HealthFill = new Vector4(HealthBarPos.x + LifeBarSize.x * 0.03f, HealthBarPos.y + LifeBarSize.y * 0.11f, LifeBarSize.x * 0.95f, LifeBarSize.y * 0.8f);
			Vector4 SocialFill = new Vector4(SocialBarPos.x + LifeBarSize.x * 0.03f, HealthFill.y, LifeBarSize.x * 0.95f, HealthFill.w);
			
			GUI.DrawTexture(new Rect(HealthBarPos.x, HealthBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBarColor);
			GUI.DrawTexture(new Rect(SocialBarPos.x, SocialBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBarColor);

			// Same cover maths as the three-bar layout, but without the extra pixel of width.
			Rect HealthCrop = new Rect(HealthFill.x + (1.0f - fHealthEmpty) * HealthFill.z, HealthFill.y, fHealthEmpty * HealthFill.z, HealthFill.w);
			GUI.DrawTexture(HealthCrop, m_oGreyTex);
			
			Rect SocialCrop = new Rect(SocialFill.x + (1.0f - fSocialEmpty) * SocialFill.z, SocialFill.y, fSocialEmpty * SocialFill.z, SocialFill.w);
			GUI.DrawTexture(SocialCrop, m_oGreyTex);
			
			GUI.DrawTexture(new Rect(HealthBarPos.x, HealthBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBar);
			GUI.DrawTexture(new Rect(SocialBarPos.x, SocialBarPos.y, LifeBarSize.x, LifeBarSize.y), m_oPowerBar);

			GUI.DrawTexture(new Rect(HealthBarPos.x + LifeBarSize.y * 0.1f, HealthBarPos.y - LifeBarSize.y * 0.5f, LifeBarSize.y * 1.1f, LifeBarSize.y * 1.1f), m_HeathMark);
			GUI.DrawTexture(new Rect(SocialBarPos.x + LifeBarSize.y * 0.1f, SocialBarPos.y - LifeBarSize.y * 0.5f, LifeBarSize.y * 1.1f, LifeBarSize.y * 1.1f), m_SocialMark);
		}
	}

	/// <summary>
	/// Picks a title and an action text from the elimination flag and the day state. It then draws
	/// the title, the action button with its pulsing notification, the mobile bonus button and the
	/// exit button, and handles their clicks and Escape.
	/// </summary>
	private void DrawLeft(Vector2 LateralBgSize, float LateralBgY, bool a_bActif)
	{
		string LabelText = string.Empty;
		string ToDoText = string.Empty;

		// A pending elimination overrides every day state and shows the retry texts instead.
		if (m_oAdventureData.IsPlayerMustBeEliminated() == true)
		{
			LabelText = m_oTexts.GetLocText("Adv_RetryImmunityTitle");
			ToDoText = m_oTexts.GetLocText("Adv_RetryImmunityText");
		}
		else
		{
			switch(m_oAdventureData.GetDayState())
			{
			// The day event states share the Actions texts, which include the number of actions
			// left, but a click does nothing in them because the click switch below has no case
			// for them.
			case AdventureData.DayState.DayEvent:
			case AdventureData.DayState.AfterDayEvent:
			case AdventureData.DayState.Actions:
				
				LabelText = m_oTexts.GetLocText("Adv_ActionLeft", m_oAdventureData.GetActionLeft().ToString());
				ToDoText = m_oTexts.GetLocText("Adv_TakeAction");
				break;
				
			case AdventureData.DayState.Immunity:
				
				LabelText = m_oTexts.GetLocText("Adv_NoMoreAction");
				ToDoText = m_oTexts.GetLocText("Adv_Immunity");

				// On the final day, the immunity prompt is replaced by the final text.
				if (m_oAdventureData.GetPresentDay() == m_oAdventureData.m_uDayOfFinal)
				{
					ToDoText = m_oTexts.GetLocText("Adv_Final");
				}

				break;
			
			case AdventureData.DayState.Comfort:
				
				LabelText = m_oTexts.GetLocText("Adv_NoMoreAction");
				ToDoText = m_oTexts.GetLocText("Adv_Comfort");

				break;
				
			case AdventureData.DayState.Night:
				
				LabelText = m_oTexts.GetLocText("Adv_Night");
				ToDoText = m_oTexts.GetLocText("Adv_TakeAction");
				
				break;
				
			case AdventureData.DayState.WaitForDay:
				
				// The title joins two localized strings with a period and a space.
				LabelText = m_oTexts.GetLocText("Adv_Night") + ". " + m_oTexts.GetLocText("Adv_ComeBack");
				ToDoText = m_oTexts.GetLocText("Adv_NextDay");
				
				break;
			}
		}

		Vector2 ButtonActionPos = new Vector2(LateralBgSize.x * 0.7f, LateralBgSize.y * 0.63f);
		Vector2 LateralBgPos = new Vector2(0, LateralBgY);

		Vector2 BoardMarkSize = new Vector2(LateralBgSize.x * 0.2f, LateralBgSize.x * 0.2f * 0.95f);

		float fButtonWidth = LateralBgSize.x * 0.65f;

		// LabelText stays empty when the day state matches no case above. The title, action button
		// and notification are then all skipped.
		if (LabelText != string.Empty)
		{
			GUI.color = Color.black;
			GUI.Label(new Rect(LateralBgPos.x + ButtonActionPos.x * 0.25f + 1 , LateralBgY + ButtonActionPos.y * 0.15f + 1 , ButtonActionPos.x, ButtonActionPos.y * 0.25f), LabelText, GUITextRightStyle);
			GUI.color = Color.white;
			GUI.Label(new Rect(LateralBgPos.x + ButtonActionPos.x * 0.25f , LateralBgY + ButtonActionPos.y * 0.15f , ButtonActionPos.x, ButtonActionPos.y * 0.25f), LabelText, GUITextRightStyle);

			// The text rectangle is shifted right by a tenth of ButtonActionPos.x and narrowed by
			// the same amount, leaving room for the level icon drawn over the button's left part.
			Rect ActionButton = new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f, LateralBgY + ButtonActionPos.y * 0.4f, fButtonWidth, fButtonWidth * 0.4f);
			Rect ActionButtonText = new Rect(LateralBgPos.x + ButtonActionPos.x * 0.4f, LateralBgY + ButtonActionPos.y * 0.4f, fButtonWidth - ButtonActionPos.x * 0.1f, fButtonWidth * 0.4f);

			GUI.DrawTexture(ActionButton, m_oActionButton);

			GUI.DrawTexture(new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f, LateralBgY + ButtonActionPos.y * 0.4f - fButtonWidth * 0.05f, fButtonWidth * 0.6f, fButtonWidth * 0.5f), m_ActionLevel);
			
			if (!OnMobile && m_eBoardState == BoardItem.Action)
			{
				GUI.DrawTexture(new Rect(ActionButton.x + ActionButton.width * 0.82f, 
				                         ActionButton.y + ActionButton.height * 0.1f, 
				                    	 BoardMarkSize.x, 
				                         BoardMarkSize.y), m_oBoardMark);
			}

			GUI.color = Color.black;
			GUI.Label(new Rect(ActionButtonText.x + 1, ActionButtonText.y + 1, ActionButtonText.width, ActionButtonText.height), ToDoText, GUITextRightStyle);

			GUI.color = Color.white;
			GUI.Label(ActionButtonText, ToDoText, GUITextRightStyle);

			// Clicks are ignored until the entry fade has finished. The routing here matches the
			// Valid handling in KeyboardNavigation.
			if (a_bActif && GUI.Button(new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f, LateralBgY + ButtonActionPos.y * 0.40f, fButtonWidth, fButtonWidth * 0.4f), string.Empty))
			{
				if (m_fEnterFade <= 0.0f)
				{
					m_oManager.PlaySelectSound();
					
					if (m_oAdventureData.IsPlayerMustBeEliminated() == true)
					{
						m_oManager.OpenBuyRetryMenu();
					}
					else
					{
						switch(m_oAdventureData.GetDayState())
						{
						case AdventureData.DayState.Actions:
							m_oManager.OpenActionMenu();
							break;
							
						case AdventureData.DayState.Immunity:
							m_oManager.OpenPlayImmunity();
							break;
							
						case AdventureData.DayState.Comfort:
							m_oManager.OpenPlayComfort();
							break;
							
						case AdventureData.DayState.Night:
							m_oManager.OpenSelectNightActionMenu();
							break;
							
						case AdventureData.DayState.WaitForDay:
							m_oManager.OpenBuyDayMenu();
							break;
						}
					}
				}
			}

			// The pulsing notification shows in every state except WaitForDay.
			if (m_oAdventureData.GetDayState() != AdventureData.DayState.WaitForDay)
			{
				Color previousColor = GUI.color;
				Color fadeColor = previousColor;
				fadeColor.a = m_fCurrentAlphaNotification;
				GUI.color = fadeColor;
				GUI.DrawTexture(new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f - fButtonWidth * 0.2f, LateralBgY + ButtonActionPos.y * 0.4f + fButtonWidth * 0.07f, fButtonWidth * 0.3f, fButtonWidth * 0.3f), m_oNotification);
				GUI.color = previousColor;
			}		
		}

		// On mobile, the bonus button starts the bonus game and records it through PlayerPlayBonus
		// when CanPlayBonus allows it. Otherwise it opens the bonus purchase menu.
		if (OnMobile)
		{
			Rect BonusButtonText = new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f, LateralBgY + ButtonActionPos.y * 0.65f, fButtonWidth, fButtonWidth * 0.4f);
			
			GUI.DrawTexture(BonusButtonText, m_oActionButton);
			GUI.DrawTexture(new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f, LateralBgY + ButtonActionPos.y * 0.65f - fButtonWidth * 0.05f, fButtonWidth * 0.6f, fButtonWidth * 0.5f), m_BonusLevel);
			
			GUI.color = Color.black;
			GUI.Label(new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f + 1, LateralBgY + ButtonActionPos.y * 0.65f + 1, fButtonWidth, fButtonWidth * 0.4f), m_oTexts.GetLocText("Adv_BonusLevel"), GUITextRightStyle);
			
			GUI.color = Color.white;
			GUI.Label(new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f, LateralBgY + ButtonActionPos.y * 0.65f, fButtonWidth, fButtonWidth * 0.4f), m_oTexts.GetLocText("Adv_BonusLevel"), GUITextRightStyle);
			
			if (a_bActif && GUI.Button(new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f, LateralBgY + ButtonActionPos.y * 0.65f, fButtonWidth, fButtonWidth * 0.4f), string.Empty))
			{
				if (m_oAdventureData.CanPlayBonus() == true)
				{
					m_oManager.PlaySelectSound();
					
					m_oManager.GoToBonusGame();
					
					m_oAdventureData.PlayerPlayBonus();
				}
				else
				{
					m_oManager.PlaySelectSound();
					
					m_oManager.OpenBuyBonusMenu();
				}
			}		
		}


		
		// return

		Rect ButtonReturn = new Rect(LateralBgPos.x + ButtonActionPos.x * 0.3f, LateralBgY + ButtonActionPos.y * 0.9f, fButtonWidth, fButtonWidth * 0.4f);
		
		// The exit button sits at 0.9 of ButtonActionPos.y, below the action button and the mobile
		// bonus button.
		GUI.DrawTexture(ButtonReturn, m_oExitButton);

		if (!OnMobile &&m_eBoardState == BoardItem.Quit)
		{
			GUI.DrawTexture(new Rect(ButtonReturn.x + ButtonReturn.width * 0.82f, 
				                     ButtonReturn.y + ButtonReturn.height * 0.1f, 
				                    BoardMarkSize.x, 
				                     BoardMarkSize.y), m_oBoardMark);
		}

		GUI.color = Color.black;
		GUI.Label(new Rect(ButtonReturn.x + 1, ButtonReturn.y + 1, ButtonReturn.width, ButtonReturn.height), m_oTexts.GetLocText("MainMenu_Exit"), GUITextRightStyle);
		
		GUI.color = Color.white;
		GUI.Label(ButtonReturn, m_oTexts.GetLocText("MainMenu_Exit"), GUITextRightStyle);

		if (a_bActif)
		{
			// This is the only place where WaitInputReturn counts down, and it only does so while
			// the board is active.
			WaitInputReturn = Mathf.Max(0.0f, WaitInputReturn - Time.deltaTime);

			if (GUI.Button(ButtonReturn, string.Empty) || (Input.GetKeyDown(KeyCode.Escape) && WaitInputReturn <= 0.0f))
			{
				// The cooldown is reset only when the press is handled. During the fade, a click
				// or Escape is ignored and WaitInputReturn stays at 0.
				if (m_fEnterFade <= 0.0f )
				{
					WaitInputReturn = 0.5f;
			
					m_oManager.PlayBackSound();

					m_oManager.OpenExitMenu(false);
				}
			}
		}
	}

	/// <summary>
	/// Draws the hut and fire icons stacked with their level numbers, then the pearl count below
	/// them. Clicks open the hut, fire or, on mobile, pearl purchase menus.
	/// </summary>
	private void DrawRight(Vector2 LateralBgSize, float LateralBgY, bool a_bActif)
	{
		Vector2 ButtonActionPos = new Vector2(LateralBgSize.x * 0.7f, LateralBgSize.y * 0.63f);
		
		Vector2 BoardMarkSize = new Vector2(LateralBgSize.x * 0.2f, LateralBgSize.x * 0.2f * 0.95f);

		Vector2 ButtonPos = new Vector2(Screen.width - LateralBgSize.x * 0.9f, LateralBgY);
		// The icons are square and use the smaller of 40% of the panel width and 18% of its
		// height. At 1920x1080 that is min(192, 170.9) = 170.9.
		float fSize = Mathf.Min(LateralBgSize.x * 0.4f, LateralBgSize.y * 0.18f);

		// Centres the hut and fire icons inside a column 0.7 panel widths wide, starting 0.9 panel
		// widths from the right screen edge.
		float fHutX = ButtonPos.x + (ButtonActionPos.x - fSize) * 0.5f;
		float fHutY = ButtonPos.y + ButtonActionPos.y * 0.13f;

		// The pearl icon, which is half size, is centred horizontally in the button area.
		float fPearlIconX = ButtonPos.x + (ButtonActionPos.x - fSize * 0.5f) * 0.5f;

		string sSeparator = m_oTexts.GetLocText("Numeric_Separator");
		// Pads the count to at least six digits with a group separator. With a culture whose group
		// separator is a comma, 1234 becomes 001,234, and the comma is then replaced by the
		// localized separator.
		string sNumericFormat = "{0:000,000}";

		GUI.DrawTexture(new Rect(fHutX, fHutY, fSize, fSize), m_aHutLevel[m_oAdventureData.GetHutLevel()]);

		if (!OnMobile && m_eBoardState == BoardItem.Hut)
		{
			GUI.DrawTexture(new Rect(fHutX, fHutY, BoardMarkSize.x, BoardMarkSize.y), m_oBoardMark);
		}

		GUI.color = Color.black;
		// The shadow is always black. Only the top label turns red, when the level is 0.
		GUI.Label(new Rect(fHutX + 1, fHutY + fSize * 0.1f + 1, fSize, fSize), m_oAdventureData.GetHutLevel().ToString(), GUITextStyleHut);
		
		GUI.color = Color.white;
		if (m_oAdventureData.GetHutLevel() == 0)
		{
			GUI.color = new Color(1.0f, 0.0f, 0.0f);
		}
		GUI.Label(new Rect(fHutX, fHutY + fSize * 0.1f, fSize, fSize), m_oAdventureData.GetHutLevel().ToString(), GUITextStyleHut);
		GUI.color = Color.white;

		GUI.DrawTexture(new Rect(fHutX, fHutY + fSize * 1, fSize, fSize), m_aFireLevel[m_oAdventureData.GetFireLevel()]);

		if (!OnMobile && m_eBoardState == BoardItem.Fire)
		{
			GUI.DrawTexture(new Rect(fHutX, fHutY + fSize * 1, BoardMarkSize.x, BoardMarkSize.y), m_oBoardMark);
		}

		GUI.color = Color.black;
		GUI.Label(new Rect(fHutX + 1, fHutY + fSize * 1.2f + 1, fSize, fSize), m_oAdventureData.GetFireLevel().ToString(), GUITextStyleHut);
		
		GUI.color = Color.white;
		if (m_oAdventureData.GetFireLevel() == 0)
		{
			GUI.color = new Color(1.0f, 0.0f, 0.0f);
		}
		GUI.Label(new Rect(fHutX, fHutY + fSize * 1.2f, fSize, fSize), m_oAdventureData.GetFireLevel().ToString(), GUITextStyleHut);
		GUI.color = Color.white;

		string sPearl = string.Format(sNumericFormat, m_oAdventureData.GetPearlCount()).Replace(",", sSeparator);

		GUI.DrawTexture(new Rect(fPearlIconX, fHutY + fSize * 2.1f, fSize * 0.5f, fSize * 0.5f), m_oPearlCounter);

		GUI.color = Color.black;
		GUI.Label(new Rect(ButtonPos.x + 1, fHutY + fSize * 2.2f + 1, LateralBgSize.x * 0.7f, fSize), sPearl, GUITextStyleAlign);

		GUI.color = Color.white;
		GUI.Label(new Rect(ButtonPos.x, fHutY + fSize * 2.2f, LateralBgSize.x * 0.7f, fSize), sPearl, GUITextStyleAlign);

		if (OnMobile)
		{		
			GUI.color = Color.black;
			GUI.Label(new Rect(ButtonPos.x + 1 + LateralBgSize.x * 0.04f, fHutY + fSize * 2.75f + 1, LateralBgSize.x * 0.65f, fSize * 0.6f), m_oTexts.GetLocText("Adv_GetMore"), GUITextStyleGetMore);
			
			GUI.color = Color.white;
			GUI.Label(new Rect(ButtonPos.x + LateralBgSize.x * 0.04f, fHutY + fSize * 2.75f, LateralBgSize.x * 0.65f, fSize * 0.6f), m_oTexts.GetLocText("Adv_GetMore"), GUITextStyleGetMore);
		}

		if (a_bActif)
		{
			// The hut and fire hit areas match their icon squares. The pearl hit area exists only
			// on mobile and covers a square 1.1 icons wide at the pearl row.
			if (GUI.Button(new Rect(fHutX, fHutY, fSize, fSize), string.Empty))
			{
				m_oManager.PlaySelectSound();
				m_oManager.OpenHutMenu();
			}

			if (GUI.Button(new Rect(fHutX, fHutY + fSize * 1, fSize, fSize), string.Empty))
			{
				m_oManager.PlaySelectSound();
				m_oManager.OpenFireMenu();
			}

			if (OnMobile && GUI.Button(new Rect(fHutX, fHutY + fSize * 2.1f, fSize * 1.1f, fSize * 1.1f), string.Empty))
			{
				m_oManager.PlaySelectSound();
				m_oManager.OpenPearlBuy();
			}
		}
	}

	/// <summary>
	/// Restarts the 0.5 s Escape cooldown that DrawLeft counts down and that both DrawLeft and
	/// DrawBoard check.
	/// </summary>
	public void ResetWaitInputReturn()
	{
		WaitInputReturn = 0.5f;
	}
}
