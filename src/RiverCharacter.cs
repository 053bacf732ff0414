using UnityEngine;
using System.Collections;

/// <summary>
/// Player controller for the river game: reads swipes, moves across a 7 x 25 rock grid per
/// background, resolves each landing and drives the camera speed-up and the super-jump bonus.
/// </summary>
public class RiverCharacter : MainGame 
{
	private RiverBackground m_Background = null; //!< Pointeur sur le script de lac

    private Vector2 m_StartTouch = Vector2.zero; //!< Position où le doigt commence
    private Vector3 m_Target = Vector3.zero; //!< Position où le personnage se deplace
    private Vector3 m_SpawnPoint = Vector3.zero; //!< Position où le personnage se fait spawner
    /// <summary>
    /// x is the column (0..NB_COLUMN_ROCKS-1), y the row within the current background
    /// (0..NB_LIGNES_ROCKS-1); both start at (3,1).
    /// </summary>
    private Vector2 m_IndexPos = Vector2.zero; //!< Index en 2d de la position actuelle
    private float DIST_MOVE_X = 2.0f; //!< Distance à parcourir en x
    private float DIST_MOVE_Z = 4.0f; //!< Distance à parcourir en z
    private int NB_COLUMN_ROCKS = 7; //!< Nombre de colonnes des rochers
    private int NB_LIGNES_ROCKS = 25; //!< Nombre de lignes des rochers

	private Transform m_Transform = null; //!< Le transform du personnage
    private Quaternion m_StartRotation = Quaternion.identity; //!< La rotation de base du personnage
    private Animation m_Animation = null; //!< Pointeur sur l'animation
    
    private float m_TargetAngle = 0.0f; //!< Angle à atteindre pour la direction du personnage
    private float m_CurrentAngle = 0.0f; //!< Angle actuel pour la direction du personnage

    private bool m_MoveFinished = false; //!< Est ce que le personnage est arrivé à destination
    private Vector2 m_PosInArray = Vector2.one; //!< Position de la roche sur laquelle le personnage se situe
    private float TIME_BROKEN_ROCK_START = 1.0f; //!< Temps où la roche se brise
    /// <summary>
    /// Ramp end value; the cracked-rock delay shrinks from 1.0 s toward 0.5 s as the camera speeds
    /// up.
    /// </summary>
    private float TIME_BROKEN_ROCK_END = 0.5f; //!< Temps où la roche se brise
    private float m_TimerBrokenRock = 0.0f; //!< Timer de la troche pour être cassée
    private float m_TimeBrokenRock = 0.0f; //!< Durée où la roche se brise
    private bool m_IsOnBrokenRock = false; //!< Si le personnage est sur une roche cassée

    private float ANIM_SPEED_MIN = 1.5f; //!< Vitesse d'anim minimum
    private float ANIM_SPEED_MAX = 3.0f; //!< Vitesse d'anim maximum
    private float MAX_SPEED_START = 25.0f; //!< Vitesse max début
    private float MAX_SPEED_END = 50.0f; //!< Vitesse max fin
	private float TIME_REACH_MAX = 120.0f; //!< Durée pour que la vitesse soit maximale

    private bool m_FirstCroco = true; //!< Le premier croco recontré
	public AudioSource[] m_Sounds = null; //!< Son des bonus
    private enum SOUNDS_NAME
    {
        SUPER_JUMP_MUSIC, //!< Son musique super jump
        BIG_PEARL, //!< Son de la big pearl
        PEARL_1, //!< Son de la pearl 1
        PEARL_2, //!< Son de la pearl 2
        PEARL_3, //!< Son de la pearl 3
        PEARL_4, //!< Son de la pearl 4
        JUMPING_FEMALE_1, //!< Son du saut femme 1
        JUMPING_FEMALE_2, //!< Son du saut femme 2
        JUMPING_MALE_1, //!< Son du saut male 1
        JUMPING_MALE_2, //!< Son du saut male 2
        LANDING_1, //!< Son du land 1
        LANDING_2, //!< Son du land 2
        LANDING_ROCK_1, //!< land rock 1
        LANDING_ROCK_2, //!< land rock 1
        CROCODILE, //!< crocodile
        SUPER_JUMP //!< Son bonus super jump
    }
    ArrayList m_AnimSpeedSavedPause = null; //!< Les vitesses d'anims avant la pause
    private float m_Speed = 0.8f; //!< Vitesse du personnage

