/*
 * Draws an immediate-mode GUI screen for picking the Red or Yellow team, and moves the main menu
 * on once a choice is confirmed or the user backs out. Init must run before DrawTeamSelection.
 * Each DrawTeamSelection call reads keyboard or pad input, then opens a group that slides with the
 * background animation. Inside it, it draws the banner, the two team buttons and a description,
 * and after it the Back and Next buttons. Every confirm or back path starts a BGAnimator clip,
 * sets OnBgAnimation and stores TargetMenuState. When the clip stops, BeginGUITeamSelection
 * applies that target through MainMenuScript.
 */
using UnityEngine;

[System.Serializable]
public class TeamSelection : MonoBehaviour
{
	//base GUI
	public Texture2D BGTexture;
	public Texture2D BackTexture, NextTexture; //Button
	public Texture2D PlancheTexture; //Team Selection banner
	/// <summary>
	/// Indexed by IconSelector1 (0 or 1) and IconSelector2 (2 or 3), so it needs at least four
	/// textures; the odd index marks the selected team.
	/// </summary>
	public Texture2D[] TeamTextures; //4 Players banners
	
	public GameObject ValidSound,BackSound,SelectSound,SwooshSound;
	
	public GameObject BGAnimator;

	private MainMenuScript TheMenu;
	private GameData AllGameData;
	private TextManager AllText;
	private Vector2 BackNextButtonSize; //cache
	private Vector2 BackButtonPos, NextButtonPos; //cache
	
	private uint IconSelector1,IconSelector2; //the iconselector that will be draw on each player banner +-1 depending the beeing selected
	
	/// <summary>
	/// Starts on Yellow, so the right-hand team shows as selected on the first draw.
	/// </summary>
	private TeamMenuState CurrentTeam = TeamMenuState.Yellow;
	
	/// <summary>
	/// True while a BGAnimator clip plays; it blocks the team buttons, Back/Next and keyboard
	/// input, and it makes BeginGUITeamSelection slide the group.
	/// </summary>
	private bool OnBgAnimation;
	/// <summary>
	/// Adventures means no switch is pending; after each switch to another state it is reset to
	/// Adventures.
	/// </summary>
	private MainMenuState TargetMenuState = MainMenuState.Adventures;
	
	private CharacterSelection CharacterSelectionDrawer;
	
	//Textstyle
	private GUIStyle TeamSelectionTextStyle,TeamSelectionTextStyle2,TeamSelectionTextStyle3;
	
	//Gamepad/keyboard
	private TeamMenuState NextOnLeft = TeamMenuState.Red;
	/// <summary>
	/// Only set here, so Right always selects Yellow and Left always selects Red.
	/// </summary>
	private TeamMenuState NextOnRight = TeamMenuState.Yellow;
	/// <summary>
	/// Seconds left before pad or keyboard input is read again; Left/Right set it to 0.5 so a
	/// selection changes at most twice a second.
	/// </summary>
	private float   WaitInputClear;
	
	public virtual void  Init ( Vector2 GroupSize  ){
		TheMenu = (MainMenuScript) GetComponent( typeof( MainMenuScript ));
		AllGameData = (GameData) GameObject.Find( "GameData" ).GetComponent( typeof( GameData ));
		AllText = (TextManager) GameObject.Find( "GameData" ).GetComponent( typeof( TextManager ));
		CharacterSelectionDrawer = (CharacterSelection) GetComponent( typeof( CharacterSelection ));
		
		
		// Buttons are square at 22% of group height; for example, height 500 gives 110x110, with
		// both buttons at y = Screen.height - 143 and Next flush right.
		BackNextButtonSize = new Vector2(GroupSize.y * 0.22f,GroupSize.y * 0.22f);
		BackButtonPos = new Vector2(0,	Screen.height - (BackNextButtonSize.y * 1.3f)); //compute pos once
		NextButtonPos = new Vector2(	Screen.width - BackNextButtonSize.x, 	Screen.height - (BackNextButtonSize.y * 1.3f)); //compute pos once
		
	}
	/// <summary>
	/// Recomputes the cached sizes exactly as Init does, but does not fetch components again.
	/// </summary>
	public virtual void ReinitSize ( Vector2 GroupSize  ){
		BackNextButtonSize = new Vector2(GroupSize.y * 0.22f,GroupSize.y * 0.22f);
		BackButtonPos = new Vector2(0,	Screen.height - (BackNextButtonSize.y * 1.3f)); //compute pos once
		NextButtonPos = new Vector2(	Screen.width - BackNextButtonSize.x, 	Screen.height - (BackNextButtonSize.y * 1.3f)); //compute pos once	
	}
	
