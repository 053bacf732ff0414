/*
 * Pause overlay for a game scene: it watches for the pause input (the Back action on non-mobile,
 * Escape, or the on-screen pause button), sets m_OnPause and broadcasts "Pause", "Resume" or
 * "Reset" to this GameObject and its children. While paused, OnGUI draws a centered panel whose
 * Resume, Retry, Help and Exit entries depend on the game mode and pending scene. Keyboard or pad
 * input moves a sprite marker through UpdateNavigationInfo and ComputeFlammePos. Two half-second
 * cooldowns debounce input: m_WaitInputClear for inputManager actions and m_WaitInputReturn for
 * Escape and the pause button. QuitGame only sets SceneToLoad, and the next OnGUI shows the
 * loading screen and switches scenes.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
	/// <summary>
	/// True while the menu is open. Update then skips its own pause check, and OnGUI draws the menu
	/// instead of the pause button.
	/// </summary>
	private bool m_OnPause;
    /// <summary>
    /// Set through FreezePause. It blocks pause detection in Update and all pause drawing in OnGUI,
    /// but not the loading screen.
    /// </summary>
    private bool m_FreezePause;
	/// <summary>
	/// Awake sets this to true, and OnGUI draws pause UI only while it is true.
	/// </summary>
	private bool m_DrawPause;

	public Texture2D m_TXPause;
	public GUISkin m_Skin;

	private Rect m_PauseRect;

	public Texture2D FadeTextures;
    public Texture2D LoadingTexture;

	/// <summary>
	/// A non-empty value means a scene switch is pending. IsSceneLoading reports it, and OnGUI
	/// turns it into the loading screen.
	/// </summary>
	private string SceneToLoad = string.Empty;

	private Vector2 m_GroupSize;
	private Vector2 m_GroupPos;

	private Vector2 m_GroupSizeTuto;
	private Vector2 m_GroupPosTuto;

	public bool m_ShowTutorialScreen;

    TextManager m_AllText = null;

	Rect m_RectGroup;
	Rect m_RectGroupTuto;
	
	public Texture2D m_PauseBG;
	public Texture2D m_TutorialScreen;
	public Texture2D m_TutorialScreenTV;
    public Texture2D TutorialScreenTVButton1;
    public Texture2D TutorialScreenTVButton2;

	public Texture2D m_TorchTexture;
	public Texture2D m_PlancheTexture;

	public AudioSource m_SoundValid;
	public AudioSource m_SoundPause;
    public AudioSource m_SoundSelect;
    public AudioSource m_SoundBack;

    /// <summary>
    /// Queried with PauseNavigation values as action indices by Update, KeyboardAndPadNavigation
    /// and the HasBeenPressed methods.
    /// </summary>
    public inputManager m_InputManagerPC;


	/// <summary>
	/// Seconds before inputManager actions are accepted again. Each accepted action sets it to 0.5,
	/// and Update or KeyboardAndPadNavigation count it down by deltaTime.
	/// </summary>
	public float m_WaitInputClear;
	/// <summary>
	/// Cooldown for Escape and the pause button. It is counted down in OnGUI, so it keeps running
	/// while the game is paused.
	/// </summary>
	public float m_WaitInputReturn;

	/// <summary>
	/// Menu entries in top-to-bottom order. m_CurrentButton is the highlighted entry, and
	/// UpdateNavigationInfo recomputes m_NextOnUp and m_NextOnDown from it.
	/// </summary>
	enum MenuNavigState
	{
 		Resume,
 		Retry,
 		Tuto,
        Quit
	}
	private MenuNavigState m_CurrentButton;
	private MenuNavigState m_NextOnUp;
	private MenuNavigState m_NextOnDown;
	
	/// <summary>
	/// These values are cast to uint and passed to hasBeenPress, so their order decides which input
	/// action each one queries.
	/// </summary>
	public enum PauseNavigation
	{
 		Up   = 0,
 		Down,
 		Left,
        Right,
        Valid,
        Back
 	}

	/// <summary>
	/// Marker drawn beside the highlighted entry on non-mobile platforms. ComputeFlammePos sets its
	/// m_RectDraw in panel coordinates.
	/// </summary>
	public Sprite m_SpriteDrawer;

	Vector2 m_PosSprite;
	float m_PauseItemPos;
	Vector2 m_PauseItemSize;

    GUIStyle GameScorePauseTextStyle = null;
	GUIStyle GameScorePauseButtonTextStyle = null;
    
	GameData m_GameData = null;
	
	/// <summary>
	/// True on Android and iPhone. Mobile builds skip the torch images beside the entries.
	/// </summary>
	bool OnMobile = false;
	
	void Awake()
	{
		m_OnPause = false;
		m_FreezePause = false;
		m_DrawPause = true;
		
		m_WaitInputClear = 0f;
		// Starting at 0.5 keeps Escape and the pause button from pausing during the first half
		// second.
		m_WaitInputReturn = 0.5f;
		
		m_CurrentButton = MenuNavigState.Resume;

		// Without a "GameData" object both references stay null. The menu then shows "Empty"
		// labels with default styles, and the Retry and Exit entries are hidden.
		GameObject obj = GameObject.Find("GameData");
		if(obj != null)
		{
			m_GameData = obj.GetComponent<GameData>();
			m_AllText = obj.GetComponent<TextManager>();
		}

		// The pause icon keeps its texture's aspect ratio. It is 11% of screen height tall and
		// placed at 89% width and 5% height. On a 1280x720 screen with a square texture the rect
		// is (1139.2, 36, 79.2, 79.2).
		float ratio = (float)(m_TXPause.width) / (float)(m_TXPause.height); 


		m_PauseRect = new Rect(0.89f*Screen.width, 0.05f*Screen.height, ratio*Screen.height*0.11f, Screen.height*0.11f);

		// The tutorial rect is 3:2 and as large as the screen height and 94% of the width allow.
		// At 1280x720, min(720, 802.1) = 720 gives a 1080x720 rect, centered at (100, 0).
		float side = Mathf.Min(Screen.height, Screen.width*0.94f*2f/3f);
		m_GroupSizeTuto = new Vector2(side*3f/2f, side);

		m_GroupPos = new Vector2((Screen.width - m_GroupSize.x) / 2f, (Screen.height - m_GroupSize.y) / 2f);
		m_GroupPosTuto = new Vector2((Screen.width - m_GroupSizeTuto.x) / 2f, (Screen.height - m_GroupSizeTuto.y) / 2f);
	
		m_ShowTutorialScreen = false;

		m_RectGroup = new Rect(m_GroupPos.x, m_GroupPos.y, m_GroupSize.x, m_GroupSize.y);
		m_RectGroupTuto = new Rect(m_GroupPosTuto.x, m_GroupPosTuto.y, m_GroupSizeTuto.x, m_GroupSizeTuto.y);

		m_PauseItemPos = m_GroupSize.y/10f + m_GroupSize.y*0.1f;

		// Matches the entry size used in OnGUI. The panel is 0.82 of the screen height wide, and
		// entries are 70% of that and a quarter as tall. At 720 high that is a 590.4 panel and
		// 413.3x103.3 entries.
		Vector2 refSide = new Vector2(Screen.height * 0.82f, Screen.height);
		m_PauseItemSize = new Vector2(refSide.x * 0.7f, refSide.x * 0.7f * 0.25f);

		m_PosSprite = new Vector2(m_GroupSize.x*0.15f, m_PauseItemPos + m_PauseItemSize.y);

		// This position is provisional, because ComputeFlammePos overwrites it two lines later.
		m_SpriteDrawer.m_RectDraw.x = m_PosSprite.x;
		m_SpriteDrawer.m_RectDraw.y = m_PosSprite.y;

		// The marker stays hidden until KeyboardAndPadNavigation shows it while the game is
		// paused.
		m_SpriteDrawer.Show(false);
		ComputeFlammePos();
		
		if(Application.platform == RuntimePlatform.Android ||  Application.platform == RuntimePlatform.IPhonePlayer)
			OnMobile = true;
	}

	/// <summary>
	/// True from the moment QuitGame picks a scene until that scene is loaded.
	/// </summary>
	public bool IsSceneLoading()
	{
		return SceneToLoad != string.Empty;
	}

    /// <summary>
    /// Blocks pausing and hides the pause UI. It neither unpauses nor broadcasts anything.
    /// </summary>
    public void FreezePause()
    {
        m_FreezePause = true;
    }

    public void UnFreezePause()
    {
        m_FreezePause = false;
    }

	void Update ()
	{
		// While paused, KeyboardAndPadNavigation in OnGUI handles input instead.
		if (m_OnPause || m_FreezePause)
			return;

		if (Application.platform != RuntimePlatform.Android &&  Application.platform != RuntimePlatform.IPhonePlayer)
		{
			m_WaitInputClear =  Mathf.Max(0f, m_WaitInputClear - Time.deltaTime);
			
			// Both cooldowns are reset so the same Back press is not read again by OnGUI's pause
			// button check or by the menu's Back handling, which would close the menu at once.
			if(m_WaitInputClear == 0f && m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Back) != 0)
			{
				m_WaitInputClear = 0.5f;
				m_WaitInputReturn = 0.5f;
				m_SoundPause.Play();
                
				m_OnPause = true;
				
				// Opening the menu from here resets the highlight to Resume. Opening it through
				// OnGUI's pause button keeps the previous highlight.
				m_CurrentButton = MenuNavigState.Resume;

				ComputeFlammePos();
				
				// BroadcastMessage calls "Pause" on every component of this GameObject and its
				// children that defines it. DontRequireReceiver avoids an error when none does.
				this.BroadcastMessage("Pause", SendMessageOptions.DontRequireReceiver);
			};
		}
	}

	void OnGUI ()
	{
		GUI.skin = m_Skin;
		
		GUI.depth = 0;
		
		// The panel reference size is recomputed every call from the current screen. offset.y is 0
		// because the panel is as tall as the screen.
		Vector2 refSide = new Vector2(Screen.height * 0.82f, Screen.height);
		Vector2 offset = new Vector2((Screen.width - refSide.x)/2f, (Screen.height - refSide.y)/2f);
		
		// Styles are built on the first call only, through TextManager, for 80% and 70% of the
		// panel width. Without TextManager the plain centered styles are kept.
		if(GameScorePauseTextStyle == null)
        {
            GameScorePauseTextStyle = new GUIStyle();
			GameScorePauseTextStyle.alignment = TextAnchor.MiddleCenter;
			GameScorePauseButtonTextStyle = new GUIStyle();
			GameScorePauseButtonTextStyle.alignment = TextAnchor.MiddleCenter;

			if(m_AllText != null)
			{
                GameScorePauseTextStyle = m_AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, refSide.x*0.8f);
                GameScorePauseButtonTextStyle = m_AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, refSide.x*0.7f);
			}
        }

        if (SceneToLoad != string.Empty)
        {
            // The screen is covered with the fade and loading textures, and the target scene is
            // stored on GameData before "Empty" is loaded. The return skips all menu drawing.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTextures);

            Vector2 loadingPause = new Vector2(Screen.width/3f, Screen.width/12f);
            GUI.DrawTexture(new Rect((Screen.width - loadingPause.x)/2f, (Screen.height - loadingPause.y)/2f, loadingPause.x, loadingPause.y), LoadingTexture);
            GameObject.Find("GameData").GetComponent<GameData>().SetSceneToLoad(SceneToLoad);
            Application.LoadLevel("Empty");
            return;
        }
		
		if (m_DrawPause)
		{
            if (m_FreezePause)
                return;

			m_WaitInputReturn =  Mathf.Max(0f, m_WaitInputReturn - Time.deltaTime);
			
			if (m_OnPause)
			{
				// Input is handled before drawing, so a tutorial opened or closed by the pad is
				// drawn in this same pass.
				KeyboardAndPadNavigation();
				
				if (m_ShowTutorialScreen)
				{
					GUI.DrawTexture(m_RectGroupTuto, m_TutorialScreen);

					// An invisible button over the whole tutorial image closes it on a click or
					// tap.
					if(GUI.Button(m_RectGroupTuto, string.Empty))
					{
						m_ShowTutorialScreen = false;
					}
				}
				else
				{
					// These placeholders are shown when no TextManager was found.
					string GameOnPause = "Empty";
					string GameResume = "Empty";
					string GameTryAgain = "Empty";
					string GameHelp = "Empty";
					string GameExit = "Empty";

                    if ((bool)m_AllText)
                    {
                        GameOnPause = m_AllText.GetLocText("Game_Pause");
                        GameResume = m_AllText.GetLocText("Game_Resume");
                        GameTryAgain = m_AllText.GetLocText("Game_TryAgain");
                        GameHelp = m_AllText.GetLocText("Game_Help");
                        GameExit = m_AllText.GetLocText("MainMenu_Exit");
                    }

					// Every rect up to EndGroup is relative to the panel's top-left corner.
					GUI.BeginGroup(new Rect(offset.x, offset.y, refSide.x, refSide.y));

					GUI.DrawTexture(new Rect(0, 0, refSide.x, refSide.y), m_PauseBG);
					
					Rect RectTextPause = new Rect(refSide.x*0.1f, refSide.y*0.02f, refSide.x*0.8f, refSide.y*0.12f);
                    Rect RectTextPauseShadow = new Rect(RectTextPause.x + 1, RectTextPause.y + 1, RectTextPause.width, RectTextPause.height);
					
                    GUI.DrawTexture(RectTextPause, m_PlancheTexture);

                    GUI.color = Color.black;
					// Every label is drawn twice: black, one pixel down and to the right, as a
					// shadow, then white on top.
					GUI.Label(RectTextPauseShadow, GameOnPause, GameScorePauseTextStyle);
                    GUI.color = Color.white;
					GUI.Label(RectTextPause, GameOnPause, GameScorePauseTextStyle);
					
					// Item slots are spaced 1.2 item heights apart starting at 10% of panel
					// height. In free play (Scoring) Resume takes the top slot. Otherwise it uses the
					// Retry slot and no Retry entry is shown.
					Rect RectButtonResume = new Rect(refSide.x*0.15f, refSide.y*0.1f + m_PauseItemSize.y * 0.7f, m_PauseItemSize.x, m_PauseItemSize.y);
					Rect RectButtonRetry = new Rect(refSide.x*0.15f, refSide.y*0.1f + m_PauseItemSize.y * 1.9f, m_PauseItemSize.x, m_PauseItemSize.y);
					Rect RectButtonHelp = new Rect(refSide.x*0.15f, refSide.y*0.1f + m_PauseItemSize.y * 3.1f, m_PauseItemSize.x, m_PauseItemSize.y);
					Rect RectButtonExit = new Rect(refSide.x*0.15f, refSide.y*0.1f + m_PauseItemSize.y * 4.3f, m_PauseItemSize.x, m_PauseItemSize.y);
					
                    Rect RectButtonResumeShadow = new Rect(RectButtonResume.x + 1, RectButtonResume.y + 1, RectButtonResume.width, RectButtonResume.height);
                    Rect RectButtonRetryShadow = new Rect(RectButtonRetry.x + 1, RectButtonRetry.y + 1, RectButtonRetry.width, RectButtonRetry.height);
                    Rect RectButtonHelpShadow = new Rect(RectButtonHelp.x + 1, RectButtonHelp.y + 1, RectButtonHelp.width, RectButtonHelp.height);
                    Rect RectButtonExitShadow = new Rect(RectButtonExit.x + 1, RectButtonExit.y + 1, RectButtonExit.width, RectButtonExit.height);

					// Each torch is drawn with a negative width starting at x plus the torch
					// width. This flips the texture horizontally while covering the entry's left
					// edge.
					Vector2 torchDim = new Vector2(RectButtonResume.height*0.75f, RectButtonResume.height*1f);

					Rect RectButtonRetryOrResume = RectButtonRetry;
					Rect RectButtonRetryOrResumeShadow = RectButtonRetryShadow;

					// In Scoring mode Resume moves to the top slot, which frees the Retry slot for
					// a Retry entry.
					if(m_GameData && m_GameData.GetGameMode() == GameMode.Scoring)
					{
						RectButtonRetryOrResume = RectButtonResume;
						RectButtonRetryOrResumeShadow = RectButtonResumeShadow;
					}

                    // Escape also resumes, once m_WaitInputReturn is back to zero after the press
                    // that opened the menu.
                    if (GUI.Button(RectButtonRetryOrResume, m_PlancheTexture) || (m_WaitInputReturn <= 0f && Input.GetKeyDown(KeyCode.Escape)))
                    {
                        m_WaitInputReturn = 0.5f;
                        ResumeGame();
                    }

                    if (GUI.Button(RectButtonRetryOrResume, m_PlancheTexture) || (m_WaitInputReturn <= 0f && Input.GetKeyDown(KeyCode.Escape)))
					{
						m_WaitInputReturn = 0.5f;
						ResumeGame();
					}
					
                    GUI.color = Color.black;
					GUI.Label(RectButtonRetryOrResumeShadow, GameResume, GameScorePauseButtonTextStyle);
                    GUI.color = Color.white;
					GUI.Label(RectButtonRetryOrResume, GameResume, GameScorePauseButtonTextStyle);

					if(OnMobile == false)
					{
						GUI.DrawTexture(new Rect(RectButtonRetryOrResume.x + torchDim.x, RectButtonRetryOrResume.y - torchDim.y*0.1f, -1*torchDim.x, torchDim.y), m_TorchTexture);
					}

					if(m_GameData && m_GameData.GetGameMode() == GameMode.Scoring)
					{
						// RetryGame unpauses and then asks receivers to reset.
						if (GUI.Button(RectButtonRetry, m_PlancheTexture))
                    	{
							RetryGame();
						}
						
						GUI.color = Color.black;
						GUI.Label(RectButtonRetryShadow, GameTryAgain, GameScorePauseButtonTextStyle);
                    	GUI.color = Color.white;
						GUI.Label(RectButtonRetry, GameTryAgain, GameScorePauseButtonTextStyle);

						if(OnMobile == false)
						{
							GUI.DrawTexture(new Rect(RectButtonRetry.x + torchDim.x, RectButtonRetry.y - torchDim.y*0.1f, -1*torchDim.x, torchDim.y), m_TorchTexture);
						}
					}

					if (GUI.Button(RectButtonHelp, m_PlancheTexture))
                    {
						// From the next call on, OnGUI draws the tutorial in place of the menu.
						m_ShowTutorialScreen = true;
					}
					
					GUI.color = Color.black;
					GUI.Label(RectButtonHelpShadow, GameHelp, GameScorePauseButtonTextStyle);
                    GUI.color = Color.white;
					GUI.Label(RectButtonHelp, GameHelp, GameScorePauseButtonTextStyle);

					if(OnMobile == false)
					{
						GUI.DrawTexture(new Rect(RectButtonHelp.x + torchDim.x, RectButtonHelp.y - torchDim.y*0.1f, -1*torchDim.x, torchDim.y), m_TorchTexture);
					}

					// Exit is offered only in free play (Scoring) or when the pending scene is "Throw".
					// This matches the Quit entry in UpdateNavigationInfo.
					if(m_GameData != null  && (m_GameData.GetGameMode() == GameMode.Scoring || m_GameData.GetSceneToLoad() == "Throw"))
					{
						if (GUI.Button(RectButtonExit, m_PlancheTexture))
						{
							QuitGame();
						}

						GUI.color = Color.black;
						GUI.Label(RectButtonExitShadow, GameExit, GameScorePauseButtonTextStyle);
                    	GUI.color = Color.white;
						GUI.Label(RectButtonExit, GameExit, GameScorePauseButtonTextStyle);
					
						if(OnMobile == false)
						{
							GUI.DrawTexture(new Rect(RectButtonExit.x + torchDim.x, RectButtonExit.y - torchDim.y*0.1f, -1*torchDim.x, torchDim.y), m_TorchTexture);
						}
					}

					// The marker is drawn inside the group, so ComputeFlammePos positions it in
					// panel coordinates.
					m_SpriteDrawer.DrawSprite();

					GUI.EndGroup();

					// Close on clic outside
					if(GUI.Button(new Rect(0, 0, offset.x, Screen.height), string.Empty) ||
							GUI.Button(new Rect(0, 0, Screen.width, offset.y), string.Empty) ||
							GUI.Button(new Rect(offset.x+refSide.x, 0, Screen.width - offset.x-refSide.x, Screen.height), string.Empty) ||
							GUI.Button(new Rect(0, offset.y+refSide.y, Screen.width, Screen.height - offset.y - refSide.y), string.Empty))
				    {
						// The four invisible buttons cover the strips left, above, right and below
						// the panel. Because the panel is full height, the strips above and below
						// are zero high.
						ResumeGame();
					}
				}
			}
			else
			{
			
				// Bouton Pause
	            GUI.DrawTexture(m_PauseRect, m_TXPause);
				
				// The hit area is three icon widths by two icon heights, centered on the icon. The
				// pad Back action and Escape also open the menu once m_WaitInputReturn reaches
				// zero.
				if (GUI.Button(new Rect(m_PauseRect.x - m_PauseRect.width, m_PauseRect.y - m_PauseRect.height/2f,  m_PauseRect.width * 3f, m_PauseRect.height * 2f), string.Empty)
						||  ((m_WaitInputReturn <= 0f && m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Back) != 0) ||(m_WaitInputReturn <= 0f && Input.GetKeyDown(KeyCode.Escape))))
	            {
					// Both cooldowns are reset so the press that opened the menu is not taken as
					// the Back or Escape that closes it.
					m_WaitInputReturn = 0.5f;
					m_WaitInputClear = 0.5f;
					
	                m_SoundPause.Play();
	                m_OnPause = true;
					
					this.BroadcastMessage("Pause", SendMessageOptions.DontRequireReceiver);
	        	}
				
				if(	GUI.Button(new Rect(m_PauseRect.x - m_PauseRect.width, m_PauseRect.y - m_PauseRect.height/2f,  m_PauseRect.width * 3f, m_PauseRect.height * 2f), string.Empty)
						||  ((m_WaitInputReturn <= 0f && m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Back) != 0) ||(m_WaitInputReturn <= 0f && Input.GetKeyDown(KeyCode.Escape))))
				{					
					m_WaitInputReturn = 0.5f;
					m_WaitInputClear = 0.5f;
					
	                m_SoundPause.Play();
	                
					m_OnPause = true;
					
					this.BroadcastMessage("Pause", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	void ResumeGame()
	{
		// Only plays the sound, clears the flag and broadcasts "Resume". Hiding the marker and
		// resetting the cooldowns is left to the callers.
		m_SoundValid.Play();
        m_OnPause = false;
		
		this.BroadcastMessage("Resume", SendMessageOptions.DontRequireReceiver);
	}
	
	//Retry
	void RetryGame()
	{
		m_SoundValid.Play();
        m_OnPause = false;
		
		// "Resume" is broadcast before "Reset", so receivers are unpaused when they reset.
		this.BroadcastMessage("Resume", SendMessageOptions.DontRequireReceiver);
       
		this.BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
    }

	//Exit
	void QuitGame()
	{
		m_SoundValid.Play();

		// An Adventure run in the "Throw" scene converts the pearl count into diamonds and returns
		// to "Adventure". It also submits the floored count as a high score when a
		// "NativeUnityManager" object exists and the user has approved. Any other case returns to
		// "MainMenu", and m_OnPause stays set until the scene changes.
		if (m_GameData && m_GameData.GetGameMode() == GameMode.Adventure && m_GameData.GetSceneToLoad() == "Throw")
		{
			// MainGame is looked up on this same GameObject, and its pearl count is cast to uint.
			MainGame mainGame = this.gameObject.GetComponent<MainGame>();

			m_GameData.AddDiamond((uint)mainGame.m_NbPearls);

			SceneToLoad = "Adventure";

			//  Open Feint
			if (GameObject.Find("NativeUnityManager") != null && OpenFeint.hasUserApprovedFeint)
			{
				OpenFeint.SubmitHighScore(Mathf.FloorToInt(mainGame.m_NbPearls), mainGame.GetHSIdOpenFeint(4));
			}
		}
		else
		{
			SceneToLoad = "MainMenu";
		}
	}

	// called only for the PC   
    void KeyboardAndPadNavigation()
	{
		if (Application.platform != RuntimePlatform.Android &&  Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// Every call while paused shows the marker and resumes its animation, even when no
			// action is accepted.
			m_SpriteDrawer.Show(true);
			m_SpriteDrawer.Resume();

			m_WaitInputClear =  Mathf.Max(0f, m_WaitInputClear - Time.deltaTime);
			
			// Every action below waits for the cooldown. Each accepted action sets it back to 0.5,
			// so at most one action is taken per half second.
			if(m_WaitInputClear == 0f)
			{
				// While the tutorial is shown, only Valid or Back are read, and they close it.
				// Menu navigation is skipped.
				if(m_ShowTutorialScreen)
				{
					if(HasBeenPressedTuto())
					{
						m_ShowTutorialScreen = false;
						m_WaitInputClear = 0.5f;
					}
					
					return;
				}
				
				// Back and Valid are checked independently, so both can act in the same call.
				if(m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Back) != 0)
				{
                    m_SoundSelect.Play();
					ResumeGame();
					m_SpriteDrawer.Show(false);
					
					m_WaitInputClear = 0.5f;
					m_WaitInputReturn = 0.5f;
				}
			
				if(m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Valid) != 0)
				{
					m_SoundValid.Play();
					m_WaitInputClear = 0.5f;
					// The highlighted entry is activated. Quit only sets SceneToLoad, and the
					// switch happens on the next OnGUI.
					switch (m_CurrentButton)
						{
						case MenuNavigState.Resume :
							ResumeGame();
							m_SpriteDrawer.Show(false);
							break;
						case MenuNavigState.Retry :
							RetryGame();
							m_SpriteDrawer.Show(false);
							break;

						case MenuNavigState.Tuto :
							m_ShowTutorialScreen = true;
							m_SpriteDrawer.Show(false);

							break;

						case MenuNavigState.Quit :
							QuitGame();
							m_SpriteDrawer.Show(false);
							break;
						}					
				}
				
				// Up wins when both directions are pressed at once.
				if(m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Up) != 0)
				{
                    m_SoundSelect.Play();
					m_CurrentButton = m_NextOnUp;
					m_WaitInputClear = 0.5f;
				}
				else if(m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Down) != 0)
				{
                    m_SoundSelect.Play();
					m_CurrentButton = m_NextOnDown;
					m_WaitInputClear = 0.5f;
				}
				
				// Runs after every accepted-or-not pass, so the Up and Down targets and the marker
				// follow the new highlight.
				UpdateNavigationInfo();
			}
		}
	}

	/// <summary>
	/// Sets the Up and Down targets for the current entry. In Adventure mode Retry is skipped, and Quit
	/// is reachable only when the pending scene is "Throw". The bottom and top entries point to
	/// themselves.
	/// </summary>
	void UpdateNavigationInfo()
	{
		// Example in Adventure with the pending scene "Throw": Down from Resume goes to Tuto, then
		// to Quit, and Up from Quit goes back to Tuto and then to Resume.
		switch (m_CurrentButton)
		{
			case MenuNavigState.Resume:
				m_NextOnUp = MenuNavigState.Resume;
				m_NextOnDown = MenuNavigState.Retry;

				if(m_GameData != null  && m_GameData.GetGameMode() == GameMode.Adventure)
				{
					m_NextOnDown = MenuNavigState.Tuto;
				}
	
			break;

			case MenuNavigState.Retry:
				m_NextOnUp = MenuNavigState.Resume;
				m_NextOnDown = MenuNavigState.Tuto;
				break;

			case MenuNavigState.Tuto:
				m_NextOnUp = MenuNavigState.Retry;
				m_NextOnDown = MenuNavigState.Quit;

				if(m_GameData != null && m_GameData.GetGameMode() == GameMode.Adventure)
				{
					m_NextOnUp = MenuNavigState.Resume;
					m_NextOnDown = MenuNavigState.Tuto;

					if(m_GameData.GetSceneToLoad() == "Throw")
					{
							m_NextOnDown = MenuNavigState.Quit;
					}
				}

				break;

			case MenuNavigState.Quit:
				m_NextOnUp = MenuNavigState.Tuto;
				m_NextOnDown = MenuNavigState.Quit;
				break;
		}

		ComputeFlammePos();
	}
	
	/// <summary>
	/// Places the marker next to the selected entry using the same layout as OnGUI but 1.2 item
	/// heights higher. In Adventure mode Resume sits in the Retry slot, so it shares Retry's height.
	/// </summary>
	void ComputeFlammePos ()
	{
		Vector2 refSide = new Vector2(Screen.height * 0.82f, Screen.height);
		Vector2 refButton = new Vector2(refSide.x * 0.7f, refSide.x * 0.7f * 0.25f);

		// The marker's x is 16.5% of the panel width for all entries. Its y uses 0.1, 1.3, 2.5 and
		// 3.7 item heights, while OnGUI's entries use 0.7, 1.9, 3.1 and 4.3.
		switch (m_CurrentButton)
		{
			case MenuNavigState.Resume :
				m_SpriteDrawer.m_RectDraw.x = refSide.x*0.165f;
				if(m_GameData != null && m_GameData.GetGameMode() == GameMode.Adventure)
				{
					m_SpriteDrawer.m_RectDraw.y = refSide.y*0.1f + refButton.y * 1.3f;
				}
				else
				{
					m_SpriteDrawer.m_RectDraw.y = refSide.y*0.1f + refButton.y * 0.1f;
				}
				break;
			case MenuNavigState.Retry :
				m_SpriteDrawer.m_RectDraw.x = refSide.x*0.165f;
				m_SpriteDrawer.m_RectDraw.y = refSide.y*0.1f + refButton.y * 1.3f;
				break;
			// At 720 high the Tuto marker is at 72 + 103.32 × 2.5 ≈ 330.3, which is 62 px above
			// the Help entry at 392.3.
			case MenuNavigState.Tuto :
				m_SpriteDrawer.m_RectDraw.x = refSide.x*0.165f;
				m_SpriteDrawer.m_RectDraw.y = refSide.y*0.1f + refButton.y * 2.5f;
				break;
			case MenuNavigState.Quit :
				m_SpriteDrawer.m_RectDraw.x = refSide.x*0.165f;
				m_SpriteDrawer.m_RectDraw.y = refSide.y*0.1f + refButton.y * 3.7f;
				break;
		}
	}

    // just to remove the dependencies with inputManager
	public bool HasBeenPressedTuto()
	{
		// Either Valid or Back closes the tutorial. Unlike the other two queries, a true result
		// also restarts the 0.5 s m_WaitInputClear cooldown.
		if(m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Valid) != 0 ||
			m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Back) != 0)
		{
			m_WaitInputClear = 0.5f;
			return true;
		}
	
		return false;
	}

	public bool HasBeenPressedValid()
	{
		// Reads the Valid action directly and does not touch either cooldown.
		if(m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Valid) != 0)
		{
			return true;
		}
	
		return false;
	}

	public bool HasBeenPressedBack()
	{
		// Reads the Back action directly and does not touch either cooldown.
		if(m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Back) != 0)
		{
			return true;
		}
	
		return false;
	}
	
}
