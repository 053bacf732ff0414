/*
 * Draws a high-score screen for six mini games with Unity's immediate-mode GUI: a plank showing
 * the selected game's name, a board of five ranked entries, two columns of game icons and a back
 * button. Because it calls GUI functions, DrawScores must run inside an OnGUI pass, after Init has
 * found the components and set the sizes. Each pass reads keyboard or pad input, opens a GUI group
 * that slides with BGAnimator, draws the plank and board, and then draws the icon buttons shifted
 * by the button animators. Two flags run the exit sequence: when the button animation ends, a
 * background stage starts, and when that ends the pending menu change or scene name is handed to
 * MainMenuScript. CurrentGame is the selection shared by the name, score, icon and navigation
 * methods.
 */
using UnityEngine;

[System.Serializable]
public class ScoreBoard : MonoBehaviour 
{
	
	//////////////////////
	// General settings //
	/////////////////////
	
	private MainMenuScript TheMenu;
	private GameData AllGameData;
	private TextManager AllText;
	
	public Texture2D BGTexture;
	public Texture2D BackTexture;
	public Texture2D[] MiniGamesIcons;
	public Texture2D PlancheTexture;
	public Texture2D BoardBG;
	
	/// <summary>
	/// Square side of 25% of the group height; the back button sits flush with the bottom-left
	/// corner of the screen, not the group. With a 1000x600 group it is 150x150 at (0,
	/// Screen.height - 150).
	/// </summary>
	private Vector2 BackNextButtonSize;	 // depends on screen size
	private Vector2 BackButtonPos;
	
	/// <summary>
	/// Icon side is 15% of the group width, and the left column starts at 13% of the width and 26%
	/// of the height. For a 1000x600 group that gives 150x150 icons starting at (130, 156).
	/// </summary>
	private Vector2 MiniGameSize;
		private Vector2 MiniGameFirstPos;
		
		/// <summary>
		/// Indices into MiniGamesIcons, rebuilt on every draw by ComputeMiniGameIcon. The highest
		/// value they can take is 15, so the array needs at least 16 textures.
		/// </summary>
		private uint IconSelector1;
		private uint IconSelector3;
		private uint IconSelector4;
		private uint IconSelector6;
		private uint IconSelector7;
		private uint IconSelector8;
		
	/// <summary>
	/// The selected game. The name, score and icon lookups and the navigation table all switch on
	/// this value.
	/// </summary>
	private ScoreMenuState CurrentGame 	= ScoreMenuState.MG01;
	
	//Animation
		private bool OnBgAnimation 			= false;
		private bool OnButtonAnimation 	= false;
		
		/// <summary>
		/// Left at Scores while the screen stays open. Any other value means a leave was requested,
		/// and the background stage then switches the menu once the animations end.
		/// </summary>
		private MainMenuState TargetMenuState = MainMenuState.Scores;
		/// <summary>
		/// A non-empty name means a scene load is pending. It is passed on and cleared when the
		/// background leave animation stops.
		/// </summary>
		private string MiniGameToLoad 			  = string.Empty;
	
	public GameObject ValidSound;
	public GameObject BackSound;
	public GameObject SelectSound;
	public GameObject SwooshSound;
	public GameObject BGAnimator;
	public GameObject[] ButtonAnimator;

	// Keyboard and Pad navigation
	private ScoreMenuState				NextOnUp;
	private ScoreMenuState				NextOnDown;
	private ScoreMenuState				NextOnLeft;
	private ScoreMenuState				NextOnRight;
	/// <summary>
	/// Cooldown in seconds before the next directional input is read. Each move sets it to 0.5.
	/// </summary>
	private float								WaitInputClear = 0;

	///////////////////////
	///  Style settings
	///////////////////////
	private GUIStyle ScoreTextStyle;
	private GUIStyle ScoreTextStyle2;
	private GUIStyle ScoreTextStyle3;
	private GUIStyle ScoreTextStyle4;
	private GUIStyle ScoreTextStyle5;
	
