using UnityEngine;

/// <summary>
/// Game Character to balance on the wood.
/// </summary>
public class BalanceCharacter : MainGame 
{
	// Initial vars
    private Vector3 m_StartPos;
    private Vector3 m_Target;
    private Vector3 m_CurrentPos;
    private float m_TimerDeadLine;

    // Textures
    public Texture2D m_TXBoussole = null;
    public Texture2D m_TXRedCircle = null;
    public Texture2D m_TXMarble = null;

    // HUD variables
    private Rect m_CenterCircle;
    private Vector2 m_PosMarble;
    private float GROW_HUD_TARGET = 20.0f;
    /// <summary>
    /// These sizes are read from Screen.height once, when the component is created, so they do not
    /// follow a later change in resolution.
    /// </summary>
    private float DIST_GAME_OVER = Screen.height * 0.20f;
    private float DEAD_LINE = Screen.height * 0.065f;
    private float SIZE_COMPAS = Screen.height * 0.65f;
    private float SIZE_MARBLE = Screen.height * 0.05f;
    private float m_ScaleRedCircle;
    private static Color ORANGE = new Color(1.0f, 0.8f, 0.0f);
    private Color m_CurrentColor = Color.green;
    private Color m_TargetColor = Color.green;

    // Personnal variables
    public BalanceAnimation m_Animations = null;
    private float TIME_ACHIEVEMENT = 4.0f;
    private float TIME_INVINCIBILITY = 3.0f; // The time before starting the game
    public float TIME_START = 60.0f; // The time the player balances
    private float TIME_DEAD_LINE = 10.0f; // The time Max to be in the deadline
    private float TIME_DECREASE = 120.0f; // The time when the circle decrease in scale
    private float MIN_SCALE = 0.6f;       // The min scale that the circle can have
    private BalanceInput m_Inputs;
    private ManageSequences m_Sequences;
    public AudioSource[] m_Sounds = null;
    private enum SOUNDS_NAME
    {
        FALLING_FEMALE_1 = 0,
        FALLING_FEMALE_2,
        FALLING_MALE_1,
        FALLING_MALE_2,
        FALL_WATER,
        LOSING_BALANCE_FEMALE_1,
        LOSING_BALANCE_FEMALE_2,
        LOSING_BALANCE_FEMALE_3,
        LOSING_BALANCE_MALE_1,
        LOSING_BALANCE_MALE_2,
        LOSING_BALANCE_MALE_3,
        WIND_1,
        WIND_2,
        WIND_3,
        WIND_BIG,
        WOOD
    };
    private bool m_PlaySplash;
    private float m_TimerSound;
    private Sprite m_Hourglass;
    private float m_TimerInvincibility;
    private float m_TimeBlink;
    private float m_MultDecreaseRedCircle;
    private bool m_ShowMarble;
    private ParticleSystem m_Splash;
    private GameObject m_PlayerFoot;
    private GameObject m_Cone;
    private GameObject m_Cone2;

