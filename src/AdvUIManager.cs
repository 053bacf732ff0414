/*
 * Drives the adventure board screen. Awake fetches the adventure and game data and every menu
 * component on this object. Start picks the first screen from the saved day state. Each OnGUI call
 * then draws the board and the one menu chosen by m_eStatus inside a centred 4:3 region. Other
 * scripts steer the flow through the public Open, Close, Launch and transition methods, which
 * mostly set m_eStatus, show or hide the torch sprite and create or destroy the banner. Fades to
 * and from black run across successive OnGUI calls through one shared alpha value and four flags,
 * and switch screens at the fully black point.
 */
using UnityEngine;

public class AdvUIManager : MonoBehaviour
{
	/// <summary>
	/// Scene name set by ReturnToMainMenu, GiveUp, GoToMG or GoToBonusGame. While it is empty,
	/// OnGUI draws menus. Once it is set, the next OnGUI shows the loading screen and leaves the
	/// scene.
	/// </summary>
	private string SceneToLoad = string.Empty;

	public enum AdvSceneToGo
	{
		None = 0,
		MainMenu
	}

	/// <summary>
	/// Selects what OnGUI draws. Every value except Count has its own case in the OnGUI switch.
	/// </summary>
	public enum AdvUIStatus
	{
		Board = 0,
		ExitMenu,
		BuyBonusMenu,
		BuyDayMenu,
		DayEvent,
		BeginAdventure,
		NightAction,
		Fire,
		Hut,
		PlayComfort,
		PlayImmunity,
		Council,
		RetryImmunity,
		ComfortResult,
		FinalResult,
		ActionSelect,
		ActionProcess,

		Count
	}

	public enum AdvInput
	{
		Back = 0,
		Valid,
		Up,
		Down,
		Right,
		Left
	}

	// Components attached
	public GUISkin m_oSkin = null;
	public Texture2D m_oFadeTexture = null;
	public Texture2D m_oLoadingTexture = null;

	public GameObject m_oSelectSound = null;
	public GameObject m_oValidSound = null;
	public GameObject m_oBackSound = null;
	public GameObject m_oQuitSound = null;
	public GameObject m_oActionWinSound = null;
	public GameObject m_oActionLooseSound = null;
	public GameObject m_oActionLoose2Sound = null;
	public GameObject m_oSwooshSound = null;
	public GameObject m_oStarSound = null;

	public GameObject m_NightBg;
	public GameObject m_DayBg;

	public GameObject m_PlayerContainer;

	// Game data
	private AdventureData m_oData = null;
	private GameData m_oGameData = null;
	private AdventureManager m_oAdventure = null;

	// Menu UIs
	private AdvIntroUI m_oIntro = null;
	private AdvBoardUI m_oBoard = null;
	private AdvExitMenu m_oExiter = null;
	private AdvBuyBonusMenu m_oBuyBonus = null;
	private AdvBuyDayMenu m_oBuyDay = null;
	private AdvBuyRetryMenu m_oBuyRetry = null;
	private AdvDayEventUI m_oDayEvent = null;
	private AdvSelectNightActionUI m_oNightUI = null;
	private AdvChallengeUI m_oChallengeUI = null;
	private AdvFireMenu m_oFireUI = null;
	private AdvHutMenu m_oHutUI = null;
	private AdvImmunityResultUI m_oCouncil = null;
	private AdvComfortResultUI m_oComfortResult = null;
	private AdvFinalMenu m_oFinalResult = null;
	private AdvDieMenu m_DieScreen = null;

	// Action UIs
	private AdvActionMenu m_ActionsUI = null;
	private AdvActionUI m_ActionProcessUI = null;

	public Sprite m_oTorch;
	private PurchasePopup m_PurchasePopup;

	// Data return
	private AdvUIStatus m_eStatus = AdvUIStatus.Board;
	/// <summary>
	/// While true, OnGUI draws only the board and skips the m_eStatus menus. It is set by
	/// OpenPearlBuy and cleared by ClosePearlBuy.
	/// </summary>
	private bool m_IsPurchasePopupOpen = false;