	/// <summary>
	/// Index into m_Sounds, kept between PEARL_1 and PEARL_4 so a quick chain of pearls plays a
	/// rising sequence.
	/// </summary>
	private int m_IdPearlSound = 2; //!< Id du son de la pearl
    private float m_TimerPearl = 0.0f; //!< Timer de la perle
	
	private RiverCamera m_Camera = null; //!< La camera
	private Transform m_CameraTransform = null; //!< La transform de la caméra
	private bool m_StartCamera = false; //!< Demarre la caméra

    private float m_AnimSpeed = 1.5f; //!< Vitesse actuelle des anims
    private float m_MaxSpeed = 25.0f; //!< Vitesse actuelle max
    private float m_AnimSpeedSaved = 1.5f; //!< La vitesse d'anim sauvegardée

    private bool m_BonusSuperJump = false; //!< Est ce que le bonus super jump est active

    private GameObject m_Shadow = null; //!< L'objet de l'ombre
    private Transform m_ShadowTransform = null; //!< La transform de l'objet ombre
	
	private float m_TimeInput = 0.0f; //!< Temps du dernier input
	
	// Use this for initialization
	public override void Start ()
    {
		m_IsValueOnPlank = true;
        m_IsPearls = true;
		base.Start();
        
        gameObject.layer = 2;
        
        m_Background = m_Game.GetComponent<RiverBackground>();

		m_Camera = GameObject.Find ("CameraRiver").GetComponent<RiverCamera> ();
		m_Camera.SetTimeReachMax (TIME_REACH_MAX);
		m_CameraTransform = m_Camera.transform;
		m_StartCamera = false;

        m_FirstCroco = true;

		m_TimeInput = 0.0f;

        // The pearl sound chain starts on the first pearl sound; AddPearl and the pearl timer keep
        // it inside PEARL_1..PEARL_4.
        m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;

        m_SpawnPoint = gameObject.transform.position;
        m_Target = m_SpawnPoint;
        m_Transform = gameObject.transform;
        m_Animation = gameObject.animation;
        m_StartRotation = m_Transform.rotation;
        m_IndexPos = new Vector2(3,1);
		m_StartTouch = Vector2.zero;

        m_Shadow = GameObject.Find("Shadow");
        m_ShadowTransform = m_Shadow.transform;
		m_MoveFinished = true;
		
		m_TimeBrokenRock = TIME_BROKEN_ROCK_START;
		m_TimerBrokenRock = 0.0f;
		m_IsOnBrokenRock = false;

        m_BonusSuperJump = false;

        m_CurrentAngle = 0.0f;
        m_TargetAngle = 0.0f;

        m_AnimSpeed = ANIM_SPEED_MIN;
        m_MaxSpeed = MAX_SPEED_START;
        m_AnimSpeedSaved = ANIM_SPEED_MIN;
		
		m_AnimSpeedSavedPause = new ArrayList();
		// Saves one speed per animation state in enumeration order; Resume restores by the same
		// index, so the state list must not change between Pause and Resume.
		foreach(AnimationState tmpAnim in animation)
        {
			if(tmpAnim.name == "Game04_jump_anticip"
			   || tmpAnim.name == "Game04_jump"
			   || tmpAnim.name == "Game04_jump_land")
            {
				tmpAnim.speed = m_AnimSpeed;
			}
			m_AnimSpeedSavedPause.Add(tmpAnim.speed);
		}

		m_Speed = 0.8f;
		if (m_GlobalData)
		{
			float healthMult = m_GlobalData.GetPlayerHealthMultiplier ();
			if (m_GlobalData.isConfortBonusActive())
			{
				healthMult += 0.1f;
			}
			
			// Better health gives a smaller smoothing time, so a quicker hop: a multiplier of 1.0
			// gives 1.0, and 1.0 plus the comfort bonus 0.1 gives 0.9.
			m_Speed = 2.0f - healthMult;
		}
    }