    /// <summary>
    /// Initialize the game universe.
    /// </summary>
    public override void Start()
    {
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep; // Screen doesn't turn of during game
        
        // Initialisation of variables
        m_IsChrono = true;
        m_ChronoDisplayAsTimer = true;
		base.Start();
        m_Inputs = m_Game.GetComponent<BalanceInput>();
		m_Sequences = m_Game.GetComponent<ManageSequences>();

        m_StartPos = gameObject.transform.position;
        m_PosMarble = Vector2.zero;
        // The rect's x/y is the marble's top-left corner when it sits at the centre of the compass
        // drawn in the bottom-right corner, so every distance check measures from that corner, not
        // from the true centre.
        m_CenterCircle = new Rect(Screen.width - SIZE_COMPAS / 2.0f - SIZE_MARBLE / 2.0f,
                                  Screen.height - SIZE_COMPAS / 2.0f - SIZE_MARBLE / 2.0f,
                                  SIZE_MARBLE,
                                  SIZE_MARBLE);

        GameObject hourglass = GameObject.Find("SpriteHourglass");
        m_Hourglass = hourglass.GetComponent<Sprite>();
		m_Hourglass.m_ManageDraw = false;

        InitVariables();
        m_Inputs.FreezePause();
		m_Inputs.SetCharacter(this);
		m_Sequences.SetCharacter(this);
        m_PauseObject.FreezePause();
        GameObject splash = GameObject.Find("Splash");
        m_Splash = splash.GetComponent<ParticleSystem>();
        m_PlayerFoot = GameObject.Find("anim:Jnt_hanche");
        m_Cone = GameObject.Find("splash_cone");
        m_Cone2 = GameObject.Find("splash_cone2");
        // The scale drops linearly from 1 to MIN_SCALE over TIME_DECREASE seconds: (1 - 0.6) / 120
        // is about 0.0033 per second.
        m_MultDecreaseRedCircle = (1.0f - MIN_SCALE) / TIME_DECREASE;

		if (m_GlobalData != null)
		{
			// The health multiplier changes how strong and how frequent the wind gets, and the
			// same value scales each gust in BalancePlayerSeq.
			m_Sequences.GetPlayerCarac(m_GlobalData.GetPlayerHealthMultiplier());
		}
    }

    /// <summary>
    /// Initialize all the variables of the scene (at the beginning or a at the end of the scene).
    /// </summary>
    private void InitVariables()
    {
        m_Won = false;
        m_TimerDeadLine = 0.0f;
        m_ScaleRedCircle = 1.0f;
        m_TimerSound = 0.0f;
        m_TimerInvincibility = 0.0f;
        m_ShowMarble = true;
        m_TimeBlink = 0.0f;
        m_Target = Vector3.zero;
        m_CurrentPos = Vector3.zero;
        // The character is moved back to where it stood at Start, so a reset does not keep the
        // previous round's offset.
        gameObject.transform.position = m_StartPos;
        m_PosMarble.x = m_CenterCircle.x;
        m_PosMarble.y = m_CenterCircle.y;
        m_CurrentColor = Color.green;
        m_TargetColor = Color.green;
        m_Chrono = 0.0f;
		m_PlaySplash = false;
        m_Animations.RestartGame();
		m_Inputs.RestartGame();
    }

	/// <summary>
    /// Reset the game.
    /// </summary>
    public override void Reset()
    {
        InitVariables();
		base.Reset();

		// Start Music
		m_Musics[(int)MUSICS_NAME.MAIN].Play();
        // Entering GAME also starts the wind sequence and the wood sound, in ChangeMainState.
        ChangeMainState(MAIN_STATE.GAME);
    }

    /// <summary>
    /// Update method.
    /// </summary>
	public override void FixedUpdate ()
    {
		// Nothing updates while paused, not even the sound timer or the HUD colour, so blinking
		// and fades freeze as well.
		if( m_IsPaused ) {
			return;
		}
		
		ComputeHUDColor();
		base.FixedUpdate();

		m_TimerSound += Time.deltaTime;

		// The objective is tested against whole seconds, e.g. a chrono of 9.8 counts as 9.
		if (m_ObjNotDone && m_GlobalData != null && 
			m_GlobalData.GetGameMode() == GameMode.Adventure &&
		    m_GlobalData.IsObjectiveComplete(Mathf.FloorToInt(m_Chrono)))
		{
			m_ObjNotDone = false;
		}
	}

    /// <summary>
    /// Update Game function (Main Loop).
    /// </summary>
    private void UpdateGo()
    {
        // Blinking during invincibility
        if (m_TimeBlink >= 0.03f * Mathf.CeilToInt(TIME_INVINCIBILITY - m_TimerInvincibility))
        {
            m_TimeBlink = 0.0f;
            m_ShowMarble = !m_ShowMarble;
        }
        else
        {
            m_TimeBlink += Time.deltaTime;
        }

        UpdateInput();
        IsDeadLine();
    }


