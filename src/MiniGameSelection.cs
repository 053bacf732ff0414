/*
 * Draws the mini-game picking screen with immediate-mode GUI and runs its enter and leave
 * animations. Each frame, DrawMiniGameSelection first reads keyboard or pad input. It then opens a
 * GUI group on the background and draws the title and the current game's name and best score.
 * Last, it draws the game buttons and the Back and Next buttons outside the group. Two flags track
 * the animations: OnBgAnimation follows BGAnimator and OnButtonAnimation follows
 * ButtonAnimator[3]. When a clip stops, the next step is chosen from TargetMenuState and
 * MiniGameToLoad. Init must run before any drawing.
 */
using UnityEngine;
using System;

[Serializable]
public class MiniGameSelection : MonoBehaviour
{
	public Texture2D BGTexture;
	public Texture2D BackTexture;
	public Texture2D NextTexture;
	/// <summary>
	/// Two entries per game, indexed through the IconSelector fields: the even entry is the normal
	/// icon and the next odd one the highlighted icon, so MG01 uses 0 and 1 and MG08 uses 14 and
	/// 15.
	/// </summary>
	public Texture2D[] MiniGamesIcons;
	public Texture2D PlancheTexture;
	public GameObject ValidSound;
	public GameObject BackSound;
	public GameObject SelectSound;
	public GameObject SwooshSound;
	public GameObject BGAnimator;
	/// <summary>
	/// The x local position of entries 0 to 2, times Screen.width, slides the first, second and
	/// third button column; entry 3's clip alone decides when the button animation is over.
	/// </summary>
	public GameObject[] ButtonAnimator;
	private MainMenuScript TheMenu;
	private GameData AllGameData;
	private TextManager AllText;
	private Vector2 BackNextButtonSize;
	private Vector2 BackButtonPos;
	private Vector2 NextButtonPos;
	private Vector2 MiniGameSize;
	private Vector2 MiniGameFirstPos;
	/// <summary>
	/// Index into MiniGamesIcons for each game, recomputed every frame by ComputeMiniGameIcon.
	/// </summary>
	private uint IconSelector1;
	private uint IconSelector2;
	private uint IconSelector3;
	private uint IconSelector4;
	private uint IconSelector5;
	private uint IconSelector6;
	private uint IconSelector7;
	private uint IconSelector8;
	/// <summary>
	/// Highlighted game, the one that Next, Valid or a second click on it confirms.
	/// </summary>
	private MiniGamerMenuState CurrentGame = MiniGamerMenuState.MG01;
	/// <summary>
	/// True while the background slide is applied; game buttons, Back and Next are not drawn and
	/// keyboard input is not read meanwhile.
	/// </summary>
	private bool OnBgAnimation;
	/// <summary>
	/// True from the start of a button clip until ButtonAnimator[3] stops; blocks game clicks, Next
	/// and keyboard input.
	/// </summary>
	private bool OnButtonAnimation;
	/// <summary>
	/// Menu state to switch to once the leave animation ends; MiniGames means no change is pending.
	/// </summary>
	private MainMenuState TargetMenuState = MainMenuState.MiniGames;
	private CharacterSelection CharacterSelectionDrawer;
	/// <summary>
	/// Scene handed to TheMenu.SceneToLoad once the leave animation ends; empty means none pending.
	/// </summary>
	private String MiniGameToLoad = String.Empty;
	/// <summary>
	/// Neighbours of CurrentGame per direction, filled by UpdateNavigationInfo.
	/// </summary>
	private MiniGamerMenuState NextOnUp;
	private MiniGamerMenuState NextOnDown;
	private MiniGamerMenuState NextOnLeft;
	private MiniGamerMenuState NextOnRight;
	/// <summary>
	/// Seconds left before another directional input is read; set to 0.5 after each move.
	/// </summary>
	private float WaitInputClear;
	private GUIStyle GameSelectionTextStyle2;
	private GUIStyle GameSelectionTextStyle3;
	private GUIStyle GameSelectionTextStyle4;
	/// <summary>
	/// Set by BeginAnimationNext so the swoosh plays once the buttons have left.
	/// </summary>
	private bool NeedSwoosh;
	/// <summary>
	/// False on Android and iPhone, which use a different button layout and skip keyboard
	/// navigation; set in Init.
	/// </summary>
	private bool PcVersion = true;
	