    public override void Reset()
    {
        base.Reset();
        m_Transform.position = m_SpawnPoint;
        m_Target = m_SpawnPoint;

        m_ShadowTransform.position = m_SpawnPoint;
        m_Shadow.renderer.enabled = true;

        m_StartTouch = Vector2.zero;
        m_IndexPos = new Vector2(3, 1);

        m_StartCamera = false;
        m_MoveFinished = true;
		
		m_ValueOnPlank = 0.0f;
		
		m_TimeInput = 0.0f;

        m_TimeBrokenRock = TIME_BROKEN_ROCK_START;
        m_TimerBrokenRock = 0.0f;
        m_IsOnBrokenRock = false;

        m_AnimSpeed = ANIM_SPEED_MIN;
        m_MaxSpeed = MAX_SPEED_START;
        m_AnimSpeedSaved = ANIM_SPEED_MIN;

        m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;
        m_TimerPearl = 0.0f;

        m_BonusSuperJump = false;
        m_TargetAngle = 0.0f;
        m_CurrentAngle = 0.0f;

        m_Transform.rotation = m_StartRotation;

		m_Musics[(int)MUSICS_NAME.MAIN].Play();
        // Entering GAME may start the super jump at once when GlobalData allows a bonus, which
        // pauses the music again.
        ChangeMainState(MAIN_STATE.GAME);

        m_Animation.Play("Game04_idle");
    }
	
	void Update()
	{
		if (m_IsPaused)
		{
			return;
		}
		if (m_MainState == MAIN_STATE.GAME
            && !m_BonusSuperJump)
		{
			UpdateInput();
		}
        UpdateShadow();
	}

    private void UpdateAnimSpeed()
    {
        foreach (AnimationState tmpAnim in animation)
        {
			if (tmpAnim.name == "Game04_jump_anticip"
			    || tmpAnim.name == "Game04_jump"
			    || tmpAnim.name == "Game04_jump_land")
			{
                tmpAnim.speed = m_AnimSpeed;
            }
        }
    }