    /// <summary>
    /// Main loop of the game.
    /// </summary>
    public override void UpdateGame()
    {
        // During invincibility, UpdateGo also runs the deadline check, but CheckEndGame calls
        // IsDeadLine again, so the deadline timer grows twice as fast in this phase.
        if (m_TimerInvincibility < TIME_INVINCIBILITY)
        {
            m_TimerInvincibility += Time.deltaTime;
            UpdateGo();
            CheckEndGame(); // The player can lose
            
            if (m_TimerInvincibility >= TIME_INVINCIBILITY)
            {
                m_ShowMarble = true;
            }
        }
        else
        {
            // CheckEndGame runs before UpdateInput here, so the end test sees the marble position
            // from the previous frame.
            CheckEndGame();
            UpdateInput();
        }

        if (m_ScaleRedCircle > MIN_SCALE) // The circle decreases over the time
        {
            m_ScaleRedCircle -= m_MultDecreaseRedCircle * Time.deltaTime;
            m_ScaleRedCircle = Mathf.Clamp(m_ScaleRedCircle, MIN_SCALE, 1.0f);
        }
    }

    /// <summary>
    /// Update the marble position (Main Loop).
    /// </summary>
    private void UpdateInput()
    {   
        // Move the marble to the target pos
        float SMOOTH_TIME = 0.1f;
        // The velocity restarts at zero every call, so SmoothDamp never builds momentum and acts
        // as an ease toward the target.
        Vector3 velo = Vector3.zero;
        m_CurrentPos = Vector3.SmoothDamp(m_CurrentPos, m_Target, ref velo, SMOOTH_TIME);

        // Save the current pos for the middle of the HUD
        m_PosMarble = new Vector2(m_CenterCircle.x + m_CurrentPos.x * GROW_HUD_TARGET,
                                  m_CenterCircle.y - m_CurrentPos.z * GROW_HUD_TARGET);
    }

    /// <summary>
    /// Add a Vector3 the the player to balance him on the wood.
    /// </summary>
    /// <param name="move"> Vector3 the balance the wood.</param>
    public void BalancePlayer(Vector3 move) 
    {
        // Player input moves the target at half strength, while wind in BalancePlayerSeq is
        // applied at full strength.
        m_Target += move * 0.5f;

		Vector2 pos1, pos2;
        float dist;

        // If we are during the invicibility part
        if (m_TimerInvincibility < TIME_INVINCIBILITY)
        {
            pos1 = new Vector2(m_CenterCircle.x, m_CenterCircle.y);
            pos2 = new Vector2(m_CenterCircle.x + m_Target.x * GROW_HUD_TARGET,
                               m_CenterCircle.y - m_Target.z * GROW_HUD_TARGET);
            dist = Vector2.Distance(pos2, pos1);

            // if the marble is too far to the middle, then cancel the move
            if (dist > DIST_GAME_OVER * m_ScaleRedCircle)
            {
                m_Target -= move * 0.5f;
                return;
            }
        }

		// Get the current animation before modification to know if you update it afterward.
		int idAnim = m_Animations.GetCurrentIdAnim();

		// Play animation
		m_Animations.ChooseAnimation(m_CurrentPos);

		// Get the current animation after modification.
		int idNewAnim = m_Animations.GetCurrentIdAnim();

		// If we change animation and that we are not on the legs animation, then play falling sound
		if(idAnim != idNewAnim && idNewAnim != (int)BalanceAnimation.DIRECTION.CENTER && m_TimerSound > 5.0f)
		{
			m_TimerSound = 0.0f;
			// Get female or male sound to play.
			int sexSoundIdx = 0;
			if(m_GlobalData != null)
			{
            	// The offset is 3 because each sex has three losing-balance sounds.
            	if(!m_GlobalData.IsPlayerFemale()) // Male sounds are after female sounds
                	sexSoundIdx = 3;
			}
			
			// Random between the two sounds
			int idxSound = UnityEngine.Random.Range((int)SOUNDS_NAME.LOSING_BALANCE_FEMALE_1 + sexSoundIdx,
                                                    (int)SOUNDS_NAME.LOSING_BALANCE_FEMALE_3 + sexSoundIdx + 1);
			m_Sounds[idxSound].Play ();

		}

    }
	
