/*
 * Runs the surf mini-game for the player character: it reads the hold input, pushes the rigidbody
 * down while held and forward while in contact, tilts the model and a ground shadow toward a
 * target angle, and scores distance travelled. Start caches scene objects, lays out the bottom
 * progress bar and calls InitGame, which Reset also uses to restore every per-run value. Collision
 * callbacks set the contact flags and targets that UpdateGame reads each frame to turn the model
 * and play jump and landing sounds. A countdown ends the run through ChangeMainState, and trigger
 * pickups add pearls or refill the countdown.
 */
using UnityEngine;

public class SurfCharacter : MainGame
{
		//Variables prefab
		private enum SOUNDS_NAME
		{
				/// <summary>
				/// Values are used as indices into m_Sounds, so this order must match the order of
				/// the AudioSource array.
				/// </summary>
				BIG_PEARL = 0,
				BONUS_FLAG,
				BONUS,
				PEARL_1,
				PEARL_2,
				PEARL_3,
				PEARL_4,
				PEARL_5,
				PEARL_6,
				PEARL_7,
				PEARL_8,
				/// <summary>
				/// UpdateSounds and OnCollisionEnter pick one of each adjacent pair with
				/// Random.Range(0,2), so each pair must stay next to each other.
				/// </summary>
				JUMPING_1,	
				JUMPING_2,
				JUMPING_FEMALE_1,
				JUMPING_FEMALE_2,
				/// <summary>
				/// Reached as JUMPING_FEMALE_1 plus 2, so the male pair must directly follow the
				/// female pair.
				/// </summary>
				JUMPING_MALE_1,
				JUMPING_MALE_2,
				LANDING_1,
				LANDING_2
		};
	
		/// <summary>
		/// Downward force per second while the input is held; it is scaled by frame time, e.g. at
		/// 60 fps about 13.3 per frame.
		/// </summary>
		private float GRAVITY = 800f;

		/// <summary>
		/// Starting countdown; each flag lowers it by DELTA_DECREASE_TIME_DIST, never below
		/// MIN_TIME_DIST.
		/// </summary>
		private float TIME_DIST = 50f;
		private float DELTA_DECREASE_TIME_DIST = 2f;
		private float MIN_TIME_DIST = 22f;

		private float DIST_BETWEEN_FLAGS = 400f;

		/// <summary>
		/// Height at or above which the countdown stops and a bonus fires after each full second
		/// spent there.
		/// </summary>
		private float HEIGHT_WIN_TIME = 18f;
	
		public Vector3 m_Force;
	
		//References
		private Transform m_Transform;
		private Rigidbody m_Rigidbody;
		private Renderer m_Renderer;
		private SurfAnimation m_Animations;
	
		//Private variables
		private Vector3 m_PreviousPos;
	/// <summary>
	/// Holds the starting position so InitGame can put the character back on every reset.
	/// </summary>
	private Vector3 m_SpawnPoint;
		private Vector3 m_SavedVelocity;
	
		private inputManager m_InputManager;
		private float m_CurrentTimeDist;
	
		private float m_DisplacementBackground;
	
		//GUI
		private Sprite m_Hourglass;
	
		//Angle
		private Quaternion m_InitRotation;
		private float m_TargetAngle;
		private float m_SavedAngle;
		/// <summary>
		/// Tilt computed from vertical speed while airborne (speed times -5), kept so it is only
		/// recomputed when the speed changes.
		/// </summary>
		private float m_GravityAngle;
		
		//Win
		private float m_TimerWinTime;
		
		//Collide
		private bool m_PreviousCollide;
		private bool m_Collide;

		//Starfish
	private float m_TimerBonusStarfish;
		private bool m_BonusStarfish;
		private float m_TimeBlink;
		private bool	m_ShowCharacter;
	
		//Shadow
		private GameObject m_Shadow;
		private float m_ShadowTargetAngle;
		private float m_ShadowSavedAngle;
		private float m_ShadowScaleFactor;
		private Vector3 m_ShadowStartScale;
		private Transform m_ShadowTransform;
	
		//Particle emitter
		private ParticleSystem m_Emitter;
		private ParticleSystem m_SplashEmitter;
		private Transform m_SplashEmitterTransform;
		private Quaternion m_SplashEmitterRotation;
		private GameObject m_Cone;
		private GameObject m_Cone2;
		private Transform m_ConeTransform;
		private Transform m_Cone2Transform;
		private float m_ConeSpeed;
		private float m_Cone2Speed;
	