	// Scaling
	private Vector2 m_oGroupPos = Vector2.zero;
	private Vector2 m_oGroupSize = Vector2.zero;

	// Fadding anim
	private bool m_bFadeToBlack = false;
	private bool m_bFadeFromBlack = false;
	private bool m_bFadeToAction = false;
	private bool m_bFadeFromAction = false;
	/// <summary>
	/// Alpha of the full-screen fade texture, from 0 to 1. The fade to black clamps it to exactly
	/// 1.0 and the fade from black clamps it to exactly 0.0, which is why the exact equality tests
	/// in OnGUI can fire.
	/// </summary>
	private float m_fFadCoef = 0.0f;

	/// <summary>
	/// While true and the status is Board, OnGUI draws the intro/tutorial in place of the board
	/// until DrawIntroUI returns false.
	/// </summary>
	private bool m_bShowTuto = false;

	void Awake()
	{
		// Both lookups depend on objects named "GameData" and "AdventureGame" existing in the
		// scene. If either is missing, GetComponent is called on null and Awake throws.
		m_oData = GameObject.Find("GameData").GetComponent<AdventureData>();
		m_oGameData = GameObject.Find("GameData").GetComponent<GameData>();
		m_oAdventure = GameObject.Find("AdventureGame").GetComponent<AdventureManager>();

		m_PurchasePopup = GetComponent<PurchasePopup>();

		m_oIntro = GetComponent<AdvIntroUI>();
		m_oBoard = GetComponent<AdvBoardUI>();
		m_oExiter = GetComponent<AdvExitMenu>();
		m_oBuyBonus = GetComponent<AdvBuyBonusMenu>();
		m_oBuyDay = GetComponent<AdvBuyDayMenu>();
		m_oBuyRetry = GetComponent<AdvBuyRetryMenu>();
		m_oDayEvent = GetComponent<AdvDayEventUI>();
		m_oNightUI = GetComponent<AdvSelectNightActionUI>();
		m_oChallengeUI = GetComponent<AdvChallengeUI>();
		m_oFireUI = GetComponent<AdvFireMenu>();
		m_oHutUI = GetComponent<AdvHutMenu>();
		m_oCouncil = GetComponent<AdvImmunityResultUI>();
		m_oComfortResult = GetComponent<AdvComfortResultUI>();
		m_oFinalResult = GetComponent<AdvFinalMenu>();
		m_DieScreen = GetComponent<AdvDieMenu>();

		m_ActionsUI = GetComponent<AdvActionMenu>();
		m_ActionProcessUI = GetComponent<AdvActionUI>();

		// The torch starts hidden. Later it is shown or hidden per screen, and on Android and
		// iPhone most menus keep it hidden.
		m_oTorch = GetComponent<Sprite>();
		m_oTorch.Show(false);

		m_IsPurchasePopupOpen = false;

		RecomputeGroupSizeAndPos();

		// The five listed states use the night background and every other state uses the day one.
		// The fade to day later swaps them back in OnGUI.
		switch(m_oData.GetDayState())
		{
		case AdventureData.DayState.FinalResult:
		case AdventureData.DayState.Council:
		case AdventureData.DayState.WaitForDay:
		case AdventureData.DayState.ComfortResult:
		case AdventureData.DayState.Night:
			m_DayBg.SetActiveRecursively(false);
			m_NightBg.SetActiveRecursively(true);
			break;

		default:
			m_DayBg.SetActiveRecursively(true);
			m_NightBg.SetActiveRecursively(false);
			break;
		}
	}