	/// <summary>
	/// Caches the menu script on this object, plus the GameData and TextManager components on the
	/// object named GameData. It sets the layout sizes and fills the navigation targets for the
	/// starting game.
	/// </summary>
	public virtual void Init(Vector2 GroupSize) 
	{

		//Get Game manager
		TheMenu = (MainMenuScript) GetComponent(typeof(MainMenuScript));
		//Get Game Data
		AllGameData	= (GameData) GameObject.Find("GameData").GetComponent(typeof(GameData));
		AllText			= (TextManager) GameObject.Find("GameData").GetComponent(typeof(TextManager));
		
		
		// Comput General size
		BackNextButtonSize	= new Vector2(GroupSize.y * 0.25f, GroupSize.y * 0.25f) ;
		BackButtonPos				= new Vector2(0, Screen.height - BackNextButtonSize.y);
		
		MiniGameSize			= new Vector2(GroupSize.x * 0.15f, GroupSize.x * 0.15f);
		MiniGameFirstPos	= new Vector2(GroupSize.x * 0.13f, GroupSize.y * 0.26f);
		
		UpdateNavigationInfo();
	}
	
	/// <summary>
	/// Recomputes the same layout fields as Init, for a new group size. It does not look up the
	/// components again or change the navigation.
	/// </summary>
	public virtual void ReinitSize(Vector2 GroupSize) 
	{
		// Comput General size
		BackNextButtonSize	= new Vector2(GroupSize.y * 0.25f, GroupSize.y * 0.25f) ;
		BackButtonPos				= new Vector2(0, Screen.height - BackNextButtonSize.y);
		
		MiniGameSize			= new Vector2(GroupSize.x * 0.15f, GroupSize.x * 0.15f);
		MiniGameFirstPos	= new Vector2(GroupSize.x * 0.13f, GroupSize.y * 0.26f);
	
		Vector2 PlanchSize	= new Vector2(GroupSize.x * 0.70f, GroupSize.x * 0.0875f);
		Vector2 BoardSize	= new Vector2(PlanchSize.x * 0.7f, (MiniGameSize.y * 3.3f));				
				
	}
	
	// Draw
	public virtual void DrawScores(Vector2 GroupPos,Vector2 GroupSize) 
	{
		
		Vector2 PlanchSize		= new Vector2(GroupSize.x*0.7f, GroupSize.x * 0.0875f);
		Vector2 BoardSize			= new Vector2(PlanchSize.x*0.7f, (MiniGameSize.y * 3.3f));				
		
		// Load Fonts
		if (ScoreTextStyle == null)
		{		
			ScoreTextStyle	= AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 20, PlanchSize.x*0.8f);
			ScoreTextStyle2	= AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 32, PlanchSize.x * 0.8f);
			
			ScoreTextStyle3 = new GUIStyle(ScoreTextStyle2); ScoreTextStyle3.alignment = TextAnchor.MiddleLeft;
			ScoreTextStyle4 = new GUIStyle(ScoreTextStyle2); ScoreTextStyle4.alignment = TextAnchor.MiddleRight;
			
