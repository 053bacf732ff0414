/*
 * Runs a slingshot minigame over a sequence of levels. The player drags the current coconut back
 * from its resting point, and on release ThrowCoconut turns that pull into a force for the
 * coconut. A state field drives Update from THROW to WATCH, then either to the next coconut or to
 * WAIT_MOVE, and on to SHOW_WON, GAME_OVER or FINAL_RESULT; OnGUI draws the result, retry and end
 * screens for those last states. Other scripts report pickups through AddPearl, which can end a
 * level at once, and call StopDots to stop the trajectory trail. m_IdCurrentThrow indexes
 * m_Coconuts and m_IdCurrentLevel indexes m_Levels, and Start must run before Reset or NextLevel
 * because it builds the dot array, elastic references and position list they use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ThrowGame : MainGame
{
	/// <summary>
	/// Each value is an index into m_Sounds, so the inspector order of that array must match.
	/// PEARL_1 to PEARL_8 are consecutive, which lets AddPearl step through them by adding 1 to an
	/// int.
	/// </summary>
	private enum SOUNDS_NAME
	{
		BIG_PEARL = 0,
		PEARL_1,
		PEARL_2,
		PEARL_3,
		PEARL_4,
		PEARL_5,
		PEARL_6,
		PEARL_7,
		PEARL_8,
		BEND,
		COLLISION_SAND_1,
		COLLISION_SAND_2,
		COLLISION_WOOD,
		FLY,
		THROW_1,
		THROW_2,
		LAST_PEARL,
	}

	/// <summary>
	/// Update handles THROW, WATCH, WAIT_MOVE and SHOW_WON each frame, while RESULT, FINAL_RESULT
	/// and GAME_OVER are only acted on by OnGUI through its buttons.
	/// </summary>
	private enum THROW_STATE
	{
		THROW = 0,
		WATCH,
		WAIT_MOVE,
		SHOW_WON,
		RESULT,
		FINAL_RESULT,
		GAME_OVER
	}

	/*************************VARIABLE PRIVE*********************/
	private Vector3 m_Force;
	/// <summary>
	/// Index into m_Coconuts of the coconut being aimed, from 0 to NB_MAX_THROW - 1; every coconut
	/// is placed at coconut 0's stored start pose.
	/// </summary>
	private int m_IdCurrentThrow;
	private int m_IdCurrentLevel;
	/// <summary>
	/// Index of the last coconut released. It is still 0 at win time only when the first coconut
	/// won the level, which doubles the level's pearls in UpdateShowWon and shows the X2 row in
	/// DrawResult.
	/// </summary>
	private int m_IdThrown;
	/// <summary>
	/// True from an accepted press (see IsPointApprouved) until the release that throws.
	/// </summary>
	private bool m_Touch;

	/// <summary>
	/// World position of the coconut when a drag began; Vector3.zero means no drag has started yet
	/// and is tested as that marker in UpdateThrow.
	/// </summary>
	private Vector3 m_StartPoint;

	// fixed z start value of the coconut before effect // posZ prime a partir duquel on doit positionner la noix de coco avant le lancer
	private float m_PosZCoconut;
	// array of position gived by the dotted ///tableau des positions données par les points du trajet
	private List<Vector3> m_PosArrayWorld;

	/// <summary>
	/// While true, UpdateWatch keeps recording trajectory points; StopDots clears it during WATCH.
	/// </summary>
	private bool m_DrawDotted;

	/// <summary>
	/// Children of the scene object "Dots", reused as trail markers; its length caps how many can
	/// be shown.
	/// </summary>
	private GameObject[] m_Dots;

	// levels composing the minigame
	[SerializeField]
	private Level[] m_Levels;
	/// <summary>
	/// Number of AddPearl calls this level, compared against the level's GetPearlsCount to detect
	/// that every pickup is taken.
	/// </summary>
	private int m_NbPearlCurrentLevel;
	/// <summary>
	/// Sum of pearl values collected this level, compared against the level's pearlsToGet for the
	/// win test and the HUD colour.
	/// </summary>
	private int m_CurrentNbPearls;

	private THROW_STATE m_State;
	/// <summary>
	/// Seconds spent in WATCH since the release; ChooseNext runs once it passes TIME_BETWEEN_THROW.
	/// </summary>
	private float m_TimeBetweenThrow;

	private GameObject m_Elastic;

	private Transform m_ElasticTransform;
	private Vector3 m_ElasticStartScale;

	/// <summary>
	/// While dragging, this holds the negated elastic rotation angle; after release ElasticMove
	/// uses it as a sine phase in degrees, so the first wobble depends on the drag angle.
	/// </summary>
	private float m_ElasticAngle;
	/// <summary>
	/// Amplitude of the elastic wobble after release, seeded with the stretched scale from the drag
	/// and shrunk by ElasticMove each cycle.
	/// </summary>
	private float m_MultSin;

	/// <summary>
	/// Seconds left to stay in SHOW_WON before moving to a result state.
	/// </summary>
	private float m_TimerShowWon;

	// all coconuts present in each level
	public ThrowCoconut[] m_Coconuts;

	// all gameObjects to move affected by the physic moteur
	private List<Rigidbody> m_MovableObjects;

	/// <summary>
	/// Index into m_Sounds of the next small-pearl sound; it climbs from PEARL_1 up to PEARL_8 and
	/// returns to PEARL_1 once m_TimerPearl runs out.
	/// </summary>
	private int m_IdPearlSound;
	/// <summary>
	/// Seconds left in the pickup combo; Update counts it down in every state.
	/// </summary>
	private float m_TimerPearl;

	// sounds => define by the list in SOUNDS_NAME
	public AudioSource[] m_Sounds;

	// backgrounds
	public Texture2D m_TXBackgroundScore;
	public Texture2D m_TXBamboo;

	// GUI rects
	private Rect m_RectBackgroundScore;
	private Rect m_RectTitleScore;

	// rect pearls
	private Rect m_RectWonPearl;
	private Rect m_RectBonusPearl;
	private Rect m_RectTotalPearl;

	// rect score
	private Rect m_RectScorePearl;
	private Rect m_RectScoreBonusPearl;
	private Rect m_RectScoreTotalPearl;

	// rect buttons
	private Rect m_RectButtonOk;
	private Rect m_RectGameOverY;
	private Rect m_RectGameOverN;

	// rect bambboo
	private Rect m_RectBamboo1;
	private Rect m_RectBamboo2;
	private Rect m_RectBambooMiddle;

	private Rect m_RectScoreTXPearl;

	// Styles
	protected GUIStyle GUIStyleScoreTitleText;
	protected GUIStyle GUIStyleScoreText;
	protected GUIStyle GUIStyleScoreTextRight;
	protected GUIStyle GUIStyleGameOver;
	protected GUIStyle GUIStyleOK;
	protected GUIStyle ScoreRightBigTextStyle;

	// max throw possible / max possible dist to throw a coconut / force of the throw
	private int NB_MAX_THROW = 3;
	/// <summary>
	/// Longest pull, in world units, from m_StartPoint; farther drags are clamped onto this radius.
	/// </summary>
	private float DIST_MAX = 1.8f;
	/// <summary>
	/// Scale from pull distance to force: a pull of (-1, -0.5) from the start point gives a force
	/// of (8, 4).
	/// </summary>
	private float MULT_FORCE = 8.0f;

	private float TIME_BETWEEN_THROW = 1.0f;

	// retry
	private int m_NbRetry = 0;
	/// <summary>
	/// Share of the running total taken to retry: with 250 pearls the cost is ceil(100) = 100.
	/// </summary>
	private float PURCENT_PEARL_RETRY= 0.4f;
	// bonus if retried after a lost
	private int BONUS_END = 500;

	//maximum number of retry
	private int NB_MAX_RETRY = 3;


	/*****************************Method************************/
	public override void Start()
	{
		// Base setup runs first, then the minigame caches scene objects by name and resets all
		// per-level counters.
		base.Start();
		
		// ElasticMove advances its phase by a fixed 23 degrees per frame, so the wobble speed
		// depends on this frame rate.
		Application.targetFrameRate = 60;
		Physics.gravity = new Vector3( 0.0f, -9.81f, 0.0f );

		// used by HUD
		m_IsPearls = true;
		
		// init
		m_MovableObjects = new List<Rigidbody>();

		// level init
		// all dots to draw trajectory
		GameObject dotsFile = GameObject.Find( "Dots" );
		// The dots are taken in child order and all hidden until a throw records trajectory
		// points.
		m_Dots = new GameObject[ dotsFile.transform.childCount ];
		for ( int i = 0; i < m_Dots.Length; i++ )
		{
			m_Dots[i] = dotsFile.transform.GetChild( i ).gameObject;
			m_Dots[i].active = false;
		}

		// elastic cure general
		m_Elastic = GameObject.Find( "Elastic" );
		m_ElasticTransform = m_Elastic.transform;
		m_ElasticStartScale = m_ElasticTransform.localScale;

		m_ElasticAngle = 0.0f;
		m_MultSin = 1.0f;

		m_PosArrayWorld = new List<Vector3>();
		m_StartPoint = Vector3.zero;
		// Depth of the first coconut from the camera, used as the z of screen points so
		// ScreenToWorldPoint lands on the coconut's plane.
		m_PosZCoconut = m_Coconuts[0].GetPosition().z - Camera.main.transform.position.z;

		// state init
		m_State = THROW_STATE.THROW;

		// current init
		m_IdCurrentThrow = 0;
		m_IdCurrentLevel = 0;
		m_NbPearlCurrentLevel = 0;
		m_CurrentNbPearls = 0;
		m_IdThrown = 0;

		m_Touch		= false;
		m_DrawDotted= true;

		m_TimerShowWon = 0.0f;
		m_TimeBetweenThrow = 0;

		m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;
		m_TimerPearl = 0.0f;

		m_NbRetry = 0;

		// Show the first map
		m_Levels[m_IdCurrentLevel].SetActiveRecursively( true );

		// ScaleGUI
		InitGUI();
		if ( m_isUITK )
		{
			InitUIToolKitTop();
		}
		m_labelsHidden = true;
	}

	private void InitGUI()
	{
		// BackgroundScore
		// background/title score
		float mult = Convert.ToSingle( m_TXBackgroundScore.width ) / m_TXBackgroundScore.height;
		// The score background keeps its texture's aspect at 97% of screen height: a 1024x768
		// texture on a 480-pixel-high screen gives mult 1.333, height 465.6 and width 620.8,
		// centred horizontally.
		float width = Screen.height * 0.97f * mult;
		m_RectBackgroundScore = new Rect( ( Screen.width - width ) / 2, Screen.height * 0.01f, width, Screen.height * 0.97f );
		m_RectTitleScore = new Rect( m_RectBackgroundScore.x, Screen.height * 0.02f, width, Screen.height * 0.20f );

		// rect pearl infos
		m_RectWonPearl = new Rect( m_RectBackgroundScore.x + Screen.width * 0.05f, Screen.height * 0.15f, Screen.width * 0.3f, Screen.height * 0.2f );
		m_RectBonusPearl = new Rect( m_RectBackgroundScore.x + Screen.width * 0.05f, Screen.height * 0.35f, Screen.width * 0.3f, Screen.height * 0.2f );
		m_RectTotalPearl = new Rect( m_RectBackgroundScore.x + Screen.width * 0.05f, Screen.height * 0.55f, Screen.width * 0.3f, Screen.height * 0.2f );

		// rect score pearl
		m_RectScorePearl = new Rect( m_RectBackgroundScore.x + Screen.width * 0.23f, Screen.height * 0.15f, Screen.width * 0.15f, Screen.height * 0.2f );
		m_RectScoreBonusPearl = new Rect( m_RectBackgroundScore.x + Screen.width * 0.23f, Screen.height * 0.35f, Screen.width * 0.15f, Screen.height * 0.2f );
		m_RectScoreTotalPearl = new Rect( m_RectBackgroundScore.x + Screen.width * 0.23f, Screen.height * 0.55f, Screen.width * 0.15f, Screen.height * 0.2f );

		// ok button
		m_RectButtonOk = new Rect( Screen.width * 0.42f, Screen.height * 0.72f, Screen.width * 0.3f, Screen.height * 0.22f );

		// game over buttons
		m_RectGameOverY = new Rect( Screen.width * 0.33f, Screen.height * 0.55f, Screen.width * 0.35f, Screen.height * 0.11f );
		m_RectGameOverN = new Rect( Screen.width * 0.33f, Screen.height * 0.7f, Screen.width * 0.35f, Screen.height * 0.11f );

		// BAMBOO
		mult = Convert.ToSingle( m_TXBamboo.width ) / m_TXBamboo.height;
		// Bamboo dividers are a fixed 2.5% of screen height tall, with the width scaled by the
		// texture's aspect ratio.
		m_RectBamboo1 = new Rect( m_RectBackgroundScore.x + Screen.width * 0.025f, Screen.height * 0.35f, Screen.height * 0.025f * mult, Screen.height * 0.025f );
		m_RectBamboo2 = new Rect( m_RectBackgroundScore.x + Screen.width * 0.025f, Screen.height * 0.55f, Screen.height * 0.025f * mult, Screen.height * 0.025f );
		m_RectBambooMiddle = new Rect( m_RectBackgroundScore.x + Screen.width * 0.025f, Screen.height * 0.45f, Screen.height * 0.025f * mult, Screen.height * 0.025f );

		// PEARL
		mult = Convert.ToSingle( m_TXPearl.width ) / m_TXPearl.height;
		m_RectScoreTXPearl = new Rect( Screen.width * 0.65f, Screen.height * 0.2f, Screen.height * 0.1f * mult, Screen.height * 0.1f );
	}

	// used to reload the game
	public override void Reset()
	{
		// Restarts the run from the first level, with all coconuts active and the retry count back
		// at 0.
		base.Reset();
		for ( int i = 0; i < m_Coconuts.Length; i++ )
		{
			m_Coconuts[i].gameObject.active = true;
		}
		// current init
		m_IdCurrentThrow		= 0;
		// m_IdCurrentThrow must be 0 before this call so that coconut 0 is placed and the state
		// returns to THROW.
		InitCoconut();

		m_IdThrown				= 0;
		m_NbPearlCurrentLevel	= 0;
		m_CurrentNbPearls		= 0;

		m_TimerShowWon = 0.0f;

		m_NbRetry = 0;

		m_Levels[m_IdCurrentLevel].SetActiveRecursively( false );
		m_IdCurrentLevel = 0;
		m_Levels[m_IdCurrentLevel].SetActiveRecursively( true );

		// The dots are un-rotated as well as hidden because UpdateWatch rotates them relative to
		// their current rotation.
		for ( int i = 0; i < m_Dots.Length; i++ )
		{
			m_Dots[i].transform.rotation = Quaternion.identity;
			m_Dots[i].active = false;
		}
		m_PosArrayWorld.Clear();
	}

	private void InitCoconut()
	{
		// Every coconut is placed at coconut 0's stored start pose, so each throw in a level
		// starts from the same spot.
		m_Coconuts[m_IdCurrentThrow].PlaceForThrow( m_Coconuts[0].m_StartPosition, m_Coconuts[0].m_StartRotation );
		m_ElasticTransform.localScale = m_ElasticStartScale;
		m_ElasticTransform.rotation = Quaternion.identity;

		// Putting the state back to THROW and clearing m_StartPoint makes the next press start a
		// fresh drag.
		m_State = THROW_STATE.THROW;

		m_Touch = false;

		m_StartPoint = Vector3.zero;
		
		m_DrawDotted = true;

		m_TimeBetweenThrow = 0;

		m_TimerPearl = 0.0f;

		m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;

		m_MultSin = 1.0f;

		m_ElasticAngle = 0.0f;
	}

	public void NextLevel()
	{
		// This moves to m_IdCurrentLevel + 1, so the caller must ensure that index exists in
		// m_Levels. DrawGameOver decrements first so that the same level is replayed.
		m_IdCurrentThrow = 0;
		m_IdThrown = 0;
		m_NbPearlCurrentLevel = 0;
		m_CurrentNbPearls = 0;
		m_TimeBetweenThrow = 0.0f;

		m_Won = false;
		m_State = THROW_STATE.THROW;
		for ( int i = 0; i < m_Coconuts.Length; i++ )
		{
			m_Coconuts[i].gameObject.active = true;
			m_Coconuts[i].Reset();
		}
		InitCoconut();

		// After the retry path decrements level 0 to -1 there is no level to disable, so this
		// guard skips the deactivation.
		if ( m_IdCurrentLevel >= 0 )
		{
			m_Levels[m_IdCurrentLevel].SetActiveRecursively( false );
		}
		m_IdCurrentLevel++;
		m_Levels[m_IdCurrentLevel].SetActiveRecursively( true );

		// Sends "Reset" to every component on the new level's hierarchy so its objects return to
		// their starting state.
		m_Levels[m_IdCurrentLevel].BroadcastMessage( "Reset" );

		for ( int i = 0; i < m_Dots.Length; i++ )
		{
			m_Dots[i].transform.rotation = Quaternion.identity;
			m_Dots[i].active = false;
		}
		m_PosArrayWorld.Clear();
	}


	// Update is called once per frame
	void Update()
	{
		// While paused, both the state machine and the pearl combo timer freeze.
		if ( m_IsPaused )
		{
			return;
		}

		// game part
		if ( m_MainState == MAIN_STATE.GAME )
		{
			switch ( m_State )
			{
				case THROW_STATE.THROW:
					{
						UpdateThrow();
					}
					break;
				case THROW_STATE.WATCH:
					{
						UpdateWatch();
					}
					break;
				case THROW_STATE.WAIT_MOVE:
					{
						UpdateWaitMove();
					}
					break;

				case THROW_STATE.SHOW_WON:
					{
						UpdateShowWon();
					}
					break;
			}
		}

		// pearl timer
		if ( m_TimerPearl > 0 )
		{
			m_TimerPearl -= Time.deltaTime;
			if ( m_TimerPearl <= 0 )
			{
				m_IdPearlSound = (int)SOUNDS_NAME.PEARL_1;
			}
		}
	}

	private void UpdateThrow()
	{
		Vector3 currentPoint = Vector3.zero;

		
		// On mobile only the first touch is read. A release throws only if a drag start was
		// captured, because the start point is set one frame after the press.
		if ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android )
		{
			if ( Input.touchCount > 0 )
			{
				if ( Input.touches[0].phase == TouchPhase.Began && IsPointApprouved( Input.touches[0].position ) )
				{
					m_Touch = true;
				}
				else if ( Input.touches[0].phase == TouchPhase.Ended && m_Touch )
				{
					m_Touch = false;
					if ( m_StartPoint != Vector3.zero )
					{
						ThrowCoconut();
					}
				}
				// The touch position is tagged with the coconut's depth so it can later be turned
				// into a world point on the coconut's plane.
				currentPoint = new Vector3( Input.touches[0].position.x, Input.touches[0].position.y, m_PosZCoconut );
			}
		}
		// PC Web
		else
		{
			// With a mouse, the position is only tracked while the button is held after an
			// accepted press.
			if ( !m_Touch )
			{
				if ( Input.GetMouseButtonDown( 0 ) && IsPointApprouved( Input.mousePosition ) )
				{
					m_Touch = true;
				}
			}
			else
			{
				if ( Input.GetMouseButtonUp( 0 ) )
				{
					m_Touch = false;
					ThrowCoconut();
				}
				currentPoint = new Vector3( Input.mousePosition.x, Input.mousePosition.y, m_PosZCoconut );
			}
		}

		// draw
		if ( m_Touch )
		{
			// quand doit pas dessiner
			if ( m_StartPoint == Vector3.zero )
			{
				m_StartPoint = m_Coconuts[m_IdCurrentThrow].m_Transform.position;

				m_Sounds[(int)SOUNDS_NAME.BEND].Play();
			}
			else
			{

				currentPoint = Camera.main.ScreenToWorldPoint( currentPoint );
				float dist = Vector3.Distance( m_StartPoint, currentPoint );
				// The pull is clamped to a circle: from start (0,0), a point at (3,4) is 5 away
				// and is moved to (1.08,1.44) at distance 1.8.
				if ( dist > DIST_MAX )
				{
					Vector3 dir = currentPoint - m_StartPoint;
					dir.Normalize();
					currentPoint = m_StartPoint + dir * DIST_MAX;
					dist = DIST_MAX;
					m_Sounds[(int)SOUNDS_NAME.BEND].Stop();
				}

				// shoot
				currentPoint.z = 0.0f;
				m_Coconuts[m_IdCurrentThrow].m_Transform.position = currentPoint;

				// elastic
				float size = dist * 0.55f;
				size = Mathf.Max( size, m_ElasticStartScale.x );
				m_ElasticTransform.localScale = new Vector3( size, 1.0f, 1.0f );
				m_MultSin = size;

				Vector3 direction = currentPoint - m_StartPoint;
				// Vector3.Angle is unsigned (0 to 180), so the y sign of the pull extends it to
				// the range -180 to 180.
				float angle = Vector3.Angle( direction, Vector3.right );

				if ( direction.y < 0 )
				{
					angle *= -1;
				}

				m_ElasticAngle = -angle;

				// Rotation is reset before Rotate because Rotate adds to the current rotation
				// instead of replacing it.
				m_ElasticTransform.rotation = Quaternion.identity;
				m_ElasticTransform.Rotate( Vector3.forward, angle );

				// coconut
				m_Coconuts[m_IdCurrentThrow].m_Transform.rotation = Quaternion.identity;
				m_Coconuts[m_IdCurrentThrow].m_Transform.Rotate( Vector3.forward, angle );
			}
		}
	}

	private bool IsPointApprouved( Vector2 point )
	{
		// Screen y counts up from the bottom, so presses in the top fifth of the screen never
		// start a drag.
		if ( point.y < ( Screen.height * 0.8f ) )
		{
			return( true );
		}
		return( false );
	}

	private void UpdateWatch()
	{
		// wait to watch the trajectory
		if ( m_DrawDotted == true )
		{
			// With no recorded point yet, distance is measured from the coconut's start position.
			Vector3 lastPoint = m_Coconuts[m_IdCurrentThrow].m_StartPosition;
			if ( m_PosArrayWorld.Count > 0 )
			{
				lastPoint = m_PosArrayWorld[m_PosArrayWorld.Count - 1];
			}
			// A point is recorded each time the coconut has moved at least 0.5 units since the
			// previous one, so dot spacing follows distance rather than time.
			if ( Vector3.Distance( m_Coconuts[m_IdCurrentThrow].GetPosition(), lastPoint ) >= 0.5f )
			{
				m_PosArrayWorld.Add( m_Coconuts[m_IdCurrentThrow].GetPosition() );
				int idDot = m_PosArrayWorld.Count - 1;
				// Index 0 is never shown, and points beyond m_Dots.Length - 2 are recorded but get
				// no dot.
				if ( m_PosArrayWorld.Count < m_Dots.Length && idDot != 0 )
				{
					m_Dots[idDot].active = true;
					m_Dots[idDot].transform.position = m_PosArrayWorld[idDot];
					// The direction points back toward the previous point; its angle from up,
					// signed by x, turns the dot to lie along the path.
					Vector3 direction = lastPoint - m_Coconuts[m_IdCurrentThrow].GetPosition();
					// rotation
					float angle = Vector3.Angle( Vector3.up, direction );

					if ( direction.x > 0 )
					{
						angle *= -1;
					}
					m_Dots[idDot].transform.Rotate( Vector3.forward, angle );
				}
			}
		}

		// The elastic keeps wobbling for the whole time spent in WATCH.
		ElasticMove();


		// wait next throw
		m_TimeBetweenThrow += Time.deltaTime;
		if ( m_TimeBetweenThrow > TIME_BETWEEN_THROW )
		{
			ChooseNext();
		}
	}

	private void ElasticMove()
	{
		// move element
		float limit = 0.2f;
		float increase = 23.0f;

		if ( m_MultSin >= limit )
		{
			float amplitude = Mathf.Sin( Mathf.Deg2Rad * m_ElasticAngle );
			m_ElasticAngle += increase;
			m_ElasticTransform.localScale = new Vector3( amplitude * m_MultSin, 1.0f, 1.0f );

			if ( Mathf.Sin( Mathf.Deg2Rad * m_ElasticAngle ) < 0.0f )
			{
				if ( amplitude > 0.0f )
				{
					m_MultSin -= limit * m_MultSin;
				}
			}
		}

	}

	private void UpdateWaitMove()
	{
		// check if a coconut is always here => if yes then check for moving object
		// else go to show last lvl and check for next lvl
		bool stillMoving = false;
		int idCoco = 0;
		while( !stillMoving && idCoco < m_Coconuts.Length )
		{
			if ( m_Coconuts[idCoco].gameObject.active )
			{
				stillMoving = true;
			}
			else
			{
				idCoco++;
			}
		}

		if ( stillMoving )
		{
			return;
		}


		// check for moving object
		stillMoving = false;
		int i = 0;
		// Next it waits until every rigidbody gathered by InitMovableObjects has slowed to 0.1
		// units per second or less.
		while( !stillMoving && i < m_MovableObjects.Count )
		{
			if ( m_MovableObjects[i].velocity.magnitude > 0.1f )
			{
				stillMoving = true;
			}
			else
			{
				i++;
			}
		}

		if ( !stillMoving )
		{
			// test win
			if ( m_CurrentNbPearls >= m_Levels[m_IdCurrentLevel].pearlsToGet )
			{
				m_Won = true;
				m_TimerShowWon = 2.0f;
				m_State = THROW_STATE.SHOW_WON;
				m_Musics[(int)MUSICS_NAME.BEST_SCORE].Play();
			}
			// test lost
			else
			{
				// A loss freezes the pause object, and GAME_OVER or FINAL_RESULT then waits for a
				// button in OnGUI.
				m_PauseObject.FreezePause();

				// si before retrying
				if ( m_NbRetry < NB_MAX_RETRY )
				{
					m_State = THROW_STATE.GAME_OVER;
					m_Musics[(int)MUSICS_NAME.GAME_OVER].Play();
				}
				// else show final selon
				else
				{
					m_State = THROW_STATE.FINAL_RESULT;
				}
			}
		}
	}

	private void UpdateShowWon()
	{
		// Timer to display win
		if ( m_TimerShowWon > 0.0f )
		{
			// The won state stays on screen for the 2 seconds set by whoever entered SHOW_WON.
			m_TimerShowWon -= Time.deltaTime;
		}
		else
		{
			m_TimerShowWon = 0.0f;

			// calcul if won
			if ( m_IdThrown == 0 )
			{
				m_NbPearls += m_CurrentNbPearls;
			}

			// if not end, go to next result
			if ( ( m_IdCurrentLevel + 1 ) < m_Levels.Length )
			{
				m_State = THROW_STATE.RESULT;
			}
			// else go to final result
			else
			{
				m_State = THROW_STATE.FINAL_RESULT;
				m_Musics[(int)MUSICS_NAME.BEST_SCORE].Play();
				if( m_GlobalData != null )
				{
					m_GlobalData.UnlockAchievement(14);
				}
			}
		}
	}

	private void ChooseNext()
	{
		// With NB_MAX_THROW at 3, coconuts 0, 1 and 2 are thrown in turn, and after the third the
		// game waits for the scene to settle.
		if ( !m_Won ) // test if not won => send new coconut
		{
			if ( m_IdCurrentThrow < ( NB_MAX_THROW - 1 ) )
			{
				m_IdCurrentThrow++;
				InitCoconut();
			}
			// wait objects
			else
			{
				m_State = THROW_STATE.WAIT_MOVE;
				InitMovableObjects();
			}
		}
	}

	private void InitMovableObjects()
	{
		// Gathers the rigidbodies of every MovingObject present when WAIT_MOVE begins.
		MovingObject[] movingObject = FindObjectsOfType( typeof( MovingObject ) ) as MovingObject[];
		m_MovableObjects.Clear();
		for ( int i = 0; i < movingObject.Length; i++ )
		{
			m_MovableObjects.Add( movingObject[i].rigidbody );
		}
	}

	// function called by the scripts
	public void AddPearl( int nbPearls )
	{
		// The running total is raised at pickup time, which is why UpdateShowWon adds the level's
		// pearls once more for its double bonus.
		m_CurrentNbPearls += nbPearls;
		m_NbPearls += nbPearls;
		m_NbPearlCurrentLevel++;

		// if all pearls of the level are taken, the level is won
		if ( m_NbPearlCurrentLevel >= m_Levels[m_IdCurrentLevel].GetPearlsCount() )
		{
			m_Sounds[(int)SOUNDS_NAME.LAST_PEARL].Play();
			m_Won = true;
			m_TimerShowWon = 2.0f;
			m_State = THROW_STATE.SHOW_WON;
			m_Musics[(int)MUSICS_NAME.BEST_SCORE].Play();
		}
		else
		{
			// play sound
			if ( nbPearls == 5 )
			{
				m_Sounds[(int)SOUNDS_NAME.BIG_PEARL].Play();
			}
			else
			{
				m_Sounds[m_IdPearlSound].Play();
				m_IdPearlSound = Mathf.Min( m_IdPearlSound + 1, (int)SOUNDS_NAME.PEARL_8 );
			}

			m_TimerPearl = 1.0f;
		}
	}

	// add start point of the throw and calcul the direction
	private void ThrowCoconut()
	{
		// Kept after the throw so that UpdateShowWon and DrawResult can tell whether the first
		// coconut won.
		m_IdThrown = m_IdCurrentThrow;

		// The force points from the pulled-back coconut toward the anchor, so a pull down and left
		// launches up and right.
		Vector3 direction = m_StartPoint - m_Coconuts[m_IdCurrentThrow].GetPosition();

		// Only x and y are ever assigned, so m_Force keeps z at its default of 0.
		m_Force.x = direction.x * MULT_FORCE;
		m_Force.y = direction.y * MULT_FORCE;

		m_Coconuts[m_IdCurrentThrow].CheckCollision( m_Force );
		m_State = THROW_STATE.WATCH;
		// Clearing the anchor lets UpdateThrow capture a fresh start point for the next coconut.
		m_StartPoint = Vector3.zero;

		m_DrawDotted = true;

		for ( int i = 0; i < m_Dots.Length; i++ )
		{
			m_Dots[i].transform.rotation = Quaternion.identity;
			m_Dots[i].active = false;
		}
		m_PosArrayWorld.Clear();

		// sounds
		if ( UnityEngine.Random.Range(0, 2) == 0 )
		{
			m_Sounds[(int)SOUNDS_NAME.THROW_1].Play();
		}
		else
		{
			m_Sounds[(int)SOUNDS_NAME.THROW_2].Play();
		}

		m_Sounds[(int)SOUNDS_NAME.FLY].Play();
		m_Sounds[(int)SOUNDS_NAME.BEND].Stop();
	}

	// called when we desire to stop the draw
	public void StopDots()
	{
		// Calls outside WATCH are ignored, so a stale call cannot hide the trail of a later throw.
		if ( m_State == THROW_STATE.WATCH )
		{
			m_DrawDotted = false;
		}
	}



	/*********************GUI*****************************/
	public override void OnGUI()
	{
		GUI.skin = m_Skin;

		// The styles are built once, and the null title style marks that they are still missing.
		// When m_GlobalText exists, its sized styles replace the plain ones.
		if ( GUIStyleScoreTitleText == null )
		{
			// score title
			GUIStyleScoreTitleText = new GUIStyle();
			GUIStyleScoreTitleText.alignment = TextAnchor.MiddleCenter;

			// score
			GUIStyleScoreText = new GUIStyle();
			GUIStyleScoreText.alignment = TextAnchor.MiddleLeft;

			// right score
			GUIStyleScoreTextRight = new GUIStyle();
			GUIStyleScoreTextRight.alignment = TextAnchor.MiddleRight;

			// game over style
			GUIStyleGameOver = new GUIStyle();
			GUIStyleGameOver.alignment = TextAnchor.MiddleCenter;

			// ok style
			GUIStyleOK = new GUIStyle();
			GUIStyleOK.alignment = TextAnchor.MiddleCenter;

			// show result
			ScoreRightBigTextStyle = new GUIStyle();
			ScoreRightBigTextStyle.alignment = TextAnchor.MiddleRight;

			// set with the size chosen
			if ( m_GlobalText != null )
			{
				GUIStyleScoreTitleText = m_GlobalText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 15, m_RectTitleScore.width * 0.8f );
				GUIStyleScoreText = m_GlobalText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleLeft, 15, m_RectWonPearl.width);
				GUIStyleScoreTextRight = m_GlobalText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleRight, 15, m_RectWonPearl.width);
				GUIStyleGameOver = m_GlobalText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 20, m_RectTitleScore.width );
				GUIStyleOK = m_GlobalText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 6, m_RectButtonOk.width * 0.9f );

				ScoreRightBigTextStyle = m_GlobalText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleRight, 10, m_RectTXPlank.width * 0.7f );
			}
		}

		// The in-game counter shows collected value over target, turning green once the target is
		// met, and is hidden while a scene change is pending.
		if( SceneToLoad == string.Empty && ! m_labelsHidden)
		{
			// draw plank
			GUI.DrawTexture( new Rect( Screen.width * 0.1f, Screen.height * 0.065f, Screen.width * 0.25f, Screen.height * 0.1f ), m_TXPlank );

			if(m_CurrentNbPearls >= m_Levels[m_IdCurrentLevel].pearlsToGet )
			{
				DrawShadowLabelColored( new Rect( Screen.width * 0.05f, Screen.height * 0.065f, Screen.width * 0.15f, Screen.height * 0.095f ), m_CurrentNbPearls.ToString(), ScoreRightBigTextStyle, Color.green );
			}
			else
			{
				DrawShadowLabel( new Rect( Screen.width * 0.05f, Screen.height * 0.065f, Screen.width * 0.15f, Screen.height * 0.095f ), m_CurrentNbPearls.ToString(), ScoreRightBigTextStyle );
			}
			DrawShadowLabel( new Rect( Screen.width * 0.2f, Screen.height * 0.065f, Screen.width * 0.15f, Screen.height * 0.095f ), " / " + m_Levels[m_IdCurrentLevel].pearlsToGet, ScoreLeftTextStyle );
		}

		base.OnGUI();

		// Once a scene load is requested, no result screens are drawn.
		if ( SceneToLoad != string.Empty )
		{
			return;
		}

	
		switch ( m_State )
		{
			case THROW_STATE.WATCH:
			{
			}
			break;

			// level result
			case THROW_STATE.RESULT:
			{
				m_labelsHidden = true;
				DrawResult();
			}
			break;

			// Return to Menu
			case THROW_STATE.FINAL_RESULT:
			{
				// FINAL_RESULT means either all levels are finished or a loss with no retries
				// left. A win or the retry count decides which screen appears.
				if ( m_Won || m_NbRetry < NB_MAX_RETRY )
				{
					DrawFinalResult();
				}
				else
				{
					DrawGameOverMaxRetry();
				}
			}
			break;

			// GAME OVER
			case THROW_STATE.GAME_OVER:
			{
				DrawGameOver();
			}
			break;
		}

	}

	private void DrawResult()
	{
		GUI.DrawTexture( m_RectBackgroundScore, m_TXBackgroundScore );

		// title
		GUI.DrawTexture( new Rect( m_RectTitleScore.x, m_RectTitleScore.y + m_RectTitleScore.height * 0.125f, m_RectTitleScore.width, m_RectTitleScore.height * 0.75f ), m_TXPlank );
		DrawShadowLabel( m_RectTitleScore, GetText("MiniGame_Throw") + " " + (m_IdCurrentLevel + 1).ToString(), GUIStyleScoreTitleText );

		Rect rectBamboo = m_RectBambooMiddle;

		// A first-throw win shows the X2 bonus row and moves the lower bamboo up. Otherwise a
		// group moves the score row down by a tenth of the screen height, and the matching
		// EndGroup is in the same condition below.
		if ( m_IdThrown == 0 )
		{
			GUI.DrawTexture( m_RectBamboo2, m_TXBamboo );
			// bonus taken
			DrawShadowLabelColored( m_RectBonusPearl, GetText("Game_Bonus"), GUIStyleScoreText, Color.yellow );
			DrawShadowLabelColored( m_RectScoreBonusPearl, "X2", GUIStyleScoreTextRight, Color.yellow );

			// small pearl
			GUI.DrawTexture( new Rect( Screen.width * 0.65f, Screen.height * 0.4f, Screen.height * 0.1f, Screen.height * 0.1f ), m_TXPearl );

			rectBamboo = m_RectBamboo1;
		}
		else
		{
			GUI.BeginGroup( new Rect( 0.0f, Screen.height * 0.1f, Screen.width, Screen.height * 0.9f ) );
		}
		
		DrawShadowLabel( m_RectWonPearl, GetText("InGame_Score"), GUIStyleScoreText );
		DrawShadowLabel( m_RectScorePearl, m_CurrentNbPearls.ToString(), GUIStyleScoreTextRight );

		// small pearl
		GUI.DrawTexture( new Rect( Screen.width * 0.65f, Screen.height * 0.2f, Screen.height * 0.1f, Screen.height * 0.1f ), m_TXPearl );

		if ( m_IdThrown != 0 )
		{
			GUI.EndGroup();
		}

		GUI.DrawTexture( rectBamboo, m_TXBamboo );

		// total
		GUIStyleScoreTitleText.alignment = TextAnchor.MiddleLeft;
		DrawShadowLabel( m_RectTotalPearl, GetText("Game_Throw"), GUIStyleScoreTitleText );
		GUIStyleScoreTitleText.alignment = TextAnchor.MiddleRight;
		DrawShadowLabel( m_RectScoreTotalPearl, FormatNumberText( m_NbPearls), GUIStyleScoreTitleText );
		GUIStyleScoreTitleText.alignment = TextAnchor.MiddleCenter;

		// small pearl
		GUI.DrawTexture( new Rect( Screen.width * 0.65f, Screen.height * 0.6f, Screen.height * 0.1f, Screen.height * 0.1f ), m_TXPearl );

		// draw OK Button
		DrawButtonOK( false );
	}

	// don't count newNbPearls
	private void DrawGameOverMaxRetry()
	{
		GUI.DrawTexture( m_RectBackgroundScore, m_TXBackgroundScore );

		// title
		GUI.DrawTexture( new Rect( Screen.width * 0.33f, Screen.height * 0.055f, Screen.width * 0.35f, Screen.height * 0.13f ), m_TXPlank );
		DrawShadowLabel( m_RectTitleScore, GetText("Game_GameOver"), GUIStyleScoreTitleText);

		// A negative group offset draws the total rows higher on screen than their stored rects.
		GUI.BeginGroup( new Rect( 0.0f, Screen.height * -0.2f, Screen.width, Screen.height * 0.9f ) );
		GUIStyleScoreTitleText.alignment = TextAnchor.MiddleLeft;
		DrawShadowLabel( m_RectTotalPearl, GetText("Game_Throw"), GUIStyleScoreTitleText );
		GUIStyleScoreTitleText.alignment = TextAnchor.MiddleRight;
		DrawShadowLabel( m_RectScoreTotalPearl, m_NbPearls.ToString(), GUIStyleScoreTitleText );

		// small pearl
		m_RectScoreTXPearl.y = Screen.height * 0.6f;
		GUI.DrawTexture( m_RectScoreTXPearl, m_TXPearl );

		GUIStyleScoreTitleText.alignment = TextAnchor.MiddleCenter;
		GUI.EndGroup();

		// draw OK Button
		DrawButtonOK( true );
	}

	private void DrawFinalResult()
	{
		// The completion bonus appears as its own row here, but it is only added to m_NbPearls
		// when OK is pressed in DrawButtonOK.
		GUI.DrawTexture( m_RectBackgroundScore, m_TXBackgroundScore );

		// title
		GUI.DrawTexture( new Rect( Screen.width * 0.33f, Screen.height * 0.055f, Screen.width * 0.35f, Screen.height * 0.13f ), m_TXPlank );
		DrawShadowLabel( m_RectTitleScore, GetText("Game_WellDone"), GUIStyleScoreTitleText );

		GUI.BeginGroup( new Rect( 0.0f, Screen.height * -0.3f, Screen.width, Screen.height * 0.9f ) );
		GUIStyleScoreTitleText.alignment = TextAnchor.MiddleLeft;
		DrawShadowLabel( m_RectTotalPearl, GetText("Game_Throw"), GUIStyleScoreTitleText );
		GUIStyleScoreTitleText.alignment = TextAnchor.MiddleRight;
		DrawShadowLabel( m_RectScoreTotalPearl, m_NbPearls.ToString(), GUIStyleScoreTitleText );

		// small pearl
		m_RectScoreTXPearl.y = Screen.height * 0.6f;
		GUI.DrawTexture( m_RectScoreTXPearl, m_TXPearl );

		GUIStyleScoreTitleText.alignment = TextAnchor.MiddleCenter;
		GUI.EndGroup();

		// bamboo
		GUI.DrawTexture( m_RectBambooMiddle, m_TXBamboo );

		GUI.BeginGroup( new Rect( 0.0f, Screen.height * 0.35f, Screen.width, Screen.height * 0.9f ) );
		DrawShadowLabelColored( m_RectWonPearl, GetText("Game_ThrowCompletionBonus"), GUIStyleScoreText, Color.yellow );
		DrawShadowLabelColored( m_RectScorePearl, BONUS_END.ToString(), GUIStyleScoreTextRight, Color.yellow );

		// small pearl
		m_RectScoreTXPearl.y = Screen.height * 0.2f;
		GUI.DrawTexture( m_RectScoreTXPearl, m_TXPearl );
		GUI.EndGroup();

		// draw OK Button
		DrawButtonOK( true );
	}

	private void DrawButtonOK( bool end )
	{
		// The GUI is turned -20 degrees around the button's centre and turned back by +20 at the
		// end, so the two calls must stay paired for later GUI drawing to stay straight.
		Vector2 pivot = new Vector2( m_RectButtonOk.x + m_RectButtonOk.width / 2, m_RectButtonOk.y + m_RectButtonOk.height / 2 );
		GUIUtility.RotateAroundPivot( -20, pivot );
		if ( DrawShadowButtonColored( m_RectButtonOk, GetText("MainMenu_Ok"), GUIStyleOK, true, Color.green ) )
		{
			// sound
			m_PauseObject.m_SoundValid.audio.Play();
			// After an intermediate level this shows the HUD and advances. At the end it adds the
			// bonus when due, stores the total as diamonds, restores the system sleep timeout,
			// asks for the "Adventure" scene and submits the score to the leaderboard.
			if ( !end )
			{
				m_labelsHidden = false;
				NextLevel();
			}
			else
			{
				// The completion bonus is given when the run ends in a win or without running
				// out of retries.
				if ( m_Won || m_NbRetry < NB_MAX_RETRY )
				{
					m_NbPearls += BONUS_END;
				}

				if ( m_GlobalData )
				{
					// save diamond
					m_GlobalData.AddDiamond((uint) m_NbPearls);
				}

				// disable sleepMode
				Screen.sleepTimeout = SleepTimeout.SystemSetting;

				SceneToLoad = "Adventure";

				// send result for leaderboard
				if ( GameObject.Find("NativeUnityManager") != null && OpenFeint.hasUserApprovedFeint)
				{
					OpenFeint.SubmitHighScore( Mathf.FloorToInt(m_NbPearls), MainGame.m_OpenFeintHighScoreId[4] );
				}
			}
		}
		GUIUtility.RotateAroundPivot( 20, pivot );
	}

	// GUI when the player loose in selon
	private void DrawGameOver()
	{
		GUI.DrawTexture( m_RectBackgroundScore, m_TXBackgroundScore );

		// all text
		GUI.DrawTexture( new Rect( Screen.width * 0.32f, Screen.height * 0.05f, Screen.width * 0.35f, Screen.height * 0.13f ), m_TXPlank );
		DrawShadowLabel( m_RectTitleScore, GetText("Game_GameOver"), GUIStyleScoreTitleText );
		// The offered cost is rounded up, matching what the Yes button deducts.
		DrawShadowLabel( new Rect( Screen.width * 0.3f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.2f ), GetText("Game_ThrowRetry", Mathf.CeilToInt(m_NbPearls * PURCENT_PEARL_RETRY).ToString()) + " ?", GUIStyleGameOver );

		// draw Yes
		GUI.DrawTexture( m_RectGameOverY, m_TXPlank );
		if ( DrawShadowButton( m_RectGameOverY, GetText("MainMenu_Oui"), GUIStyleGameOver, true) )
		{
			// Yes counts a retry and pays the cost: 101 pearls costs ceil(40.4) = 41, leaving 60.
			m_NbRetry++;
			m_PauseObject.UnFreezePause();

			// sound
			m_PauseObject.m_SoundValid.audio.Play();

			m_NbPearls -= Mathf.CeilToInt( m_NbPearls * PURCENT_PEARL_RETRY );

			// Going back one level makes NextLevel's increment reload the level just lost.
			m_IdCurrentLevel--;
			NextLevel();
		}

		// draw No
		GUI.DrawTexture( m_RectGameOverN, m_TXPlank );
		// No keeps the whole total, saves it as diamonds and leaves without the completion bonus.
		if ( DrawShadowButton( m_RectGameOverN, GetText("MainMenu_Non"), GUIStyleGameOver, false) )
		{
			// sound
			m_PauseObject.m_SoundBack.audio.Play();

			if ( m_GlobalData )
			{
				// save diamond
				m_GlobalData.AddDiamond((uint) m_NbPearls);
			}

			// disable sleepMode
			Screen.sleepTimeout = SleepTimeout.SystemSetting;

			SceneToLoad = "Adventure";

			// send result for leaderboard
			if ( GameObject.Find("NativeUnityManager") != null && OpenFeint.hasUserApprovedFeint)
			{
				OpenFeint.SubmitHighScore(Mathf.FloorToInt((float) m_NbPearls), MainGame.m_OpenFeintHighScoreId[4]);
			}
		}
	}
}