    public override void UpdateGame()
    {
		if (m_IsPaused)
		{
			return;
		}

        base.UpdateGame();
        m_ValueOnPlank = Mathf.FloorToInt(m_Transform.position.z);
		
		// On tourne le personnage
		float angle = 0.0f;
		float velocity = 0.0f;
		// Smooths from 0 toward the remaining angle each frame; the step is applied and taken off
		// m_TargetAngle, so the total turn converges on the target.
		angle = Mathf.SmoothDamp (0.0f, m_TargetAngle, ref velocity, Time.deltaTime * 4.0f);
		m_Transform.Rotate (Vector3.up, angle);
		m_CurrentAngle += angle;
		m_TargetAngle -= angle;

        // Si perle et saut
        if (m_BonusSuperJump)
        {
            // On test s'il commence à sauter
            if (m_Animation.IsPlaying("Game04_jump_anticip"))
            {
                return;
            }
            // Sinon, on test s'il a fini
            else if (m_Animation.IsPlaying("Game04_idle"))
            {
                m_BonusSuperJump = false;
                m_AnimSpeed = m_AnimSpeedSaved;
                UpdateAnimSpeed();
				
				// On active le scroll de caméra
				m_Camera.UseBonus(m_BonusSuperJump, m_Transform.position.z);

                m_Sounds[(int)SOUNDS_NAME.SUPER_JUMP_MUSIC].Stop();
				m_Musics[(int)MUSICS_NAME.MAIN].Play();
                return;
            }

            // Vertical move during the super jump is done by hand: y closes a fraction of the gap
            // to m_Target.y, which itself drops 2.5 units per second from 5, and y is clamped at 0
            // so the character never sinks below the water line.
            float targetYOffset = (m_Target.y - m_Transform.position.y) * Time.fixedDeltaTime;
            if (targetYOffset + m_Transform.position.y < 0.0f)
            {
                targetYOffset = -m_Transform.position.y;
                m_Target.y = 0.0f;
            }
            else
            {
                m_Target.y -= 2.5f * Time.fixedDeltaTime;
            }

			Vector3 velocityJump = Vector3.zero;
			Vector3 tmp = m_Target;
			// Horizontal smoothing only; y is handled by targetYOffset above.
			tmp.y = m_Transform.position.y; // On fait comme si le y ne bouge
			tmp = Vector3.SmoothDamp(m_Transform.position, tmp, ref velocityJump, Time.fixedDeltaTime * 0.5f * m_Speed, 34.0f);
            tmp.y += targetYOffset;
			m_Transform.position = tmp;

			m_Camera.FollowTarget(m_Transform.position);

            if (!m_MoveFinished)
            {
                if (Vector3.Distance(m_Transform.position, m_Target) < 0.01f)
                {
                    m_MoveFinished = true;
					// After landing, turn back by the accumulated angle so the character faces
					// forward again.
					m_TargetAngle = m_CurrentAngle * -1.0f;
                    PlaySoundLandRock();
                    m_Animation.Play("Game04_jump_land");
                    m_Animation.PlayQueued("Game04_idle");
                    m_Animation["Game04_idle - Queued Clone"].speed = m_AnimSpeed;
                }
            }
            return;
        }
		
		// On accélère la carte de plus en plus mais sans aller trop loin non plus
		if (m_StartCamera && m_AnimSpeed < ANIM_SPEED_MAX - 0.01f)
		{
            velocity = 0.0f;
            // All three values ramp together with the same smoothing time and stop once the
            // animation speed is within 0.01 of ANIM_SPEED_MAX.
            m_AnimSpeed = Mathf.SmoothDamp(m_AnimSpeed, ANIM_SPEED_MAX, ref velocity, Time.deltaTime * TIME_REACH_MAX);
            velocity = 0.0f;
            m_MaxSpeed = Mathf.SmoothDamp(m_MaxSpeed, MAX_SPEED_END, ref velocity, Time.deltaTime * TIME_REACH_MAX);

            velocity = 0.0f;
            m_TimeBrokenRock = Mathf.SmoothDamp(m_TimeBrokenRock, TIME_BROKEN_ROCK_END, ref velocity, Time.deltaTime * TIME_REACH_MAX);
            UpdateAnimSpeed();
		}

        // Si on déborde de l'écran à cause d'une chute, on arrête le jeu
        if (m_CameraTransform.position.z > m_Transform.position.z)
        {
            ChangeMainState(MAIN_STATE.END);
        }

        // Test de la destruction des roches
        if (m_IsOnBrokenRock && m_TimerBrokenRock > 0.0f)
        {
            m_TimerBrokenRock -= Time.deltaTime;
            // The rock gives way only if the player is still on it when the timer runs out; a new
            // jump clears the timer in ApplyJump.
            if (m_TimerBrokenRock < 0.0f)
            {
                m_TimerBrokenRock = 0.0f;
                m_IsOnBrokenRock = false;
                m_Background.StartAnimBrokenRock();
                m_Animation.Play("Game04_jump_land_rock");
				ChangeMainState(MAIN_STATE.BEFORE_END);
            }
        }
        
        Vector3 velocity2 = Vector3.zero;
        if (!m_Animation.IsPlaying("Game04_jump_anticip"))
        {
			m_Transform.position = Vector3.SmoothDamp(m_Transform.position, m_Target, ref velocity2, Time.deltaTime * 1.0f * m_Speed, m_MaxSpeed);
			// More than 19 units ahead of the camera triples its scroll speed so the player stays
			// on screen.
			if (m_Transform.position.z > m_CameraTransform.position.z + 19.0f)
			{
				m_Camera.SetMultSpeed(3.0f);
			}
			else
			{
				m_Camera.SetMultSpeed(1.0f);
			}
        }

        // On vient de finir notre saut
        if (!m_MoveFinished && !m_Animation.IsPlaying("Game04_jump") && !m_Animation.IsPlaying("Game04_jump_anticip"))
        {
            m_MoveFinished = true;
			m_TargetAngle = m_CurrentAngle * -1.0f;
			int rockState = m_Background.GetTypeRock((int)m_IndexPos.x, (int)m_IndexPos.y, m_Transform.position);

            switch (rockState)
            {
			    // Water
			    case -1:
				{
					m_Sounds[(int)SOUNDS_NAME.LANDING_1 + Random.Range(0, 2)].Play();
					m_Animation.Play("Game04_jump_land_water");
					ChangeMainState(MAIN_STATE.BEFORE_END);
				}
			    break;
			    // Everything is fine, we have landed properly
			    case (int)RiverBackground.TYPE_OBSTACLE.ROCK:
			    {
				    PlaySoundLandRock();
				}
			    break;

                // We are on a cracked rock, let the timer start for the animation
			    case (int)RiverBackground.TYPE_OBSTACLE.BROKEN_ROCK:
                {
                    m_TimerBrokenRock = m_TimeBrokenRock;
                    m_IsOnBrokenRock = true;
					PlaySoundLandRock();
                }
			    break;

                // On a croco
			    case (int)RiverBackground.TYPE_OBSTACLE.CROCODILE:
                {
                    // Always true here, since UpdateGame returns earlier while the super jump is
                    // active.
                    if (!m_BonusSuperJump)

                    {
                        if (m_FirstCroco)
                        {
                            m_FirstCroco = false;
                            if (m_GlobalData != null)
                            {
                                m_GlobalData.UnlockAchievement(11);
                            }
                        }

                        m_TargetAngle = m_CurrentAngle * -1.0f;
						m_Background.StartAnimCrocodile();
						ChangeMainState(MAIN_STATE.BEFORE_END);
						m_Sounds[(int)SOUNDS_NAME.CROCODILE].Play();
                    }
                }
			    break;
                
                // On a caillou
			    case (int)RiverBackground.TYPE_OBSTACLE.PEARLS:
				{
					PlaySoundLandRock();
				}
				break;
            }
			
			// Animation version croco
			if (rockState == (int)RiverBackground.TYPE_OBSTACLE.CROCODILE)
			{
				m_Animation.Play("Game04_jump_land_croco");
			}
			// Animation version eau , on veut pas d'animally ici :p
			else if (rockState != -1)
			{
				m_Animation.Play("Game04_jump_land");
				m_Animation.PlayQueued("Game04_idle");
				m_Animation["Game04_idle - Queued Clone"].speed = m_AnimSpeed;
			}
		}
		
		// Timer des perles
		if (m_TimerPearl > 0.0f)
		{
			m_TimerPearl -= Time.deltaTime;
			if (m_TimerPearl <= 0.0f)
			{
				m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;
			}
		}
		
		// On test si on a open l'objectif
		if (m_ObjNotDone && m_GlobalData != null  && m_GlobalData.GetGameMode() == GameMode.Adventure)
		{
			if (m_GlobalData.IsObjectiveComplete(Mathf.FloorToInt(m_ValueOnPlank)))
			{
				m_ObjNotDone = false;
			}
		}
    }