			ScoreTextStyle5	= AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 6, BackNextButtonSize.x*0.65f);
		}
		
		// Input is handled before anything is drawn, so a selection change this pass shows up in
		// the name, scores and icons below.
		KeyboardAndPadNavigation();
		
		BeginGUIScoreSelection(GroupPos,GroupSize);
		
		ComputeMiniGameIcon();
		
		string GameName		= GetGameName();
		
		Vector2 PlanchPos	= new Vector2((GroupSize.x - PlanchSize.x)/2.0f, GroupSize.y * 0.15f);
		Vector2 BoardPos	= new Vector2((GroupSize.x - BoardSize.x) /2.0f, PlanchPos.y + PlanchSize.y*0.9f);
		
		GUI.DrawTexture(new Rect(PlanchPos.x,PlanchPos.y, PlanchSize.x,PlanchSize.y), PlancheTexture);
		GUI.DrawTexture(new Rect(BoardPos.x, BoardPos.y, BoardSize.x, BoardSize.y), BoardBG);
		
		// prevent multiple click
		if (!OnBgAnimation && !OnButtonAnimation)
		{
			// Game Name
			GUI.color 	= Color.black;
			// Every label is drawn twice: first in black one pixel down and right as a shadow,
			// then in white on top.
			GUI.Label(
				new Rect(PlanchPos.x + 1, PlanchPos.y + 1, PlanchSize.x,	PlanchSize.y),
				GameName, ScoreTextStyle
				);
			GUI.color 	= Color.white;
			GUI.Label(
				new Rect(PlanchPos.x, PlanchPos.y, PlanchSize.x,	PlanchSize.y),
				GameName, ScoreTextStyle
				);			
			
			
			Vector2 HintSize	= new Vector2 (BoardSize.x * 0.8f, BoardSize.y * 0.2f);
			float StartY			= BoardPos.y;
			// Ranks 1 to 5 read score slots in reverse: i = 1 reads slot 4, and i = 5 reads slot
			// 0. Each row is 20% of the board height, so five rows fill the board.
			for (uint i = 1; i < 6; ++i)
			{
				Rect HintRec		= new Rect(BoardPos.x + (BoardSize.x*0.1f), StartY, 	HintSize.x,	HintSize.y);
				Rect HintShadow	= new Rect (HintRec.x + 1, HintRec.y + 1, HintRec.width, HintRec.height);
				
				string Separator= AllText.GetLocText("Numeric_Separator");
				// With a culture whose group separator is a comma, 1234 formats as 001,234, and
				// the comma is then swapped for the localized Numeric_Separator text.
				string ScoreFormat	= "{0:000,000}";
				string ScoreText = string.Format(ScoreFormat,GetGameScore(5-i)).Replace(",",Separator);
				
				GUI.color = Color.black;
				GUI.Label(
					HintShadow,
					i.ToString(),
					ScoreTextStyle3);
				GUI.Label(
					HintShadow,
					ScoreText,
					ScoreTextStyle2);			
				GUI.Label(
					HintShadow,
					GetGameNameScore(5-i).ToString(),
					ScoreTextStyle4);
				
				
				GUI.color = Color.white;
				GUI.Label(
						HintRec,
						i.ToString(),
						ScoreTextStyle3);
				GUI.Label(
						HintRec,
						ScoreText,
						ScoreTextStyle2);			
				GUI.Label(
					HintRec,
					GetGameNameScore(5-i).ToString(),
					ScoreTextStyle4);				
				
				StartY		+=	BoardSize.y*0.2f;
			}
		}
		
		// The group is closed here, so the icon buttons below are placed in screen coordinates and
		// have GroupPos.x added to them.
		EndGUIScoreSelection();
		
		if (!OnBgAnimation)
		{
			float TrOffset1		= 0;
			float TrOffset2		= 0;
			// bottom left
			if (OnButtonAnimation)
			{
				// Completion is judged only on the second button animator. While it plays, the
				// first animator's local x, taken as a fraction of the screen width, shifts both
				// columns.
				if (ButtonAnimator[1].animation.isPlaying)
				{	
					TrOffset1 = ButtonAnimator[0].transform.localPosition.x * Screen.width;
					TrOffset2 = ButtonAnimator[1].transform.localPosition.x * Screen.width;
				}
				else  
				{
					// When the button animation ends, a background stage starts only if there is a
					// leave target or a pending scene. After the entry animation neither is set,
					// so input simply unlocks.
					OnButtonAnimation = false;
					// Leave this submenu
					if (TargetMenuState != MainMenuState.Scores)  
					{
						OnBgAnimation = true;
						SwooshSound.audio.Play();
					}
					// Or load the mini game
					else if (MiniGameToLoad != string.Empty)
					{
						OnBgAnimation = true;
					}
				}
			}
			
			
			float PosX		= MiniGameFirstPos.x;
			float PosY		= MiniGameFirstPos.y;
			
			// The left column holds MG01, MG03 and MG04 from top to bottom, each one icon height
			// apart. The right column at 72% of the width holds MG06, MG07 and MG08 and moves the
			// opposite way during the animation. MG02 and MG05 have no button.
			DrawMiniGameButton(ScoreMenuState.MG01, PosX + GroupPos.x + TrOffset1,	PosY);
			
			PosY += (MiniGameSize.y * 1.0f);
			
			DrawMiniGameButton(ScoreMenuState.MG03, PosX + GroupPos.x + TrOffset1,	PosY);		
			
			PosY += (MiniGameSize.y * 1.0f);
			
			DrawMiniGameButton(ScoreMenuState.MG04, PosX + GroupPos.x + TrOffset1,	PosY);		
			
			
			PosX = GroupSize.x * 0.72f;
			PosY = MiniGameFirstPos.y;
			
			DrawMiniGameButton(ScoreMenuState.MG06, PosX + GroupPos.x - TrOffset1,	PosY);
			
			PosY += (MiniGameSize.y * 1.0f);
			
			DrawMiniGameButton(ScoreMenuState.MG07, PosX + GroupPos.x - TrOffset1,	PosY);		
			
			PosY += (MiniGameSize.y * 1.0f);
			
			DrawMiniGameButton(ScoreMenuState.MG08, PosX + GroupPos.x - TrOffset1,	PosY);		
			
		}
		
		//draw back
		if (OnBgAnimation == false && OnButtonAnimation == false)
			DrawBackNextButton();
		
	}
	
	/// <summary>
	/// Forces GUI alpha to 1 and opens the clipping group, moved left by the background animator's
	/// offset. It also ends the background stage once that animation stops, so EndGUIScoreSelection
	/// must always follow.
	/// </summary>
	public virtual void BeginGUIScoreSelection(Vector2 GroupPos,Vector2 GroupSize) 
	{
		Color GuiColor = GUI.color;
		GuiColor.a = 1.0f;
		GUI.color = GuiColor;
		
		float WorldOffset = 0;
		
		if (OnBgAnimation == true)
		{
			if (BGAnimator.animation.isPlaying)
			{	
				// A local x of 0.5 on a 1280-pixel-wide screen moves the whole group 640 pixels to
				// the left.
				WorldOffset = BGAnimator.transform.localPosition.x * Screen.width;
			}
			else 
			{
				OnBgAnimation = false;
				// Leave this submenu
				if (TargetMenuState != MainMenuState.Scores)  
				{
					// Any target other than Scores switches the menu to Main and starts its back
					// animation. The target is reset to Scores so the next visit starts with no
					// pending leave.
					TheMenu.SetState(MainMenuState.Main);
					TargetMenuState = MainMenuState.Scores;
					TheMenu.BeginBackAnimation();
				}
				// Or load the mini game
				else if (MiniGameToLoad != string.Empty)
				{
					TheMenu.SceneToLoad = MiniGameToLoad;
					MiniGameToLoad 			= string.Empty;
				}
			}
		}
		
		
		GUI.BeginGroup(new Rect(GroupPos.x - WorldOffset,GroupPos.y, GroupSize.x,GroupSize.y)); 
		
		GUI.DrawTexture(new Rect(0,0,GroupSize.x, GroupSize.y), BGTexture);
	}
	
	public virtual void EndGUIScoreSelection() 
	{
		GUI.EndGroup();
	}
	
	// Return the icon of the game the player is hover
	public virtual void ComputeMiniGameIcon() 
	{
		// reset all icons
		IconSelector1 = 0;
		IconSelector3 = 4;
		IconSelector4 = 6;	
		IconSelector6 = 10;	
		IconSelector7 = 12;	
		IconSelector8 = 14;	

		switch (CurrentGame)	
		{
			case ScoreMenuState.MG01:
				IconSelector1 += 1;
				break;
				
			case ScoreMenuState.MG03:
				IconSelector3 += 1;
				break;
				
			case ScoreMenuState.MG04:
				IconSelector4 += 1;
				break;	
				
			case ScoreMenuState.MG06:
				IconSelector6 += 1;
				break;
				
			case ScoreMenuState.MG07:
				IconSelector7 += 1;
				break;	
				
			case ScoreMenuState.MG08:
				IconSelector8 += 1;
				break;	
		}
	}
	
	/// <summary>
	/// Maps the selected game to its localized title. A value matching no case returns an empty
	/// string.
	/// </summary>
	public virtual string GetGameName() 
	{
		string Result = string.Empty;
		
		switch (CurrentGame)	
		{
			case ScoreMenuState.MG01:
				Result = AllText.GetLocText("MiniGame_CliffJumping");
				break;
				
			case ScoreMenuState.MG02:
				Result = AllText.GetLocText("MiniGame_FruitJuice");
				break;
				
			case ScoreMenuState.MG03:
				Result = AllText.GetLocText("MiniGame_Surfing");
				break;
				
			case ScoreMenuState.MG04:
				Result = AllText.GetLocText("MiniGame_RiverCrossing");
				break;	
				
			case ScoreMenuState.MG05:
				Result = AllText.GetLocText("MiniGame_Throw");
				break;	
				
			case ScoreMenuState.MG06:
				Result = AllText.GetLocText("MiniGame_Parkour");
				break;	
				
			case ScoreMenuState.MG07:
				Result = AllText.GetLocText("MiniGame_Underwater");
				break;	
				
			case ScoreMenuState.MG08:
				Result = AllText.GetLocText("MiniGame_Balance");
				break;	
		}
		
		return Result;
	}
	
	/// <summary>
	/// Reads the given slot from GameData for the selected game, or 0 when no case matches.
	/// </summary>
	public virtual float GetGameScore(uint ScoreIndex)
	{
		float Result = 0;
		
		switch (CurrentGame)	
		{
			case ScoreMenuState.MG01:
				Result = AllGameData.GetScoreMG01(ScoreIndex);
				break;
				
			case ScoreMenuState.MG02:
				Result = AllGameData.GetScoreMG02(ScoreIndex);
				break;
				
			case ScoreMenuState.MG03:
				Result = AllGameData.GetScoreMG03(ScoreIndex);
				break;
				
			case ScoreMenuState.MG04:
				Result = AllGameData.GetScoreMG04(ScoreIndex);
				break;	
				
			case ScoreMenuState.MG05:
				Result = AllGameData.GetScoreMG05(ScoreIndex);
				break;	
				
			case ScoreMenuState.MG06:
				Result = AllGameData.GetScoreMG06(ScoreIndex);
				break;	
				
			case ScoreMenuState.MG07:
				Result = AllGameData.GetScoreMG07(ScoreIndex);
				break;	
				
			case ScoreMenuState.MG08:
				Result = AllGameData.GetScoreMG08(ScoreIndex);
				break;	
		}
		
		return Result;
	}
	
	/// <summary>
	/// Reads the player name stored with the same slot, or an empty string when no case matches.
	/// </summary>
	public virtual string GetGameNameScore(uint ScoreIndex)
	{
		string Result = string.Empty;
		
		switch (CurrentGame)	
		{
			case ScoreMenuState.MG01:
				Result = AllGameData.GetScoreNameMG01(ScoreIndex);
				break;
				
			case ScoreMenuState.MG02:
				Result = AllGameData.GetScoreNameMG02(ScoreIndex);	
				break;
				
			case ScoreMenuState.MG03:
				Result = AllGameData.GetScoreNameMG03(ScoreIndex);
				break;
				
			case ScoreMenuState.MG04:
				Result = AllGameData.GetScoreNameMG04(ScoreIndex);
				break;	
				
			case ScoreMenuState.MG05:
				Result = AllGameData.GetScoreNameMG05(ScoreIndex);
				break;	
				
			case ScoreMenuState.MG06:
				Result = AllGameData.GetScoreNameMG06(ScoreIndex);
				break;	
				
			case ScoreMenuState.MG07:
				Result = AllGameData.GetScoreNameMG07(ScoreIndex);
				break;	
				
			case ScoreMenuState.MG08:
				Result = AllGameData.GetScoreNameMG08(ScoreIndex);
				break;	
		}
		
		return Result;
	}
	
	public virtual void DrawMiniGameButton(ScoreMenuState GameToDraw,float HPos, float VPos) 
	{
		
		uint IconSelect = 0;
		
		// Picks the texture index prepared by ComputeMiniGameIcon, which must run earlier in the
		// same pass. An unmatched game falls back to index 0.
		switch (GameToDraw)	
		{
			case ScoreMenuState.MG01:
				IconSelect = IconSelector1;
				break;
				
			case ScoreMenuState.MG03:
				IconSelect = IconSelector3;
				break;

			case ScoreMenuState.MG04:
				IconSelect = IconSelector4;
				break;	
				
			case ScoreMenuState.MG06:
				IconSelect = IconSelector6;
				break;
				
			case ScoreMenuState.MG07:
				IconSelect = IconSelector7;
				break;	
				
			case ScoreMenuState.MG08:
				IconSelect = IconSelector8;
				break;	
		}
		
		// GUI.Button reports the click, and the animation check keeps clicks from counting
		// mid-animation. A click does not refresh the navigation targets; KeyboardAndPadNavigation
		// does that on a later pass once input is allowed.
		if (GUI.Button(new Rect(HPos, VPos, MiniGameSize.x,	MiniGameSize.y), MiniGamesIcons[IconSelect]) 
		                			&& !OnButtonAnimation) 
		{
			if (CurrentGame == GameToDraw)
			{
				// Nothing or play
			}
			else
			{
				// The sound plays only when the selection actually changes.
				SelectSound.audio.Play();
			}
			
			CurrentGame	=	GameToDraw;
		}
	}
	
	public virtual void DrawBackNextButton()
	{
		bool BackUnlocked = true;
		
		// Back Button 
		if ((BackUnlocked && GUI.Button(new Rect (BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), BackTexture)) || Input.GetKeyDown(KeyCode.Escape))
		{	
			BackSound.audio.Play();
			// Back to previous
			BeginLeaveAnimation();
			TargetMenuState 	= MainMenuState.CharacterSelection;
		}
		
		GUI.color = Color.black;
		
		GUI.Label(
				new Rect ((BackButtonPos.x+1), BackButtonPos.y + 1,
					BackNextButtonSize.x, BackNextButtonSize.y),
				AllText.GetLocText("MainMenu_Back"),ScoreTextStyle5
		);	
		
		GUI.color = Color.white;

		GUI.Label(
				new Rect ((BackButtonPos.x), BackButtonPos.y,
					BackNextButtonSize.x, BackNextButtonSize.y),
				AllText.GetLocText("MainMenu_Back"),ScoreTextStyle5
		);	
	}
	
	/// <summary>
	/// Entry: starts the background and button enter animations together and sets both flags. The
	/// screen accepts input again only after both have stopped.
	/// </summary>
	public virtual void BeginAnimation()
	{
		BGAnimator.animation.Play("BGMenuEnter");
		
		OnBgAnimation = true;
		
		BeginButtonAnimation();
		
		SwooshSound.audio.Play();		
	}
	
	/// <summary>
	/// Leaving plays the background leave clip and the button leave clips. Only the button flag is
	/// set, so the buttons slide out first; the background stage is entered from DrawScores after
	/// they finish.
	/// </summary>
	public virtual void BeginLeaveAnimation()
	{
		BGAnimator.animation.Play("BGMenuLeave3");
		BeginButtonLeaveAnimation();
	}
	
	/// <summary>
	/// Same as leaving, but stores the scene name. When the animations end, the name goes to the
	/// menu instead of a state change.
	/// </summary>
	public virtual void BeginAnimationNext(string SceneName)
	{
		BGAnimator.animation.Play("BGMenuLeave4");
		BeginButtonLeaveAnimation();
		
		MiniGameToLoad	=	SceneName;
	}
	
	public virtual void BeginButtonAnimation()
	{
		ButtonAnimator[0].animation.Play("ButtonMGEnter");
		ButtonAnimator[1].animation.Play("ButtonMGEnter2");	
		
		OnButtonAnimation = true;
	}
	
	public virtual void BeginButtonLeaveAnimation()
	{
		ButtonAnimator[0].animation.Play("ButtonMGLeave");
		ButtonAnimator[1].animation.Play("ButtonMGLeave1");

		OnButtonAnimation = true;
	}
	
	//Check for keyboard intput
	public virtual void KeyboardAndPadNavigation() 
	{
		// Keyboard control
		if (!OnBgAnimation && ! OnButtonAnimation)
		{
			// The cooldown counts down only while input is allowed, so time spent animating does
			// not shorten it.
			WaitInputClear	= Mathf.Max(0, WaitInputClear - Time.deltaTime);
			
			// Only if different platform
			if (WaitInputClear == 0 && Application.platform != RuntimePlatform.Android && 
						Application.platform != RuntimePlatform.IPhonePlayer)
			{
				// retrieve the inputManager
				inputManager inputManage = (inputManager)GameObject.Find("InputManager").GetComponent(typeof(inputManager));

				// Back returns to the main menu. The leave animation plays first, and the state
				// change happens when it ends.
				if (inputManage.hasBeenPress((uint)MenuScoreNavigation.Back) != 0)
				{
					BackSound.audio.Play();
					BeginLeaveAnimation();
					TargetMenuState	= MainMenuState.Main;
				}
				else
				{
					// At most one direction is taken per pass, checked in the order up, down,
					// right, left. For example, Right on MG01 selects NextOnRight, which is MG06.
					if (inputManage.hasBeenPress((uint)MenuScoreNavigation.Up) != 0) 		{	
						SelectSound.audio.Play();
						CurrentGame		= NextOnUp;	
						WaitInputClear 	= 0.5f;	
					}
					else if (inputManage.hasBeenPress((uint)MenuScoreNavigation.Down) != 0) 	{	
						SelectSound.audio.Play();
						CurrentGame		= NextOnDown;
						WaitInputClear 	= 0.5f;	
					}
					else if (inputManage.hasBeenPress((uint)MenuScoreNavigation.Right) != 0) 	{	
						SelectSound.audio.Play();
						CurrentGame		= NextOnRight;
						WaitInputClear 	= 0.5f;	
					}
					else if (inputManage.hasBeenPress((uint)MenuScoreNavigation.Left) != 0) 	{	
						SelectSound.audio.Play();
						CurrentGame		= NextOnLeft;
						WaitInputClear 	= 0.5f;	
					}
					
					// The table is rebuilt on every pass that reaches here, even without a move.
					// This also brings it up to date after a mouse selection.
					UpdateNavigationInfo();
				}
			}
		}
		
	}	
	
	/// <summary>
	/// The six games form a 3x2 grid, left column MG01, MG03, MG04 and right column MG06, MG07,
	/// MG08. Moving past an edge keeps the current game; for instance, Up on MG01 stays on MG01.
	/// MG02 and MG05 leave the previous targets in place.
	/// </summary>
	public virtual void UpdateNavigationInfo()
	{
		switch (CurrentGame)	
		{
			case ScoreMenuState.MG01:
				NextOnUp	= ScoreMenuState.MG01;
				NextOnDown	= ScoreMenuState.MG03;
				
				NextOnLeft	= ScoreMenuState.MG01;
				NextOnRight	= ScoreMenuState.MG06;
				break;
				
			case ScoreMenuState.MG03:
				NextOnUp	= ScoreMenuState.MG01;
				NextOnDown	= ScoreMenuState.MG04;
				
				NextOnLeft	= ScoreMenuState.MG03;
				NextOnRight	= ScoreMenuState.MG07;
				break;
				
			case ScoreMenuState.MG04:
				NextOnUp	= ScoreMenuState.MG03;
				NextOnDown	= ScoreMenuState.MG04;
				
				NextOnLeft	= ScoreMenuState.MG04;
				NextOnRight	= ScoreMenuState.MG08;
				break;	
				
			case ScoreMenuState.MG06:
				NextOnUp	= ScoreMenuState.MG06;
				NextOnDown	= ScoreMenuState.MG07;
				
				NextOnLeft	= ScoreMenuState.MG01;
				NextOnRight	= ScoreMenuState.MG06;
				break;
				
			case ScoreMenuState.MG07:
				NextOnUp	= ScoreMenuState.MG06;
				NextOnDown	= ScoreMenuState.MG08;
				
				NextOnLeft	= ScoreMenuState.MG03;
				NextOnRight	= ScoreMenuState.MG07;
				break;	
				
			case ScoreMenuState.MG08:
				NextOnUp	= ScoreMenuState.MG07;
				NextOnDown	= ScoreMenuState.MG08;
				
				NextOnLeft	= ScoreMenuState.MG04;
				NextOnRight	= ScoreMenuState.MG08;
				
				break;	
		}
		
	}		
	
	
	public virtual void Main(){}
	
}