	/// <summary>
	/// Add a Vector3 the the player to balance him on the wood. It use the special sequence effect.
    /// </summary>
    /// <param name="move"> Vector3 the balance the wood.</param>
	public void BalancePlayerSeq(Vector3 move)
	{
		// Random between the three wind effect
		if(	!m_Sounds[(int)SOUNDS_NAME.WIND_1].isPlaying && 
			!m_Sounds[(int)SOUNDS_NAME.WIND_2].isPlaying &&
			!m_Sounds[(int)SOUNDS_NAME.WIND_3].isPlaying &&
			!m_Sounds[(int)SOUNDS_NAME.WIND_BIG].isPlaying)
		{
			// A gust stronger than 1.5 plays the big wind sound instead of one of the normal ones.
			if(move.magnitude > 1.5f)
			{
            	m_Sounds[(int)SOUNDS_NAME.WIND_BIG].Play ();
			}
			else
			{
				int idxSound = UnityEngine.Random.Range((int)SOUNDS_NAME.WIND_1, (int)SOUNDS_NAME.WIND_3 + 1);
	            m_Sounds[idxSound].Play ();
			}
		}

		// Invert the move vector if the target is too close from the middle (only on axis that's needed).
		if(Vector3.Distance(m_CurrentPos, Vector3.zero) > 0.1f)
		{
			if(m_CurrentPos.x > 0.0f)
			{ move.x = Mathf.Abs(move.x); }
			else
			{ move.x = -1.0f * Mathf.Abs(move.x); }

			if(m_CurrentPos.z > 0.0f)
			{ move.z = Mathf.Abs(move.z); }
			else
			{ move.z = -1.0f * Mathf.Abs(move.z); }
		}

		// Player Carac part
		if (m_GlobalData != null)
		{
			// A multiplier of 1 leaves the gust unchanged, 0.5 makes it 1.5 times stronger, and 2
			// cancels it.
			move *= 2 - m_GlobalData.GetPlayerHealthMultiplier();
		}

		// Add the move vector to the target.
		m_Target += move;

		Vector2 pos1, pos2;
        float dist;

        // If we are during the invicibility part
        if (m_TimerInvincibility < TIME_INVINCIBILITY)
        {
            pos1 = new Vector2(m_CenterCircle.x, m_CenterCircle.y);
            pos2 = new Vector2(m_CenterCircle.x + m_Target.x * GROW_HUD_TARGET,
                               m_CenterCircle.y - m_Target.z * GROW_HUD_TARGET);
            dist = Vector2.Distance(pos2, pos1);

            // if the marble is too far to the middle, then cancel the move
            if (dist > DIST_GAME_OVER * m_ScaleRedCircle)
            {
                m_Target -= move;
                return;
            }
        }
		
		// Play animation
		m_Animations.ChooseAnimation(m_CurrentPos);
	}

    /// <summary>
    /// Return true if the marble in the deadline
    /// </summary>
    /// <returns> True if the marble is in the deadline.</returns>
    private bool IsDeadLine()
    {
        Vector2 middleCircle = new Vector2(m_CenterCircle.x, m_CenterCircle.y);
        float distG = Vector2.Distance(m_PosMarble, middleCircle);

        // If the marble is not in the middle
        if (distG > DEAD_LINE) 
        {
            m_TimerDeadLine += Time.deltaTime;

            // If we been in the deadline too long
            if (m_TimerDeadLine > TIME_DEAD_LINE)
                return true;
        }
        else
        {
            // The timer restarts from zero each time the marble returns to the safe zone; it does
            // not carry over.
            m_TimerDeadLine = 0.0f;
        }
        return false;
    }