	private void RecomputeGroupSizeAndPos()
	{
		// Fits the largest 4:3 area into the screen. For example, at 1920x1080 the aspect is about
		// 1.778, so the width becomes 4/3 / 1.778 * 1920 = 1440 with x = (1920-1440)/2 = 240. At
		// 1024x1024 the aspect is 1, so the height becomes 768 with y = 128.
		float fAspect = Camera.main.aspect;
		float fConstant = 4.0f/3.0f;
		if(fAspect > fConstant)
		{
			m_oGroupSize = new Vector2(fConstant/fAspect * Screen.width, Screen.height);
			m_oGroupPos = new Vector2((Screen.width - m_oGroupSize.x) / 2, 0);
		}
		else if(fAspect < fConstant)
		{
			m_oGroupSize = new Vector2(Screen.width, fAspect/fConstant * Screen.height);
			m_oGroupPos = new Vector2(0, (Screen.height - m_oGroupSize.y) / 2);
		}
		else
		{
			m_oGroupSize = new Vector2(Screen.width, Screen.height);
			m_oGroupPos = new Vector2(0, 0);
		}
	}

	void Start()
	{
		// Day 0 means the adventure has not started yet. The intro is shown, and when it ends
		// EndOfAdventureIntro advances to day 1 and opens the first day event.
		if(m_oData.GetPresentDay() == 0)
		{
			m_eStatus = AdvUIStatus.BeginAdventure;
		}
		else
		{
			m_eStatus = AdvUIStatus.Board;

			if(m_oData.GetDayState() == AdventureData.DayState.DayEvent)
			{
				NewDayEvent();
			}
			else if(m_oData.GetDayState() == AdventureData.DayState.ComfortResult)
			{
				m_eStatus = AdvUIStatus.ComfortResult;
				// A reload in the comfort-result state rebuilds the challenge result from
				// GameData's comfort reward and objective flag. The council and final branches
				// instead pass 0 and true.
				m_oData.SetChallengeResult(m_oGameData.GetComfortReward(), m_oGameData.IsObjectiveDone(), false);
				m_oTorch.Show(true); // to prevent all torches from being put in comfort results instead of group result
			}
			else if(m_oData.GetDayState() == AdventureData.DayState.Council)
			{
				m_eStatus = AdvUIStatus.Council;
				m_oData.SetChallengeResult(0, m_oGameData.IsObjectiveDone(), true);
				m_oCouncil.ResetCouncil();
			}
			else if(m_oData.GetDayState() == AdventureData.DayState.FinalResult)
			{
				m_eStatus = AdvUIStatus.FinalResult;
				m_oData.SetChallengeResult(0, m_oGameData.IsObjectiveDone(), true);
			}
			else
			{
				// The banner is created at start only for states not handled by the branches
				// above. Each of those screens manages the banner when it closes.
				if(m_oGameData.IsPubNeeded())
				{
					MoPubAndroid.createBanner(false);
				}
			}
		}
		
		// Poses that Update does not set: sleep while waiting for day, game over when eliminated,
		// and victory after a won final.
		if(m_oData.GetDayState() == AdventureData.DayState.WaitForDay)
		{
			Animation oPlayerAnim = m_PlayerContainer.transform.GetChild(0).animation;
			oPlayerAnim.Play("Board_Sleep");
		}
		else if(m_oData.GetDayState() == AdventureData.DayState.Eliminated)
		{
			Animation oPlayerAnim = m_PlayerContainer.transform.GetChild(0).animation;
			oPlayerAnim.Play("Board_GameOver");
		}
		else if(m_oData.GetDayState() == AdventureData.DayState.FinalResult && m_oData.IsChallengeWin())
		{
			Animation oPlayerAnim = m_PlayerContainer.transform.GetChild(0).animation;
			oPlayerAnim.Play("Board_Victory");
		}
	}