		//GUI
		private SurfGUI m_surfGUI;
		public AudioSource[] m_Sounds;
		
		private float m_TimerCollide;
		
		//Pearls
		private int m_IdPearlSound;
		private float m_TimerPearl;
		
		//Bottom UI
		public Texture2D m_TXLine;
		public Texture2D m_TXFlag;
		public Texture2D m_TXSurf;
		private Rect m_RectTXLine;
		private Rect m_RectTXFlag;
		public Rect m_RectTXSurf;
		private float m_MinPosSurf;
		private float m_MaxPosSurf;
		
		//References
		private SurfBackground m_Background;
		private SurfCamera m_Camera;
	private ComboMessage m_ChronoMessage;
		
		public override void Start()
		{
		Application.targetFrameRate = 60;
			
		// These base-class flags are set before base.Start() runs.
		m_IsValueOnPlank = true;
		m_IsChrono = true;
		m_IsPearls = true;
		m_ChronoDisplayAsTimer = false;
		m_LabelPlank = GetText("Score_Distance");
		
		base.Start();
		m_surfGUI = m_UITKtop as SurfGUI;
		m_surfGUI.SetScript(this);
		m_Transform = gameObject.transform;
		m_Rigidbody = gameObject.rigidbody;
		m_InitRotation = m_Transform.rotation;
		
		m_Force = Vector3.zero;
		// With no GlobalData the gravity stays at -4; otherwise it becomes -4*(2-multiplier), e.g.
		// a multiplier of 0.5 gives -6. OnDestroy restores -9.81.
		Physics.gravity = new Vector3(0,-4f,0);
		m_SpawnPoint = m_Transform.position;
		m_PreviousPos = m_SpawnPoint;
			
		//InputManager
		GameObject goManager = GameObject.Find("InputManager");
			m_InputManager = goManager.GetComponent<inputManager>();
		
		//Shadow GO
		m_Shadow = GameObject.Find("Shadow");
		m_ShadowTransform = m_Shadow.transform;
		m_ShadowStartScale = m_ShadowTransform.localScale;
		m_ShadowTransform.position = m_SpawnPoint;
		
		if(m_GlobalData != null)
		{
			Vector3 gravity = Physics.gravity;
			gravity.y = -4*(2-m_GlobalData.GetPlayerHealthMultiplier());
			Physics.gravity = gravity;
		}
		
		//References
		m_Renderer = gameObject.GetComponentInChildren<Renderer>();
		m_Animations = gameObject.GetComponentInChildren<SurfAnimation>();
		m_Emitter = gameObject.GetComponentInChildren<ParticleSystem>();
		GameObject splashEmitter = GameObject.Find("SplashEffect");
		m_SplashEmitter = splashEmitter.GetComponent<ParticleSystem>();
		m_SplashEmitterTransform = m_SplashEmitter.transform;
		m_SplashEmitterRotation = m_SplashEmitterTransform.rotation;
		m_Cone = GameObject.Find("splash_cone");
		m_Cone2 = GameObject.Find("splash_cone2");
		// Original clip speeds are saved so Resume can restore them after Pause sets them to 0.
		m_ConeSpeed = m_Cone.animation["surf_splash"].speed;
		m_Cone2Speed = m_Cone2.animation["surf_splash2"].speed;
		m_ConeTransform = m_Cone.transform;
		m_Cone2Transform = m_Cone2.transform;

		GameObject goHourglass = GameObject.Find("SpriteHourglass");
		m_Hourglass = goHourglass.GetComponent<Sprite>();
		m_Hourglass.SetFrame(1);
		m_Hourglass.m_ManageDraw = false;
		
		float textureRatio = ((float)m_TXLine.width) / (float)m_TXLine.height;
		float sizeY = Screen.height * 0.02f;
		m_RectTXLine = new Rect(Screen.width*0.1f, Screen.height - Screen.height*0.05f, Screen.width*0.75f, sizeY);
		m_surfGUI.InitLineBottom(m_RectTXLine);
		
		textureRatio = ((float)m_TXFlag.width) / (float)m_TXFlag.height;
		sizeY = Screen.height * 0.1f;
		m_RectTXFlag = new Rect(Screen.width - Screen.width*0.2f, Screen.height - Screen.height*0.11f, textureRatio*sizeY, sizeY);
		m_surfGUI.InitFlagBottom(m_RectTXFlag);
		
		textureRatio = ((float)m_TXSurf.width) / (float)m_TXSurf.height;
		sizeY = Screen.height * 0.07f;
		m_RectTXSurf = new Rect(Screen.width*0.1f, Screen.height - Screen.height*0.09f, textureRatio*sizeY, sizeY);
		m_surfGUI.InitSurfBottom(ref m_RectTXSurf);
		
		m_MinPosSurf = Screen.width*0.1f;
		// Pixels per unit of distance to the next flag: 60% of the screen width over
		// DIST_BETWEEN_FLAGS, e.g. 1.5 on a 1000-pixel screen.
		m_MaxPosSurf = Screen.width*0.6f / DIST_BETWEEN_FLAGS;
		
		m_Background = m_Game.GetComponent<SurfBackground>();
		m_Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<SurfCamera>();
		m_ChronoMessage = GameObject.Find("ChronoMessage").GetComponent<ComboMessage>();
		
		//Init bottom screen icon position
		m_Background.SearchFirstFlag();
		
		InitGame();
	}
	