    /// <summary>
    /// Check if the player have to end the game.
    /// </summary>
    private void CheckEndGame()
    {
        m_Chrono += Time.deltaTime;

        // Surviving TIME_START seconds marks the round as won, but play goes on until the player
        // falls; the score is the time survived.
        if (!m_Won && m_Chrono >= TIME_START)
        {
            m_Won = true;
        }

        if (IsDeadLine())
        {
            // StartEndGame can run twice in one frame if both conditions hold, which plays the end
            // sounds twice.
            StartEndGame();
        }

        Vector2 middleCircle = new Vector2(m_CenterCircle.x, m_CenterCircle.y);
        float distG = Vector2.Distance(m_PosMarble, middleCircle);

        // Leaving the red circle only counts once invincibility is fully over.
        if (distG > DIST_GAME_OVER * m_ScaleRedCircle && m_TimerInvincibility > TIME_INVINCIBILITY)
        {
            StartEndGame();
        }
    }

	/// <summary>
	/// Change the main state of the game.
	/// </summary>
	/// <param name="newState"> The new state of the game.</param>
	public override void ChangeMainState(MainGame.MAIN_STATE newState)
	{
		base.ChangeMainState(newState);
		if(m_MainState == MAIN_STATE.GAME)
		{
			m_Sequences.StartSequence();

			// Start wood sound
            m_Sounds[(int)SOUNDS_NAME.WOOD].Play ();
		}
	}

    /// <summary>
    /// Start the end game sequence.
    /// </summary>
    private void StartEndGame()
    {
        m_labelsHidden = true;

        // Stop wood sound
        m_Sounds[(int)SOUNDS_NAME.WOOD].Stop ();

		if(m_Won)
		{
			m_ValueOnPlank = m_Chrono;
			// The achievement is unlocked only the first time the best score passes
			// TIME_ACHIEVEMENT.
			if (m_GlobalData != null && m_Chrono > TIME_ACHIEVEMENT 
                && m_GlobalData.GetBestScoreMG08() < TIME_ACHIEVEMENT)
			{
				m_GlobalData.UnlockAchievement(15); // Get succes 15
			}
		}
		else
		{
			m_ValueOnPlank = 0.0f;
		}

        m_Musics[(int)MUSICS_NAME.MAIN].Stop();
        m_Inputs.EndGame();
        m_Sequences.EndGame();
        m_Animations.AnimationEnd();

		int sexSoundIdx = 0;
        if (m_GlobalData != null)
        {
            if (!m_GlobalData.IsPlayerFemale()) // Male sounds are after female sounds
                sexSoundIdx = 2;
        }
        int idxSound = UnityEngine.Random.Range((int)SOUNDS_NAME.FALLING_FEMALE_1 + sexSoundIdx,
                                                (int)SOUNDS_NAME.FALLING_FEMALE_2 + sexSoundIdx + 1);
        m_Sounds[idxSound].Play();
		// This sets how long the BEFORE_END phase lasts before the round ends.
		m_TimerBeforeEnd = 3.0f;
		ChangeMainState(MAIN_STATE.BEFORE_END);
    }

    /// <summary>
    /// Update Game function (before end)(Main Loop).
    /// </summary>
    public override void UpdateBeforeEnd()
    {
        base.UpdateBeforeEnd();
        m_Animations.UpdateAnimationEnd();

        // The splash fires once, 0.6 into the fall animation, at the foot's x/z on the water plane
        // (y = -1).
        if (!m_PlaySplash && m_Animations.GetCurrentTime() >= 0.6f)
        {
            m_Sounds[(int)SOUNDS_NAME.FALL_WATER].Play();
            m_PlaySplash = true;
            Vector3 pos = m_PlayerFoot.transform.position;
            pos.y = -1.0f;
            m_Splash.transform.position = pos;
            m_Splash.Play();
            m_Cone.transform.position = pos;
            m_Cone2.transform.position = pos;
            m_Cone.animation.Play("balance_splash");
            m_Cone2.animation.Play("balance_splash2");
        }
    }