    /// <summary>
    /// Starts a forward jump of nbCases rows to column m_IndexPos.x; the first jump also starts the
    /// camera scroll.
    /// </summary>
    private void ApplyJump(int nbCases)
    {
        if (!m_StartCamera)
        {
            m_StartCamera = true;
            m_Camera.ScrollCamera(true); 
        }

        m_Animation.Play("Game04_jump_anticip");
        m_Animation.PlayQueued("Game04_jump");
        m_Animation["Game04_jump - Queued Clone"].speed = m_AnimSpeed;

        m_IsOnBrokenRock = false;
        m_TimerBrokenRock = 0.0f;

        m_MoveFinished = false;
        m_Target.x = m_IndexPos.x * DIST_MOVE_X;
        // Each row is 4 units deep, so a 10-row super jump moves 40 units in z.
        m_Target.z += DIST_MOVE_Z * nbCases;
        m_IndexPos.y += nbCases;

		float targetX = 0.0f;
		// Outer columns shift the camera sideways to keep the character framed; columns 2 to 4
		// keep it centred.
		switch(Mathf.FloorToInt(m_IndexPos.x))
		{
		case 0:
			targetX = -3.0f;
			break;
		case 1:
			targetX = -1.5f;
			break;
		case 5:
			targetX = 1.5f;
			break;
		case 6:
			targetX = 3.0f;
			break;
		default:
			targetX = 0.0f;
			break;
		}

		m_Camera.SetTargetX(targetX);



        // Crossing the last row switches to the next background and wraps the row index, e.g. row
        // 27 becomes row 2.
        if (m_IndexPos.y >= NB_LIGNES_ROCKS)
        {
            m_Background.NextBackground();
            m_IndexPos.y -= NB_LIGNES_ROCKS;
        }
        if (m_GlobalData != null)
        {
            int type = UnityEngine.Random.Range(0, 2);
            if (!m_GlobalData.IsPlayerFemale())
            {
                type += 2;
            }
            // type 0..1 picks a female jump sound and 2..3 a male one, which relies on the four
            // jumping entries being consecutive in SOUNDS_NAME.
            m_Sounds[(int)(SOUNDS_NAME.JUMPING_FEMALE_1 + type)].Play();
        }
        else
        {
            m_Sounds[(int)SOUNDS_NAME.JUMPING_MALE_1].Play();
        }
    }