	void OnDestroy()
	{
		Physics.gravity = new Vector3(0,-9.81f,0);
	}

	/// <summary>
	/// Sets every per-run value back to its start so a run can restart without reloading the scene;
	/// Start and Reset both call it.
	/// </summary>
	private void InitGame()
	{
		//Transform init
			m_Transform.position = m_SpawnPoint;
		m_PreviousPos = m_SpawnPoint; 
			m_Transform.rotation = m_InitRotation;
		
		//Physics init
		m_Rigidbody.isKinematic = false;
		m_Rigidbody.velocity = Vector3.zero;
		m_Rigidbody.angularVelocity = Vector3.zero;
		
		//Shadow init
		m_ShadowTransform.rotation = Quaternion.identity;
		
		//Value init
			m_ValueOnPlank = 0;
		m_DisplacementBackground = 0;
		m_TimerWinTime = 0;
		m_TargetAngle = 0;
		m_SavedAngle = 0;
		m_GravityAngle = 0;
		m_ShadowTargetAngle = 0;
		m_ShadowSavedAngle = 0;
		m_ShadowScaleFactor = 1;
		m_IsPaused = false;
	
		m_BonusStarfish = false;
		m_TimerBonusStarfish = 0;
		m_ShowCharacter = true;
		m_Renderer.enabled = m_ShowCharacter;
		m_TimeBlink = 0;
		
		m_TimerCollide = 0;
		m_SavedVelocity = Vector3.zero;
		
		m_Chrono = TIME_DIST;
		m_CurrentTimeDist = TIME_DIST;
		
		m_PreviousCollide = false;
		m_Collide = false;
		
		m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;
		m_TimerPearl = 0;
		
		//Shadow rotation
		UpdateShadow();
		// The first shadow angle is applied at once rather than smoothed, so the shadow starts
		// aligned with the ground.
		m_ShadowTransform.Rotate(Vector3.forward, m_ShadowTargetAngle);
		m_ShadowSavedAngle = m_ShadowTargetAngle;
		
		//Bottom UI
		float distX = m_Background.GetFlagPosX() - m_Transform.position.x;
		// Board icon position: 0 when a full flag distance away, moving right as the flag nears,
		// e.g. on a 1000-pixel screen distX 400 gives 100 and distX 0 gives 700.
		float surfPos = m_MinPosSurf + m_MaxPosSurf * (DIST_BETWEEN_FLAGS - distX);
		m_RectTXSurf.x = surfPos;
			
		m_surfGUI.HideAll();
	}
	
	public override void Reset()
	{
		InitGame();
		ChangeMainState(MAIN_STATE.GAME);
	}

		public override void FixedUpdate()
		{			
		if(m_IsPaused)
			return;
		
		//Update distance
		if(m_Transform.position.x > 0)
			m_ValueOnPlank = m_Transform.position.x;
		else
			m_ValueOnPlank = 0;
			
		// Score is the character's x (floored at 0) plus the distance the background scrolled,
		// which grows 4 units per second in UpdateGame.
		m_ValueOnPlank += m_DisplacementBackground;
		
		base.FixedUpdate();
	}