    /// <summary>
    /// Reset HUD color.
    /// </summary>
    private void ComputeHUDColor() 
    {
        // EndGame
        if (m_MainState == MAIN_STATE.END || m_MainState == MAIN_STATE.BEFORE_END)
        {
            m_TargetColor = Color.red;
        }
        // Deadline
        else if(m_TimerDeadLine > 0.0f) 
        {
            // The colour turns red during the last 5 seconds of the deadline and blinks during the
            // last 2 seconds. The blinking shares m_TimeBlink with the invincibility blinking.
            if (m_TimerDeadLine + 5.0f >= TIME_DEAD_LINE) 
            {
                m_TargetColor = Color.red;

                // Blinking
                if (m_TimerDeadLine + 2.0f >= TIME_DEAD_LINE)
                {
                    if (m_TimeBlink >= 0.04f * Mathf.CeilToInt(TIME_DEAD_LINE - m_TimerDeadLine))
                    {
                        m_TimeBlink = 0.0f;
                        m_ShowMarble = !m_ShowMarble;
                    }
                    else
                    {
                        m_TimeBlink += Time.deltaTime;
                    }
                }
            } 
            else 
            {
                m_TargetColor = ORANGE;
            }
        } 
        else 
        {
            m_TargetColor = Color.green;
            // Green is set at once, with no fade, when the marble returns to the safe zone.
            m_CurrentColor = Color.green;
        }
        // The lerp uses deltaTime as its factor, so the colour moves toward the target by about
        // that fraction each frame, which gives an ease-out.
        m_CurrentColor = Color.Lerp(m_CurrentColor, m_TargetColor, Time.deltaTime);
    }

	/// <summary>
    /// Draw OnGui infos.
    /// </summary>
	public override void OnGUI()
    {
        if (!m_labelsHidden)
        {
            DrawHUD();
            m_Hourglass.DrawSprite();
        }
		// The base GUI is hidden during the fall.
		if(m_MainState != MAIN_STATE.BEFORE_END)
        	base.OnGUI();
    }
    /// <summary>
    /// Draw HUD elements.
    /// </summary>
    private void DrawHUD()
    {
        GUI.DrawTexture(new Rect(Screen.width - SIZE_COMPAS,
                                 Screen.height - SIZE_COMPAS,
                                 SIZE_COMPAS,
                                 SIZE_COMPAS), m_TXBoussole);

        float halfScaleRed = (SIZE_COMPAS / 2.0f) * m_ScaleRedCircle;

        GUI.DrawTexture(new Rect(Screen.width - SIZE_COMPAS / 2.0f - halfScaleRed,
                                 Screen.height - SIZE_COMPAS / 2.0f - halfScaleRed,
                                 SIZE_COMPAS * m_ScaleRedCircle,
                                 SIZE_COMPAS * m_ScaleRedCircle), m_TXRedCircle);

        if (m_ShowMarble)
        {
            GUI.color = m_CurrentColor;
            GUI.DrawTexture(new Rect(m_PosMarble.x,
                                     m_PosMarble.y,
                                     SIZE_MARBLE,
                                     SIZE_MARBLE), m_TXMarble);
            GUI.color = Color.white;
        }

        // Timer Plank
		GUI.DrawTexture(new Rect(m_RectChrono.x - Screen.width*0.036f,
                                 m_RectChrono.y,
                                 m_RectChrono.width + Screen.width*0.05f,
                                 m_RectChrono.height), m_TXPlank);
    }

	/// <summary>
    /// Manages the pause.
    /// </summary>
	public override void Pause()
	{
		base.Pause();
        m_Sounds[(int)SOUNDS_NAME.WOOD].Stop ();
	}

	/// <summary>
    /// Manages the resume.
    /// </summary>
	public override void Resume()
	{
		base.Resume();
        m_Sounds[(int)SOUNDS_NAME.WOOD].Play ();
	}
}