	void OnGUI()
	{
		GUI.skin = m_oSkin;

		RecomputeGroupSizeAndPos();


		// The scene is not loaded directly. Its name is stored in GameData and the "Empty" scene
		// is loaded, with the fade and loading textures drawn over everything meanwhile.
		if(SceneToLoad != string.Empty)
		{
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), m_oFadeTexture);
			Vector2 oLoadingSize = new Vector2(Screen.width/3.0f, Screen.width/12.0f);
			GUI.DrawTexture(new Rect((Screen.width-oLoadingSize.x)/2, (Screen.height-oLoadingSize.y)/2, oLoadingSize.x, oLoadingSize.y), m_oLoadingTexture);
			m_oGameData.SetSceneToLoad(SceneToLoad);
			Application.LoadLevel("Empty");
		}
		else
		{
			// Death takes priority over the popup and over m_eStatus. The board is drawn under the
			// die menu, and the torch is shown only off Android and iPhone.
			if(m_oData.IsPlayerDie())
			{
				if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
				{
					m_oTorch.Show(true);
				}
				m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
				m_DieScreen.DrawDieMenu(m_oGroupPos, m_oGroupSize);
			}
			else if(m_IsPurchasePopupOpen)
			{
				// This branch runs only while the popup flag is true, so the third argument here
				// is always false.
				m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, !m_IsPurchasePopupOpen);
			}
			else
			{
				switch(m_eStatus)
				{
				case AdvUIStatus.Board:
					// The help tutorial from ShowHelp replaces the board only in the Board status.
					// When DrawIntroUI returns false, the flag is cleared and the banner is
					// restored.
					if(m_bShowTuto)
					{
						if(!m_oIntro.DrawIntroUI(m_oGroupPos, m_oGroupSize))
						{
							m_bShowTuto = false;
							if(m_oGameData.IsPubNeeded())
							{
								MoPubAndroid.createBanner(false);
							}
						}
					}
					else
					{
						// The third argument is false while a fade into an action is running.
						m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, !m_bFadeToAction);
					}
					break;
				case AdvUIStatus.ExitMenu:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_oExiter.DrawExitMenu(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.BuyBonusMenu:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_oBuyBonus.DrawBuyBonusMenu(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.BuyDayMenu:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_oBuyDay.DrawBuyDayMenu(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.DayEvent:
					// The day event panel is drawn only on calls where DrawBoard returns true.
					if(m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false))
					{
						m_oDayEvent.DrawDayEvent(m_oGroupPos, m_oGroupSize);
					}
					break;
				case AdvUIStatus.BeginAdventure:
					if(!m_oIntro.DrawIntroUI(m_oGroupPos, m_oGroupSize))
					{
						EndOfAdventureIntro();
					}
					break;
				case AdvUIStatus.NightAction:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_oNightUI.DrawSelectNightActionMenu(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.PlayComfort:
				case AdvUIStatus.PlayImmunity:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_oChallengeUI.DrawChallenge(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.Fire:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_oFireUI.DrawFireMenu(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.Hut:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_oHutUI.DrawHutMenu(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.ComfortResult:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_oComfortResult.DrawComfortResult(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.Council:
					// The board is drawn behind the council screen only when the challenge was won
					// alone or by the team.
					if(m_oData.IsChallengeWin() || m_oData.IsChallengeWinByTeam())
					{
						m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					}
					m_oCouncil.DrawCouncilAndImmunityResult(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.RetryImmunity:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_oBuyRetry.DrawBuyRetryMenu(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.FinalResult:
					// A won final shows the final menu without the board. A lost final draws the
					// board under the loss screen.
					if(m_oData.IsChallengeWin())
					{
						m_oFinalResult.DrawFinalMenu(m_oGroupPos, m_oGroupSize);
					}
					else
					{
						m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
						m_oFinalResult.DrawLooseFinal(m_oGroupPos, m_oGroupSize);
					}
					break;
				case AdvUIStatus.ActionSelect:
					m_oBoard.DrawBoard(m_oGroupPos, m_oGroupSize, false);
					m_ActionsUI.DrawActionMenu(m_oGroupPos, m_oGroupSize);
					break;
				case AdvUIStatus.ActionProcess:
					// The action game is the only status drawn without the board. It is reached at
					// the black peak of a fade started by a Launch method.
					m_ActionProcessUI.DrawActionGame(m_oGroupPos, m_oGroupSize);
					break;
				}
			}

			// to black
			if(m_bFadeToBlack)
			{
				// The fade runs after the menus, so the fade texture covers them. Each call adds
				// Time.deltaTime to the alpha.
				m_fFadCoef = Mathf.Min(1.0f, m_fFadCoef + Time.deltaTime);
				
				Color oPreviousColor = GUI.color;
				Color oNewColor = oPreviousColor;
				oNewColor.a = m_fFadCoef;
				GUI.color = oNewColor;
				GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), m_oFadeTexture);
				GUI.color = oPreviousColor;
				
				if(m_fFadCoef == 1.0f)
				{
					// FadeToAction is checked first. Both it and FadeFromAction are cleared only
					// when the fade from black ends, so a new transition starts with just the flag
					// its caller set.
					if(m_bFadeToAction)
					{
						m_bFadeToBlack = false;
						m_bFadeFromBlack = true;
						m_eStatus = AdvUIStatus.ActionProcess;
						m_oTorch.Show(true);
					}
					else if(m_bFadeFromAction)
					{
						m_bFadeToBlack = false;
						m_bFadeFromBlack = true;
						m_eStatus = AdvUIStatus.Board;
						m_oTorch.Show(false);
					}
					else
					{
						// The night-to-day case, started by BeginTransitionFromNightToDay. While
						// the screen is black it swaps the backgrounds, opens the new day event
						// and plays the raise animation.
						m_bFadeToBlack = false;
						m_bFadeFromBlack = true;
						m_DayBg.SetActiveRecursively(true);
						m_NightBg.SetActiveRecursively(false);
						NewDayEvent();

						Animation oPlayerAnim = m_PlayerContainer.transform.GetChild(0).animation;
						oPlayerAnim.Play("Board_Raise");
						// The idle pose is queued after the raise based on health: 30 or less is
						// bad, 71 or more is good, and 31 to 70 is normal. Nothing is queued if
						// that idle or game over is already playing.
						if(m_oData.GetHealthValue() <= 30)
						{
							if(!oPlayerAnim.IsPlaying("Board_IdleBad") && !oPlayerAnim.IsPlaying("Board_GameOver"))
							{
								oPlayerAnim.CrossFadeQueued("Board_IdleBad", 0.1f);
							}
						}
						else if(m_oData.GetHealthValue() > 70)
						{
							if(!oPlayerAnim.IsPlaying("Board_IdleGood") && !oPlayerAnim.IsPlaying("Board_GameOver"))
							{
								oPlayerAnim.CrossFadeQueued("Board_IdleGood", 0.2f);
							}
						}
						else
						{
							if(!oPlayerAnim.IsPlaying("Board_Idle") && !oPlayerAnim.IsPlaying("Board_GameOver"))
							{
								oPlayerAnim.CrossFadeQueued("Board_Idle", 0.1f);
							}
						}
					}
				}
			}

			// from black
			if(m_bFadeFromBlack)
			{
				// This starts from the 1.0 left by the fade to black and goes down by
				// Time.deltaTime per call, clamped to 0.
				m_fFadCoef = Mathf.Max(0.0f, m_fFadCoef - Time.deltaTime);
				
				Color oPreviousColor = GUI.color;
				Color oNewColor = oPreviousColor;
				oNewColor.a = m_fFadCoef;
				GUI.color = oNewColor;
				GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), m_oFadeTexture);
				GUI.color = oPreviousColor;
				
				if(m_fFadCoef == 0.0f)
				{
					// Only the return from an action plays the value animation and brings the
					// banner back. That happens once the screen is fully visible again.
					if(m_bFadeFromAction)
					{
						m_oData.AnimateValue();
						if(m_oGameData.IsPubNeeded())
						{
							MoPubAndroid.createBanner(false);
						}
					}

					m_bFadeToBlack = false;
					m_bFadeFromBlack = false;
					m_bFadeToAction = false;
					m_bFadeFromAction = false;
				}
			}
		}
	}

	/// <summary>
	/// During DayEvent and WaitForDay the poses are set by transitions and menus instead. A won FinalResult keeps
	/// its victory animation.
	/// </summary>
	void Update()
	{
		if(m_oData.GetDayState() != AdventureData.DayState.WaitForDay && m_oData.GetDayState() != AdventureData.DayState.DayEvent)
		{
			if(m_oData.GetDayState() == AdventureData.DayState.FinalResult && m_oData.IsChallengeWin())
			{
				return;
			}

			// Health thresholds match those used after the night-to-day fade. For example, 30
			// gives Board_IdleBad, 50 gives Board_Idle and 71 gives Board_IdleGood.
			int iHealth = m_oData.GetHealthValue();
			bool bIsDead = m_oData.GetDayState() == AdventureData.DayState.Eliminated;
			Animation oPlayerAnim = m_PlayerContainer.transform.GetChild(0).animation;

			if(bIsDead && !oPlayerAnim.IsPlaying("Board_GameOver"))
			{
				oPlayerAnim.CrossFade("Board_GameOver");
			}

			if(iHealth <= 30)
			{
				// For a living player, !bIsDead is true, so only the currently playing idle blocks
				// the crossfade. For a dead player, an already playing game-over clip also blocks
				// it.
				if(!oPlayerAnim.IsPlaying("Board_IdleBad") && ((!oPlayerAnim.IsPlaying("Board_GameOver")) || !bIsDead))
				{
					oPlayerAnim.CrossFade("Board_IdleBad", 0.2f);
				}
			}
			else if(iHealth > 70)
			{
				if(!oPlayerAnim.IsPlaying("Board_IdleGood") && ((!oPlayerAnim.IsPlaying("Board_GameOver")) || !bIsDead))
				{
					oPlayerAnim.CrossFade("Board_IdleGood", 0.2f);
				}
			}
			else
			{
				if(!oPlayerAnim.IsPlaying("Board_Idle") && ((!oPlayerAnim.IsPlaying("Board_GameOver")) || !bIsDead))
				{
					oPlayerAnim.CrossFade("Board_Idle", 0.2f);
				}
			}
		}
	}

	public void BeginTransitionFromNightToDay()
	{
		// Only the fade-to-black flag is set, so at full black OnGUI takes the night-to-day
		// branch.
		m_bFadeToBlack = true;
		m_fFadCoef = 0.0f;
	}

	public void BeginTransitionFromActionToBoard()
	{
		m_bFadeToBlack = true;
		m_fFadCoef = 0.0f;
		// This flag sends OnGUI to the Board branch at full black. When the fade ends, it also
		// triggers AnimateValue and the banner.
		m_bFadeFromAction = true;
	}
	
	public void OpenExitMenu(bool a_bOnConfirmExit)
	{
		m_eStatus = AdvUIStatus.ExitMenu;
		m_oTorch.Show(false);
		// The flag is handed to the exit menu before its input is cleared, so it is in place for
		// the first draw.
		m_oExiter.SetOnGiveUp(a_bOnConfirmExit);
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_oTorch.Show(true);
		}
		m_oExiter.SetupInputClear();

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void ClosePopupMenu(bool DrawPubTop = true)
	{
		m_oBoard.ResetWaitInputReturn();
		m_eStatus = AdvUIStatus.Board;
		m_oTorch.Show(false);

		// While waiting for the next day, the player is sent to sleep, unless sleeping or already
		// going to sleep. Board_Sleep is queued after Board_GoToSleep.
		if(m_oData.GetDayState() == AdventureData.DayState.WaitForDay)
		{
			Animation oPlayerAnim = m_PlayerContainer.transform.GetChild(0).animation;
			if(!oPlayerAnim.IsPlaying("Board_Sleep") && !oPlayerAnim.IsPlaying("Board_GoToSleep"))
			{
				oPlayerAnim.CrossFade("Board_GoToSleep", 0.1f);
				oPlayerAnim.PlayQueued("Board_Sleep");
			}

			m_oData.AnimateValue();
		}

		if(m_oGameData.IsPubNeeded())
		{
			// The inverse of DrawPubTop is passed, so the default true passes false, the same
			// value the other createBanner calls use.
			MoPubAndroid.createBanner(!DrawPubTop);
		}
	}

	public void ReturnToMainMenu()
	{
		// The adventure is saved now. The scene change happens on the next OnGUI call.
		SceneToLoad = "MainMenu";
		m_oData.SaveAdventure();
	}

	public void GiveUp()
	{
		// This clears the saved adventure instead of saving it, then leaves through the same
		// deferred load as ReturnToMainMenu.
		m_oData.ClearAdventure();
		SceneToLoad = "MainMenu";
	}

	public void ShowHelp()
	{
		// The status is not changed. The tutorial only appears once the status is Board, and it
		// restarts from its beginning because of Reinit.
		m_bShowTuto = true;
		m_oIntro.Reinit();

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenBuyBonusMenu()
	{
		m_eStatus = AdvUIStatus.BuyBonusMenu;
		// The torch is hidden, then shown again except on Android and iPhone. The other menu
		// openers below use the same pattern.
		m_oTorch.Show(false);

		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_oTorch.Show(true);
		}

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenBuyDayMenu()
	{
		m_eStatus = AdvUIStatus.BuyDayMenu;
		m_oTorch.Show(false);

		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_oTorch.Show(true);
		}

		m_oBuyDay.SetupInputClear();

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenBuyRetryMenu()
	{
		m_eStatus = AdvUIStatus.RetryImmunity;
		m_oTorch.Show(false);
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_oTorch.Show(true);
		}
		m_oBuyRetry.SetupInputClear();

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenActionMenu()
	{
		m_eStatus = AdvUIStatus.ActionSelect;
		m_oTorch.Show(false);
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_oTorch.Show(true);
		}

		m_ActionsUI.SetupInputClear();

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenSelectNightActionMenu()
	{
		m_eStatus = AdvUIStatus.NightAction;
		// This is the one menu opener that shows the torch on every platform.
		m_oTorch.Show(true);

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenPlayComfort()
	{
		m_eStatus = AdvUIStatus.PlayComfort;
		// The comfort challenge is chosen by AdventureManager at the moment the menu opens, and
		// its descriptor configures the shared challenge UI. OpenPlayImmunity does the same with
		// an immunity challenge.
		ImmunityAndComfortManager.ChallengeDesc oComfort = m_oAdventure.SelectComfort();
		m_oChallengeUI.SetupUI(oComfort.m_Immunity, oComfort.m_ChallengeNameTextId, oComfort.m_ScoreToGo, oComfort.m_Reward);
		m_oTorch.Show(false);

		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_oTorch.Show(true);
		}
		
		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenPlayImmunity()
	{
		m_eStatus = AdvUIStatus.PlayImmunity;
		ImmunityAndComfortManager.ChallengeDesc oImmunity = m_oAdventure.SelectImmunity();
		m_oChallengeUI.SetupUI(oImmunity.m_Immunity, oImmunity.m_ChallengeNameTextId, oImmunity.m_ScoreToGo, oImmunity.m_Reward);
		m_oTorch.Show(false);

		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_oTorch.Show(true);
		}

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void GoToMG()
	{
		m_eStatus = AdvUIStatus.Board;
		// The minigame scene name comes from the adventure data. Setting it makes the next OnGUI
		// leave the scene.
		SceneToLoad = m_oData.GetNextChallenge();
	}

	public void GoToBonusGame()
	{
		m_eStatus = AdvUIStatus.Board;
		SceneToLoad = "Throw";

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenFireMenu()
	{
		m_eStatus = AdvUIStatus.Fire;
		m_oTorch.Show(false);

		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_oTorch.Show(true);
		}

		m_oFireUI.SetupInputClear();

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenHutMenu()
	{
		m_eStatus = AdvUIStatus.Hut;
		m_oTorch.Show(false);
		
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_oTorch.Show(true);
		}
		
		m_oHutUI.SetupInputClear();

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void OpenPearlBuy()
	{
		// This only sets the flag and shows the popup. m_eStatus is kept, so the previous menu
		// comes back when the popup closes.
		m_IsPurchasePopupOpen = true;
		m_PurchasePopup.Show(true);

		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
	}

	public void ClosePearlBuy()
	{
		m_oBoard.ResetWaitInputReturn();
		m_IsPurchasePopupOpen = false;

		// The banner is not recreated while the bonus-buy menu is still the status, because that
		// menu destroyed it when it opened.
		if(m_eStatus != AdvUIStatus.BuyBonusMenu && m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.createBanner(false);
		}
	}

	public void DrawTorch()
	{
		m_oTorch.DrawSprite();
	}

	public void SetTorchPos(Vector2 a_oPos)
	{
		// Only the position changes. The torch's draw rectangle keeps its size.
		m_oTorch.m_RectDraw.x = a_oPos.x;
		m_oTorch.m_RectDraw.y = a_oPos.y;
	}

	public void PlaySelectSound()
	{
		m_oSelectSound.audio.Play();
	}

	public void PlayBackSound()
	{
		m_oBackSound.audio.Play();
	}

	public void PlayQuitSound()
	{
		m_oBackSound.audio.Play();
	}

	public void PlayValidSound()
	{
		m_oValidSound.audio.Play();
	}

	public void PlaySwooshSound()
	{
		m_oSwooshSound.audio.Play();
	}

	public void CloseDayEvent()
	{
		m_eStatus = AdvUIStatus.Board;
		// The order matters: the day advances to the action phase before it is saved, so a reload
		// does not reopen the day event.
		m_oData.GoToActionPhase();
		m_oData.SaveAdventure();
		m_oData.AnimateValue();
		if(m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.createBanner(false);
		}
		PlayValidSound();
	}

	public void LaunchSearchingWoodAction()
	{
		// Costs 1 action. The good-food action costs 2, and the strategy action also costs
		// m_uStrategyCost pearls.
		m_oData.RemoveAction(1);

		m_bFadeToBlack = true;
		m_bFadeToAction = true;
		m_fFadCoef = 0.0f;
		// The action UI is set up before the fade, so it is ready when OnGUI switches to
		// ActionProcess at full black.
		m_ActionProcessUI.SetupUI(ActionManager.ActionType.Wood, m_oAdventure.SelectWoodAction());
	}

	public void LaunchGoodFoodAction()
	{
		m_oData.RemoveAction(2);

		m_bFadeToBlack = true;
		m_bFadeToAction = true;
		m_fFadCoef = 0.0f;
		m_ActionProcessUI.SetupUI(ActionManager.ActionType.FoodGood, m_oAdventure.SelectFoodGoodAction());
	}

	public void LaunchBadFoodAction()
	{
		m_oData.RemoveAction(1);

		m_bFadeToBlack = true;
		m_bFadeToAction = true;
		m_fFadCoef = 0.0f;
		m_ActionProcessUI.SetupUI(ActionManager.ActionType.FoodBad, m_oAdventure.SelectFoodBadAction());
	}

	public void LaunchAdventureAction()
	{
		m_oData.RemoveAction(1);

		m_bFadeToBlack = true;
		m_bFadeToAction = true;
		m_fFadCoef = 0.0f;
		m_ActionProcessUI.SetupUI(ActionManager.ActionType.Adventure, m_oAdventure.SelectAdventureAction());
	}

	public void LaunchStrategyAction()
	{
		m_oData.RemoveAction(1);
		m_oData.RemovePearlCount((uint)m_oData.m_uStrategyCost);

		m_bFadeToBlack = true;
		m_bFadeToAction = true;
		m_fFadCoef = 0.0f;
		m_ActionProcessUI.SetupUI(ActionManager.ActionType.Strategy, m_oAdventure.SelectStrategyAction());
	}

	private void EndOfAdventureIntro()
	{
		// Moves from day 0 to the first day before the first event is chosen and saved.
		m_oData.NextDay();
		NewDayEvent();
	}
	
	/// <summary>
	/// The event is chosen and saved right away, so a reload during DayEvent calls this again from
	/// Start.
	/// </summary>
	public void NewDayEvent()
	{
		m_eStatus = AdvUIStatus.DayEvent;
		// m_oDayEvent is passed by ref, so AdventureManager can replace the component reference
		// held here as well as fill it.
		m_oAdventure.SelectAndComputeDayEvent(ref m_oDayEvent);
		m_oData.SaveAdventure();
	}
}