    private void UpdateShadow()
    {
        Vector3 pos = m_Transform.position;
        // The shadow drops to the water level while airborne and sits on the rock top otherwise.
        if (animation.IsPlaying("Game04_jump"))
        {
            pos.y = 0.05f;
        }
        else
        {
            pos.y = 0.465f;
        }
        m_ShadowTransform.position = pos;
    }
	
	private void PlaySoundLandRock()
	{
		// Picks LANDING_ROCK_1 or LANDING_ROCK_2; Random.Range with ints excludes the upper bound.
		m_Sounds[(int)SOUNDS_NAME.LANDING_ROCK_1 + Random.Range(0, 2)].Play();
	}

    private void UpdateInput()
    {
        bool isJump = false;
		// Off the phones the pointer is read as a touch: pressed where the swipe starts, dragged or released where it ends.
		if (OnMobile ? Input.touchCount > 0 : Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
            Vector2 pointer = OnMobile ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
            if(OnMobile ? Input.GetTouch(0).phase == TouchPhase.Began : Input.GetMouseButtonDown(0))
			{
				if (m_MoveFinished)
				{
					m_StartTouch = pointer;
				}
				else
				{
					// A touch begun mid-jump is marked by a zero start so it cannot trigger a jump
					// when the hop ends.
					m_StartTouch = Vector2.zero;
				}
			}
			else
			{
				m_TimeInput += Time.deltaTime;
				Vector2 currentPos = pointer;
				float distanceScreen = Vector2.Distance(m_StartTouch, currentPos);
				// A swipe must cover at least 5% of the screen height; on a 1080-pixel screen that
				// is 54 pixels.
				if (distanceScreen >= Screen.height * 0.05f
				    && m_StartTouch != Vector2.zero
				    && m_MoveFinished)
				{
					m_TimeInput = 0.0f;
		            Vector2 dir = currentPos - m_StartTouch;
		            dir.Normalize();


		            float angle = Vector2.Angle(Vector2.up, dir);
		            // Swipes within 100 degrees of straight up count; mostly downward swipes do
		            // nothing.
		            if (angle < 100.0f)
		            {
		                // Front
		                if (angle < 30.0f)
		                {
		                    isJump = JumpFront();
		                }
		                // On the left or on the right
		                else
		                {
		                    if (dir.x < -0.0f)
		                    {
		                        isJump = JumpLeft();
		                    }
		                    else
		                    {
		                        isJump = JumpRight();
		                    }
		                }
		            }
				}
			}
		}
        if (isJump)
        {
            ApplyJump(1);
        }	
    }
	
