/*
 * Runs the shared life cycle of a mini-game screen: a tutorial panel, the playing phase, a short
 * delay after play ends, and a game-over panel with retry and exit buttons. Awake works out the
 * mini-game index from the scene name stored in GameData, sets default values and computes each
 * on-screen rectangle from the screen size. Start finds the Pause component and the optional UI
 * toolkit, and freezes the game objects. FixedUpdate calls per-state hooks that subclasses
 * override, and ChangeMainState unfreezes play or, on END, records pearls, best score, score text
 * and music. OnGUI draws the HUD and panels, and loads a new scene once SceneToLoad is set.
 */
using UnityEngine;
using System;

public class MainGame : MonoBehaviour {
	/// <summary>
	/// Awake starts in TUTO and OnGUI leaves it for GAME; UpdateBeforeEnd moves BEFORE_END to END
	/// after m_TimerBeforeEnd runs out. ChangeMainState treats WAIT like GAME, but FixedUpdate has
	/// no branch for WAIT, so no update hook runs in that state.
	/// </summary>
	public enum MAIN_STATE {
		TUTO,
		WAIT,
		GAME,
		BEFORE_END,
		END
	}

	/// <summary>
	/// Each value is an index into m_Musics, so that array needs at least three sources in this
	/// order.
	/// </summary>
	protected enum MUSICS_NAME {
		BEST_SCORE = 0,
		GAME_OVER = 1,
		MAIN = 2
	}

	private enum FONT_ALIGN {
		CENTER, 
		RIGHT, 
		LEFT 
	}

	/// <summary>
	/// The explicit int base and the first member set to 0 make each name usable as a zero-based
	/// index.
	/// </summary>
	public enum TYPE_FONT : int {
		S12_MID_CENTER=0,
		S12_MID_RIGHT,
		S12_MID_LEFT,
		S16_MID_CENTER,
		S16_MID_RIGHT,
		S16_MID_LEFT,
		S20_MID_CENTER,
		S20_MID_RIGHT,
		S20_MID_LEFT,
		S20_80PURCENT_BROWN,
		S16_80PURCENT_BROWN,
		S12_80PURCENT_BROWN,
		S12_80PURCENT_OUTLINE,
		S16_80PURCENT_OUTLINE,
		S20_80PURCENT_OUTLINE,
		S30_80PURCENT_OUTLINE,
		S40_80PURCENT_OUTLINE,
		S50_MID_CENTER,
		S70_MID_CENTER
		
	};

	/// <summary>
	/// The game-over choice selected by keyboard or pad; RETRY is the field's default because it
	/// comes first, and ComputTorchPos places the cursor sprite beside the matching button.
	/// </summary>
	public enum KeyboardNavigation {
		RETRY,
		EXIT
	}
	
	/// <summary>
	/// The values are cast to uint and passed to m_InputManagerPC.hasBeenPress, so they must match
	/// that manager's button slots.
	/// </summary>
	public enum PauseNavigation
	{
		Up = 0,
		Down = 1,
		Left = 2,
		Right = 3,
		Valid = 4,
		Back = 5
	};

	/// <summary>
	/// The root object that receives the FreezePause, UnFreezePause and Reset broadcasts; Start
	/// also reads the Pause component from it, so it must carry one.
	/// </summary>
	public GameObject m_Game;

	/// <summary>
	/// Both fields come from the object named "GameData". When it is absent they stay null and the
	/// code falls back: GetText returns "EMPTY", the separator becomes a space, and END skips score
	/// saving.
	/// </summary>
	protected GameData m_GlobalData;
	protected TextManager m_GlobalText;

	/// <summary>
	/// Assigned in Start only when an object named "UIToolKit" exists.
	/// </summary>
	public UIToolkitTop m_UITKtop;
	/// <summary>
	/// When true, OnGUI skips drawing the plank and pearl textures and draws only their text.
	/// </summary>
	protected bool m_isUITK;
	// Etat du jeu
	public MAIN_STATE m_MainState;

	// valeur score sur la planche de score
	protected float m_ValueOnPlank;
	// compte du nombre de perles recuperee pendant la partie
	public int m_NbPearls;
	// Bonus confort active ?
	protected bool m_IsConfortBonus;
	// chrono
	protected float m_Chrono;
	/// <summary>
	/// Seconds spent in BEFORE_END; set to 3 in Awake and Reset and reduced by UpdateBeforeEnd.
	/// </summary>
	protected float m_TimerBeforeEnd;
	// flags d'activation/desactivation des differentes gui
	protected bool m_IsPearls;
	protected bool m_IsChrono;
	protected bool m_IsPaused;
	protected bool m_IsValueOnPlank;
	/// <summary>
	/// When false, Start moves the chrono to mid-screen and the chrono shows a clamped whole number
	/// instead of minutes and seconds. A subclass must set it before base Start runs.
	/// </summary>
	protected bool m_ChronoDisplayAsTimer;
	
	// gui elements
	public Texture2D m_TXPlank;
	public Texture2D m_TXPearl;
	public Texture2D m_TXComfortBonus;
	public GUISkin m_Skin;
		
	// rectangle d'affichage des elements
	protected Rect m_RectTXPlank;
	protected Rect m_RectLabelPlank;
	protected Rect m_RectValuePlank;
	protected Rect m_RectTXPearl;
	protected Rect m_RectValuePearl;
	protected Rect m_RectButtonTryAgain;
	protected Rect m_RectBestScore;
	protected Rect m_RectChrono;
	protected Rect m_RectConfortBonus;
	
	// nouveau meilleur score ?
	protected bool m_IsNewBestScore;
	// gagne à la fin
	protected bool m_Won;
	// best score value
	protected float m_BestScore;

	/// <summary>
	/// A non-empty value means a scene change is pending: OnGUI then draws only the loading screen,
	/// and IsGUIDrawn returns false.
	/// </summary>
	protected string SceneToLoad = String.Empty;
	/// <summary>
	/// Read only when choosing the END music outside Scoring mode: false plays the best-score
	/// track, true the game-over track.
	/// </summary>
	protected bool m_ObjNotDone = true;
	
	// label
	protected string m_LabelPlank;
	
	// Identifiants OpenFeint des meilleurs scores de chaque type de MiniJeux
	protected static int[] m_OpenFeintHighScoreId = new int[]{
															1145957, // MiniJeu = 0
															1145947, // MiniJeu = 1
															1185417, // MiniJeu = 2
															1185407, // MiniJeu = 3
															1185427, // MiniJeu = 4
															1145917, // MiniJeu = 5
															1145927, // MiniJeu = 6
															1145937  // MiniJeu = 7
															};
	

	// texture
	public Texture2D FadeTextures;
	public Texture2D LoadingTexture;
	public Texture2D m_TXTutorialScreen;
	public Texture2D m_TXTutorialScreenTV;
	public Texture2D TutorialScreenTVButton1;
	public Texture2D TutorialScreenTVButton2;
	