	public virtual void DrawTeamSelection ( Vector2 GroupPos,Vector2 GroupSize  ){
		
		// Styles are built only on the first draw, so later ReinitSize calls don't resize the
		// fonts; BackNextButtonSize must already be set by Init.
		if( TeamSelectionTextStyle == null ){
			TeamSelectionTextStyle = AllText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, GroupSize.x * 0.30f);
			TeamSelectionTextStyle2 = AllText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 6, BackNextButtonSize.x * 0.65f);
			TeamSelectionTextStyle3 = AllText.GetStyleForSize( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, GroupSize.x * 0.70f);
		}
		
		// Input is handled before ComputeTeamIcon, so a keyboard change shows in this same frame.
		KeyboardAndPadNavigation();
		
		BeginGUITeamSelection(GroupPos,GroupSize);
		
		ComputeTeamIcon();
		
		//DrawBanner		
		Rect AreaPos = new Rect( GroupSize.x * 0.15f, GroupSize.y * 0.01f, GroupSize.x* 0.7f, GroupSize.y * 0.12f); 
		Rect AreaPosShadow = new  Rect( AreaPos.x+1,AreaPos.y+1,AreaPos.width,AreaPos.height);

		GUI.DrawTexture(AreaPos ,PlancheTexture);
		GUI.color = Color.black;
		GUI.Label( AreaPosShadow, AllText.GetLocText("MainMenu_TeamSelection"),TeamSelectionTextStyle3 );
		GUI.color = Color.white;
		GUI.Label( AreaPos, AllText.GetLocText("MainMenu_TeamSelection"),TeamSelectionTextStyle3 );
		
		//player first
		GUI.DrawTexture( new Rect(GroupSize.x * 0.208f, GroupSize.y * 0.17f, GroupSize.x * 0.2187f, GroupSize.y * 0.3828f), TeamTextures[IconSelector1]);
		// GUI.Button is evaluated first, so it still draws during animation, but its click is
		// ignored. Clicking the already-selected team confirms it and heads to GoToAdventure;
		// otherwise the click only selects it.
		if( GUI.Button(new Rect(GroupSize.x * 0.208f, GroupSize.y * 0.17f, GroupSize.x * 0.2187f, GroupSize.y * 0.3828f),"")  && !OnBgAnimation ){
			if(CurrentTeam == TeamMenuState.Red){
				ValidSound.audio.Play();
				CurrentTeam = 	TeamMenuState.Red;
				BeginAnimationNext();
				TargetMenuState = MainMenuState.GoToAdventure;
			}else{
				SelectSound.audio.Play();
				CurrentTeam = 	TeamMenuState.Red;
			}
		}
		
		//player second
		GUI.DrawTexture( new Rect(GroupSize.x * 0.57f, GroupSize.y * 0.17f, GroupSize.x * 0.2177f, GroupSize.y * 0.3893f), TeamTextures[IconSelector2]);
		if( GUI.Button(new Rect(GroupSize.x * 0.57f, GroupSize.y * 0.17f, GroupSize.x * 0.2177f, GroupSize.y * 0.3893f),"") && !OnBgAnimation ){
			if(CurrentTeam == TeamMenuState.Yellow){
				ValidSound.audio.Play();
				CurrentTeam = 	TeamMenuState.Yellow;
				BeginAnimationNext();
				TargetMenuState = MainMenuState.GoToAdventure;
			}else{
				SelectSound.audio.Play();
				CurrentTeam = 	TeamMenuState.Yellow;
			}
		}
		
		//player desc
		string PlayerTeamDesc = GetTeamDesc();
		Rect DescPos = new Rect( GroupSize.x * 0.22f, GroupSize.y * 0.65f, GroupSize.x * 0.56f, GroupSize.y * 0.25f);
		Rect DescPosShadow = new  Rect( DescPos.x+1,DescPos.y+1,DescPos.width,DescPos.height);
		GUI.color = Color.black;
		GUI.Label( DescPosShadow, PlayerTeamDesc,TeamSelectionTextStyle );
		GUI.color = Color.white;
		GUI.Label( DescPos, PlayerTeamDesc,TeamSelectionTextStyle );
		
		EndGUITeamSelection();
		
		// Drawn outside the group so these buttons don't slide, and hidden while a clip plays.
		if(!OnBgAnimation) DrawBackNextButton();
		
	}
	/// <summary>
	/// Also acts as the per-frame animation tick: for example, BGAnimator local x 0.25 on a
	/// 1024-wide screen shifts the group 256 px left.
	/// </summary>
	public virtual void BeginGUITeamSelection ( Vector2 GroupPos, Vector2 GroupSize  ){
		float SlideIn;
		
		//if animating the place really on each frame
		Color GuiColor = GUI.color;
		GuiColor.a = 1;
		GUI.color = GuiColor;
		SlideIn = 0;
		if(OnBgAnimation==true){
			if( BGAnimator.animation.isPlaying ){
				SlideIn = BGAnimator.transform.localPosition.x*Screen.width; //compute the sliding
			}else{
				// Once the clip stops, any pending target is applied exactly once and then reset
				// to Adventures.
				OnBgAnimation = false;
				if( (TargetMenuState != MainMenuState.Adventures) ){
					TheMenu.SetState(TargetMenuState);
					switch (TargetMenuState) {
						case MainMenuState.CharacterSelection:
							CharacterSelectionDrawer.BeginBackAnimation();
							break;
						case MainMenuState.GoToAdventure:
							TheMenu.NextAfterAdventureSelection(CurrentTeam);
							break;
					}
					TargetMenuState = MainMenuState.Adventures;
				}else{ //recreate the banner when end of animation
					// With no target pending, the clip that ended was the enter clip, so the
					// bottom banner is created again.
					if( AllGameData.IsPubNeeded() ){
						SendMessage("CreateBannerBottom",SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		//begin the group
		GUI.BeginGroup( new Rect(GroupPos.x - SlideIn,GroupPos.y,GroupSize.x,GroupSize.y) );
		GUI.DrawTexture(new Rect(0,0,GroupSize.x,GroupSize.y), BGTexture);
		
	}
	
	public virtual void EndGUITeamSelection (   ){
		//end  the group
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Red gives IconSelector1 = 1 and IconSelector2 = 2; Yellow gives 0 and 3.
	/// </summary>
	public virtual void ComputeTeamIcon (   ){
		IconSelector1 = 0;
		IconSelector2 = 2;
		switch (CurrentTeam) {
			case TeamMenuState.Red:
				IconSelector1+=1;
				break;
			case TeamMenuState.Yellow:
				IconSelector2+=1;
			break;
		}	
	}
	public virtual string GetTeamDesc (  ){
		string 	PlayerTeamDesc = string.Empty;
		switch (CurrentTeam) {
			case TeamMenuState.Red:
				PlayerTeamDesc = AllText.GetLocText("MainMenu_RedTeamDesc");
				break;
			case TeamMenuState.Yellow:
				PlayerTeamDesc = AllText.GetLocText("MainMenu_YellowTeamDesc");
			break;
		}
		return PlayerTeamDesc;
	}
	
	public virtual void DrawBackNextButton (  ){
		// Escape also triggers Back; because the button comes first in the ||, it is drawn on
		// every call.
		if( GUI.Button(new Rect(BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), BackTexture) || Input.GetKeyDown(KeyCode.Escape) ){
			BackSound.audio.Play();
			BeginLeaveAnimation();
			TargetMenuState = MainMenuState.CharacterSelection;
		}
		if( GUI.Button(new Rect(NextButtonPos.x, NextButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), NextTexture) ){
			ValidSound.audio.Play();
			BeginAnimationNext();
			TargetMenuState = MainMenuState.GoToAdventure;
		}
		
		//Label Shadow
		GUI.color = Color.black;
		GUI.Label( new Rect( BackButtonPos.x + 1, BackButtonPos.y+1, BackNextButtonSize.x, BackNextButtonSize.y ), AllText.GetLocText("MainMenu_Back"),TeamSelectionTextStyle2 );
		GUI.Label( new Rect( NextButtonPos.x + 1, NextButtonPos.y+1, BackNextButtonSize.x, BackNextButtonSize.y ), AllText.GetLocText("MainMenu_Next"),TeamSelectionTextStyle2 );
		
		//Label
		GUI.color = Color.white;
		GUI.Label( new Rect( BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y ), AllText.GetLocText("MainMenu_Back"),TeamSelectionTextStyle2 );
		GUI.Label( new Rect( NextButtonPos.x, NextButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y ), AllText.GetLocText("MainMenu_Next"),TeamSelectionTextStyle2 );
	}
	
	/// <summary>
	/// Leaves TargetMenuState alone, so if it is still Adventures when the clip ends, only the
	/// banner is recreated.
	/// </summary>
	public virtual void BeginAnimation (  ){
		BGAnimator.animation.Play("BGMenuEnter");
		OnBgAnimation = true;
		SwooshSound.audio.Play();
	}
	
	/// <summary>
	/// Callers set TargetMenuState after this call, which works because the target is read only
	/// once the clip has stopped.
	/// </summary>
	public virtual void BeginLeaveAnimation (  ){
		BGAnimator.animation.Play("BGMenuLeave2");
		OnBgAnimation = true;
		if( AllGameData.IsPubNeeded() ){
			SendMessage("DestroyBanner",SendMessageOptions.DontRequireReceiver);
		}
		SwooshSound.audio.Play();
	}
	
	public virtual void BeginAnimationNext (  ){
		BGAnimator.animation.Play("BGMenuLeave");
		OnBgAnimation = true;
		if( AllGameData.IsPubNeeded() ){
			SendMessage("DestroyBanner",SendMessageOptions.DontRequireReceiver);
		}
		SwooshSound.audio.Play();
	}
	
	/// <summary>
	/// Does nothing during animation, and nothing on iPhone or Android; the 0.5 s countdown runs
	/// only while idle.
	/// </summary>
	public virtual void KeyboardAndPadNavigation (  ){
		if( OnBgAnimation == false ){
			WaitInputClear = Mathf.Max(0.0f, WaitInputClear - Time.deltaTime);
			if( WaitInputClear == 0){
				if( ( Application.platform != RuntimePlatform.IPhonePlayer ) && ( Application.platform != RuntimePlatform.Android ) ){
					//InputManager
					GameObject IM = GameObject.Find ("InputManager");
					inputManager TheInputManager = (inputManager) IM.GetComponent( typeof( inputManager ) );
								
					/* ----------------- Controls Input------------------*/
					if( TheInputManager.hasBeenPress((uint)MenuTeamNavigation.Back) != 0 ){//Cancel
						BackSound.audio.Play();
						BeginLeaveAnimation();
						TargetMenuState = MainMenuState.CharacterSelection;
					}else{
						if( TheInputManager.hasBeenPress((uint)MenuTeamNavigation.Valid) != 0 ){//Valid
							ValidSound.audio.Play();
							BeginAnimationNext();
							TargetMenuState = MainMenuState.GoToAdventure;
						}else{
							if( TheInputManager.hasBeenPress((uint)MenuTeamNavigation.Right) != 0 ){//Right
								SelectSound.audio.Play();
								CurrentTeam = NextOnRight;
								WaitInputClear = 0.5f;
							}else{
								if( TheInputManager.hasBeenPress((uint)MenuTeamNavigation.Left) != 0 ){//Left
									SelectSound.audio.Play();
									CurrentTeam = NextOnLeft;
									WaitInputClear = 0.5f;
								}
							}
						}
					}
				}
			}
		}
	}
	
}