	public override void UpdateBeforeEnd()
	{
		if (m_IsPaused)
		{
			return;
		}
		base.UpdateBeforeEnd();
		
		// On tourne le personnage
		float angle = 0.0f;
		float velocity = 0.0f;
        angle = Mathf.SmoothDamp(0.0f, m_TargetAngle, ref velocity, Time.deltaTime * 4.0f);
		m_Transform.Rotate (Vector3.up, angle);
		m_CurrentAngle += angle;
        m_TargetAngle -= angle;
	}
	
    private bool JumpLeft()
    {
        if (m_IndexPos.x > 0.0f)
        {
            m_IndexPos.x -= 1.0f;
            // Only the grid column changes here; ApplyJump turns it into a world x target.
            m_TargetAngle = -45.0f;
            return true;
        }
        return false;
    }

    private bool JumpRight()
    {
        if (m_IndexPos.x < NB_COLUMN_ROCKS - 1)
        {
            m_IndexPos.x += 1.0f;
            m_TargetAngle = 45.0f;
            return true;
        }
        return false;
    }

    private bool JumpFront()
    {
        return true;
    }
	
	// Collider pour récupérer les perles et les bonus
	void OnTriggerEnter(Collider other)
	{
		if(m_IsPaused)
			return;	
		if (m_MainState == MAIN_STATE.GAME)
        {
            // Assumes every trigger collider has a parent; the tag of that parent selects the
            // pickup.
            if (other.gameObject.transform.parent.tag != null)
            {
                switch (other.gameObject.transform.parent.tag)
                {
                    // LITTLE OBJ
                    case "LittleBonus":
                        AddPearl(1);
                        other.gameObject.SetActive(false);
                        break;

                    // BIG OBJ
                    case "BigBonus":
                        AddPearl(5);
                        other.gameObject.SetActive(false);
                        break;
                    
                    // BONUS
                    case "SpeedBonus":
                        StartBonusSuperJump();
                        other.gameObject.SetActive(false);
                        break;

                    default:
                        break;
                }
            }
        }
    }

	private void AddPearl(int nbPearl)
	{
		// Si c'est I big bonus
		if (nbPearl == 5)
        {
            m_Sounds[(int)SOUNDS_NAME.BIG_PEARL].Play();
        }
        else
        {
            m_Sounds[m_IdPearlSound].Play();
            m_IdPearlSound = Mathf.Min(m_IdPearlSound + 1, (int)SOUNDS_NAME.PEARL_4);
        }

        // Pearls picked within a second of each other keep climbing the sound sequence.
        m_TimerPearl = 1.0f;
        m_NbPearls += nbPearl;
	}
	
	public override void ChangeMainState(MAIN_STATE newState)
	{
		base.ChangeMainState(newState);
        switch (m_MainState)
        {
            case MAIN_STATE.GAME:
            if (m_GlobalData != null)
            {
                if (m_GlobalData.CanUseBonus())
                {
                    StartBonusSuperJump();
                }
            }
            break;

            case MAIN_STATE.BEFORE_END:
            m_Camera.ScrollCamera(false);
            m_Shadow.renderer.enabled = false;
            break;

            case MAIN_STATE.END:
            m_Transform.position = m_SpawnPoint;
            m_Target = m_SpawnPoint;
            // m_ValueOnPlank is the floored z position, so this needs a run past z = 1000.
            if (m_ValueOnPlank > 1000.0f)
            {
                if (m_GlobalData != null)
                {
                    m_GlobalData.UnlockAchievement(10);
                }
            }
            break;
        }
        
	}
	