	// rectangles des groupes tuto et game over
	private Rect m_RectGroupTuto;
	private Rect m_RectGroupGameOver;
	
	/// <summary>
	/// Fetched from m_Game in Start and used without null checks in OnGUI, navigation and the
	/// shadow buttons.
	/// </summary>
	protected Pause m_PauseObject;
	/// <summary>
	/// Game-over summary text built in ChangeMainState(END).
	/// </summary>
	protected string m_LabelScore;
	
	// textures du game over
	public Texture2D m_TXBackgroundGameOver;
	public Texture2D m_TXTryAgainButton;
	public Texture2D m_TXBackButton;
	public Texture2D m_GameOverFail;
	public Texture2D m_GameOverWellDone;
	
	// styles de texte
	protected GUIStyle GameOverTitleTextStyle;
	protected GUIStyle GameOverLeftTextStyle;
	protected GUIStyle GameOverRightTextStyle;
	protected GUIStyle GameOverBackTextStyle;
	protected GUIStyle ScoreRightTextStyle;
	protected GUIStyle ScoreLeftTextStyle;
	protected GUIStyle BalanceChronoTextStyle;
	
	/// <summary>
	/// Set true in Awake on Android or iPhone; while false, the torch images are drawn beside the
	/// game-over buttons.
	/// </summary>
	protected bool OnMobile;
	protected KeyboardNavigation m_CurrentNavigationState;
	/// <summary>
	/// Seconds left before keyboard or pad input is accepted again on the game-over panel; only
	/// KeyboardAndPadNavigation counts it down.
	/// </summary>
	protected float m_WaitInputClear;
	public AudioSource[] m_Musics;
	protected bool m_labelsHidden;
	/// <summary>
	/// False when an Adventure tutorial was already seen; OnGUI then leaves TUTO on its first frame
	/// with no click needed.
	/// </summary>
	private bool m_FirstTry;
	/// <summary>
	/// Selects the best-score slot in ChangeMainState and the high-score id; Awake only ever
	/// produces 0, 1, 2, 3, 4 or 7.
	/// </summary>
	private int m_IdxGame;
	
	// formatage des nombres
	protected string m_SeparatorString;
	/// <summary>
	/// The custom formats pad to 4, 5 and 6 digits, and their comma is replaced by
	/// m_SeparatorString after formatting.
	/// </summary>
	protected string m_StringFormatThousand;
	protected string m_StringFormatTenThousand;
	protected string m_StringFormatHundredThousand;
	
