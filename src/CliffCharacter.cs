/*
 * Runs one jumper through a series of jumps. Each try scrolls the camera, waits for input on a
 * standing character and plays a jump; the player then rotates forward or backward while the body
 * falls under rising gravity, and a water trigger starts the splash and the scoring. FixedUpdate
 * moves the character each step according to m_State. OnGUI reads the start and rotation buttons,
 * draws the objectives and shows the score screen, where a click leads to a retry, the next
 * sequence, the jump-set popup or the end of the run. ComputeScore weighs the points earned for
 * the required flips and the entry angle against a target scaled by m_MultScore and
 * m_PurcentScore, and each failed try raises m_NbTries until MAX_TRIES ends the run.
 * ApplyRotation, UpdateComputeAngle and ComputeScore share m_AngleSaved and its sign rule:
 * negative for front rotation, positive for back rotation.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Overrides the base game's Start, Reset, FixedUpdate, UpdateGame, OnGUI, Pause, Resume and
/// ChangeMainState; FixedUpdate and UpdateGame do not call their base versions.
/// </summary>
public class CliffCharacter : MainGame {


	// components		
	private Transform m_transform;

	/// <summary>
	/// Phase of the current try. ChangeState sets it and runs any entry work, while ResetTry
	/// assigns SCROLL_CAM directly without going through ChangeState.
	/// </summary>
	private STATE	m_State;
	/// <summary>
	/// Tries already used on the current level, starting from GetNbTries. ComputeScore adds one per
	/// failed jump, DrawFlammes shows a flame for each unused slot, and DrawScore ends the run when
	/// a failure leaves it at MAX_TRIES or more.
	/// </summary>
	private int	m_NbTries;
	/// <summary>
	/// Seconds since the water trigger; UpdateDiving keeps the fall going for 1.5 s and enters END
	/// after TIME_DIVING.
	/// </summary>
	private float	m_TimerDiving;

	// particles effects
	public ParticleSystem m_SplashEmitter;
	
	// instances
	private inputManager m_InputManager;

	// actions
	private inputAction m_InputActionLeft;
	private inputAction m_InputActionRight;
	public Texture2D 	m_TextureActionLeft;
	public Texture2D 	m_TextureActionRight;

    public Texture2D       m_TXNext;

	/// <summary>
	/// Direction of the latest rotation input, true for front. Converted with ToInt32 it also picks
	/// the m_AngleFlip slot: 1 for front, 0 for back.
	/// </summary>
	private bool m_CurrentFrontFlip;
	/// <summary>
	/// True between flips. UpdateComputeAngle clears it once |m_AngleSaved| passes ANGLE_INVALIDATE
	/// and counts a full turn only while it is false, so a freshly wrapped angle cannot be counted
	/// again at once.
	/// </summary>
	private bool m_FlipValidate;
	/// <summary>
	/// Rotation in degrees since the last counted flip. Front input drives it negative and back
	/// input positive; each try starts it at -30, and it moves back by 360 whenever a flip is
	/// counted.
	/// </summary>
	private float m_AngleSaved;
	/// <summary>
	/// Objective being worked on: 0 or 1 for the flip actions in m_Actions, or 2 when neither
	/// remains. At 2 it points at the dive in m_Objectives, and flip counting stops.
	/// </summary>
	private int m_CurrentAction;
	private Quaternion m_StartRotation;
	/// <summary>
	/// Entry angle error returned by m_ManagerSequences.CalcCurrentDiving; ComputeScore accepts a
	/// non-roll dive only when it is below ANGLE_MAX.
	/// </summary>
	private float m_AngleDiving;
	/// <summary>
	/// Set when the water trigger is hit while the roll loop animation plays; this is the only
	/// success condition for a ROLL dive.
	/// </summary>
	private bool m_DivingRoll;
	/// <summary>
	/// Times the player released the roll. Above 6, flips pay SCORE_FLIP instead of
	/// SCORE_PERFECT_FLIP and no Perfect mark or label is drawn.
	/// </summary>
	private int m_ComptOpening;
	/// <summary>
	/// Whether m_Bonus reported every pickup taken at water entry; it is worth 20 bonus points when
	/// the sequence has any pickups.
	/// </summary>
	private bool m_BonusAllTaken;
	/// <summary>
	/// False when the dive failed. Together with m_TempScore &gt;= m_ScoreTotal it decides whether
	/// the jump passes.
	/// </summary>
	private bool m_JumpSucceed;

	/// <summary>
	/// Pearl value collected this try, 1 per small and 5 per big pickup; it goes into m_NbPearls
	/// and m_Score only when the jump passes.
	/// </summary>
	private int m_NbCurrentBonus;

	// scores
	private int m_Score;
	/// <summary>
	/// Points earned this try for flips and the dive; compared with m_ScoreTotal and shown as the
	/// final score.
	/// </summary>
	private float m_TempScore;
	/// <summary>
	/// Points kept apart from m_TempScore: the all-pickups bonus, the perfect bonuses and the first
	/// or second try bonus.
	/// </summary>
	private int m_BonusScore;
	/// <summary>
	/// Full turns counted this try. Each counter rises only while the current action asks for that
	/// direction, and ComputeScore checks it against the m_NbFlip of every action of that
	/// direction.
	/// </summary>
	private int m_NbFrontFlip;
	private int m_NbBackFlip;
	/// <summary>
	/// Position of the jump in the run; shown as m_JumpNumber + 1 in the score title and compared
	/// with the sequence count to detect the last jump.
	/// </summary>
	private int m_JumpNumber;
	/// <summary>
	/// Points given to each of the two flip actions by the last ComputeScore, shown on the score
	/// screen.
	/// </summary>
	private int[] m_ScoreObjective;
	private int m_ScoreDiving;
	/// <summary>
	/// Target for the jump: the maximum flip and dive points times m_MultScore and m_PurcentScore,
	/// floored.
	/// </summary>
	private float m_ScoreTotal;
	/// <summary>
	/// Score multiplier. InitLevel raises it to 2 or 3 when a level starts with that many tries
	/// used, and only Start and Reset set it back to 1.
	/// </summary>
	private int m_MultScore;
	public Texture2D m_TXBackgroundScore;

	/// <summary>
	/// Share of the maximum needed to pass. It starts at MIN_PURCENT_SCORE and grows by
	/// DELTA_PURCENT_SCORE on each NextLevel; FINISH_JUMP_SET recomputes it from m_IdReboot.
	/// </summary>
	private float m_PurcentScore;

	// position 
	private Vector3 m_SpawnPoint;
	/// <summary>
	/// Point that gravity lowers each step; the character is smoothed toward it.
	/// </summary>
	private Vector3 m_TargetMove;
	/// <summary>
	/// Rotation still to apply. ApplyRotation adds to it, and UpdateComputeAngle applies part of it
	/// each step and subtracts that part, so it decays to zero once input stops.
	/// </summary>
	private float m_TargetAngle;
	
	// boolean
	private bool m_Roll;
	/// <summary>
	/// False until the first rotation input of the try, so ApplyRotation records the first
	/// direction without treating it as a switch.
	/// </summary>
	private bool m_StartAction;

	// gravity
	private float m_Gravity;

	// animation speed
	private ArrayList m_AnimSpeedSaved;


	// manager sequences
	public CliffManageSequences m_ManagerSequences;

	// objectives
    public Texture2D       m_ObjectivesCadre;
	/// <summary>
	/// Objective displays: 0 and 1 follow m_Actions, and 2 is the dive.
	/// </summary>
	private CliffObjective[] m_Objectives;

	// menu
	private Sprite[] m_Flammes;
	/// <summary>
	/// Pixel rects of the torch icons, one per try slot, laid out in Start.
	/// </summary>
	private Rect[] m_RectTorch;
	private Rect[] m_RectGobelet;
	public Texture2D m_TXFlammes;
	public Texture2D m_TXTorch;
	public Texture2D m_TXGobelet;

	private Rect 	m_RectBackgroundScore;
	private Rect 	m_RectTitleScore;
	private Rect 	m_RectFinalScore;
	private Rect 	m_RectTotalScore;
	private Rect 	m_RectNumberPearl;
	private Rect 	m_RectResult;
	/// <summary>
	/// Score-screen rects indexed by row, not by objective: shown objectives fill rows 0, 1 and 2
	/// in order.
	/// </summary>
	private Rect[] 	m_RectObjectiveScore;
	private Rect[] 	m_RectTXObjective;
	private Rect[] 	m_RectTXValidateObjective;
	private Vector2 	m_NextButtonPos;
	private Vector2 	m_BackNextButtonSize;

	public Texture2D m_TXValidate;
	public Texture2D m_TXValidatePerfect;
	public Texture2D m_TXFail;
	/// <summary>
	/// Stamp sizes: a tenth of the screen height tall, with widths taken from each texture's aspect
	/// ratio.
	/// </summary>
	private Vector2 	m_SizeValidate;
	private Vector2 	m_SizeValidatePerfect;
	private Vector2 	m_SizeFail;
	
	// validate a action
	private bool[] m_ValidateObjective; 
	private bool[] m_PerfectObjective;

	// cones for splash
	private GameObject m_Cone;
	private GameObject m_Cone2;

	// surface emitter
	private ParticleEmitter m_WaterSurfaceEmitter;
	
	// ui kit
	private UIToolKitCliff m_cliffGUI;

	// sounds 
	public AudioSource[] m_Sounds;
	private bool m_PlayJump;
	private float m_WaitTime;
	/// <summary>
	/// 2 minus the global health multiplier, or 1 without global data. It multiplies the SmoothDamp
	/// time in UpdateComputeAngle, so a larger value makes the body follow rotation input more
	/// slowly.
	/// </summary>
	private float m_PlayerStrength;
	/// <summary>
	/// Completed jump sets, capped at 2 by ChangeState. GetNbTries adds it to the tries used at
	/// each level start, and winning the run needs it at 2.
	/// </summary>
	private int m_NbRollBack;
	/// <summary>
	/// Shows the fail icon beside the current objective while the button for the wrong direction is
	/// held during a flip.
	/// </summary>
	private bool m_DrawFail;

    protected GUIStyle CliffScoreTitleTextStyle;
    protected GUIStyle CliffScoreBigTextStyle;
    protected GUIStyle CliffScoreTextStyle;
    protected GUIStyle CliffNextTextStyle;

    // Bonus
    CliffBonus m_Bonus;



    // CAMERA OFFSET
    CliffCamera m_Camera;

	// pearl sounds
	private int m_IdPearlSound;
	/// <summary>
	/// Seconds left before the small-pearl sound series restarts at PEARL_1; each pickup sets it
	/// back to 1.
	/// </summary>
	private float m_TimerPearl;

	// speed multiplier
	private float m_MultSpeed;

	// states
	enum STATE{
		/// <summary>
		/// Flow of a try: SCROLL_CAM until EndScrollCamera; STAND until a rotation button; JUMP
		/// until the jump animation reaches TIME_APPLY_GRAVITY; GAME until the water trigger;
		/// DIVING for TIME_DIVING; then END, followed by another try, FINISH_JUMP_SET or GAME_OVER.
		/// </summary>
		SCROLL_CAM,
		STAND,
		JUMP,
		GAME,
		DIVING,
		END,
		FINISH_JUMP_SET,
		GAME_OVER
	};
	
	// sounds names
	enum SOUNDS_NAME{
		/// <summary>
		/// Values index m_Sounds, so that array must follow this order; the jump voice pick, the
		/// splash pick and the pearl series all depend on their entries being consecutive.
		/// </summary>
		BIG_PEARL,
		JUMP_FEMALE_1,
		JUMP_FEMALE_2,
		JUMP_MALE_1,
		JUMP_MALE_2,
		MOVE_VALID,
		PEARL_1,
		PEARL_2,
		PEARL_3,
		PEARL_4,
		PEARL_5,
		PEARL_6,
		PEARL_7,
		PEARL_8,
		SPLASH_1,
		SPLASH_2,
		SPLASH_3,
		BONUS
	};
	// roll actions
	enum JumperAction
	{
		/// <summary>
		/// Cast to uint as the action id passed to inputManager.isPress.
		/// </summary>
		RollBack,
		RollFront,
		SkipScroll
	};


	// constants
	private float DELTA_ROTATION = 100.0f;
	private float SPEED_ROTATION = 4.0f;
	private float MIN_GRAVITY = -3.0f;
	private float MAX_GRAVITY = -5.0f;
	/// <summary>
	/// A flip counts only when |m_AngleSaved| exceeds both MIN_ANGLE_FLIP and MIN_VALIDATE, so 340
	/// degrees is the threshold that matters.
	/// </summary>
	private float MIN_VALIDATE = 340.0f;
	private float ANGLE_INVALIDATE = 40.0f;
	private float ANGLE_PERFECT = 10.0f;
	/// <summary>
	/// Number of try slots; the flame, torch and goblet arrays are sized by it.
	/// </summary>
	private int MAX_TRIES = 4;
	private float HERO_HEIGHT = 0.9f;
	private float EMITTER_MIN_POWER = 1.0f;
	private float EMITTER_DIV_ANGLE = 3.8f;
	/// <summary>
	/// Jump animation time at which the fall and player control begin.
	/// </summary>
	private float TIME_APPLY_GRAVITY = 1.2f;
	private float MIN_ANGLE_FLIP = 270.0f;
	private float TIME_DIVING = 2.0f;
	/// <summary>
	/// Two flip objectives plus the dive, which always takes the last index.
	/// </summary>
	private int NB_OBJECTIVES = 3;
	private float ANGLE_MAX = 60.0f;
	private int SCORE_DIVING_ROLL = 100;
	private float SCORE_DIVING = 200;
	private int SCORE_PERFECT_FLIP = 1000;
	private int SCORE_FLIP = 700;
	private int BONUS_PERFECT = 150;
	private int SCORE_FIRST_TRY = 1000;
	private int SCORE_SECOND_TRY = 500;
	private int SCORE_BONUS_PERFECT = 100;
	/// <summary>
	/// At 0.55 the target is 55 percent of the multiplied maximum flip and dive points.
	/// </summary>
	private float MIN_PURCENT_SCORE = 0.55f;
	private float DELTA_PURCENT_SCORE = 0.021f;
	/// <summary>
	/// Slide delay step for the objective rows: row n gets n * 0.75.
	/// </summary>
	private float DELTA_TIME_SLIDE_OBJECTIVE = 0.75f;


	/// <summary>
	/// Water entry animations; ChooseAnimationDiving picks one from the body angle.
	/// </summary>
	private string[] m_NameArrived = {"Game01_impact_foot","Game01_impact_hands","Game01_impact_torso","Game01_impact_back"};

	/// <summary>
	/// Screen-relative positions of the three objective rows, from top to bottom.
	/// </summary>
	private Vector2[] m_PosObjectives = {
		new Vector2(0.01f,0.27f),
		new Vector2(0.01f,0.44f),
		new Vector2(0.01f,0.6f)
	};
	/// <summary>
	/// The two flip actions of the current sequence, loaded from m_ManagerSequences in Start and
	/// InitLevel.
	/// </summary>
	private CliffAction[] m_Actions = new CliffAction[2];
	/// <summary>
	/// Angle held when the player first switched away from each direction (0 back, 1 front), or at
	/// entry for POS_3H dives; 0 means nothing was recorded. ComputeScore calls a flip perfect when
	/// this angle is within ANGLE_PERFECT.
	/// </summary>
	private float[] m_AngleFlip = new float[2];


	/// <summary>
	/// Finds scene objects, fills the objectives from the first sequence, lays out every GUI rect
	/// from the screen size, and builds the sprite flames and the optional UI kit. It never calls
	/// ResetTry itself.
	/// </summary>
	public override void Start ()
	{
		base.Start ();
		m_transform = transform;

		m_IsValueOnPlank = true;
		m_IsPearls = true;

		m_Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CliffCamera>();
		m_Bonus = GameObject.Find("CliffBonus").GetComponent<CliffBonus>();

		m_RectTXPlank.x = Screen.width * 0.27f;
		m_LabelPlank = GetText("InGame_Score");
		m_Cone = GameObject.Find("splash_cone");
		m_Cone2 = GameObject.Find("splash_cone2");


		GameObject obj = GameObject.Find("Water Surface Splash");
		m_WaterSurfaceEmitter = obj.GetComponent<ParticleEmitter>();
		
		obj = GameObject.Find ("InputManager");
		m_InputManager = obj.GetComponent<inputManager> ();
		m_InputActionLeft = GameObject.Find("InputRollBack").GetComponent<inputAction>();
		m_InputActionLeft.SetTexture(m_TextureActionLeft);

		m_InputActionRight = GameObject.Find("InputRollFront").GetComponent<inputAction>();
		m_InputActionRight.SetTexture(m_TextureActionRight);
		
		// load objectives
		m_Objectives = new CliffObjective[NB_OBJECTIVES];
		// Objective order matters: entries 0 and 1 follow m_Actions and entry 2 is the dive, and
		// the rest of the code indexes them that way.
		m_Objectives[0] = GameObject.Find ("Objective1").GetComponent(typeof(CliffObjective)) as CliffObjective;
		m_Objectives[1] = GameObject.Find ("Objective2").GetComponent(typeof(CliffObjective)) as CliffObjective;
		m_Objectives[2] = GameObject.Find ("ObjectiveDiving").GetComponent(typeof(CliffObjective)) as CliffObjective;

		m_NbTries = 0;
		m_NbCurrentBonus = 0;
		m_Score = 0;
		m_TempScore = 0.0f;
		m_ScoreDiving = 0;
		m_ScoreTotal = 0.0f;
		m_BonusScore = 0;
		m_NbFrontFlip = 0;
		m_NbBackFlip = 0;
		m_WaitTime = 0.5f;
		m_MultScore = 1;
		m_MultSpeed = 1.0f;
		m_PurcentScore = MIN_PURCENT_SCORE;
		m_JumpNumber = 0;
		m_NbRollBack = 0;
		m_DrawFail = false;
		

		// empeche de pouvoir faire des flips au départ du niveau
		m_DivingRoll = false;
		m_CurrentFrontFlip = false;
		m_SpawnPoint = m_transform.position;
		m_StartRotation = m_transform.rotation;
		// Needs m_SpawnPoint to be saved first; it replaces the spawn height with the sequence
		// height plus HERO_HEIGHT.
		ApplyHeight();

		// bool for post actions
		m_ValidateObjective = new bool[NB_OBJECTIVES];
		m_PerfectObjective = new bool[NB_OBJECTIVES];
		m_ScoreObjective = new int[2];
		for(int i=0; i<NB_OBJECTIVES; i++){
			m_ValidateObjective[i] = false;
			m_PerfectObjective[i] = false;
		}

		// actions
		int currentObjectivePos = 0;
		// Shown objectives take consecutive rows. For example, with action 0 empty and action 1 a
		// back flip, action 1 sits in row 0 and the dive in row 1; a back flip also mirrors its
		// icon.
		for(int i=0; i<NB_OBJECTIVES-1; i++){
			m_Actions[i] = m_ManagerSequences.GetAction(i);
			m_ScoreObjective[i] = 0;
			if(m_Actions[i].m_Type != CliffAction.TYPE.NONE){
				m_Objectives[i].InitObjective(
					m_Actions[i].m_NbFlip.ToString(),
					m_PosObjectives[currentObjectivePos],
					currentObjectivePos * DELTA_TIME_SLIDE_OBJECTIVE);
				if(m_Actions[i].m_Type == CliffAction.TYPE.BACK_FLIP){
					m_Objectives[i].m_FlipTexture = true;
				}
				currentObjectivePos++;
			}
			else{
				m_Objectives[i].InitObjective(
					"",
					Vector3.zero,
					0.0f);
				m_Objectives[i].Hide();
			}
		}
		
		m_Objectives[NB_OBJECTIVES-1].InitObjective("",
		                                            m_PosObjectives[currentObjectivePos],
		                                            currentObjectivePos * DELTA_TIME_SLIDE_OBJECTIVE);
		m_Objectives[NB_OBJECTIVES-1].ChooseIdTexture((int)m_ManagerSequences.GetIdDiving());

		// animation speed
		m_AnimSpeedSaved = new ArrayList();
		// Filled here so Resume has one speed per animation state even before any Pause.
		foreach(AnimationState state in animation){
			m_AnimSpeedSaved.Add(state.speed);
		}

		// flammes
		m_Flammes = new Sprite[MAX_TRIES];
		for(int i=0; i<MAX_TRIES; i++){
			m_Flammes[i] = gameObject.AddComponent<Sprite>();
			m_Flammes[i].m_Texture = m_TXFlammes;
			m_Flammes[i].m_Type = Sprite.PLAY_TYPE.LOOP;
			m_Flammes[i].m_FPS = 6.0f;
			m_Flammes[i].m_NbFrames = 5;
			// Normalized rects stepping 0.06 of the width per slot; the torch rects below use the
			// same step in pixels.
			m_Flammes[i].m_RectDraw = new Rect(0.005f+0.06f*i, 0.005f, 0.05f, 0.1f);
			m_Flammes[i].m_PlayOnAwake = true;
			m_Flammes[i].m_ManageDraw = false;
			m_Flammes[i].m_KeepRatio = true;
			m_Flammes[i].InitSprite();
		}

		// ecran final
		// torchs
		m_RectTorch = new Rect[MAX_TRIES];
		m_RectGobelet = new Rect[MAX_TRIES];
		// Width-to-height ratios keep the torch and goblet undistorted at 10 and 7.1 percent of
		// the screen height.
		float ratioTorh = System.Convert.ToSingle(m_TXTorch.width)/System.Convert.ToSingle(m_TXTorch.height);
		float ratioGobelet = System.Convert.ToSingle(m_TXGobelet.width)/System.Convert.ToSingle(m_TXGobelet.height);
		for(int i=0; i<MAX_TRIES; i++){
			m_RectTorch[i] = new Rect((0.005f+0.06f*i)*Screen.width,
			                          0.08f*Screen.height,
			                          0.1f*ratioTorh*Screen.height,
			                          0.1f*Screen.height);
			m_RectGobelet[i] = new Rect((0.004f+0.061f*i)*Screen.width,
										0.070f*Screen.height,
										0.071f*ratioGobelet*Screen.height,
										0.071f*Screen.height);
		}

		m_RectTXObjective = new Rect[NB_OBJECTIVES];
		m_RectTXValidateObjective = new Rect[NB_OBJECTIVES];
		m_RectObjectiveScore = new Rect[NB_OBJECTIVES];
		float ratio = System.Convert.ToSingle(m_TXBackgroundScore.width)/m_TXBackgroundScore.height;
		float width = Screen.height * 0.97f * ratio;
		// The background is 97 percent of the screen height tall, with its width taken from its
		// aspect ratio, and it is centred horizontally. DrawScore draws inside a group placed at
		// its corner, so every score rect below is offset by that corner.
		m_RectBackgroundScore = new Rect((Screen.width-width)/2.0f,
		                                 Screen.height*0.01f,
		                                 width,
		                                 Screen.height*0.97f);
		m_RectTitleScore = new Rect(0.0f, Screen.height*0.01f, width, Screen.height*0.1f);
		m_RectObjectiveScore[0] = new Rect(0.0f,Screen.height*0.135f, width/2.0f, Screen.height*0.15f);
		m_RectObjectiveScore[1] = new Rect(0.0f,Screen.height*0.300f, width/2.0f, Screen.height*0.15f);
		m_RectObjectiveScore[2] = new Rect(0.0f,Screen.height*0.465f, width/2.0f, Screen.height*0.15f);
		
		// score
		m_RectFinalScore = new Rect(-Screen.width*0.02f,
		                            Screen.height*0.65f,
		                            Screen.width*0.23f,
		                            Screen.height*0.10f);
		m_RectTotalScore = new Rect(width/2.2f,
		                            Screen.height*0.65f,
		                            width/2.0f,
		                            Screen.height*0.10f);
		m_RectNumberPearl = new Rect(0.0f,
		                             Screen.height*0.80f,
		                             width/2.0f,
		                             Screen.height*0.1f);
		m_RectResult = new Rect(Screen.width*0.2f,
		                        Screen.height*0.73f,
		                        Screen.width*0.30f,
		                        Screen.height*0.22f);


		m_RectTXObjective[0] = new Rect(Screen.width*0.32f, Screen.height*0.145f, Screen.height*0.13f, Screen.height*0.13f);
		m_RectTXValidateObjective[0] = new Rect(Screen.width*0.45f, Screen.height*0.150f, Screen.width*0.2f, Screen.height*0.10f);
		m_RectTXObjective[1] = new Rect(Screen.width*0.32f, Screen.height*0.310f, Screen.height*0.13f, Screen.height*0.13f);
		m_RectTXValidateObjective[1] = new Rect(Screen.width*0.45f, Screen.height*0.320f, Screen.width*0.2f, Screen.height*0.10f);
		m_RectTXObjective[2] = new Rect(Screen.width*0.33f, Screen.height*0.482f, Screen.height*0.13f, Screen.height*0.13f);
		m_RectTXValidateObjective[2] = new Rect(Screen.width*0.45f, Screen.height*0.490f, Screen.width*0.2f, Screen.height*0.10f);

		ratio = System.Convert.ToSingle(m_TXValidate.width)/m_TXValidate.height;
		m_SizeValidate = new Vector2(Screen.height*0.1f*ratio, Screen.height*0.1f);
		ratio = System.Convert.ToSingle(m_TXValidatePerfect.width)/m_TXValidatePerfect.height;
		m_SizeValidatePerfect = new Vector2(Screen.height*0.1f*ratio, Screen.height*0.1f);
		ratio = System.Convert.ToSingle(m_TXFail.width)/m_TXFail.height;
		m_SizeFail = new Vector2(Screen.height*0.1f*ratio, Screen.height*0.1f);

        m_BackNextButtonSize = new Vector2(Screen.width * 0.25f, Screen.height * 0.25f);
        m_NextButtonPos = new Vector2(Screen.width * 0.6f, Screen.height * 0.7f);
        
		// placer le bonus
		m_Bonus.PlaceBonus();

		// save data 
		if(m_GlobalData != null){
			// Without the comfort bonus the first try already counts as used, matching GetNbTries.
			if(!m_GlobalData.isConfortBonusActive())
				m_NbTries++;
		}
		m_PlayerStrength = 1.0f;
		if(m_GlobalData){
			m_PlayerStrength = 2.0f-m_GlobalData.GetPlayerHealthMultiplier();
		}
		// dialog box start
		if(m_isUITK){
			InitUIToolKitTop();
		}

		// ui kit
		GameObject uiToolKit = GameObject.Find ("UIToolKit");
		// Without a UIToolKit object Start stops here, and OnGUI draws the flames and the
		// objective frame itself.
		if(uiToolKit == null)
			return;
		m_cliffGUI = uiToolKit.GetComponent<UIToolKitCliff>();
		for(int i=0; i<MAX_TRIES; i++){
			m_cliffGUI.createTorch(m_Flammes[i].m_RectDraw, m_RectTorch[i], m_RectGobelet[i]);
		}
		m_cliffGUI.InitObjectivesPanel();
		m_cliffGUI.HideAll();

		// sounds
		m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;
		m_TimerPearl = 0.0f;
	}


	/// <summary>
	/// Starts a new run: restarts the main music, clears run-wide scores, multipliers and jump-set
	/// progress, rewinds the sequences and loads the first level through InitLevel.
	/// </summary>
	public override void Reset ()
	{
		m_Musics[(int)MUSICS_NAME.MAIN].Play();
		base.Reset ();
		m_Score = 0;
		m_NbPearls = 0;
		m_NbCurrentBonus = 0;
		m_TempScore = 0.0f;
		m_NbCurrentBonus = 0;
		m_BonusScore = 0;
		m_NbRollBack = 0;
		m_DrawFail = false;
		m_MultSpeed = 1.0f;
		m_MultScore = 1;
		m_PurcentScore = MIN_PURCENT_SCORE;
		m_JumpNumber = 0;

		m_ManagerSequences.ResetSequences();
		InitLevel();
		
	}
	/// <summary>
	/// Puts the character back at the spawn point and clears every per-try counter; m_NbTries,
	/// m_Actions and the run score are left as they are.
	/// </summary>
	private void ResetTry()
	{
		m_transform.position = m_SpawnPoint;
		m_transform.rotation = m_StartRotation;
		animation.Play("Game01_idle");

		// Entering WAIT also sets m_WaitTime to 0.5 through the ChangeMainState override, which
		// delays the camera skip.
		ChangeMainState(MAIN_STATE.WAIT);
		m_State = STATE.SCROLL_CAM;

		m_TargetMove = m_transform.position;
		m_TargetAngle = 0.0f;
		m_NbCurrentBonus = 0;
		m_ComptOpening = 0;
		m_AngleDiving = 0.0f;
		// From -30, a front flip must turn just over 310 degrees to pass -340, while a back flip
		// must turn just over 370.
		m_AngleSaved = -30.0f;
		m_ScoreDiving = 0;
		m_NbFrontFlip = 0;
		m_NbBackFlip = 0;
		m_DivingRoll = false;
		m_BonusAllTaken = false;
		m_JumpSucceed = false;
		for(int i=0; i<2; i++){
			m_AngleFlip[i] = 0.0f;
			m_ScoreObjective[i] = 0;
		}
		m_TimerDiving = 0.0f;
		m_FlipValidate = true;
		m_Roll = false;
		m_CurrentFrontFlip = false;
		m_StartAction = false;
		m_PlayJump = true;
		
		// initialisé gravité
		m_Gravity = MIN_GRAVITY;

		// actions
		if(m_Actions[0].m_Type != CliffAction.TYPE.NONE){
			m_CurrentAction = 0;
		}
		else if(m_Actions[1].m_Type != CliffAction.TYPE.NONE){
			m_CurrentAction = 1;
		}
		else{
			m_CurrentAction = 2;
		}

		for(int i=0; i<NB_OBJECTIVES; i++){
			m_PerfectObjective[i] = false;
			m_ValidateObjective[i] = false;
		}
		
		m_Camera.ScrollCamera();

	}

	public override void FixedUpdate()
	{
		// The states below run the game themselves; the base class would run UpdateGame a
		// second time in GAME.

		if(m_cliffGUI){
			m_cliffGUI.UpdateTries(m_NbTries);
		}

		if(m_IsPaused){
			return;
		}
		// ResetTry leaves WAIT for one step; the try then goes on in GAME.
		if(m_MainState == MAIN_STATE.WAIT){
			ChangeMainState(MAIN_STATE.GAME);
			return;
		}
		switch(m_State){
			case STATE.SCROLL_CAM :{
				m_WaitTime -= Time.deltaTime;
				// The skip works only after 0.5 seconds of scrolling; it stops the camera, and
				// only EndScrollCamera moves the try on to STAND.
				if(m_InputManager.isPress((uint)JumperAction.SkipScroll) == 1.0f && m_WaitTime <= 0.0f){
					m_WaitTime = 0.0f;
					m_Camera.StopScrollCamera();
				}
			}
			break;

			case STATE.STAND:{

			}
			break;

			case STATE.JUMP:{
				// m_PlayJump limits the voice to one play per jump; ResetTry sets it again.
				if(animation["Game01_jump"].time >= 0.75f && m_PlayJump){
					m_PlayJump = false;
					int temp = 0;
					if(m_GlobalData != null && !m_GlobalData.IsPlayerFemale()){
						temp = 2;
					}
					// The int overload of Random.Range excludes the upper bound, so the pick is
					// JUMP_FEMALE_1 or JUMP_FEMALE_2, or JUMP_MALE_1 or JUMP_MALE_2 when temp is
					// 2.
					int idSound = Random.Range((int)SOUNDS_NAME.JUMP_FEMALE_1 + temp, (int)SOUNDS_NAME.JUMP_FEMALE_2 + temp + 1);
					m_Sounds[idSound].Play();
				}
				// At 1.2 seconds into the jump the fall starts and each later step goes through
				// UpdateGame.
				if(animation["Game01_jump"].time >= TIME_APPLY_GRAVITY){
					UpdateCharacterMove();
					animation.CrossFade("Game01_jump_straight");
					ChangeState(STATE.GAME);
				}
			}
			break;

			case STATE.GAME :{
				UpdateGame();
			}
			break;

			case STATE.DIVING :{
				UpdateDiving();
			}
			break;
		}
	}
	/// <summary>
	/// One step of flight: applies any pending rotation, moves under gravity, switches the roll
	/// animation from the buttons, and counts down the pearl sound timer.
	/// </summary>
	public override void UpdateGame()
	{

		// rotation
		if(m_TargetAngle != 0.0f){
			UpdateComputeAngle(m_TargetAngle<0.0f);
		}
		// vector move
		UpdateCharacterMove();

		// roll
		if(m_Roll){
			// The roll ends when both buttons are up; each release adds to m_ComptOpening and
			// calls m_Bonus.Visible.
			if(m_InputManager.isPress((uint)JumperAction.RollBack) == 0.0f &&
			   m_InputManager.isPress((uint)JumperAction.RollFront) == 0.0f){
				m_Roll = false;
				animation.CrossFade("Game01_jump_roll_end");
				animation.PlayQueued("Game01_jump_straight");
				m_Bonus.Visible();
				m_ComptOpening ++;
			}
		}
		else if(m_InputManager.isPress((uint)JumperAction.RollBack) == 1.0f ||
		        m_InputManager.isPress((uint)JumperAction.RollFront) == 1.0f){
			// Holding either button starts the roll; OnTriggerEnter ignores pickups while m_Roll
			// is set.
			m_Roll = true;
			animation.CrossFade("Game01_jump_roll_start");
			animation.PlayQueued("Game01_jump_roll");
			m_Bonus.Invisible();
		}

		// sounds
		if(m_TimerPearl > 0.0f){
			// After one second without pickups, the next small pearl plays PEARL_1 again.
			m_TimerPearl -= Time.deltaTime;
			if(m_TimerPearl <= 0.0f){
				m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;
			}
		}

	}

	private float GetSpeedMultiplier()
	{
		return m_MultSpeed;
	}

	/// <summary>
	/// Lowers m_TargetMove by the current gravity, smooths the character toward it, then moves the
	/// camera by the vertical distance actually covered.
	/// </summary>
	private void UpdateCharacterMove()
	{
		// vector position
		m_Gravity = Mathf.Lerp(m_Gravity, MAX_GRAVITY*GetSpeedMultiplier(), Time.deltaTime);
		float distYByGravity = m_Gravity * Time.deltaTime;
		if(m_GlobalData){
			distYByGravity *= 2.0f - m_GlobalData.GetPlayerHealthMultiplier();
		}
		m_TargetMove.y = m_TargetMove.y + distYByGravity;
		Vector3 vel = Vector3.zero;
		// vel starts at zero on each call and the smooth time is one step, so the character covers
		// a large part of the gap each step instead of snapping to the target.
		Vector3 newPosition = Vector3.SmoothDamp(m_transform.position, 
		                                   m_TargetMove,
		                                   ref vel, 
		                                   Time.deltaTime);

		// moving camera
		float distanceUp = newPosition.y - m_transform.position.y;
		m_transform.position = newPosition;
		m_Camera.UpdateCamera(distanceUp);
	}
	/// <summary>
	/// Turns the body about its local right axis by part of m_TargetAngle and adds that amount to
	/// m_AngleSaved. Each time the angle passes 340 degrees in the direction the current action
	/// asks for, a flip is counted. Reaching the required count starts the objective's animation
	/// and advances m_CurrentAction; a partial count updates the objective's remaining number.
	/// </summary>
	private void UpdateComputeAngle(bool positiveAngle)
	{
		// calculer rotation
		float speed = 0.0f;
		float rotateValue = 0.0f;
		// SmoothDamp from 0 with a fresh zero speed returns a share of the target, smaller when
		// m_PlayerStrength is larger; that share is then removed from m_TargetAngle so it is never
		// applied twice.
		rotateValue = Mathf.SmoothDamp(0.0f,
		                               m_TargetAngle,
		                               ref speed, 
		                               Time.deltaTime * m_PlayerStrength * SPEED_ROTATION);

		m_transform.Rotate(Vector3.right, rotateValue);
		m_AngleSaved += rotateValue;
		m_TargetAngle -= rotateValue;
		
		if(m_FlipValidate){
			if(Mathf.Abs(m_AngleSaved) > ANGLE_INVALIDATE){
				m_FlipValidate = false;
			}
		}
		else{
			// detect fail
			if(m_CurrentAction < m_Actions.Length){
				// && binds tighter than ||, so this reads: a front flip is wanted and the back
				// button is held, or a back flip is wanted and the front button is held.
				if(m_Actions[m_CurrentAction].m_Type == CliffAction.TYPE.FRONT_FLIP &&
				   m_InputManager.isPress((uint)JumperAction.RollBack) == 1.0f ||
				   m_Actions[m_CurrentAction].m_Type == CliffAction.TYPE.BACK_FLIP &&
				   m_InputManager.isPress((uint)JumperAction.RollFront) == 1.0f){
					m_DrawFail = true;
				}
				else{
					m_DrawFail = false;
				}
			}
			else{
				m_DrawFail = false;
			}

			// Example: m_AngleSaved at -345 counts as a front flip and becomes 15, and |angle|
			// must pass 40 again before another flip can count.
			if(Mathf.Abs(m_AngleSaved) > MIN_ANGLE_FLIP && Mathf.Abs(m_AngleSaved) > MIN_VALIDATE){
				m_FlipValidate = true;
				// A turn in a direction the current action does not ask for is not counted, but
				// the angle still wraps.
				if(m_AngleSaved < 0.0f){
					if(m_CurrentAction < m_Actions.Length &&
					   m_Actions[m_CurrentAction].m_Type == CliffAction.TYPE.FRONT_FLIP){
						m_NbFrontFlip++;
						if(m_NbFrontFlip == m_Actions[m_CurrentAction].m_NbFlip){
							m_Objectives[m_CurrentAction].StartAnimation();
							m_Sounds[(int)SOUNDS_NAME.MOVE_VALID].Play();
							m_CurrentAction++;
						}
						else if(m_NbFrontFlip < m_Actions[m_CurrentAction].m_NbFlip){
							m_Objectives[m_CurrentAction].SetText((m_Actions[m_CurrentAction].m_NbFlip - m_NbFrontFlip).ToString());
							m_Sounds[(int)SOUNDS_NAME.MOVE_VALID].Play();
						}
					}
					m_AngleSaved += 360.0f;
				}
				else if (m_AngleSaved > 0.0f){
					if(m_CurrentAction < m_Actions.Length &&
					   m_Actions[m_CurrentAction].m_Type == CliffAction.TYPE.BACK_FLIP){
						m_NbBackFlip++;
						if(m_NbBackFlip == m_Actions[m_CurrentAction].m_NbFlip){
							m_Objectives[m_CurrentAction].StartAnimation();
							m_Sounds[(int)SOUNDS_NAME.MOVE_VALID].Play();
							m_CurrentAction++;
						}
						else if(m_NbBackFlip < m_Actions[m_CurrentAction].m_NbFlip){
							m_Objectives[m_CurrentAction].SetText((m_Actions[m_CurrentAction].m_NbFlip - m_NbBackFlip).ToString());
							m_Sounds[(int)SOUNDS_NAME.MOVE_VALID].Play();
						}
					}
					m_AngleSaved -= 360.0f;	
				}
			}
		}




	}
	private void UpdateDiving()
	{
		m_TimerDiving += Time.deltaTime;
		// Keeps sinking for 1.5 s after the splash, then holds still until TIME_DIVING before
		// entering END.
		if(m_TimerDiving < 1.5f){
			UpdateCharacterMove();
		}

		if(m_TimerDiving>TIME_DIVING){
			ChangeState(STATE.END);
		}
	}
	/// <summary>
	/// Sets m_State and runs the one-time entry work of the new state; states without a case here
	/// only change m_State.
	/// </summary>
	private void ChangeState(STATE newState)
	{
		m_State = newState;	
		switch(m_State){
			case STATE.JUMP:{
				m_PauseObject.UnFreezePause();
				animation.CrossFade("Game01_jump");
				// objectifs 
				for(int i=0; i<NB_OBJECTIVES; i++){
					// Every objective finishes its slide-in when the jump starts.
					m_Objectives[i].FinishSlide();}
			}
			break;

			case STATE.GAME :{}
			break;

			case STATE.DIVING :{
				m_SplashEmitter.Play();
				
			}
			break;
			
			case STATE.END:{
				// The music choice reads m_JumpSucceed and m_TempScore, which ComputeScore set at
				// the water trigger.
				m_PauseObject.FreezePause();
				m_Bonus.Visible();
				m_DrawFail = false;
				// play sounds
				if(m_JumpSucceed && m_TempScore >= m_ScoreTotal)
					m_Musics[(int)MUSICS_NAME.BEST_SCORE].Play();
				else
					m_Musics[(int)MUSICS_NAME.GAME_OVER].Play();
			}
			break;

			case STATE.FINISH_JUMP_SET:{
				// Example: m_IdReboot 2 gives 0.55 + 2 * 0.021 = 0.592.
				m_PurcentScore = MIN_PURCENT_SCORE +
							(m_ManagerSequences.m_IdReboot * DELTA_PURCENT_SCORE);
			    if(m_NbRollBack < 2)
                    m_NbRollBack++;
			}
			break;
		}
		
	}

	/// <summary>
	/// Draws a torch per slot, with a flame for each unused try and a goblet for each used one;
	/// skipped when the UI kit is present. With m_NbTries at 1, slot 0 shows a goblet and slots 1
	/// to 3 show flames.
	/// </summary>
	private void DrawFlammes()
	{
		// flammes (menu, pause, game)
		if(m_cliffGUI){
			return;
		}
		for(int i=0; i<MAX_TRIES; i++){
			GUI.DrawTexture(m_RectTorch[i], m_TXTorch);
			if(m_NbTries <= i){
                m_Flammes[i].DrawSprite();
			}
			else{
				GUI.DrawTexture(m_RectGobelet[i], m_TXGobelet);
			}
		}
	}

	/// <summary>
	/// Draws the HUD and, by state, reads the start and rotation buttons or draws the score screen
	/// or jump-set popup; these reads are what move STAND to JUMP and feed ApplyRotation.
	/// </summary>
	public override void OnGUI()
	{
		GUI.skin = m_Skin;
		if(m_MainState == MAIN_STATE.WAIT && !m_labelsHidden){
			DrawFlammes();
		}

        if (m_State != STATE.GAME_OVER &&
            m_State != STATE.END && !m_labelsHidden) {
			DrawAllObjectives();
		}

		base.OnGUI();

        // The styles are built once, on the first call; when m_GlobalText exists they are replaced
        // by font styles sized to fit the score-screen rects.
        if(CliffScoreTitleTextStyle == null) {

            // TextStyle
            CliffScoreTitleTextStyle = new GUIStyle();
            CliffScoreTitleTextStyle.alignment = TextAnchor.MiddleCenter;

            CliffScoreBigTextStyle = new GUIStyle();
            CliffScoreBigTextStyle.alignment = TextAnchor.MiddleCenter;

            CliffScoreTextStyle = new GUIStyle();
            CliffScoreTextStyle.alignment = TextAnchor.MiddleCenter;

            CliffNextTextStyle = new GUIStyle();
            CliffNextTextStyle.alignment = TextAnchor.MiddleCenter;

            if (m_GlobalText != null) {
                CliffScoreTitleTextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant,
          TextAnchor.MiddleCenter, 12, m_RectTitleScore.width * 0.8f);

                CliffScoreBigTextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant,
          TextAnchor.MiddleCenter, 6, m_RectResult.width * 0.8f);

                CliffScoreTextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant,
 TextAnchor.MiddleCenter, 12, m_RectNumberPearl.width);

                CliffNextTextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant,
TextAnchor.MiddleCenter, 6, m_BackNextButtonSize.x*0.65f);
            }
        }

        // Nothing below is drawn once SceneToLoad names a scene.
        if (SceneToLoad != "") {
			return;
		}
		// draw flammes
		if(m_State != STATE.GAME_OVER && m_MainState != MAIN_STATE.WAIT){
			DrawFlammes();
		}

		// draw echec
		if(m_DrawFail){
			// m_CurrentAction is at most 2, within m_Objectives' three entries; the icon is drawn
			// a little left of and below that objective.
			Vector2 posObject = m_Objectives[m_CurrentAction].GetPos();
			float ratio = System.Convert.ToSingle(m_TXFail.width)/m_TXFail.height;
			posObject.x -= Screen.width *0.02f;
			posObject.y += Screen.width*0.015f;
			GUI.DrawTexture(new Rect(posObject.x, posObject.y, Screen.height*0.1f*ratio, Screen.height*0.1f), m_TXFail);
		}

		switch(m_State){
			case STATE.SCROLL_CAM :{}
			break;

			case STATE.STAND :{
				// activate input
				if(m_InputManager.isPress((uint)JumperAction.RollFront) == 1.0f ||
				   m_InputManager.isPress((uint)JumperAction.RollBack) == 1.0f){
					// A rotation button on the standing character starts the jump.
					ChangeState(STATE.JUMP);
				}
				// With false these calls read nothing; only GAME passes true, so rotation becomes
				// possible only once the fall begins.
				DownBackFlipButton(false);
				DownFrontFlipButton(false);
			}
			break;

			case STATE.JUMP:{
				DownBackFlipButton(false);
				DownFrontFlipButton(false);
			}
			break;

			case STATE.GAME:{
				DownBackFlipButton(true);
				DownFrontFlipButton(true);
			}
			break;
			
			case STATE.END:{				
				m_labelsHidden = true;
				DrawScore();
			}
			break;

			case STATE.FINISH_JUMP_SET:{
				DrawJumpSetPopup();
			}
			break;

			case STATE.GAME_OVER:{

			}
			break;
		}

	}

	/// <summary>
	/// Draws the objective frame when there is no UI kit, then each objective once the main state
	/// has left WAIT.
	/// </summary>
	private void DrawAllObjectives()
	{
		if(!m_cliffGUI){
			float ratio = System.Convert.ToSingle(m_ObjectivesCadre.width)/m_ObjectivesCadre.height;
			float width = Screen.height * ratio * 0.6f;
			GUI.DrawTexture(new Rect(Screen.width-width,
			                         Screen.height*0.18f,
			                         width, Screen.height*0.6f),
			                m_ObjectivesCadre);
		}

		if(m_MainState != MAIN_STATE.WAIT){
			for(int i=0; i<m_Objectives.Length; i++)
                m_Objectives[i].DrawObjectives(CliffScoreTitleTextStyle);
		}
	}
	/// <summary>
	/// Draws the jump result. On a full-screen click or a valid pause input it then chooses what
	/// follows: the next sequence, the jump-set popup, a win, another try or game over.
	/// </summary>
	private void DrawScore()
	{
		GUI.BeginGroup(new Rect(m_RectBackgroundScore.x, m_RectBackgroundScore.y, Screen.width*0.7f, Screen.height));
		
		// background
		GUI.DrawTexture(new Rect(0.0f, 0.0f, m_RectBackgroundScore.width, m_RectBackgroundScore.height), m_TXBackgroundScore);
		
		// title
		DrawShadowLabel(m_RectTitleScore,
                        GetText("Cliff_Jump") + " " + (m_JumpNumber + 1).ToString(),
		                CliffScoreTitleTextStyle);

		// validate action
		int compt = 0;
		// compt counts the rows shown, so an empty action leaves no gap and the dive takes the
		// next free row.
		for(int i=0; i<NB_OBJECTIVES-1; i++){
			if(m_Actions[i].m_Type != CliffAction.TYPE.NONE){
				string text = FormatNumberText(m_ScoreObjective[i]);
				if(m_PerfectObjective[i] && m_ComptOpening <= 6)
					text += "\n" + GetText("Cliff_Perfect");
				DrawObjectiveScore(i, text, compt);
				DrawShadowLabel(m_RectTXObjective[compt],
				                m_Actions[i].m_NbFlip.ToString(),
				                CliffScoreTitleTextStyle);
				compt++;
			}
		}
		
		// diving
		string divingText = m_ScoreDiving.ToString();
		if(m_PerfectObjective[2] && m_ComptOpening <= 6)
			divingText += "\n" + GetText("Cliff_Perfect");
		DrawObjectiveScore(2, divingText, compt);

		// final score
		Color goodColor = Color.green;
		// Green only when the jump both succeeded and reached the target, the same test that
		// decides the advance below.
		if(!m_JumpSucceed || m_TempScore < m_ScoreTotal)
			goodColor = Color.red;
		CliffScoreBigTextStyle.alignment = TextAnchor.MiddleRight;
		DrawShadowLabelColored(m_RectFinalScore,
                               FormatNumberText(Mathf.CeilToInt(m_TempScore)), 
		                       CliffScoreBigTextStyle, goodColor);
		CliffScoreBigTextStyle.alignment = TextAnchor.MiddleCenter;

		// total score
		DrawShadowLabel(m_RectTotalScore,
                        "/ " + FormatNumberText(Mathf.CeilToInt(m_ScoreTotal)),
		                CliffScoreTitleTextStyle);
		
		// nombre des perles
		DrawShadowLabel(m_RectNumberPearl,
                        GetText("Game_Bonus") + " : " + FormatNumberText(m_BonusScore),
		                CliffScoreTextStyle);
		
		// label result
		string textResult = GetText("MainMenu_Ok");
		goodColor =  Color.green;
		if(!m_JumpSucceed || m_TempScore < m_ScoreTotal){
			goodColor = Color.red;
			textResult = GetText("Cliff_Fail");
		}

		Vector2 pivot = new Vector2(m_RectResult.x+m_RectResult.width/2, 
		                            m_RectResult.y + m_RectResult.height/2);
		// Rotates the GUI by -20 degrees about the result label's centre and back again after
		// drawing, so only this label is tilted.
		GUIUtility.RotateAroundPivot(-20.0f, pivot);
		DrawShadowLabelColored(m_RectResult, textResult, 
		                       CliffScoreBigTextStyle, goodColor);
		GUIUtility.RotateAroundPivot(20.0f, pivot);

		// input
		int idPos;
		// The pause input counts only while m_WaitInputClear is 0; setting it to 0.5 keeps the
		// same press from acting again on the next screen.
		if(GUI.Button(new Rect(0.0f, 0.0f, Screen.width, Screen.height), "")
            || m_PauseObject.HasBeenPressedValid() && m_PauseObject.m_WaitInputClear == 0.0f){
			m_PauseObject.m_WaitInputClear = 0.5f;
			// action recommence
			m_PauseObject.m_SoundValid.Play();			
			// Each passed jump raises the fall and rotation speed multiplier by 0.025 for the rest
			// of the run.
			if(m_JumpSucceed && m_TempScore >= m_ScoreTotal){
				m_MultSpeed += 0.025f;
				// After the last sequence at the reboot point, the run is won only with
				// m_NbRollBack at 2. Otherwise achievement 5 is unlocked and the jump-set popup
				// opens, and entering that state raises m_NbRollBack.
				if(m_ManagerSequences.IsRebootId() &&
				   m_JumpNumber >= m_ManagerSequences.m_AllSequences.Length-1){
					if(m_NbRollBack == 2)
					{
						m_Won = true;
						m_ValueOnPlank = m_Score;
						ChangeState(STATE.GAME_OVER);
						ChangeMainState(MAIN_STATE.END);
						m_labelsHidden = true;
						m_ManagerSequences.ResetSequences();
					}
					else
					{
						if(m_GlobalData != null)
						{
							m_GlobalData.UnlockAchievement(5);
						}
						ChangeState(STATE.FINISH_JUMP_SET);
					}
				}
				else{
					NextLevel();
				}
			}
			else if(m_NbTries < MAX_TRIES){
				// Failed with tries left: the pickups and objectives are reset, the objectives get
				// their full flip counts back, and the same level is tried again.
				m_Bonus.ResetDraw();
				for(idPos=0; idPos<m_Objectives.Length; idPos++){
					m_Objectives[idPos].ResetTry();
					if(idPos < 2 && m_Actions[idPos].m_Type != CliffAction.TYPE.NONE){
						m_Objectives[idPos].SetText(m_Actions[idPos].m_NbFlip.ToString());
					}
				}
				ResetTry();
			}
			else{
				// Out of tries: the run ends and keeps the score earned so far.
				m_ValueOnPlank = m_Score;
				ChangeState(STATE.GAME_OVER);
				ChangeMainState(MAIN_STATE.END);
				m_labelsHidden = true;
				m_ManagerSequences.ResetSequences();				
			}
		}
		
		GUI.color = Color.white;
		GUI.EndGroup();
	}
	/// <summary>
	/// Draws one result row: the objective icon, its label coloured red when failed or yellow when
	/// perfect, and then a validate, perfect or fail stamp. id selects the objective's data and
	/// idPos selects the row.
	/// </summary>
	private void DrawObjectiveScore(int id, string label, int idPos)
	{
		
		// label and texture
		Color colorLabel = Color.white;
		if(!m_ValidateObjective[id]){
			colorLabel = Color.red;
		}
		else if(m_PerfectObjective[id] && m_ComptOpening <= 6){
			colorLabel = Color.yellow;
		}

		float locY = m_RectTXObjective[idPos].y;
		float locX = m_RectTXObjective[idPos].x;
		float lenX = m_RectTXObjective[id].width;
		// A mirrored icon is drawn from its right edge with a negative width.
		if(m_Objectives[id].m_FlipTexture){
			locX += m_RectTXObjective[id].width;
			lenX = -lenX;
		}
		// A nonzero objective angle is applied around the icon's centre and undone after drawing.
		float angle = m_Objectives[id].GetAngle();
		if(angle != 0.0f)
			GUIUtility.RotateAroundPivot(angle, new Vector2(locX + lenX/2.0f, locY + m_RectTXObjective[id].height/2.0f));
		GUI.DrawTexture(new Rect(locX, locY, lenX, m_RectTXObjective[id].height),
		                m_Objectives[id].m_Texture[m_Objectives[id].GetIdTexture()]);
		if(angle != 0.0f)
			GUIUtility.RotateAroundPivot(-angle, new Vector2(locX + lenX/2.0f, locY + m_RectTXObjective[id].height/2.0f));

		DrawShadowLabelColored(m_RectObjectiveScore[idPos], label, 
		                       CliffScoreTitleTextStyle, colorLabel);
		
		// validation
		if(m_ValidateObjective[id]){
			if(m_PerfectObjective[id] && m_ComptOpening <= 6){
				GUI.DrawTexture(new Rect(m_RectTXValidateObjective[idPos].x, m_RectTXValidateObjective[idPos].y,
				                         m_SizeValidatePerfect.x, m_SizeValidatePerfect.y),
				                m_TXValidatePerfect);
			}
			else{
				GUI.DrawTexture(new Rect(m_RectTXValidateObjective[idPos].x, m_RectTXValidateObjective[idPos].y,
				                         m_SizeValidate.x, m_SizeValidate.y),
				                m_TXValidate);
			}
		}
		else{
			GUI.DrawTexture(new Rect(m_RectTXValidateObjective[idPos].x, m_RectTXValidateObjective[idPos].y,
			                         m_SizeFail.x, m_SizeFail.y),
			                m_TXFail);
		}
	}	


	/// <summary>
	/// Shows the end-of-set message over the pause background and counts m_WaitInputClear down on
	/// each call; its Next button or a valid input loads the next sequence.
	/// </summary>
	private void DrawJumpSetPopup()
	{
		m_PauseObject.m_WaitInputClear = Mathf.Max(0.0f, m_PauseObject.m_WaitInputClear-Time.deltaTime);
		GUI.DrawTexture(new Rect(Screen.width*0.15f, m_RectBackgroundScore.y, Screen.width*0.7f, m_RectBackgroundScore.height),
		                m_PauseObject.m_PauseBG);
		DrawShadowLabel(new Rect(Screen.width*0.3f, Screen.height*0.1f, Screen.width*0.4f, Screen.height*0.2f),
		                GetText("Game_WellDone"), CliffScoreTitleTextStyle);
		string message = GetText("Game_CliffEndSequence");
		// A value of 3 means the next level starts with only one try left.
		if(GetNbTries() == 3)
		{
			message = GetText("Game_CliffEndSequence2");
		}
		DrawShadowLabel(new Rect(Screen.width*0.2f, Screen.height*0.3f, Screen.width*0.6f, Screen.height*0.4f),
						message, CliffScoreTextStyle);
        if(GUI.Button(new Rect(m_NextButtonPos.x, m_NextButtonPos.y,
		                       m_BackNextButtonSize.x, m_BackNextButtonSize.y), m_TXNext) || 
            m_PauseObject.HasBeenPressedValid() && m_PauseObject.m_WaitInputClear == 0.0f){
			m_PauseObject.m_WaitInputClear = 0.5f;
			// sound
			m_PauseObject.m_SoundValid.Play();
			NextLevel();
		}
        TextShadow.DrawShadowLabel(new Rect(m_NextButtonPos.x, m_NextButtonPos.y,
                       m_BackNextButtonSize.x, m_BackNextButtonSize.y), m_GlobalText.GetLocText("MainMenu_Next"), CliffNextTextStyle);
	}

	/// <summary>
	/// Moves to the next sequence and raises the pass share and the jump number before InitLevel
	/// loads it.
	/// </summary>
	private void NextLevel()
	{
		// next sequence
		m_ManagerSequences.NextSequence();
		m_PurcentScore += DELTA_PURCENT_SCORE;
		m_JumpNumber++;
		InitLevel();
	}
	/// <summary>
	/// Tries counted as used at level start: one per completed jump set, plus one without the
	/// comfort bonus, clamped to 0..3. Example: m_NbRollBack 2 without the comfort bonus gives 3.
	/// </summary>
	private int GetNbTries()
	{
		int nbTries = (m_NbRollBack);
		if (m_GlobalData != null && !m_GlobalData.isConfortBonusActive())
		{
			nbTries++;
		}
		nbTries = Mathf.Clamp(nbTries, 0, 3);
		return nbTries;
	}
	/// <summary>
	/// Prepares the current sequence: tries and multiplier, flames, spawn height, a fresh try,
	/// pickups, and the objectives moved to their rows for the new actions.
	/// </summary>
	private void InitLevel()
	{
		// tries
		m_NbTries = GetNbTries();
		// Tries of 0 or 1 leave m_MultScore as it was.
		if(m_NbTries == 2)
		{
			m_MultScore = 2;
		}
		else if(m_NbTries == 3)
		{
			m_MultScore = 3;
		}
		for(int i=0; i<MAX_TRIES; i++){
			m_Flammes[i].Show(true);
		}
		// Must run before ResetTry, which moves the character to m_SpawnPoint.
		ApplyHeight();


		// objectifs
		for(int i=0; i<m_Objectives.Length; i++){
			m_Objectives[i].ResetTry();
		}

		// reset
		ResetTry();

		// placer le bonus
		m_Bonus.PlaceBonus();

		// actions
		int currentObjectivePos = 0;
		for(int i=0; i<NB_OBJECTIVES-1; i++){
			m_Actions[i] = m_ManagerSequences.GetAction(i);
			if(m_Actions[i].m_Type != CliffAction.TYPE.NONE){
				m_Objectives[i].ChangeObjective(
					m_PosObjectives[currentObjectivePos],
					m_Actions[i].m_NbFlip.ToString(),
					currentObjectivePos * DELTA_TIME_SLIDE_OBJECTIVE);
				if(m_Actions[i].m_Type == CliffAction.TYPE.BACK_FLIP){
					m_Objectives[i].m_FlipTexture = true;
				}
				currentObjectivePos++;
			}
			else{
				m_Objectives[i].Hide();
			}
		}
		
		m_Objectives[NB_OBJECTIVES-1].ChangeDiving(m_PosObjectives[currentObjectivePos],
		                                           (int)m_ManagerSequences.GetIdDiving(), currentObjectivePos * DELTA_TIME_SLIDE_OBJECTIVE);

		
		// set current action
		if(m_Actions[0].m_Type != CliffAction.TYPE.NONE){
			// Chosen again because ResetTry above used the previous sequence's actions.
			m_CurrentAction = 0;
		}
		else if(m_Actions[1].m_Type != CliffAction.TYPE.NONE){
			m_CurrentAction = 1;
		}
		else{
			m_CurrentAction = 2;
		}
	}
	/// <summary>
	/// Adds DELTA_ROTATION times the speed multiplier times deltaTime to m_TargetAngle, negative
	/// for front; with deltaTime 0.02 and multiplier 1 that is 2 degrees per call. On the first
	/// switch away from a direction, the current m_AngleSaved is stored in that direction's
	/// m_AngleFlip slot for the perfect check.
	/// </summary>
	private void ApplyRotation(bool front)
	{
		if(!m_StartAction){
			m_StartAction = true;
			m_CurrentFrontFlip = front;
		}
		else if(m_CurrentFrontFlip != front){
			int id = System.Convert.ToInt32(m_CurrentFrontFlip);
			if(m_AngleFlip[id] == 0.0f){
				m_AngleFlip[id] = m_AngleSaved;
			}
			m_CurrentFrontFlip = front;
		}
		// appliquer la rotation demandée
		m_TargetAngle += !front ? DELTA_ROTATION*GetSpeedMultiplier()*Time.deltaTime : -DELTA_ROTATION*GetSpeedMultiplier()*Time.deltaTime;
	}
	/// <summary>
	/// The button is read only when useClic is true and the game is not paused; DownFrontFlipButton
	/// applies the same two conditions.
	/// </summary>
	private void DownBackFlipButton(bool useClic)
	{
		if(useClic && !m_IsPaused &&
		   m_InputManager.isPress((uint)JumperAction.RollBack) == 1.0f){
			ApplyRotation(false);
		}
	}
	private void DownFrontFlipButton(bool useClic)
	{
		if(!m_IsPaused){
			if(useClic &&
			   m_InputManager.isPress((uint)JumperAction.RollFront) == 1.0f){
				ApplyRotation(true);
			}
		}
	}
	/// <summary>
	/// Acts only during GAME. The water trigger ends the flight: splash sound, entry animation,
	/// entry angle, DIVING state, splash effects sized by the angle, then scoring. Any other
	/// trigger is a pickup and is taken only when not rolling.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if(m_State == STATE.GAME){
			// diving
			if(other.gameObject.name == "TriggerGameOver"){
				// son plouf
				int idSound = Random.Range((int)SOUNDS_NAME.SPLASH_1, (int)SOUNDS_NAME.SPLASH_3 + 1);
				// Picks SPLASH_1 to SPLASH_3 inclusive, since the int upper bound is excluded.
				m_Sounds[idSound].Play();

				// animation game over
				ChooseAnimationDiving();

				// calcul angle flip
				if(m_ManagerSequences.GetIdDiving() == CliffActionDiving.POS_DIVING.POS_3H){
					// For POS_3H dives the entry angle is recorded when no switch angle is stored
					// yet for the current direction.
					int id = System.Convert.ToInt32(m_CurrentFrontFlip);
					if((m_CurrentFrontFlip && m_AngleFlip[id] == 0.0f ||
				    	!m_CurrentFrontFlip && m_AngleFlip[id] == 0.0f)){
						m_AngleFlip[id] = m_AngleSaved;
					}
				}

				// calcul angle diving
				if(animation.IsPlaying("Game01_jump_roll")){
					m_DivingRoll = true;
				}
				m_AngleDiving = m_ManagerSequences.CalcCurrentDiving(m_AngleSaved);


				// DIVING is entered before ComputeScore runs; END, whose music reads the score,
				// comes later through UpdateDiving.
				ChangeState(STATE.DIVING);

				// calc angle particules
				float angle = m_AngleSaved;
				if(Mathf.Abs(m_AngleSaved) > 90){
					CliffActionDiving.CalcAngleDiving(ref angle, CliffActionDiving.POS_DIVING.POS_6H);
				}
				else{
					CliffActionDiving.CalcAngleTop(ref angle);
				}
				
				float particleSize = m_SplashEmitter.startSize;
				// The particle size grows with the corrected angle: 45 degrees gives 1 + 45 / 90 *
				// 3.8 = 2.9.
				particleSize = EMITTER_MIN_POWER + Mathf.Abs(angle) / 90.0f * EMITTER_DIV_ANGLE;
				m_SplashEmitter.startSize = particleSize;

				// cône
				m_Cone.animation.Play("splash");
				m_Cone2.animation.Play("splash2");
				m_WaterSurfaceEmitter.Emit();

			
				// Read before ComputeScore, which adds 20 bonus points when it is true.
				m_BonusAllTaken = m_Bonus.IsAllBonusTaken();
				ComputeScore();

			}
			else if(!m_Roll) {
				// Pickups are recognised by their parent's tag, and the object hit is deactivated
				// so it counts only once.
				if(other.gameObject.transform.parent.tag == "LittleBonus" ||
				   other.gameObject.transform.parent.tag == "BigBonus"){
						
					other.gameObject.active = false;
					if(other.gameObject.transform.parent.tag == "LittleBonus"){
						AddPearl(1);
					}
					else{
						AddPearl(5);
					}
				}
			
			}
		}
	}
	private void AddPearl(int nbPearl)
	{
		if(nbPearl == 5){
			m_Sounds[(int)SOUNDS_NAME.BIG_PEARL].Play();
		}
		else{
			m_Sounds[m_IdPearlSound].Play();
			// Small pearls step through PEARL_1 to PEARL_8 and stay on PEARL_8; the one-second
			// timer set below restarts the series once UpdateGame runs it out.
			m_IdPearlSound = Mathf.Min(m_IdPearlSound+1, (int)SOUNDS_NAME.PEARL_8);
		}
		m_TimerPearl = 1.0f;

		m_NbCurrentBonus += nbPearl;		
	}
	/// <summary>
	/// Picks the entry animation from |m_AngleSaved|: up to 50 degrees and above 310 use entry 0,
	/// up to 130 entry 2, up to 230 entry 1, and up to 310 entry 3.
	/// </summary>
	private void ChooseAnimationDiving()
	{
		float angle = Mathf.Abs(m_AngleSaved);
		if(angle <= 50.0f){
			animation.CrossFade(m_NameArrived[0]);
		}
		else if(Mathf.Abs(m_AngleSaved) <= 130.0f){
			animation.CrossFade(m_NameArrived[2]);
		}
		else if(Mathf.Abs(m_AngleSaved) <= 230.0f){
			animation.CrossFade(m_NameArrived[1]);
		}
		else if(Mathf.Abs(m_AngleSaved) <= 310.0f){
			animation.CrossFade(m_NameArrived[3]);
		}
		else{
			animation.CrossFade(m_NameArrived[0]);
		}
	}

	/// <summary>
	/// Scores the jump at water entry and updates tries, pearls and the run score. Example with a
	/// 2-flip front action, a 1-flip back action, a non-roll dive, m_MultScore 1 and m_PurcentScore
	/// 0.55: the target is (3000 + 200) * 0.55 = 1760.
	/// </summary>
	private void ComputeScore()
	{
		// compute current score
		m_TempScore = 0;
		m_ScoreTotal = 0.0f;
		m_BonusScore = 0;

		// SCORE TOTAL
		for(int i=0; i<NB_OBJECTIVES-1; i++){
			if(m_Actions[i].m_Type != CliffAction.TYPE.NONE){
				m_ScoreTotal += SCORE_PERFECT_FLIP * m_Actions[i].m_NbFlip;
			}
		}
		if(m_ManagerSequences.GetIdDiving() == CliffActionDiving.POS_DIVING.ROLL){
			m_ScoreTotal += SCORE_DIVING_ROLL;
		}
		else{
			m_ScoreTotal += SCORE_DIVING;
		}
		m_ScoreTotal *= m_MultScore * m_PurcentScore;
		m_ScoreTotal = Mathf.FloorToInt(m_ScoreTotal);

		// SCORE OBTENU
		if(m_ManagerSequences.GetNbBonus() + m_ManagerSequences.GetNbBigBonus() > 0 &&
		   m_BonusAllTaken){
			m_BonusScore += 20;
		}

		m_JumpSucceed = true;
		
		// flips
		int scoreByFlip = SCORE_PERFECT_FLIP;
		// More than 6 roll releases lower the value of each flip from 1000 to 700.
		if(m_ComptOpening > 6)
			scoreByFlip = SCORE_FLIP;

		int totalFlips = 0;
		bool perfectScore = true;
		for(int i=0; i<NB_OBJECTIVES-1; i++){
			if(m_Actions[i].m_Type != CliffAction.TYPE.NONE &&
			   m_Actions[i].m_NbFlip > 0){
				totalFlips += m_Actions[i].m_NbFlip;
				int nbFlip = 0;
				if(m_Actions[i].m_Type == CliffAction.TYPE.FRONT_FLIP){
					nbFlip = m_NbFrontFlip;
				}
				else{
					nbFlip = m_NbBackFlip;
				}
				// Extra turns still validate the action, but the perfect bonus needs the exact
				// count.
				if(nbFlip >= m_Actions[i].m_NbFlip){
					m_ValidateObjective[i] = true;
					m_ScoreObjective[i] = scoreByFlip*m_Actions[i].m_NbFlip * m_MultScore; 
					m_TempScore += m_ScoreObjective[i];
					// perfect score
					float angle = m_AngleFlip[0];
					if(m_Actions[i].m_Type == CliffAction.TYPE.FRONT_FLIP){
						angle = m_AngleFlip[1];
					}
					angle = Mathf.Abs(angle);
					// m_AngleFlip[0] belongs to back flips and [1] to front flips; an unrecorded 0
					// also counts as perfect.
					if(angle == 0.0f || angle <= ANGLE_PERFECT){
						if(nbFlip == m_Actions[i].m_NbFlip)
						{
							m_PerfectObjective[i] = true;
							m_ScoreObjective[i] += SCORE_BONUS_PERFECT;
							m_TempScore += SCORE_BONUS_PERFECT;
						}
						else
						{
							m_PerfectObjective[i] = false;
							perfectScore = false;
						}
					}
					else{
						m_PerfectObjective[i] = false;
						perfectScore = false;
					}
				}
			}
		}
		// Any turn beyond the required total, in either direction, rules out the perfect bonus.
		if(totalFlips != m_NbFrontFlip + m_NbBackFlip){
			perfectScore = false;
		}

		// diving
		if(m_ManagerSequences.GetIdDiving() == CliffActionDiving.POS_DIVING.ROLL){
			if(m_DivingRoll){
				m_ValidateObjective[2] = true;
				m_PerfectObjective[2] = true;
				m_ScoreDiving = SCORE_DIVING_ROLL*m_MultScore;
				m_TempScore += m_ScoreDiving;
				m_Objectives[2].StartAnimation();
			}
			else{
				m_ValidateObjective[2] = false;
				m_JumpSucceed = false;
				perfectScore = false;
			}
		}
		else if(Mathf.Abs(m_AngleDiving) < ANGLE_MAX){
			// Linear falloff: 15 degrees gives 200 - 15 * 200 / 60 = 150, times m_MultScore; an
			// angle under ANGLE_PERFECT is also perfect.
			m_ScoreDiving = (int)(SCORE_DIVING - Mathf.Abs(m_AngleDiving) * (SCORE_DIVING/ANGLE_MAX)) * m_MultScore;
			m_TempScore += m_ScoreDiving;
			m_ValidateObjective[2] = true;
			m_Objectives[2].StartAnimation();
			if(Mathf.Abs(m_AngleDiving) < ANGLE_PERFECT){
				m_PerfectObjective[2] = true;
			}
		}
		else{
			perfectScore = false;
			m_JumpSucceed = false;
			m_ValidateObjective[2] = false;
		}

		// bonus
		if(perfectScore){
			// Only when every part was perfect, each perfect objective adds 150 times the
			// multiplier.
			for(int i=0; i<NB_OBJECTIVES; i++){
				if(m_PerfectObjective[i]){
					m_BonusScore += BONUS_PERFECT * m_MultScore;
				}
			}
		}

		// validate 
		if(m_JumpSucceed && m_TempScore >= m_ScoreTotal){
			m_Sounds[(int)SOUNDS_NAME.MOVE_VALID].Play();
			// The first and second try bonuses depend on m_NbTries, which starts at GetNbTries and
			// so already counts completed jump sets.
			if(m_NbTries == 1){
				m_BonusScore += SCORE_FIRST_TRY;
			}
			else if(m_NbTries == 2){
				m_BonusScore += SCORE_SECOND_TRY;
			}
			m_NbPearls += m_NbCurrentBonus;
			m_Score += Mathf.FloorToInt(m_TempScore + m_NbCurrentBonus + m_BonusScore);
			m_ValueOnPlank = m_Score;
		}
		else{
			// A failed dive zeroes the points shown; a dive that succeeded but fell short of the
			// target keeps them for display.
			if(!m_JumpSucceed){
				m_TempScore = 0.0f;
				m_NbCurrentBonus = 0;
				m_BonusScore = 0;
			}
			// Counts the try as used; DrawScore then retries or ends the run.
			m_NbTries++;
		}

		// In adventure mode the objective flag clears once the run score meets the objective.
		if(m_ObjNotDone && m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Adventure && 
		   m_GlobalData.IsObjectiveComplete(Mathf.FloorToInt(m_Score)))
			m_ObjNotDone = false;
	}

	// overriding PlayerMain methods
	public override void Pause()
	{
		base.Pause();
		m_SplashEmitter.Pause(false);

		// Speeds are saved in enumeration order and set to zero; Resume restores them in the same
		// order.
		m_AnimSpeedSaved.Clear();
		foreach(AnimationState state in animation){
			m_AnimSpeedSaved.Add(state.speed);
			state.speed = 0.0f;
		}
	}
	public override void Resume()
	{
		base.Resume();
		// The splash resumes only if it had already started playing.
		if(m_SplashEmitter.time > 0.0f)
			m_SplashEmitter.Play(false);
		
		int i = 0;
		foreach(AnimationState state in animation){
			state.speed = (float)m_AnimSpeedSaved[i];
			i++;
		}
	}

	/// <summary>
	/// Moves the spawn point and the character to the sequence height plus HERO_HEIGHT, keeping x
	/// and z.
	/// </summary>
	private void ApplyHeight()
	{
		Vector3 spawnPoint = m_SpawnPoint;
		spawnPoint.y = GetHeight() + HERO_HEIGHT;
		m_SpawnPoint = spawnPoint;
		m_transform.position = spawnPoint;
	}
	public float GetHeight()
	{
		return m_ManagerSequences.GetHeight();
	}
	/// <summary>
	/// Moves the try to STAND, where a rotation button starts the jump.
	/// </summary>
	public void EndScrollCamera()
	{
		ChangeState(STATE.STAND);
	}

	public override void ChangeMainState(MAIN_STATE newState){
		// Every main state change restarts the 0.5 second delay before the camera scroll can be
		// skipped.
		m_WaitTime = 0.5f;
		// Leaving the tutorial starts the first try: ResetTry passes through WAIT, then the base
		// class enters GAME.
		if(m_MainState == MAIN_STATE.TUTO && newState == MAIN_STATE.GAME){
			ResetTry();
		}
		base.ChangeMainState(newState);
		
	}




}