    /// <summary>
    /// Jumps 10 rows ahead, or the nearest reachable rock around that row, and launches the
    /// character high for the scripted flight.
    /// </summary>
    private void StartBonusSuperJump()
    {
        if (!m_StartCamera)
        {
            m_StartCamera = true;
            m_Camera.ScrollCamera(true); 
        }

        m_BonusSuperJump = true;

		m_Sounds[(int)SOUNDS_NAME.SUPER_JUMP].Play();
        m_Sounds[(int)SOUNDS_NAME.SUPER_JUMP_MUSIC].Play();
		m_Musics[(int)MUSICS_NAME.MAIN].Pause();
		
        // On active le scroll de caméra
        m_Camera.UseBonus(m_BonusSuperJump, m_Transform.position.z);

        m_TargetAngle = 0.0f;
        m_CurrentAngle = 0.0f;

        m_Transform.rotation = m_StartRotation;

        // On regarde où on va s'atterrir
        int nbCases = 10;
        Vector2 newIndex = new Vector2(m_IndexPos.x, m_IndexPos.y + nbCases);
        int currentBk = m_Background.GetCurrentBackground();
        // The target row can fall on the next background; with two backgrounds the index flips
        // between 0 and 1.
        if (newIndex.y >= NB_LIGNES_ROCKS)
        {
            newIndex.y -= NB_LIGNES_ROCKS;
            currentBk = (currentBk == 0) ? 1 : 0;  
        }

        // On test si la case est directe
        if(m_Background.IsRockOnCase((int)newIndex.x, (int)newIndex.y, currentBk))
        {
            ApplyJump(nbCases); 
        }
        // Sinon on va chercher toutes les cases autour
        else
        {
            Vector2 posTmp = Vector2.zero;
            int j = 0;
            posTmp = new Vector2(0, 0); 
            bool found = false;
            bool findNext = true;
            int nbLoop = 0;
            // Searches square rings of growing radius j around the target cell, capped at 100
            // checks in total; if nothing is found, no jump is applied.
            while (findNext && nbLoop < 100)
            {
                j++;
                posTmp.x = -j;
                posTmp.y = -j;
                findNext = false;
                while (!found && !findNext && nbLoop < 100)
                {
                    Vector2 rockPos = newIndex + posTmp;
                    // Cells off the grid are clamped onto its border, so one edge cell can be
                    // tested several times.
                    rockPos.x = Mathf.Clamp(rockPos.x, 0.0f, NB_COLUMN_ROCKS - 1);
                    rockPos.y = Mathf.Clamp(rockPos.y, 0.0f, NB_LIGNES_ROCKS - 1);
                    if (posTmp != Vector2.zero && m_Background.IsRockOnCase((int)rockPos.x, (int)rockPos.y, currentBk))
                    {
                        found = true;
                        m_IndexPos.x = rockPos.x;
                        // The found row's offset from the target adjusts the row count, so a rock
                        // found one row short makes a 9-row jump.
                        nbCases += (int)(rockPos.y - newIndex.y);
                        ApplyJump(nbCases);
                    }
                    else
                    {
                        if (posTmp.x < j)
                        {
                            posTmp.x += 1;
                        }
                        else if (posTmp.y < j)
                        {
                            posTmp.x = -j;
                            posTmp.y += 1;
                        }
                        else
                        {
                            findNext = true;
                        }
                    }
                    nbLoop++;
                }
            }
        }



        // On met le target tout en haut
        m_Target.y = 5.0f; 

        // On accélère la anim de saut + de personnage
        m_AnimSpeedSaved = m_AnimSpeed;
        // Jump clips play at normal speed during the bonus; the ramped speed is restored on
        // landing.
        m_AnimSpeed = 1.0f;
        foreach (AnimationState tmpAnim in animation)
        {
            if (tmpAnim.name == "Game04_jump_anticip"
                || tmpAnim.name == "Game04_jump"
                || tmpAnim.name == "Game04_jump_land")
            {
                tmpAnim.speed = m_AnimSpeed;
            }
        }
    }
	
	public override void Pause()
	{
		base.Pause();
		// Sauvegarde des valeurs actuelles
		m_AnimSpeedSavedPause.Clear();
		foreach(AnimationState anim in animation)
		{
			m_AnimSpeedSavedPause.Add(anim.speed);
			anim.speed = 0.0f;
		}
	}
	
	public override void Resume()
	{
		base.Resume();
		// Reprise des anims avec les bonnes valeurs
		int k = 0;
		foreach(AnimationState anim in animation)
		{
			anim.speed = (float)m_AnimSpeedSavedPause[k];
			k++;
		}
	}
}