	/// <summary>
	/// Caches the components it needs: a GameObject named GameData must carry GameData and
	/// TextManager, and MainMenuScript and CharacterSelection must sit on this object.
	/// </summary>
	public virtual void  Init ( Vector2 GroupSize  )
	{
		TheMenu = (MainMenuScript)GetComponent( typeof( MainMenuScript ) );
		AllGameData = (GameData)GameObject.Find( "GameData" ).GetComponent( typeof( GameData ) );
		AllText = (TextManager)GameObject.Find( "GameData" ).GetComponent( typeof( TextManager ) );
		CharacterSelectionDrawer = (CharacterSelection)GetComponent( typeof( CharacterSelection ) );
		// Back and Next are squares of 22% of the group height, placed at the left and right
		// screen edges, 1.3 sizes above the bottom; for a 500-pixel-high group they are 110 wide
		// at y = Screen.height - 143.
		BackNextButtonSize = new Vector2( GroupSize.y * 0.22f, GroupSize.y * 0.22f );
		BackButtonPos = new Vector2( 0, Screen.height - BackNextButtonSize.y * 1.3f );
		NextButtonPos = new Vector2( Screen.width - BackNextButtonSize.x, Screen.height - BackNextButtonSize.y * 1.3f );
		// Game icons are squares of 17.5% of the group width; the icon grid starts at 15.5% of the
		// width and 12% of the height.
		MiniGameSize = new Vector2( GroupSize.x * 0.175f, GroupSize.x * 0.175f );
		MiniGameFirstPos = new Vector2( GroupSize.x * 0.155f, GroupSize.y * 0.12f );
		// Fills the neighbour fields for the starting game, MG01, so the first keyboard move has
		// targets.
		UpdateNavigationInfo(  );
		
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			PcVersion = false;
		}
		else
		{
			PcVersion = true;
		}
	}

	/// <summary>
	/// Recomputes the same layout as Init for a new group size; the text styles, built once in
	/// DrawMiniGameSelection, keep their old sizes.
	/// </summary>
	public virtual void  ReinitSize ( Vector2 GroupSize  )
	{
		BackNextButtonSize = new Vector2( GroupSize.y * 0.22f, GroupSize.y * 0.22f );
		BackButtonPos = new Vector2( 0, Screen.height - BackNextButtonSize.y * 1.3f );
		NextButtonPos = new Vector2( Screen.width - BackNextButtonSize.x, Screen.height - BackNextButtonSize.y * 1.3f );
		MiniGameSize = new Vector2( GroupSize.x * 0.175f, GroupSize.x * 0.175f );
		MiniGameFirstPos = new Vector2( GroupSize.x * 0.155f, GroupSize.y * 0.12f );
	}

	/// <summary>
	/// Draws the whole screen for one GUI pass, so it must be called from OnGUI. Input is read
	/// first. The group opened by BeginGUIMiniGameSelection holds the background, title, name and
	/// score. The game buttons and Back and Next come after the group is closed, in screen
	/// coordinates.
	/// </summary>
	public virtual void  DrawMiniGameSelection ( Vector2 GroupPos ,   Vector2 GroupSize  )
	{
		bool Needed = true;
		String GameName;
		String GameScore;
		String BestScoreTitle;
		String Numeric_Separator;
		String ScoreFormat;
		Vector2 GameNameSize;
		Vector2 GameNamePos;
		float TempXPos;
		float TempYPos;
		float ButtonOffset1;
		float ButtonOffset2;
		float ButtonOffset3;
		
		// Styles are built on the first call only, from the sizes at that time.
		if( GameSelectionTextStyle2 == null )
		{
			GameSelectionTextStyle2 = AllText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 6, BackNextButtonSize.x * 0.65f );
			GameSelectionTextStyle3 = AllText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 20, GroupSize.x * 0.7f );
			GameSelectionTextStyle4 = AllText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 20, GroupSize.x * 0.6f );
		}

		KeyboardAndPadNavigation(  );
		BeginGUIMiniGameSelection( GroupPos, GroupSize );

		// Draw title background
		GUI.DrawTexture( new Rect( GroupSize.x * 0.15f, GroupSize.y * 0.01f, GroupSize.x * 0.7f, GroupSize.y * 0.12f ), PlancheTexture );

		// A black copy one pixel down and right, then the white text on top, gives a drop shadow.
		GUI.color = Color.black;
		GUI.Label( new Rect( GroupSize.x * 0.15f + 1, GroupSize.y * 0.01f + 1, GroupSize.x * 0.7f, GroupSize.y * 0.12f ), AllText.GetLocText( "MainMenu_GameSelection" ), GameSelectionTextStyle3 );
		GUI.color = Color.white;
		GUI.Label( new Rect( GroupSize.x * 0.15f, GroupSize.y * 0.01f, GroupSize.x * 0.7f, GroupSize.y * 0.12f ), AllText.GetLocText( "MainMenu_GameSelection" ), GameSelectionTextStyle3 );
		// Must run before the buttons are drawn so each one reads the icon matching the current
		// selection.
		ComputeMiniGameIcon(  );
		
		GameName = GetGameName(  );
		BestScoreTitle = AllText.GetLocText( "BestScore" );
		Numeric_Separator = AllText.GetLocText( "Numeric_Separator" );
		// Pads to six digits with a thousands group, so a best score of 1234 gives 001,234 where
		// the culture's group separator is a comma; that comma is then replaced by the localized
		// separator.
		ScoreFormat = "{0:000,000}";
		GameScore = BestScoreTitle + " " + String.Format( ScoreFormat, GetGameBestScore(  ) ).Replace( ",", Numeric_Separator );
		
		// Compute score size and pos
		GameNameSize = new Vector2( GroupSize.x * 0.6f, MiniGameSize.y / 2.0f );
		// Name and score strips sit two icon heights below the top of the grid, centred and 60% of
		// the group wide; each background is 10% wider, starting 5% further left.
		GameNamePos = new Vector2( ( GroupSize.x - GameNameSize.x ) / 2.0f, MiniGameFirstPos.y + ( MiniGameSize.y ) * 2.0f );
		
		// Draw game name background
		GUI.DrawTexture( new Rect( GameNamePos.x - GameNameSize.x * 0.05f, GameNamePos.y, GameNameSize.x * 1.1f, GameNameSize.y ), PlancheTexture );
		
		//Draw score background
		GUI.DrawTexture( new Rect( GameNamePos.x - GameNameSize.x * 0.05f, GameNamePos.y + GameNameSize.y, GameNameSize.x * 1.1f, GameNameSize.y ), PlancheTexture );

		// Name and score text is hidden during either animation, while their backgrounds stay.
		if( !OnBgAnimation && !OnButtonAnimation )
		{
			GUI.color = Color.black;
			GUI.Label( new Rect( GameNamePos.x + 1, GameNamePos.y + 1, GameNameSize.x, GameNameSize.y ), GameName, GameSelectionTextStyle4 );
			GUI.Label( new Rect( GameNamePos.x + 1, GameNamePos.y + GameNameSize.y + 1, GameNameSize.x, GameNameSize.y ), GameScore, GameSelectionTextStyle4 );
			GUI.color = Color.white;
			GUI.Label( new Rect( GameNamePos.x, GameNamePos.y, GameNameSize.x, GameNameSize.y ), GameName, GameSelectionTextStyle4 );
			GUI.Label( new Rect( GameNamePos.x, GameNamePos.y + GameNameSize.y, GameNameSize.x, GameNameSize.y ), GameScore, GameSelectionTextStyle4 );
		}

		EndGUIMiniGamerSelection(  );
		// Buttons are not drawn at all while the background slides.
		if( !OnBgAnimation )
		{
			ButtonOffset1 = 0;
			ButtonOffset2 = 0;
			ButtonOffset3 = 0;
			
			// Draw mini game buttons
			if( OnButtonAnimation == Needed )
			{
				// While the last button clip plays, each column shifts left by its animator's x
				// times the screen width; an x of 0.5 on a 1280-pixel screen moves that column 640
				// pixels.
				if( ButtonAnimator[ 3 ].animation.isPlaying )
				{
					ButtonOffset1 = ButtonAnimator[ 0 ].transform.localPosition.x * Screen.width;
					ButtonOffset2 = ButtonAnimator[ 1 ].transform.localPosition.x * Screen.width;
					ButtonOffset3 = ButtonAnimator[ 2 ].transform.localPosition.x * Screen.width;
				}
				else
				{
					// When the button clip has finished and a menu change or scene load is
					// pending, the leave continues with the background slide, which
					// BeginGUIMiniGameSelection follows until BGAnimator stops.
					OnButtonAnimation = false;
					
					if( TargetMenuState != MainMenuState.MiniGames )
					{
						OnBgAnimation = true;
						SwooshSound.audio.Play(  );
					}
					else if( MiniGameToLoad != String.Empty )
					{
						OnBgAnimation = true;
					}

					// Set only on the Next path, which gets no swoosh in the branch above.
					if( NeedSwoosh )
					{
						NeedSwoosh = false;
						SwooshSound.audio.Play(  );
					}
				}
			}
			
			// Columns start a quarter icon in and step 1.25 icons apart; for a 1000-wide group the
			// icons are 175 wide, at 198.75, 417.5 and 636.25. GroupPos.x is added because the
			// group is already closed.
			TempXPos = MiniGameFirstPos.x + MiniGameSize.x * 0.25f;
			TempYPos = MiniGameFirstPos.y;

			DrawMiniGameButton( MiniGamerMenuState.MG01, TempXPos + GroupPos.x - ButtonOffset1, TempYPos );

			// Mobile shows MG01, MG02, MG03 over MG04, MG06, MG07; the PC version shows MG01,
			// MG03, MG04 over MG06, MG07, MG08. MG05 is drawn in neither.
			if( !PcVersion )
			{
				TempXPos += MiniGameSize.x * 1.25f;
				DrawMiniGameButton( MiniGamerMenuState.MG02, TempXPos + GroupPos.x - ButtonOffset2, TempYPos );
			}

			TempXPos += MiniGameSize.x * 1.25f;
			if( PcVersion )
			{
				DrawMiniGameButton( MiniGamerMenuState.MG03, TempXPos + GroupPos.x - ButtonOffset2, TempYPos );
			}
			else
			{
				DrawMiniGameButton( MiniGamerMenuState.MG03, TempXPos + GroupPos.x - ButtonOffset3, TempYPos );
			}

			if( PcVersion )
			{
				TempXPos += MiniGameSize.x * 1.25f;
				DrawMiniGameButton( MiniGamerMenuState.MG04, TempXPos + GroupPos.x - ButtonOffset3, TempYPos );
			}
			else
			{
				TempXPos = MiniGameFirstPos.x + MiniGameSize.x * 0.25f;
				TempYPos += MiniGameSize.y;
				DrawMiniGameButton( MiniGamerMenuState.MG04, TempXPos + GroupPos.x - ButtonOffset1, TempYPos );
			}

			if( PcVersion )
			{
				TempXPos = MiniGameFirstPos.x + MiniGameSize.x * 0.25f;
				TempYPos += MiniGameSize.y;
				DrawMiniGameButton( MiniGamerMenuState.MG06, TempXPos + GroupPos.x - ButtonOffset1, TempYPos );
			}
			else
			{
				TempXPos += MiniGameSize.x * 1.25f;
				DrawMiniGameButton( MiniGamerMenuState.MG06, TempXPos + GroupPos.x - ButtonOffset2, TempYPos );
			}

			TempXPos += MiniGameSize.x * 1.25f;
			if( PcVersion )
			{
				DrawMiniGameButton( MiniGamerMenuState.MG07, TempXPos + GroupPos.x - ButtonOffset2, TempYPos );
			}
			else
			{
				DrawMiniGameButton( MiniGamerMenuState.MG07, TempXPos + GroupPos.x - ButtonOffset3, TempYPos );
			}

			if( PcVersion )
			{
				TempXPos += MiniGameSize.x * 1.25f;
				DrawMiniGameButton( MiniGamerMenuState.MG08, TempXPos + GroupPos.x - ButtonOffset3, TempYPos );
			}
		}
		
		// Back and Next are only drawn, and only react, when no animation runs.
		if( !OnBgAnimation && !OnButtonAnimation )
		{
			DrawBackNextButton(  );
		}
	}

	/// <summary>
	/// Opens the GUI group that the caller closes with EndGUIMiniGamerSelection, and ends the
	/// background animation when its clip stops.
	/// </summary>
	public virtual void  BeginGUIMiniGameSelection ( Vector2 GroupPos ,   Vector2 GroupSize  )
	{
		bool Needed = true;
		float AnimationOffset = 0;
		// Forces full opacity so an alpha left by earlier GUI code does not fade this screen.
		Color C = GUI.color;
		C.a = 1.0f;
		GUI.color = C;

		// While BGAnimator plays, the whole group moves left by its x position times the screen
		// width.
		if( OnBgAnimation == Needed )
		{
			if( BGAnimator.animation.isPlaying )
			{
				AnimationOffset = BGAnimator.transform.localPosition.x * Screen.width;
			}
			else
			{
				// When the clip has finished, the first matching case runs. A pending menu state
				// is applied and then reset to MiniGames. A pending scene is passed to TheMenu and
				// cleared. With neither pending, which is the case after the enter animation, a
				// bottom banner is requested if GameData asks for it.
				OnBgAnimation = false;
				
				if( TargetMenuState != MainMenuState.MiniGames )
				{
					TheMenu.SetState( TargetMenuState );
					
					switch( TargetMenuState )
					{
					case MainMenuState.CharacterSelection:
					
						// When going back, CharacterSelection starts its own return animation.
						CharacterSelectionDrawer.BeginBackAnimation(  );
						break;
					}
					
					TargetMenuState = MainMenuState.MiniGames;
				}
				else if( MiniGameToLoad != String.Empty )
				{
					TheMenu.SceneToLoad = MiniGameToLoad;
					MiniGameToLoad = String.Empty;
				}
				else if( AllGameData.IsPubNeeded(  ) )
				{
					// SendMessage reaches components on this GameObject; DontRequireReceiver
					// avoids an error when none handles it.
					SendMessage( "CreateBannerBottom", SendMessageOptions.DontRequireReceiver );
				}
			}
		}
		
		//Draw background
		GUI.BeginGroup( new Rect( GroupPos.x - AnimationOffset, GroupPos.y, GroupSize.x, GroupSize.y ) );
		GUI.DrawTexture( new Rect( 0, 0, GroupSize.x, GroupSize.y ), BGTexture );
	}
	
	/// <summary>
	/// Each BeginGUIMiniGameSelection needs exactly one matching call here in the same GUI pass.
	/// </summary>
	public virtual void  EndGUIMiniGamerSelection (){
		GUI.EndGroup(  );
	}

	/// <summary>
	/// Sets each game's icon index to its even base, then adds one for the current game; with MG03
	/// current, MG03 reads index 5 and the others keep 0, 2, 6 and so on.
	/// </summary>
	public virtual void  ComputeMiniGameIcon (){
		IconSelector1 = 0;
		IconSelector2 = 2;
		IconSelector3 = 4;
		IconSelector4 = 6;
		IconSelector5 = 8;
		IconSelector6 = 10;
		IconSelector7 = 12;
		IconSelector8 = 14;
		
		switch( CurrentGame )
		{
		case MiniGamerMenuState.MG01:
			IconSelector1++;
			break;
		case MiniGamerMenuState.MG02:
			IconSelector2++;
			break;
		case MiniGamerMenuState.MG03:
			IconSelector3++;
			break;
		case MiniGamerMenuState.MG04:
			IconSelector4++;
			break;
		case MiniGamerMenuState.MG05:
			IconSelector5++;
			break;
		case MiniGamerMenuState.MG06:
			IconSelector6++;
			break;
		case MiniGamerMenuState.MG07:
			IconSelector7++;
			break;
		case MiniGamerMenuState.MG08:
			IconSelector8++;
			break;
		}
	}
	
	/// <summary>
	/// Returns the localized name of CurrentGame, or an empty string for a value other than MG01 to
	/// MG08.
	/// </summary>
	public virtual String GetGameName (){
		String GameName = String.Empty;
		
		switch( CurrentGame )
		{
		case MiniGamerMenuState.MG01:
			GameName = AllText.GetLocText( "MiniGame_CliffJumping" );
			break;
		case MiniGamerMenuState.MG02:
			GameName = AllText.GetLocText( "MiniGame_FruitJuice" );
			break;
		case MiniGamerMenuState.MG03:
			GameName = AllText.GetLocText( "MiniGame_Surfing" );
			break;
		case MiniGamerMenuState.MG04:
			GameName = AllText.GetLocText( "MiniGame_RiverCrossing" );
			break;
		case MiniGamerMenuState.MG05:
			GameName = AllText.GetLocText( "MiniGame_Throw" );
			break;
		case MiniGamerMenuState.MG06:
			GameName = AllText.GetLocText( "MiniGame_Parkour" );
			break;
		case MiniGamerMenuState.MG07:
			GameName = AllText.GetLocText( "MiniGame_Underwater" );
			break;
		case MiniGamerMenuState.MG08:
			GameName = AllText.GetLocText( "MiniGame_Balance" );
			break;
		}
		return GameName;
	}
	
	/// <summary>
	/// Returns the stored best score of CurrentGame from GameData, or 0 for a value other than MG01
	/// to MG08.
	/// </summary>
	public virtual float GetGameBestScore (){
		float Score = 0;
		
		switch( CurrentGame )
		{
		case MiniGamerMenuState.MG01:
			Score = AllGameData.GetBestScoreMG01(  );
			break;
		case MiniGamerMenuState.MG02:
			Score = AllGameData.GetBestScoreMG02(  );
			break;
		case MiniGamerMenuState.MG03:
			Score = AllGameData.GetBestScoreMG03(  );
			break;
		case MiniGamerMenuState.MG04:
			Score = AllGameData.GetBestScoreMG04(  );
			break;
		case MiniGamerMenuState.MG05:
			Score = AllGameData.GetBestScoreMG05(  );
			break;
		case MiniGamerMenuState.MG06:
			Score = AllGameData.GetBestScoreMG06(  );
			break;
		case MiniGamerMenuState.MG07:
			Score = AllGameData.GetBestScoreMG07(  );
			break;
		case MiniGamerMenuState.MG08:
			Score = AllGameData.GetBestScoreMG08(  );
			break;
		}
		return Score;
	}
	
	/// <summary>
	/// Draws one game button at screen position HPos, VPos. A click on a game that is not current
	/// only selects it. A click on the current game also confirms it through
	/// TheMenu.NextAfterGameSelection. The neighbour fields are not refreshed here;
	/// KeyboardAndPadNavigation updates them on a later frame.
	/// </summary>
	public virtual void  DrawMiniGameButton ( MiniGamerMenuState GameToDraw ,   float HPos ,   float VPos  ){
		uint IconIndex = new uint();
		
		switch( GameToDraw )
		{
		case MiniGamerMenuState.MG01:
			IconIndex = IconSelector1;
			break;
		case MiniGamerMenuState.MG02:
			IconIndex = IconSelector2;
			break;
		case MiniGamerMenuState.MG03:
			IconIndex = IconSelector3;
			break;
		case MiniGamerMenuState.MG04:
			IconIndex = IconSelector4;
			break;
		case MiniGamerMenuState.MG05:
			IconIndex = IconSelector5;
			break;
		case MiniGamerMenuState.MG06:
			IconIndex = IconSelector6;
			break;
		case MiniGamerMenuState.MG07:
			IconIndex = IconSelector7;
			break;
		case MiniGamerMenuState.MG08:
			IconIndex = IconSelector8;
			break;
		}
		
		// GUI.Button is evaluated first, so the button is drawn even while clicks are ignored
		// during the button animation.
		if( GUI.Button( new Rect( HPos, VPos, MiniGameSize.x, MiniGameSize.y ), MiniGamesIcons[ IconIndex ] ) && !OnButtonAnimation )
		{
			if( CurrentGame == GameToDraw )
			{
				ValidSound.audio.Play(  );
				TheMenu.NextAfterGameSelection( CurrentGame );
			}
			else
			{
				SelectSound.audio.Play(  );
			}
			
			CurrentGame = GameToDraw;
		}
	}

	/// <summary>
	/// Back reacts to its button or to Escape: both start the leave animation and target
	/// CharacterSelection. Next confirms CurrentGame the same way the Valid input does.
	/// </summary>
	public virtual void  DrawBackNextButton (){
		bool Needed = true;
		
		// && binds tighter than ||, so Escape triggers Back on its own.
		if( Needed && GUI.Button( new Rect( BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y ), BackTexture ) || Input.GetKeyDown( KeyCode.Escape ) )
		{
			BackSound.audio.Play(  );
			BeginLeaveAnimation(  );
			TargetMenuState = MainMenuState.CharacterSelection;
		}
		
		if( Needed && GUI.Button( new Rect( NextButtonPos.x, NextButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y ), NextTexture ) && !OnButtonAnimation )
		{
			ValidSound.audio.Play(  );
			TheMenu.NextAfterGameSelection( CurrentGame );
		}
		
		GUI.color = Color.black;
		GUI.Label( new Rect( BackButtonPos.x + 1, BackButtonPos.y + 1, BackNextButtonSize.x, BackNextButtonSize.y ), AllText.GetLocText( "MainMenu_Back" ), GameSelectionTextStyle2 );
		GUI.Label( new Rect( NextButtonPos.x + 1, NextButtonPos.y + 1, BackNextButtonSize.x, BackNextButtonSize.y ), AllText.GetLocText( "MainMenu_Next" ), GameSelectionTextStyle2 );
		GUI.color = Color.white;
		GUI.Label( new Rect( BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y ), AllText.GetLocText( "MainMenu_Back" ), GameSelectionTextStyle2 );
		GUI.Label( new Rect( NextButtonPos.x, NextButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y ), AllText.GetLocText( "MainMenu_Next" ), GameSelectionTextStyle2 );
	}

	/// <summary>
	/// The background and button clips start together, but the buttons stay hidden until the
	/// background clip ends and only then slide in.
	/// </summary>
	public virtual void  BeginAnimation (){
		BGAnimator.animation.Play( "BGMenuEnter" );
		OnBgAnimation = true;
		BeginButtonAnimation(  );
		SwooshSound.audio.Play(  );
	}
	
	/// <summary>
	/// Both leave clips start now, but the background offset is only applied once the buttons
	/// finish; the callers set TargetMenuState right after this call.
	/// </summary>
	public virtual void  BeginLeaveAnimation (){
		BGAnimator.animation.Play( "BGMenuLeave3" );
		BeginButtonLeaveAnimation(  );
		
		if( AllGameData.IsPubNeeded(  ) )
		{
			SendMessage( "DestroyBanner", SendMessageOptions.DontRequireReceiver );
		}
	}
	
	/// <summary>
	/// Stores the scene to load once both animations end, and asks for the swoosh when the buttons
	/// finish.
	/// </summary>
	public virtual void  BeginAnimationNext ( String SceneName  ){
		BGAnimator.animation.Play( "BGMenuLeave4" );
		BeginButtonLeaveAnimation(  );
		MiniGameToLoad = SceneName;
		
		if( AllGameData.IsPubNeeded(  ) )
		{
			SendMessage( "DestroyBanner", SendMessageOptions.DontRequireReceiver );
		}
		
		NeedSwoosh = true;
	}
	
	/// <summary>
	/// Each clip name must exist on that animator's Animation component.
	/// </summary>
	public virtual void  BeginButtonAnimation (){
		ButtonAnimator[ 0 ].animation.Play( "ButtonMGEnter" );
		ButtonAnimator[ 1 ].animation.Play( "ButtonMGEnter2" );
		ButtonAnimator[ 2 ].animation.Play( "ButtonMGEnter3" );
		ButtonAnimator[ 3 ].animation.Play( "ButtonMGEnter4" );
		OnButtonAnimation = true;
	}
	
	public virtual void  BeginButtonLeaveAnimation (){
		ButtonAnimator[ 0 ].animation.Play( "ButtonMGLeave" );
		ButtonAnimator[ 1 ].animation.Play( "ButtonMGLeave1" );
		ButtonAnimator[ 2 ].animation.Play( "ButtonMGLeave2" );
		ButtonAnimator[ 3 ].animation.Play( "ButtonMGLeave3" );
		OnButtonAnimation = true;
	}
	
	/// <summary>
	/// Reads keyboard or pad input only on platforms other than Android and iPhone, and only when
	/// no animation runs. Back and Valid act immediately. A direction moves CurrentGame to the
	/// stored neighbour and blocks further reads for 0.5 seconds.
	/// </summary>
	public virtual void  KeyboardAndPadNavigation (){
		GameObject InputManager;
		inputManager AllInputs;
		
		if( !OnBgAnimation && !OnButtonAnimation )
		{
			// Clamped at 0, so the exact comparison below holds once the delay has elapsed.
			WaitInputClear = Mathf.Max( 0, WaitInputClear - Time.deltaTime );
			
			if( WaitInputClear == 0 && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer )
			{
				// Looks the input manager up on every read; an InputManager object with an
				// inputManager component must exist.
				InputManager = GameObject.Find( "InputManager" );
				AllInputs = (inputManager)InputManager.GetComponent( typeof( inputManager ) );
				// back
				if( AllInputs.hasBeenPress( (uint)MenuMGNavigation.Back ) != 0 )
				{
					BackSound.audio.Play(  );
					BeginLeaveAnimation(  );
					TargetMenuState = MainMenuState.CharacterSelection;
				}
				// validate
				else if( AllInputs.hasBeenPress( (uint)MenuMGNavigation.Valid ) != 0 )
				{
					ValidSound.audio.Play(  );
					TheMenu.NextAfterGameSelection( CurrentGame );
				}
				else
				{
					// up
					if( AllInputs.hasBeenPress( (uint)MenuMGNavigation.Up ) != 0 )
					{
						SelectSound.audio.Play(  );
						CurrentGame = NextOnUp;
						WaitInputClear = 0.5f;
					}
					// down
					else if( AllInputs.hasBeenPress( (uint)MenuMGNavigation.Down ) != 0 )
					{
						SelectSound.audio.Play(  );
						CurrentGame = NextOnDown;
						WaitInputClear = 0.5f;
					}
					// right
					else if( AllInputs.hasBeenPress( (uint)MenuMGNavigation.Right ) != 0 )
					{
						SelectSound.audio.Play(  );
						CurrentGame = NextOnRight;
						WaitInputClear = 0.5f;
					}
					// left
					else if( AllInputs.hasBeenPress( (uint)MenuMGNavigation.Left ) != 0 )
					{
						SelectSound.audio.Play(  );
						CurrentGame = NextOnLeft;
						WaitInputClear = 0.5f;
					}


					// Runs on every read with no Back or Valid, so the neighbours also follow
					// selections made with the mouse.
					UpdateNavigationInfo(  );
				}
			}
		}
	}
	
	/// <summary>
	/// Neighbour table for the PC grid, MG01 MG03 MG04 over MG06 MG07 MG08. Up on the top row and
	/// Down on the bottom row stay put, as do Left on MG01 and Right on MG08. MG04 Right and MG06
	/// Left cross between rows. From MG03, Down gives MG07. MG02 and MG05 have no case, so the
	/// previous neighbours remain.
	/// </summary>
	public virtual void  UpdateNavigationInfo (){
		switch( CurrentGame )
		{
		case MiniGamerMenuState.MG01:
			NextOnUp = MiniGamerMenuState.MG01;
			NextOnDown = MiniGamerMenuState.MG06;
			NextOnLeft = MiniGamerMenuState.MG01;
			NextOnRight = MiniGamerMenuState.MG03;
			break;
		case MiniGamerMenuState.MG03:
			NextOnUp = MiniGamerMenuState.MG03;
			NextOnDown = MiniGamerMenuState.MG07;
			NextOnLeft = MiniGamerMenuState.MG01;
			NextOnRight = MiniGamerMenuState.MG04;
			break;
		case MiniGamerMenuState.MG04:
			NextOnUp = MiniGamerMenuState.MG04;
			NextOnDown = MiniGamerMenuState.MG08;
			NextOnLeft = MiniGamerMenuState.MG03;
			NextOnRight = MiniGamerMenuState.MG06;
			break;
		case MiniGamerMenuState.MG06:
			NextOnUp = MiniGamerMenuState.MG01;
			NextOnDown = MiniGamerMenuState.MG06;
			NextOnLeft = MiniGamerMenuState.MG04;
			NextOnRight = MiniGamerMenuState.MG07;
			break;
		case MiniGamerMenuState.MG07:
			NextOnUp = MiniGamerMenuState.MG03;
			NextOnDown = MiniGamerMenuState.MG07;
			NextOnLeft = MiniGamerMenuState.MG06;
			NextOnRight = MiniGamerMenuState.MG08;
			break;
		case MiniGamerMenuState.MG08:
			NextOnUp = MiniGamerMenuState.MG04;
			NextOnDown = MiniGamerMenuState.MG08;
			NextOnLeft = MiniGamerMenuState.MG07;
			NextOnRight = MiniGamerMenuState.MG08;
			break;
		}
	}
}