		//Update
		public override void UpdateGame()
		{
		base.UpdateGame();
		
		m_DisplacementBackground += Time.deltaTime*4f;
		
		//Position on screen Surf Board sprite
		float distX = m_Background.GetFlagPosX() - m_Transform.position.x;
		float surfPos = m_MinPosSurf + m_MaxPosSurf * (DIST_BETWEEN_FLAGS - distX);
		m_RectTXSurf.x = surfPos;
		
		// The starfish bonus blinks the renderer about every 0.1 s and doubles both the press and
		// forward forces for 10 s.
		if(m_BonusStarfish)
		{
			//Star fish effect
			if(m_TimeBlink >= 0.1f)
			{
				m_TimeBlink = 0;
				m_ShowCharacter = !m_ShowCharacter;
				m_Renderer.enabled = m_ShowCharacter;
			}
			else
				m_TimeBlink += Time.deltaTime;
				
			m_TimerBonusStarfish += Time.deltaTime;
			if(m_TimerBonusStarfish > 10f)
			{
				m_BonusStarfish = false;
				m_ShowCharacter = true;
				m_Renderer.enabled = m_ShowCharacter;
			}
		}
		
			// While held, the push is only downward, e.g. 800*0.0167 ≈ 13.3 per frame at 60 fps,
			// scaled by the health multiplier and doubled by the starfish bonus.
			if(m_InputManager.isPress(0) == 1)
			{
			float gravity;
			
			m_Force = Vector3.zero;
				gravity = GRAVITY*Time.deltaTime;
				if(m_GlobalData != null)
					gravity *= m_GlobalData.GetPlayerHealthMultiplier();
				
				m_Force.y -= gravity;
				if(m_BonusStarfish)
				{
					m_Force *= 2;
				}
			m_Rigidbody.AddForce(m_Force);
			
			m_Animations.UpdateAnimation(true, m_SavedAngle);
		}
		else
		{
			m_Animations.UpdateAnimation(false, m_SavedAngle);
		}
		
		//Rotate
		float value = 0;
		float dampVelocity = 0;
		
		// In the air the model tilts with vertical speed: vy 4 gives -20 degrees; the tilt is only
		// updated while |vy*-5| stays under 45, i.e. |vy| under 9.
		if(m_Collide == false)
		{
			if(m_GravityAngle != m_Rigidbody.velocity.y * -5)
			{
				if(Mathf.Abs(m_Rigidbody.velocity.y * -5) < 45)
				{
					m_GravityAngle = m_Rigidbody.velocity.y * -5;
					ComputeNewAngle(m_GravityAngle, ref m_SavedAngle, ref m_TargetAngle);
				}
			}
		}
		
		// SmoothDamp from 0 yields this frame's step only. The step moves from target into saved,
		// so m_SavedAngle always holds the total applied rotation. dampVelocity is reset so no velocity
		// carries over.
		value = Mathf.SmoothDamp(0, m_TargetAngle, ref dampVelocity, 4*Time.deltaTime);
		m_Transform.Rotate(Vector3.right, value);
		m_TargetAngle -= value;
		m_SavedAngle += value;
		
		//Shadow rotate
		dampVelocity = 0;
		value = 0;
		// Same stepwise smoothing as the model but with a shorter smoothing time, so the shadow
		// turns faster.
		value = Mathf.SmoothDamp(0, m_ShadowTargetAngle, ref dampVelocity, 1.5f*Time.deltaTime);
			m_ShadowTransform.Rotate(Vector3.forward, value);
			m_ShadowTargetAngle -= value;
			m_ShadowSavedAngle += value;
		m_ShadowTransform.localScale = m_ShadowStartScale*m_ShadowScaleFactor;
		
		//Update pearls
		if(m_TimerPearl > 0)
		{
			m_TimerPearl -= Time.deltaTime;
			if(m_TimerPearl <= 0)
			{
				m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;
			}
		}

		UpdateSounds();
		
		//Update chrono or win
		if(m_Transform.position.y >= HEIGHT_WIN_TIME)
		{
			m_TimerWinTime += Time.deltaTime;
			if(m_TimerWinTime >= 1f)
			{
				//Win
				m_Sounds[(int)SOUNDS_NAME.BONUS].Play();
				m_TimerWinTime = 0;
				m_ChronoMessage.DrawMessage(new Vector2(Screen.width*0.45f,Screen.height*0.2f), true, 1);
			}
		}
		else
		{
			m_TimerWinTime = 0;
			m_Chrono -= Time.deltaTime;
			if(m_Chrono <= 0)
				ChangeMainState(MAIN_STATE.END);
		}
		// Frames by remaining time: 75 or more gives 0, 50 or more gives 1, 15 or more gives 2, 10
		// or less gives 3; between 10 and 15 no branch matches and the last frame stays.
		if(m_Chrono >= 15*5)
		{
			m_Hourglass.SetFrame(0);
		}
		else if(m_Chrono >= 10*5)
		{
			m_Hourglass.SetFrame(1);
		}
		else if(m_Chrono >= 3*5)
		{
			m_Hourglass.SetFrame(2);
		}
		else if(m_Chrono <= 2*5)
		{
			m_Hourglass.SetFrame(3);
		}
		
		if(m_ObjNotDone && m_GlobalData != null)
		{
			if(m_GlobalData.GetGameMode() == GameMode.Adventure && m_GlobalData.IsObjectiveComplete(Mathf.FloorToInt(m_ValueOnPlank)))
				m_ObjNotDone = false;
		}
	}
	