	// Use this for initialization
	void Awake() 
	{
		// Awake reads GameData before anything else, because the tutorial skip and the separator
		// both depend on it; every other field gets a fixed default or a screen-relative
		// rectangle.
		m_FirstTry = true;
		// get global data objet
		GameObject globalData = GameObject.Find("GameData");
		if(globalData) {
			// get Game Data object
			m_GlobalData = globalData.GetComponent<GameData>();
			
			// get text manager
			m_GlobalText = globalData.GetComponent<TextManager>();
			
			m_IdxGame = 0;
			// Any scene name not listed, including the default case, maps to index 0.
			switch(m_GlobalData.GetSceneToLoad())
			{
				case "FruitJuice":m_IdxGame = 1;break;
				case "Surf":m_IdxGame = 2;break;
				case "RiverCrossing":m_IdxGame = 3;break;
				case "Throw":m_IdxGame = 4;break;
				case "Balance":m_IdxGame = 7;break;
				default:m_IdxGame = 0;break;
			}
			// Only Adventure mode can skip the tutorial; in other modes m_FirstTry stays true and
			// the panel waits for input.
			if(m_GlobalData.GetGameMode() == GameMode.Adventure)
			{
				if(m_GlobalData.NeedShowTuto(m_IdxGame) == false)
				{
						m_FirstTry = false;
				}		
			}
		}
		
		if (m_GlobalData != null) {
			// The separator is localized, so it can differ by language; without GameData a space
			// is used.
			m_SeparatorString = m_GlobalText.GetLocText("Numeric_Separator");
		} else {
			m_SeparatorString = " ";
		}
		
		// Example: 1234 with "{0:0,000}" gives "1,234", shown as "1 234" when the separator is a
		// space.
		m_StringFormatThousand = "{0:0,000}";
		m_StringFormatTenThousand = "{0:00,000}";
		m_StringFormatHundredThousand = "{0:000,000}";

		// initial game state
		m_MainState = MAIN_STATE.TUTO;
		// Labels stay hidden until ChangeMainState enters WAIT or GAME.
		m_labelsHidden = true;
		
		// initialize labels
		m_LabelPlank = GetText("InGame_Score");
		
		// initialize main game data
		m_ValueOnPlank = 0.0f;
		m_BestScore = 0.0f;
		
		// comptage des perles
		m_NbPearls = 0;
		
		// chrono
		m_Chrono = 0.0f;
		// Three-second pause between the end of play and the game-over panel.
		m_TimerBeforeEnd = 3.0f;
		
		// bonus confort
		m_IsConfortBonus = false;
		
		// flag on objects to be drawn
		m_IsPaused = false;
		m_IsPearls = false;
		m_IsChrono = false;
		m_IsValueOnPlank = false;
		m_ChronoDisplayAsTimer = false;
		m_IsNewBestScore = false;
		m_Won = false;
		
		// game over labels
		m_LabelScore = string.Empty;
		
		// initialize rect of visible object		
		m_RectTXPlank = new Rect( Screen.width*0.0225f, Screen.height*0.06f, Screen.width*0.36f, Screen.height*0.1f);
		// The label and value rectangles sit at y 0 because OnGUI draws them inside a GUI group
		// opened on m_RectTXPlank, so they are relative to the plank.
		m_RectLabelPlank = new Rect( Screen.width*0.02f, 0.0f, Screen.width*0.26f, Screen.height*0.1f );
		m_RectValuePlank = new Rect( 0.0f, 0.0f, Screen.width*0.34f, Screen.height*0.1f );
		
		// The pearl icon and the comfort bonus are squares sized from the screen height, so they
		// keep their aspect ratio on any screen shape.
		m_RectTXPearl = new Rect( Screen.width*0.65f, Screen.height*0.06f, Screen.height*0.1f, Screen.height*0.1f );
		m_RectValuePearl = new Rect( Screen.width*0.72f, Screen.height*0.065f, Screen.width*0.15f, Screen.height*0.09f );
	
		float buttonSizeX = Screen.width*0.20f;
		// Centered horizontally: on a 1280-wide screen the width is 256 and x is (1280-256)/2 =
		// 512.
		m_RectBestScore = new Rect((Screen.width - buttonSizeX)/2, Screen.height*0.50f, buttonSizeX, Screen.height*0.09f);
	
		float chronoLength = Screen.width*0.27f;
		m_RectChrono = new Rect( Screen.width*0.15f, Screen.height*0.065f, chronoLength, Screen.height*0.09f );
	
		m_RectConfortBonus = new Rect( Screen.width*0.77f, Screen.height*0.05f, Screen.height*0.12f, Screen.height*0.12f );
	
		
		// Calculer la taille du rectangle du GUI du game over en fonction de la hauteur de l'écran
		Vector2 		GOsize;
		
		// The game-over box is 0.82 times the screen height wide and fills the full height. On
		// 1280x720 that gives 590.4 by 720, placed at x 344.8, y 0.
		GOsize = new Vector2(Screen.height*0.82f, Screen.height);
		m_RectGroupGameOver = new Rect((Screen.width-GOsize.x)/2, (Screen.height-GOsize.y)/2, GOsize.x, GOsize.y);
		
		
		
		
		// This keeps the tutorial at 3:2 and within 94% of the screen width. On 1280x720,
		// 1280*0.94*2/3 is about 802, so the height is 720, the width 1080, and the box is
		// centered at x 100, y 0.
		float minlength = Mathf.Min(Screen.height, Screen.width*0.94f*2/3); // Taille du minimum du tuto = 94% de la taille de l'écran
		
		Vector2 		tutoSize;
		tutoSize = new Vector2(minlength*3/2	, minlength);
		
		Vector2 tutoRect;
		tutoRect = new Vector2( (Screen.width-tutoSize.x)/2, (Screen.height-tutoSize.y)/2);
		
		m_RectGroupTuto = new Rect(tutoRect.x, tutoRect.y, tutoSize.x, tutoSize.y);
		
		
		// These coordinates are relative to the game-over group, and the button is square because
		// both sides use the group width.
		m_RectButtonTryAgain = new Rect(m_RectGroupGameOver.width*0.375f, m_RectGroupGameOver.height*0.55f, m_RectGroupGameOver.width*0.25f, m_RectGroupGameOver.width*0.25f);
		
		
		// OnMobile stays false on every other platform, because a bool field defaults to false.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			OnMobile = true;
		}
		
	}
	
	
	/// <summary>
	/// Start runs after every Awake, so subclasses can set m_IsPearls, m_IsValueOnPlank and
	/// m_ChronoDisplayAsTimer before this reads them.
	/// </summary>
	public virtual void Start(){
		
		m_PauseObject = m_Game.GetComponent<Pause>();
		
		// Game objects stay frozen through the tutorial until ChangeMainState enters WAIT or GAME
		// and broadcasts UnFreezePause.
		m_Game.BroadcastMessage("FreezePause", SendMessageOptions.DontRequireReceiver);
		
		// if chrono is displayed as a simple number and not as a timer, we need to adapt the rect
		if( m_ChronoDisplayAsTimer == false ) {
			m_RectChrono.x = Screen.width*0.50f;
		}
			
		// The toolkit is optional; OnGUI draws textures itself when none is found.
		m_isUITK = true;
		GameObject tmpUITKtop = GameObject.Find("UIToolKit");
		if (tmpUITKtop == null) {
			m_isUITK = false;
		}else{
			m_UITKtop = tmpUITKtop.GetComponent<UIToolkitTop>();
			InitUIToolKitTop();
		}
	}
	
	
	/// <summary>
	/// Passes this script to the toolkit and sets up only the HUD parts that are enabled, reusing
	/// the rectangles computed in Awake.
	/// </summary>
	protected void InitUIToolKitTop(){		
		m_UITKtop.computeScaleFonts();
		m_UITKtop.SetMainGameScript(this);
		
		if (m_IsPearls == true) {
			m_UITKtop.InitPearl(m_RectTXPearl);
		}
		
		if (m_IsValueOnPlank == true) {
			m_UITKtop.InitPlank(m_RectTXPlank, m_RectLabelPlank, m_RectValuePlank);
		}
		
	}
	
	
		
	// Update is called once per frame
	public virtual void FixedUpdate () {
		// While paused, no state hook runs, so timers inside those hooks, including
		// m_TimerBeforeEnd, stop.
		if(m_IsPaused == true) {
			return;
		}
		
		switch (m_MainState){
		case MAIN_STATE.TUTO:
			UpdateTuto();
			break;
		case MAIN_STATE.GAME:
			UpdateGame();
			break;
		case MAIN_STATE.BEFORE_END:
			UpdateBeforeEnd();
			break;
		case MAIN_STATE.END:
			UpdateEnd();
			break;
		}
	}
	
	// mise a jour en fonction de l'etat du jeux
	public virtual void UpdateTuto() {
	}
	
	/// <summary>
	/// Override point for the per-frame game logic during GAME; the base version does nothing.
	/// </summary>
	public virtual void UpdateGame(){
	}
	
	// update du delais avant mini jeu
	public virtual void UpdateBeforeEnd() {
		// Time.deltaTime in FixedUpdate gives the fixed step, so the delay lasts about three
		// seconds of game time.
		m_TimerBeforeEnd -= Time.deltaTime;
		if(m_TimerBeforeEnd < 0.0f) {
			// next state
			ChangeMainState(MAIN_STATE.END);
			// show game over stuffs
			if(m_UITKtop){
				m_UITKtop.HideAll();
			}
			m_labelsHidden = true;
		}
	}
	
	// mise a jour de l'ecran de fin
	public virtual void UpdateEnd() {
	}
	
	
	// changement d'etat du jeu
	public virtual void ChangeMainState(MAIN_STATE newState) {
		// The new state is stored before the side effects run, so code called from here already
		// sees it.
		m_MainState = newState;
		
		switch(newState) {
		// WAIT and GAME share one path: labels shown and game objects unfrozen.
		case MAIN_STATE.WAIT:
		case MAIN_STATE.GAME:
			// show labels
			m_labelsHidden = false;
			if(m_UITKtop){
				m_UITKtop.ShowAll();
			}
			
			// Informer les objets de jeu que le jeu démarre
			m_Game.BroadcastMessage("UnFreezePause", SendMessageOptions.DontRequireReceiver);
			break;
		// END shows the results: it hides the HUD, freezes the game, saves pearls and best score,
		// builds the score text and picks the music.
		case MAIN_STATE.END:
			// mask labels
			m_labelsHidden = true;
			if(m_UITKtop){
				m_UITKtop.HideAll();
			}
			// One second must pass before keyboard or pad input acts on the game-over panel, so an
			// in-game press does not click through.
			m_WaitInputClear = 1.0f;
		
			// Informer les objets de jeu que le jeu stoppe
			m_Game.BroadcastMessage("FreezePause", SendMessageOptions.DontRequireReceiver);
		
			// text pour le score
			m_LabelScore = GetText("InGame_Score");
		
			// ajouter les perles collectés au compte global du joueur
			if(m_GlobalData != null) {
				m_GlobalData.AddDiamond( (uint)m_NbPearls );
			
				// update du meilleur score
				string MGName = "";
				// Each index has its own best-score slot in GameData; Balance (7) also starts the
				// summary with the time label instead of the score label.
				switch(m_IdxGame)
				{
					case 0 :m_IsNewBestScore = m_GlobalData.UpdateBestScoreMG01(m_ValueOnPlank);MGName = "MiniGame_CliffJumping";break;
					case 1 :m_IsNewBestScore = m_GlobalData.UpdateBestScoreMG02(m_ValueOnPlank);MGName = "MiniGame_FruitJuice";break;
					case 2 :m_IsNewBestScore = m_GlobalData.UpdateBestScoreMG03(m_ValueOnPlank);MGName = "MiniGame_Surfing";break;
					case 3 :m_IsNewBestScore = m_GlobalData.UpdateBestScoreMG04(m_ValueOnPlank);MGName = "MiniGame_RiverCrossing";break;
					case 4 :m_IsNewBestScore = m_GlobalData.UpdateBestScoreMG05(m_ValueOnPlank);MGName = "MiniGame_Throw";break;
					case 7 :m_IsNewBestScore = m_GlobalData.UpdateBestScoreMG08(m_ValueOnPlank);MGName = "MiniGame_Balance";m_LabelScore = GetText("Score_Time");break;
				}
				
				// s'il est nouveau (meilleur score) on affiche un message
				if( m_IsNewBestScore == true ) {
					// m_BestScore is updated only on a new record. The leaderboard submit also
					// needs the NativeUnityManager object and the player's approval, and uses the
					// floored score.
					m_BestScore = m_ValueOnPlank;
					MonoSingleton<FacebookPost>.instance.InitFacebookButton(Mathf.FloorToInt(m_ValueOnPlank), m_GlobalText, MGName);
					if (GameObject.Find("NativeUnityManager") != null && OpenFeint.hasUserApprovedFeint == true)
						OpenFeint.SubmitHighScore((long)(Mathf.FloorToInt( m_BestScore )), (long)(m_OpenFeintHighScoreId[m_IdxGame]));
				}
			}
		
			// update du texte à afficher en game over
			m_Musics[(int)MUSICS_NAME.MAIN].Stop();
			// The score is floored, so 87.9 shows as 87; this text is appended to the label chosen
			// above.
			m_LabelScore += GetText("InGame_Score") + " " + Mathf.FloorToInt(m_ValueOnPlank);				
			
			if( m_IsNewBestScore == true ) {
				m_LabelScore = m_LabelScore + " " + GetText("Score_NewRecord");
			}
			m_LabelScore = m_LabelScore + "\n" + GetText("Score_Pearl") + " " + FormatNumberText(m_NbPearls); ;
			
			// Musique 
			if(m_GlobalData == null || m_GlobalData.GetGameMode() == GameMode.Scoring) {
				// Scoring mode, or a run without GameData, chooses music by new record; other
				// modes choose by m_ObjNotDone.
				if(m_IsNewBestScore == true){
					m_Musics[(int)MUSICS_NAME.BEST_SCORE].Play();
				}else{
					m_Musics[(int)MUSICS_NAME.GAME_OVER].Play();
				}
			}else if(m_ObjNotDone == false){
				m_Musics[(int)MUSICS_NAME.BEST_SCORE].Play();
			} else {
				m_Musics[(int)MUSICS_NAME.GAME_OVER].Play();
			}
			
		
			break;
		}		
	}
	
	
	// reset de la partie
	public virtual void Reset() {
		// Restores the per-round values for a retry. The main state, chrono and labels are left as
		// they are, so subclasses or the game objects receiving the Reset broadcast must handle
		// those.
		m_IsPaused = false;
		m_IsNewBestScore = false;
		m_Won = false;
		m_ValueOnPlank = 0.0f;
		
		m_NbPearls = 0;
		
		m_TimerBeforeEnd = 3.0f;
	}
	
	
	// affichage du GUI
	public bool IsGUIDrawn()
	{
		// Returns false while a scene change is pending here or the Pause component reports scene
		// loading.
		if(SceneToLoad != String.Empty || m_PauseObject.IsSceneLoading())
		{
			return false;
		}
		return true;
	}
		
	/// <summary>
	/// Runs several times per frame. Draw order matters: HUD first, then the tutorial or game-over
	/// panel on top, and the new-record stamp last, outside the panel group.
	/// </summary>
	public virtual void OnGUI() {
		
		GUI.skin = m_Skin;
		GUI.depth = 0;
		
		
		// Generate GUIstyle with the corresponding size
		
		if(GameOverTitleTextStyle == null){
			// The null check on the title style makes this block run once. The defaults are
			// replaced by sized localized styles when a TextManager exists.
			GameOverTitleTextStyle = new GUIStyle();
			GameOverTitleTextStyle.alignment = TextAnchor.MiddleCenter;
			
			GameOverLeftTextStyle = new GUIStyle();
			GameOverLeftTextStyle.alignment = TextAnchor.MiddleLeft;
			
			GameOverRightTextStyle = new GUIStyle();
			GameOverRightTextStyle.alignment = TextAnchor.MiddleRight;
			
			GameOverBackTextStyle = new GUIStyle();
			GameOverBackTextStyle.alignment = TextAnchor.MiddleCenter;
			
			
			ScoreRightTextStyle = new GUIStyle();
			ScoreRightTextStyle.alignment = TextAnchor.MiddleRight;
			
			ScoreLeftTextStyle = new GUIStyle();
			ScoreLeftTextStyle.alignment = TextAnchor.MiddleLeft;
			
			BalanceChronoTextStyle = new GUIStyle();
			BalanceChronoTextStyle.alignment = TextAnchor.MiddleLeft;
			
			
			if( m_GlobalText != null ){
				GameOverTitleTextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, m_RectGroupGameOver.width*0.8f );
				
				GameOverLeftTextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleLeft, 20, m_RectGroupGameOver.width );
				
				GameOverRightTextStyle = new GUIStyle(GameOverLeftTextStyle);
				GameOverRightTextStyle.alignment = TextAnchor.MiddleRight;
				
				GameOverBackTextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, m_RectGroupGameOver.width*0.7f );
				
				
				ScoreLeftTextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleLeft, 15, m_RectTXPlank.width);
				
				ScoreRightTextStyle = new GUIStyle(ScoreLeftTextStyle);
				ScoreRightTextStyle.alignment = TextAnchor.MiddleRight;
				
				BalanceChronoTextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleLeft, 12, m_RectTXPlank.width*0.8f );
			}
		}
		
		// si on doit charger un autre scene
		if(SceneToLoad != String.Empty) {
			// fit cette image a la taille de l'ecran
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), FadeTextures);
			// The loading image is a third of the screen width with a 4:1 ratio, centered on the
			// screen.
			Vector2 loadsize;
			// Compute rectangle view
			loadsize = new Vector2(Screen.width/3.0f, Screen.width/12.0f);
			// Display variable
			GUI.DrawTexture( new Rect((Screen.width-loadsize.x)/2, (Screen.height-loadsize.y)/2, loadsize.x, loadsize.y), LoadingTexture );
			// load new scene
			m_GlobalData.SetSceneToLoad(SceneToLoad);
			// The target scene name goes through GameData, and the "Empty" scene is loaded first;
			// return skips the rest of the GUI.
			Application.LoadLevel("Empty");
			return;
		}
		
		// Ne pas afficher GUI pendant la pause
		if(m_PauseObject.IsSceneLoading()) {
			// Nothing below draws while the Pause component is loading a scene.
			return;
		}
		
		// dessiner la planche si necessaire
		if(m_IsValueOnPlank == true && m_labelsHidden == false) {
			// Rounded up and zero-padded: index 0 uses six digits, the others five. Example: 12.3
			// becomes 13, then "00,013", then "00 013".
			string value = string.Empty;
			if (m_IdxGame == 0) {
				value = string.Format(m_StringFormatHundredThousand, Mathf.CeilToInt(m_ValueOnPlank));
			}else{
				value = string.Format(m_StringFormatTenThousand, Mathf.CeilToInt(m_ValueOnPlank));
			}
			
			// changer le separateur des milliers
			value = value.Replace(",", m_SeparatorString);
			// Both branches draw the same labels; only the non-toolkit branch also paints the
			// plank texture behind them.
			if (m_isUITK){
				GUI.BeginGroup(m_RectTXPlank, string.Empty);
				DrawShadowLabel(m_RectLabelPlank, m_LabelPlank, ScoreLeftTextStyle );
				DrawShadowLabel(m_RectValuePlank, value, ScoreRightTextStyle );
				GUI.EndGroup();
			}else{
				GUI.BeginGroup(m_RectTXPlank, string.Empty);
				GUI.DrawTexture( new Rect(0,0,m_RectTXPlank.width, m_RectTXPlank.height), m_TXPlank );
				DrawShadowLabel(m_RectLabelPlank, m_LabelPlank, ScoreLeftTextStyle );
				DrawShadowLabel(m_RectValuePlank, value, ScoreRightTextStyle );
				GUI.EndGroup();
			}
		}
		
		// dessiner les perles si necessaire
		if(m_IsPearls == true && m_labelsHidden == false) {
			// The pearl count is always drawn here; only the icon is left to the toolkit.
			if (!m_isUITK){
				GUI.DrawTexture(m_RectTXPearl, m_TXPearl);
			}
			DrawShadowLabel(m_RectValuePearl, string.Format(m_StringFormatThousand, m_NbPearls).Replace(",", m_SeparatorString), ScoreLeftTextStyle);
		}
		
		// dessiner le chrono
		if(m_IsChrono == true && m_labelsHidden == false) {
			DrawChrono();
		}
		
		// dessine bonus confort (cube rouge symbolisant les perles) en haut à droite
		if( m_GlobalData != null && m_GlobalData.isConfortBonusActive() ) {
			// Drawn whenever the bonus is active, whatever the state or label visibility.
			GUI.DrawTexture(m_RectConfortBonus, m_TXComfortBonus );
		}
		
		// dessiner le fond de tuto, si necessaire
		switch(m_MainState) {
		 case MAIN_STATE.TUTO :
			GUI.DrawTexture(m_RectGroupTuto, m_TXTutorialScreen);	
			// The tutorial is dismissed by a click anywhere on it, by the pad button, or at once
			// when m_FirstTry is false. The seen flag is saved only in Adventure.
			if(GUI.Button(m_RectGroupTuto, string.Empty ) || m_PauseObject.HasBeenPressedTuto() || m_FirstTry == false) {
				m_FirstTry = false;
				if(m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Adventure)
				{
						m_GlobalData.StopShowTuto(m_IdxGame);
				}
				if(m_UITKtop){
					m_UITKtop.ShowAll();
				}
				ChangeMainState(MAIN_STATE.GAME);			
			}
			break;

		 case MAIN_STATE.END :
			if(m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Adventure) {
				// Adventure has no retry button, so the selection is forced to EXIT on every
				// frame.
				m_CurrentNavigationState = KeyboardNavigation.EXIT;
			}	
			
			// Runs before drawing, so a key press can set SceneToLoad or reset the game during
			// this frame.
			KeyboardAndPadNavigation();
			
			// dessiner le bg
			m_PauseObject.m_SpriteDrawer.Show(true);
			
			string newrecord = GetText("Score_NewRecord");
			
			Vector2 besttextsize;
			// Buttons use 70% of the box width with a 4:1 ratio; on 1280x720 that is about 413 by
			// 103.
			besttextsize = new Vector2(m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.width*0.7f*0.25f);
		
			GUI.BeginGroup(new Rect(m_RectGroupGameOver.x, m_RectGroupGameOver.y, m_RectGroupGameOver.width, m_RectGroupGameOver.height));
				// dessine le background texture
				GUI.DrawTexture( new Rect(0, 0, m_RectGroupGameOver.width, m_RectGroupGameOver.height), m_TXBackgroundGameOver );
				
				// Text in array
				string Titletext = string.Empty;
				string scoretext = GetText("InGame_Score")+":";

				// In Adventure the title depends on reaching the adventure score; index 0 uses
				// m_Won; every other game always shows game over.
				if(m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Adventure) {
					if(m_GlobalData != null && m_GlobalData.GetAdventureScore() <= m_ValueOnPlank) {
						Titletext = GetText("Game_WellDone");
					}else{
						Titletext = GetText("Game_GameOver");
					}
				} else if( m_IdxGame == 0 ) {
					if(m_Won == true) {
						Titletext = GetText("Game_WellDone");
					}else{
						Titletext = GetText("Game_GameOver");
					}
				} else {
					Titletext = GetText("Game_GameOver");
				}
				Titletext = Titletext + "!";
				
				
				// dessine le titre
				
				Rect RectTitle	= new Rect( m_RectGroupGameOver.width*0.1f, m_RectGroupGameOver.height*0.02f, m_RectGroupGameOver.width*0.8f, m_RectGroupGameOver.height*0.12f);
				// Text shadows are the same text drawn in black one pixel down and right, before
				// the white pass.
				Rect RectShadow	= new Rect( RectTitle.x+1.0f, RectTitle.y+1.0f, RectTitle.width, RectTitle.height);
				
				
				// The plank texture is reused as the background of the title banner.
				GUI.DrawTexture( RectTitle, m_TXPlank );
				
				GUI.color = Color.black;
				GUI.Label(RectShadow, Titletext, GameOverTitleTextStyle);
				GUI.color = Color.white;
				
				GUI.Label(RectTitle, Titletext, GameOverTitleTextStyle);
				
				
				// dessine le texte de resultat du jeux
			
				string scorevalue = FormatNumberText(Mathf.FloorToInt(m_ValueOnPlank));
				string pearltext = GetText("Score_Pearl");
				pearltext = pearltext + ":";
				string pearlvalue = FormatNumberText(m_NbPearls);
				
				// Draw GameOverText
				GUI.color = Color.black;
				
				// The black shadow pass for both rows comes first; the same rectangles are drawn
				// again below in white without the offset.
				GUI.Label(new Rect( m_RectGroupGameOver.width*0.15f+1.0f, m_RectGroupGameOver.height*0.185f+1.0f, m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.height/10), scoretext, GameOverLeftTextStyle );
				GUI.Label(new Rect( m_RectGroupGameOver.width*0.15f+1.0f, m_RectGroupGameOver.height*0.185f+1.0f, m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.height/10), scorevalue, GameOverRightTextStyle );
		
				GUI.Label(new Rect( m_RectGroupGameOver.width*0.15f+1.0f, m_RectGroupGameOver.height*0.365f+1.0f, m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.height/10), pearltext, GameOverLeftTextStyle );
				GUI.Label(new Rect( m_RectGroupGameOver.width*0.15f+1.0f, m_RectGroupGameOver.height*0.365f+1.0f, m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.height/10), pearlvalue, GameOverRightTextStyle );
				GUI.color = Color.white;
				
				
				GUI.Label(new Rect( m_RectGroupGameOver.width*0.15f, m_RectGroupGameOver.height*0.185f, m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.height/10), scoretext, GameOverLeftTextStyle );
				GUI.Label(new Rect( m_RectGroupGameOver.width*0.15f, m_RectGroupGameOver.height*0.365f, m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.height/10), pearltext, GameOverLeftTextStyle );
				
				GUI.Label(new Rect( m_RectGroupGameOver.width*0.15f, m_RectGroupGameOver.height*0.185f, m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.height/10), scorevalue, GameOverRightTextStyle );
				GUI.Label(new Rect( m_RectGroupGameOver.width*0.15f, m_RectGroupGameOver.height*0.365f, m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.height/10), pearlvalue, GameOverRightTextStyle );
		
		
				// dessiner les boutons
				Rect Rect1 	= new Rect(m_RectGroupGameOver.width*0.15f, m_RectGroupGameOver.height*0.1f	+ besttextsize.y*3.1f	, besttextsize.x, besttextsize.y);
				// The two buttons are 1.2 button heights apart. On 1280x720, Rect1.y = 72 +
				// 103.3*3.1, about 392, and Rect2.y is about 516.
				Rect Rect2	= new Rect(m_RectGroupGameOver.width*0.15f, m_RectGroupGameOver.height*0.1f	+ besttextsize.y*4.3f	, besttextsize.x, besttextsize.y);
				
				Rect RetryShadow 	= new Rect(Rect1.x+1.0f, Rect1.y+1.0f, Rect1.width, Rect1.height);
				Rect MenuShadow	= new Rect(Rect2.x+1.0f, Rect2.y+1.0f, Rect2.width, Rect2.height);
				
				
				Vector2 torchsize;
				// The torch is 75% of a button height wide and one button height tall.
				torchsize = new Vector2(Rect1.height*0.75f, Rect1.height*1.0f);
				
				
				// A retry button exists only in Scoring mode; it does the same as the pad's Back
				// key in KeyboardAndPadNavigation.
				if(m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Scoring) {
					if( GUI.Button(Rect1, m_TXPlank) ) {
						MonoSingleton<FacebookPost>.instance.Show(false);
						m_PauseObject.m_SoundValid.Play();
						m_Game.BroadcastMessage("Reset");
						m_Game.BroadcastMessage("UnFreezePause");
						m_PauseObject.m_SpriteDrawer.Show(false);
						// Half a second of input wait stops the same press from being read again
						// by the navigation code.
						m_WaitInputClear = 0.5f;
						
					}
					
					GUI.color = Color.black;
					GUI.Label(RetryShadow, GetText("Game_TryAgain"), GameOverBackTextStyle);
					GUI.color = Color.white;
					GUI.Label(Rect1, GetText("Game_TryAgain"), GameOverBackTextStyle);
					if( OnMobile == false ) {
						// The width is negative, so the torch extends to the left from Rect1.x
						// plus one torch width and ends at the button's left edge.
						GUI.DrawTexture(new Rect(Rect1.x + torchsize.x, Rect1.y - torchsize.y*0.1f, -1.0f*torchsize.x, torchsize.y), m_PauseObject.m_TorchTexture );
					}
					
				}
				
				// Ecran suivant
				
				string nexttext = GetText("MainMenu_Back");
				// The labels and target default to the main menu; Adventure switches them to the
				// next day.
				string nextscreen = "MainMenu";
				if(m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Adventure) {
					nexttext = GetText("MainMenu_Next");
					nextscreen = "Adventure";
				}
				if( GUI.Button(Rect2, m_TXPlank ) ) {
					// Restores the system sleep timeout before leaving the mini-game.
					Screen.sleepTimeout = SleepTimeout.SystemSetting;
					m_PauseObject.m_SoundValid.Play();
					// Setting SceneToLoad only takes effect on the next OnGUI call, which shows
					// the loading screen and loads the scene.
					SceneToLoad = nextscreen;
					MonoSingleton<FacebookPost>.instance.Show(false);
					m_PauseObject.m_SpriteDrawer.Show(true);
					if(m_GlobalData != null && nextscreen == "Adventure") {
       					// Adventure moves on to the next day by sending NextDayEvent to the
       					// GameData object.
       					m_GlobalData.gameObject.SendMessage("NextDayEvent");
					}
					m_WaitInputClear = 0.5f;
				}
				
				GUI.color = Color.black;
				GUI.Label(MenuShadow, nexttext, GameOverBackTextStyle);
				GUI.color = Color.white;
				GUI.Label(Rect2, nexttext, GameOverBackTextStyle);
				if( OnMobile == false ) {
					GUI.DrawTexture(new Rect(Rect2.x + torchsize.x, Rect2.y - torchsize.y*0.1f, -1.0f*torchsize.x, torchsize.y), m_PauseObject.m_TorchTexture );
				}
				
				// Draws the navigation cursor inside the panel group, at the position set by
				// ComputTorchPos.
				m_PauseObject.m_SpriteDrawer.DrawSprite();
		
			// fin du drawing du background de la boite de dialogue
			GUI.EndGroup();
		
			if(m_IsNewBestScore == true) {
				// The stamp sits near the upper right of the panel in screen coordinates, because
				// the panel group has already been closed.
				Rect rectMsg = new Rect( m_RectGroupGameOver.x + m_RectGroupGameOver.width*0.7f-besttextsize.x*0.25f, m_RectGroupGameOver.y + m_RectGroupGameOver.height*0.2f, besttextsize.x, besttextsize.y);
				// Rotates the GUI by -20 degrees around the stamp's center; the +20 call below
				// undoes it, so later drawing is not tilted.
				GUIUtility.RotateAroundPivot(-20.0f, rectMsg.center);
				GUI.color = Color.black;
				GUI.Label( new Rect(rectMsg.x+1.0f, rectMsg.y+1.0f, rectMsg.width, rectMsg.height), newrecord, GameOverRightTextStyle);					
				GUI.color = Color.green;
				GUI.Label( rectMsg, newrecord, GameOverRightTextStyle);					
				GUI.color = Color.white;
				GUIUtility.RotateAroundPivot(20.0f, rectMsg.center);
			}	
			break;
			
		
		
		
		}//Fin du GUI de fin de Jeu
		
	}
	
	
	
	// dessin du chrono
	private void DrawChrono() {
		// Timer mode example: m_Chrono 125.7 gives 2 minutes and floor(5.7) = 5 seconds, shown as
		// "02 : 05". The other mode clamps to 0..99 and floors.
		if(m_ChronoDisplayAsTimer == true) {
			int minutes = Mathf.FloorToInt(m_Chrono/60.0f);
			int seconds = Mathf.FloorToInt(m_Chrono - minutes*60);
			string r = GetText("Score_Time")+" ";
			r += string.Format("{0:00} : {1:00}", minutes, seconds);
			
			DrawShadowLabel(m_RectChrono, r, BalanceChronoTextStyle );
		} else { 
			// basic number only
			int currentChronoValue = Mathf.FloorToInt(Mathf.Clamp(m_Chrono, 0.0f, 99.0f));
			// get color
			Color timerColor = Color.white;
			// 5 seconds remaining ? -> red timer
			if( currentChronoValue <= 5 ) {
				// Values of 5 or less, including a clamped 0, turn red.
				timerColor = Color.red;
			}
			DrawShadowLabelColored(m_RectChrono, currentChronoValue.ToString(), ScoreLeftTextStyle, timerColor);
		}	
	}
	
	
	/// <summary>
	/// Returns the localized text, or the literal "EMPTY" when no TextManager was found.
	/// </summary>
	protected string GetText(string idText) {
		if( m_GlobalText != null ) {
			return m_GlobalText.GetLocText(idText);
		} else {
			return "EMPTY";	
		}
	}
	
	/// <summary>
	/// Same fallback, with one argument passed through to GetLocText.
	/// </summary>
	protected string GetText(string idText, string Arg0) {
		if( m_GlobalText != null ) {
			return m_GlobalText.GetLocText(idText,Arg0);
		} else {
			return "EMPTY";
		}
	}
		
	/////////////////////////////////////////////////////////////////////
	// PAUSE /////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////
	public virtual void Pause() {
		// prevenir les objets que le jeu est en pause, si besoin
		m_IsPaused = true;
		// Stops the state hooks through m_IsPaused and hides every HUD label. Resume reverses
		// both.
		m_labelsHidden = true;
		if(m_UITKtop){
				m_UITKtop.HideAll();
		}
	}
	
	/// <summary>
	/// Resume shows the labels again whatever the current state is.
	/// </summary>
	public virtual void Resume() {
		// prevenir les objets que le jeu c'est relancer, si besoin
		m_IsPaused = false;
		m_labelsHidden = false;
		if(m_UITKtop){
				m_UITKtop.ShowAll();
		}
	}
	
	// utility functions draw string with outline
	public void DrawShadow(Rect rect, string label, GUIStyle guiStyle) {
		// Draws only the black copy, shifted one pixel right and down, then resets the color to
		// white for the next draw.
		GUI.color = Color.black;
		GUI.Label( new Rect( rect.x + 1.0f, rect.y+1.0f, rect.width, rect.height), label, guiStyle );
		GUI.color = Color.white;
	}
	/// <summary>
	/// The shadow goes first so the label is drawn over it.
	/// </summary>
	public void DrawShadowLabel(Rect rect, string label, GUIStyle guiStyle) {
		DrawShadow(rect, label, guiStyle);
		GUI.Label( rect, label, guiStyle );
	}
	
	/// <summary>
	/// The color applies only to the foreground text and is reset to white afterwards.
	/// </summary>
	public void DrawShadowLabelColored(Rect rect, string label, GUIStyle guiStyle, Color color) {
		DrawShadow(rect, label, guiStyle);
		GUI.color = color;
		GUI.Label( rect, label, guiStyle );
		GUI.color = Color.white;
	}
	
	/// <summary>
	/// Returns true on a click or on the pad press chosen by valid (Valid if true, Back if false).
	/// The pad is polled on every call, even when nothing is clicked.
	/// </summary>
	public bool DrawShadowButton(Rect rect, string label, GUIStyle guiStyle, bool valid ) {
		DrawShadow(rect, label, guiStyle);
		bool padPressed = valid?m_PauseObject.HasBeenPressedValid():m_PauseObject.HasBeenPressedBack();
		if( GUI.Button( rect, label, guiStyle ) || padPressed ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Resets the color to white on both return paths, so a click does not leave the GUI tinted.
	/// </summary>
	public bool DrawShadowButtonColored(Rect rect, string label, GUIStyle guiStyle, bool valid, Color color ) {
		DrawShadow(rect, label, guiStyle);
		GUI.color = color;
		bool padPressed = valid?m_PauseObject.HasBeenPressedValid():m_PauseObject.HasBeenPressedBack();
		
		if( GUI.Button( rect, label, guiStyle ) || padPressed ) {
			GUI.color = Color.white;
			return true;
		}
		GUI.color = Color.white;
		return false;
	}
	
	//////////////////////////////////////// system de navigation bestScore Restart Menu ////////////////////////////////
	
	void KeyboardAndPadNavigation()
	{
		// PC-only navigation: the cursor sprite is shown and resumed each frame, and on mobile the
		// whole method does nothing.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
			
			m_PauseObject.m_SpriteDrawer.Show(true);
			m_PauseObject.m_SpriteDrawer.Resume();
			
			// Example: at 0.5 with frames of 0.02 seconds, input opens after 25 frames; Mathf.Max
			// stops at exactly 0, which makes the equality check below safe.
			m_WaitInputClear = Mathf.Max(0.0f, m_WaitInputClear - Time.deltaTime);
			
			if(m_WaitInputClear == 0.0f)
			{
				
				// Bouton Back : rejouer
				if(m_PauseObject.m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Back) != 0.0f && m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Scoring) {
					// Back works as retry only in Scoring mode; it needs no RETRY selection.
					MonoSingleton<FacebookPost>.instance.Show(false);
					m_PauseObject.m_SoundValid.Play();
					m_Game.BroadcastMessage("Reset");
					m_Game.BroadcastMessage("UnFreezePause");
					m_PauseObject.m_SpriteDrawer.Show(false);
					m_WaitInputClear = 0.5f;
				} 
				
				// Bouton Validate
				if(m_PauseObject.m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Valid) != 0.0f) {
					// Valid acts on the current selection. In Adventure the selection is always
					// EXIT, so it always goes to the Adventure scene.
					m_PauseObject.m_SoundValid.Play();
					m_WaitInputClear = 0.5f;
					switch (m_CurrentNavigationState) {
						case KeyboardNavigation.RETRY:
							m_Game.BroadcastMessage("Reset");
							m_Game.BroadcastMessage("UnFreezePause");
							m_PauseObject.m_SpriteDrawer.Show(false);
						break;
	
						case KeyboardNavigation.EXIT:
							if(m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Adventure) {
								Screen.sleepTimeout = SleepTimeout.SystemSetting;
								m_PauseObject.m_SoundValid.Play();
								SceneToLoad = "Adventure";
								MonoSingleton<FacebookPost>.instance.Show(false);
								m_PauseObject.m_SpriteDrawer.Show(true);
								if(m_GlobalData != null) {
       								m_GlobalData.gameObject.SendMessage("NextDayEvent");
								}
								m_WaitInputClear = 0.5f;
							} else {
								Screen.sleepTimeout = SleepTimeout.SystemSetting;
								m_PauseObject.m_SoundValid.Play();
								SceneToLoad = "MainMenu";
								MonoSingleton<FacebookPost>.instance.Show(false);
								m_PauseObject.m_SpriteDrawer.Show(true);
								m_WaitInputClear = 0.5f;
							}
						break;
					}
				}
				
				// Up and Down move the selection only in Scoring mode and only when it actually
				// changes, so the select sound and the input wait are not triggered for nothing.
				if(m_PauseObject.m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Up) != 0.0f) {
					
					if(m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Scoring &&
							m_CurrentNavigationState != KeyboardNavigation.RETRY) {
						m_PauseObject.m_SoundSelect.Play();
						m_CurrentNavigationState = MainGame.KeyboardNavigation.RETRY;
						m_WaitInputClear = 0.5f;
					}
					
				} else if(m_PauseObject.m_InputManagerPC.hasBeenPress((uint)PauseNavigation.Down) != 0.0f) {
					
					if(m_GlobalData != null && m_GlobalData.GetGameMode() == GameMode.Scoring &&
							m_CurrentNavigationState != KeyboardNavigation.EXIT) {
						m_PauseObject.m_SoundSelect.Play();
						m_CurrentNavigationState = MainGame.KeyboardNavigation.EXIT;
						m_WaitInputClear = 0.5f;
					}
				}
				
			}
			
			// Runs on every PC frame, even during the input wait, so the cursor follows the
			// selection at once.
			ComputTorchPos();
		}
	}
	
	/// <summary>
	/// Puts the cursor beside the selected button using the same size rule as OnGUI. Its y offsets
	/// (2.5 and 3.7 heights) are also 1.2 heights apart, but 0.6 height above the buttons at 3.1
	/// and 4.3.
	/// </summary>
	void ComputTorchPos()
	{
		Vector2 size;
		size = new Vector2(	m_RectGroupGameOver.width*0.7f, m_RectGroupGameOver.width*0.7f*0.25f);
				
      	switch (m_CurrentNavigationState)
		{
			case KeyboardNavigation.RETRY:
				m_PauseObject.m_SpriteDrawer.m_RectDraw.x = m_RectGroupGameOver.width*0.165f;
				m_PauseObject.m_SpriteDrawer.m_RectDraw.y = m_RectGroupGameOver.height*0.1f	+	size.y*2.5f;
			break;
			
			case KeyboardNavigation.EXIT:
				m_PauseObject.m_SpriteDrawer.m_RectDraw.x = m_RectGroupGameOver.width*0.165f;
				m_PauseObject.m_SpriteDrawer.m_RectDraw.y = m_RectGroupGameOver.height*0.1f	+	size.y*3.7f;
			break;
		}
	}
	
	//////////////////////////////////////// // Fin système de navigation bestScore Restart Menu ////////////////////////////////

	public string getValueOnPlank (){
		// Floored score formatted the same way as on the game-over panel.
		return FormatNumberText(Mathf.FloorToInt(m_ValueOnPlank));
	}
	
	/// <summary>
	/// Pearl count formatted with the same width rules as the score.
	/// </summary>
	public string getPearlValue(){
		return FormatNumberText(m_NbPearls);
	}
		
	public string getLabelOnPlank (){
		return m_LabelPlank;
	}
	
	/// <summary>
	/// colorRef is set only in number mode; in timer mode the caller's color is left unchanged.
	/// </summary>
	public string getChrono (ref Color colorRef){
		if(m_ChronoDisplayAsTimer == true) {
			int minutes = Mathf.FloorToInt(m_Chrono/60.0f);
			int seconds = Mathf.FloorToInt(m_Chrono - minutes*60);
			string r = GetText("Score_Time")+" ";
			r += string.Format("{0:00} : {1:00}", minutes, seconds);
			
			return r;
			
		} else { 
			// basic number only
			int currentChronoValue = Mathf.FloorToInt(Mathf.Clamp(m_Chrono, 0.0f, 99.0f));
			// get color
			colorRef = Color.white;
			// 5 seconds remaining ? -> red timer
			if( currentChronoValue <= 5 ) {
				colorRef = Color.red;
			}
			return currentChronoValue.ToString();
		}
	}
	
	/// <summary>
	/// The format grows with the size of the number: 42 gives "042", 1234 gives "1,234", 12345
	/// gives "12,345", 123456 gives "123,456". Negative numbers fall to the three-digit format.
	/// </summary>
	public string ChooseFormat(int number){
		string StringFormatHundred = "{0:000}";
		
		if (number >= 100000) {
			return m_StringFormatHundredThousand;
		}else if(number >= 10000){
			return m_StringFormatTenThousand;
		}else if(number >= 1000){
			return m_StringFormatThousand;
		}else{
			return StringFormatHundred;
		}
	}
	
	public string FormatNumberText(int number){
		
		string f = ChooseFormat(number);
		
		// The comma written by the format's group separator is replaced with the localized
		// separator.
		return string.Format(f, number).Replace(",", m_SeparatorString);
		
	}
	
	/// <summary>
	/// The table has eight entries, so idGame must be 0 to 7 or the array access throws.
	/// </summary>
	public int GetHSIdOpenFeint(int idGame) {
		return m_OpenFeintHighScoreId[idGame];
	}
}