	/// <summary>
	/// Detects leaving the ground: after OnCollisionEnter sets m_Collide and OnCollisionExit clears
	/// m_PreviousCollide, it waits until more than 0.1 s has accumulated, then switches to the
	/// flying animation and plays jump sounds when rising faster than 3.
	/// </summary>
	private void UpdateSounds()
	{
		if(m_PreviousCollide == false && m_Collide == true)
		{
			if(m_TimerCollide > 0.1f)
			{
				m_TimerCollide = 0;
				m_Collide = false;
				
				m_Animations.Fly(true);
			
				if(m_Rigidbody.velocity.y > 3)
				{
					m_Sounds[(int)SOUNDS_NAME.JUMPING_1 + Random.Range(0,2)].Play();
					
					if(m_GlobalData != null)
					{
						int gender = 0;
						if(!m_GlobalData.IsPlayerFemale())
							gender = 2;
						
						int id = Random.Range(0,2);
						m_Sounds[(int)SOUNDS_NAME.JUMPING_FEMALE_1 + id + gender].Play();
					}
					else
						m_Sounds[(int)SOUNDS_NAME.JUMPING_MALE_1].Play();
				}
			}
			else
				m_TimerCollide += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Freezes the body once; the isKinematic check stops this from repeating each frame after the
	/// end.
	/// </summary>
	public override void UpdateEnd()
	{
		if(!m_Rigidbody.isKinematic)
		{
			m_Rigidbody.useGravity = false;
			m_Rigidbody.velocity = Vector3.zero;
			m_Rigidbody.isKinematic = true;
			
			m_IsPaused = true;
		}
	}

		//LateUpdate
		public void LateUpdate()
	{
		if(m_IsPaused)
			return;
		
		// Stops any backward motion: the x velocity is zeroed and the position snapped back to the
		// last frame's, so the character only moves forward.
		if(m_Rigidbody.velocity.x < 0)
		{
			Vector3 velo = m_Rigidbody.velocity;
			velo.x = 0;
			m_Rigidbody.velocity = velo;
			
			//Take back previous position
			m_Transform.position = m_PreviousPos;
		}
		
		m_PreviousPos = m_Transform.position;
		
		//Shadow
		UpdateShadow();
	}
	
	/// <summary>
	/// Casts down from the character, up to its height plus 15, to place the shadow just above the
	/// ground under it, tilt it to the ground normal and shrink it with height, e.g. y 8 gives
	/// factor 0.4 and scale 0.6, with a minimum scale of 0.2.
	/// </summary>
	private void UpdateShadow()
	{
		RaycastHit hit;
		if(Physics.Raycast(m_Transform.position,Vector3.down, out hit, m_Transform.position.y + 15f))
		{
			Vector3 pos = hit.point;
			pos.x = m_Transform.position.x;
			pos.y = pos.y + 0.1f;
			float angle = Vector3.Angle(Vector3.up, hit.normal);
			// The angle is made negative for normals leaning toward +x, and the small x offset
			// nudges the shadow to one side of the hit.
			if(hit.normal.x > 0)
			{
				angle *= -1;
				pos.x = pos.x + 0.01f;
			}
			else
				pos.x = pos.x - 0.01f;
			
			m_ShadowTransform.position = pos;
			
			ComputeNewAngle(angle, ref m_ShadowSavedAngle, ref m_ShadowTargetAngle);

			float factor = m_Transform.position.y / 20f;
			if(factor > 0.8f)
				factor = 0.8f;

			m_ShadowScaleFactor = 1 - factor;
		}
	}
	
	//State management
		public override void ChangeMainState(MAIN_STATE newState)
		{
		base.ChangeMainState(newState);
		switch(m_MainState)
		{
			// Entering GAME turns physics on and may start the starfish bonus for this run.
			case MAIN_STATE.GAME:
					m_Rigidbody.useGravity = true;
				m_Rigidbody.isKinematic = false;
				
				m_Background.StartGame();
				
				if(m_GlobalData != null)
				{
					if(m_GlobalData.CanUseBonus())
					{	
						//Start bonus, starfish
						m_BonusStarfish = true;
						m_TimerBonusStarfish = 0;
					}
				}
			break;
			
			// Entering END freezes the body, stops the camera, background and effects, and checks
			// the 6000 distance achievement.
			case MAIN_STATE.END:
				m_Rigidbody.useGravity = false;
				m_Rigidbody.velocity = Vector3.zero;
				m_Rigidbody.angularVelocity = Vector3.zero;
				m_Rigidbody.isKinematic = true;
				
				m_IsPaused = true;
				
				m_Camera.EndGame();
				m_Background.EndGame();
				m_Emitter.Stop();
				m_SplashEmitter.Stop();
				
				//Achievement
				if(m_ValueOnPlank > 6000 && m_GlobalData != null)
				{
					m_GlobalData.UnlockAchievement(9);
				}
			break;
		}
	}
	
		void OnCollisionStay(Collision collisionInfo)
	{
	if(m_IsPaused)
		return;
		
		ContactPoint contact = collisionInfo.contacts[0];
		
		float angle = Vector3.Angle(Vector3.up, contact.normal);
		if(contact.normal.x < 0)
			angle *= -1;
		
		//Gravity to go forward
		if(m_Rigidbody.velocity.x < 1.5f)
		{
			m_Force = (m_Rigidbody.transform.forward*3.5f);
			m_Force.y *= 3;
			if(m_BonusStarfish)
			{
				m_Force *= 2;
			}
			m_Rigidbody.AddForce(m_Force);
		}
		
		ComputeNewAngle(angle, ref m_SavedAngle, ref m_TargetAngle);
	}
	
	/// <summary>
	/// Every branch comes down to targetAngle = angle - savedAngle, the rotation still needed to
	/// reach the absolute angle, e.g. saved 10 and angle -20 gives -30; saved 0 gives the angle
	/// itself.
	/// </summary>
	private void ComputeNewAngle(float angle, ref float savedAngle, ref float targetAngle)
	{
		if(savedAngle < 0 && angle < 0)
			targetAngle = angle - savedAngle;
		else if(savedAngle < 0 && angle > 0)
			targetAngle = angle + Mathf.Abs(savedAngle);
		else if(savedAngle > 0 && angle > 0)
			targetAngle = angle - savedAngle;
		else if(savedAngle > 0 && angle < 0)
			targetAngle = angle - savedAngle;
		else if(savedAngle == 0)
			targetAngle = angle;
		else
			targetAngle = -savedAngle;
	}

		void OnCollisionExit(Collision collisionInfo)
	{
			if(m_IsPaused)
			return;
		
		m_PreviousCollide = false;
		m_Emitter.Stop();
	}
	
		void OnCollisionEnter(Collision collisionInfo)
	{
			if(m_IsPaused)
			return;
			
		m_PreviousCollide = true;
		m_Collide = true;
		m_Animations.Fly(false);
		m_Emitter.Play();
			
		ContactPoint contact = collisionInfo.contacts[0];
		float landingAngle = Vector3.Angle(m_Transform.up, contact.normal);
		
			// The splash and cones are only shown when ChooseLanding accepts this landing's speed,
			// angle and input state.
			if( m_Animations.ChooseLanding( m_Rigidbody.velocity.magnitude, landingAngle, m_InputManager.isPress(0) == 1) )
		{
			//Splash Effect
			m_SplashEmitterTransform.position = contact.point;
			m_SplashEmitterTransform.rotation = m_SplashEmitterRotation;
			float angle = Vector3.Angle(Vector3.up, contact.normal);
			if(contact.normal.x < 0)
				angle *= -1;
				
			// The splash is rotated from its saved starting rotation each time, so successive
			// landings do not accumulate rotation.
			m_SplashEmitterTransform.Rotate(Vector3.up, angle);
			m_SplashEmitter.Play();
			
			//Cone
			m_ConeTransform.rotation = Quaternion.identity;
			m_Cone2Transform.rotation = Quaternion.identity;
			
			m_ConeTransform.Rotate(Vector3.back, angle);
			m_Cone2Transform.Rotate(Vector3.back, angle);
			
			m_ConeTransform.position = contact.point;
			m_Cone2Transform.position = contact.point;
			
			m_Cone.animation.Play("surf_splash");
			m_Cone2.animation.Play("surf_splash2");
		}
		
		// A new landing sound is skipped while either landing sound is still playing, so they
		// never overlap.
		if(!m_Sounds[(int)SOUNDS_NAME.LANDING_1].isPlaying && !m_Sounds[(int)SOUNDS_NAME.LANDING_2].isPlaying)
			m_Sounds[(int)SOUNDS_NAME.LANDING_1 + Random.Range(0,2)].Play();
	}
	
	public override void Pause()
	{
		m_IsPaused = true;
		m_labelsHidden = true;
		m_UITKtop.HideAll();
		
		m_Rigidbody.useGravity = false;
		// Velocity is stored before it is zeroed so Resume can restore the motion exactly.
		m_SavedVelocity = m_Rigidbody.velocity;
		m_Rigidbody.velocity = Vector3.zero;
		m_Rigidbody.isKinematic = true;
		
		m_Emitter.Pause();
		m_SplashEmitter.Pause();

		m_Cone.animation["surf_splash"].speed = 0;
		m_Cone2.animation["surf_splash2"].speed = 0;
	}
	
	public override void Resume()
	{
		m_IsPaused = false;
		m_labelsHidden = false;
		m_UITKtop.ShowAll();
		
		m_Rigidbody.useGravity = true;
		m_Rigidbody.isKinematic = false;
		m_Rigidbody.velocity = m_SavedVelocity;
		
		// Emitters are only restarted if they had been running: the splash only when it was paused
		// partway through its duration.
		if(m_Emitter.time > 0)
			m_Emitter.Play();
		if(m_SplashEmitter.time < m_SplashEmitter.duration && m_SplashEmitter.time != 0)
			m_SplashEmitter.Play();
		
		m_Cone.animation["surf_splash"].speed = m_ConeSpeed;
		m_Cone2.animation["surf_splash2"].speed = m_Cone2Speed;
	}
	
		//Manage Pearl and Bonus
		void OnTriggerEnter(Collider other)
	{
			if(m_IsPaused)
			return;
			
			// Bonus tags add pearls: 1 for LittleBonus, 5 for BigBonus.
			if (other.tag.CompareTo ("LittleBonus") == 0 || other.tag.CompareTo ("BigBonus") == 0)
		{
			other.gameObject.SetActiveRecursively (false);
				if(other.tag.CompareTo ("LittleBonus") == 0)
				{
					AddPearl(1);
				}
				else
				{
					AddPearl(5);
				}
		}
		else
		{
			other.gameObject.SetActiveRecursively(false);
			if(m_CurrentTimeDist-DELTA_DECREASE_TIME_DIST > MIN_TIME_DIST)
				m_CurrentTimeDist -= DELTA_DECREASE_TIME_DIST;
			else
				m_CurrentTimeDist = MIN_TIME_DIST;
				
			m_Chrono = m_CurrentTimeDist;
			
			m_Sounds[(int)SOUNDS_NAME.BONUS_FLAG].Play();
			
			m_Background.SearchFirstFlag();
		}
	}
	
	/// <summary>
	/// Only single pearls advance the ascending sound; a pickup of any size restarts the one-second
	/// window that keeps that sequence going.
	/// </summary>
	private void AddPearl(int nbPearl)
	{
		if(nbPearl == 5)
			m_Sounds[(int)SOUNDS_NAME.BIG_PEARL].Play();
		else
		{
			m_Sounds[m_IdPearlSound].Play();
			m_IdPearlSound = Mathf.Min(m_IdPearlSound +1, (int)SOUNDS_NAME.PEARL_8);
		}
		
		m_TimerPearl = 1f;
			m_NbPearls += nbPearl;
	}
	
		//Draw
		public override void OnGUI()
		{
		GUI.depth = 0;
		
		if(SceneToLoad == string.Empty)
		{
			m_Hourglass.DrawSprite();
		}
		base.OnGUI();
	}
}
