/*
 * Draws and runs the achievements page of the main menu with Unity's immediate-mode GUI, as a
 * MonoBehaviour beside MainMenuScript. Init must run first: it looks up the menu, GameData and
 * TextManager and sizes the page. After that, DrawAchievements is called each GUI pass. In each
 * pass it reads keyboard or pad input, lays out the icon grid inside a group that slides with the
 * background animation, and then draws the selected achievement's name and text. BeginAnimation
 * and BeginAnimationLeave start the slide in and out. BeginGUIAchievement notices when the slide
 * has finished and, after a leave, hands control back to the main menu.
 */
using UnityEngine;

[System.Serializable]
public class Achievement : MonoBehaviour
{
	public Texture2D BGTexture; //The background texture
	public Texture2D BackTexture; //The Back texture
	public Texture2D PlancheTexture; //The Planche texture
	/// <summary>
	/// Each achievement uses four consecutive entries, chosen in ComputeAchievementIcon, so the
	/// array needs at least 64 textures (indices 0 to 63).
	/// </summary>
	public Texture2D[] AchievementsIcon; //All Textures For The Icons
	public GameObject ValidSound; //Sound When A Valid Button Is Pressed
	public GameObject BackSound; //Sound When A Back Button Is Pressed
	public GameObject SelectSound; //Sound When A Different Button Is Pressed
	public GameObject SwooshSound; //Sound When Exiting This Menu
	/// <summary>
	/// While a slide plays, its local X position times Screen.width gives the horizontal pixel
	/// offset of the whole page.
	/// </summary>
	public GameObject BGAnimator;  //Animation of the BackGround

	private MainMenuScript TheMenu; //Access To MainMenuSCript
	private GameData AllGameData; //The GameData MonoBehaviour in Scene
	private TextManager AllText; //The TextManager MonoBehaviour in Scene

	/// <summary>
	/// Set both by clicking an icon and by directional input. It drives the highlighted icon, the
	/// name and text shown, and the neighbour table.
	/// </summary>
	private AchievementMenuState CurrentAchievement = AchievementMenuState.ACH0; //Current Achievement Being Displayed
	private Vector2 BackNextButtonSize; //Size Of The Back And Next Buttons
	private Vector2 BackButtonPos; //Position Of The Back Button
	private Vector2 AchievementSize; //Sizes Of The Achievements

	//Attributed Icon for Each Achievement
	private uint Icon0 = 0;
	private uint Icon1 = 0;
	private uint Icon2 = 0;
	private uint Icon3 = 0;
	private uint Icon4 = 0;
	private uint Icon5 = 0;
	private uint Icon6 = 0;
	private uint Icon7 = 0;
	private uint Icon8 = 0;
	private uint Icon9 = 0;
	private uint Icon10 = 0;
	private uint Icon11 = 0;
	private uint Icon12 = 0;
	private uint Icon13 = 0;
	private uint Icon14 = 0;
	private uint Icon15 = 0;

	/// <summary>
	/// True from BeginAnimation or BeginAnimationLeave until BeginGUIAchievement sees the animation
	/// stop. While it is true, clicks, navigation and the Back button are ignored.
	/// </summary>
	private bool OnBgAnimation; //On The Background Animation
	/// <summary>
	/// Holds Achievements while the page is open. A Back press sets it to Main, and
	/// BeginGUIAchievement reads it once the leave animation ends to decide whether to switch
	/// menus.
	/// </summary>
	public MainMenuState TargetMenuState = MainMenuState.Achievements; //Target For The MainMenu

	//Keyboard And Pad Navigation
	private AchievementMenuState NextOnUp;
	private AchievementMenuState NextOnDown;
	private AchievementMenuState NextOnLeft;
	private AchievementMenuState NextOnRight;
	/// <summary>
	/// Seconds left before the next directional move is accepted. It counts down by Time.deltaTime
	/// and is clamped at 0.
	/// </summary>
	private float WaitInputClear; //Don't Spam The same Buttons

	//GUI Style To Use
	private GUIStyle AchievementTextStyle;
	private GUIStyle AchievementTextStyle2;
	private GUIStyle AchievementTextStyle3;
	private GUIStyle AchievementTextStyle4;

	/// <summary>
	/// Mobile builds skip keyboard and pad navigation and draw the two extra icons ACH8 and ACH10.
	/// </summary>
	private bool OnMobile;

	
	public virtual void Init(Vector2 GroupSize)
	{
		//Get The Link To Gamedata
		TheMenu = (MainMenuScript)GetComponent(typeof(MainMenuScript));
		// Both GameData and TextManager are taken from the one scene object named "GameData".
		AllGameData = (GameData)GameObject.Find("GameData").GetComponent(typeof(GameData));
		AllText = (TextManager)GameObject.Find("GameData").GetComponent(typeof(TextManager));

		//Compute The Various Custom Size
		BackNextButtonSize = new Vector2(GroupSize.y * 0.22f, GroupSize.y * 0.22f);
		// This uses Screen.height, not the group, because the back button is drawn in screen
		// coordinates after the group ends. With a 132-pixel button and a 720-pixel screen, it
		// sits at y = 720 - 171.6 = 548.4.
		BackButtonPos = new Vector2(0, Screen.height - BackNextButtonSize.y * 1.3f);
		AchievementSize = new Vector2(GroupSize.x * 0.14f, GroupSize.x * 0.14f);

		// Fills the neighbour fields for the starting selection so the first directional press has
		// a target.
		UpdateNavigationInfo();

		if(Application.platform == RuntimePlatform.Android || 
		   Application.platform == RuntimePlatform.IPhonePlayer)
			OnMobile = true;
	}
	public virtual void ReinitSize(Vector2 GroupSize)
	{
		// Only the geometry is recomputed here. The text styles keep the sizes from the first
		// DrawAchievements call, because they are built only while AchievementTextStyle is null.
		BackNextButtonSize = new Vector2(GroupSize.y * 0.22f, GroupSize.y * 0.22f);
		BackButtonPos = new Vector2(0, Screen.height - BackNextButtonSize.y * 1.3f);
		AchievementSize = new Vector2(GroupSize.x * 0.14f, GroupSize.x * 0.14f);
	}
	
	public virtual void DrawAchievements(Vector2 GroupPos, Vector2 GroupSize)
	{
		// The styles are built once, on the first draw, because their font sizes depend on
		// GroupSize and BackNextButtonSize, which Init or ReinitSize must already have set.
		if( AchievementTextStyle == null )
		{
			AchievementTextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 20, 
		                                               GroupSize.x * 0.33f);

			AchievementTextStyle2 = new GUIStyle(AchievementTextStyle);
			AchievementTextStyle2.alignment = TextAnchor.UpperLeft;

			AchievementTextStyle3 = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 6, 
		                                               BackNextButtonSize.x * 0.65f);

			AchievementTextStyle4 = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 20, 
		                                               GroupSize.x * 0.7f);
		}
		
		// Input is handled before drawing, so a move made this frame is already highlighted by
		// ComputeAchievementIcon below.
		KeyboardAndPadNavigation();
				
		BeginGUIAchievement(GroupPos, GroupSize);

		// Icon indices are rebuilt every frame so that newly obtained achievements and the current
		// selection show up straight away.
		ComputeAchievementIcon();
		
		//Achievement 0, 1, 2
		float HPos = GroupSize.x * 0.45f;
		// The first two rows hold three icons starting at 45% of the group width. With a
		// 1000-pixel group and 140-pixel icons, they sit at x = 450, 590 and 730.
		float VPos = GroupSize.y * 0.11f;
		DrawAchievement(AchievementMenuState.ACH0, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH1, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH2, HPos, VPos);
				
		//Achievement 3, 4, 5
		HPos = GroupSize.x * 0.45f;
		// The second row steps down only 0.95 of an icon height, so it overlaps the first row
		// slightly. Later rows step a full height.
		VPos += AchievementSize.y * 0.95f;
		DrawAchievement(AchievementMenuState.ACH3, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH4, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH5, HPos, VPos);

		//Achievement 6, 7, 8, 9, 11
		HPos = GroupSize.x * 0.45f - 2.0f*AchievementSize.x;
		VPos += AchievementSize.y;
		if( OnMobile )
			DrawAchievement(AchievementMenuState.ACH8, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH7, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH6, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH9, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH11, HPos, VPos);
		
		//Achievement 10, 12, 13, 14, 15
		HPos = GroupSize.x * 0.45f - 2.0f*AchievementSize.x;
		VPos += AchievementSize.y;
		if( OnMobile )
			DrawAchievement(AchievementMenuState.ACH10, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH12, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH13, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH14, HPos, VPos);
		HPos += AchievementSize.x;
		DrawAchievement(AchievementMenuState.ACH15, HPos, VPos);

		//Draw Achievement Name
		string AchName = GetAchievementName();
		string AchText = GetAchievementText();
		
		// Each label is drawn twice: first in black shifted one pixel right and down, then in
		// white at its true place, which gives a drop shadow.
		Rect AchNamePos = new Rect(GroupSize.x * 0.035f, GroupSize.y * 0.16f, GroupSize.x * 0.33f, GroupSize.y * 0.06f); 
		Rect AchNamePosOffset = new Rect(AchNamePos.x + 1, AchNamePos.y + 1, AchNamePos.width, AchNamePos.height);
		
		Rect AchTextPos = new Rect(GroupSize.x * 0.06f, GroupSize.y * 0.23f, GroupSize.x * 0.3f, GroupSize.y * 0.25f);
		Rect AchTextPosOffset = new Rect(AchTextPos.x + 1, AchTextPos.y + 1, AchTextPos.width, AchTextPos.height);

		GUI.color = Color.black;
		GUI.Label(AchNamePosOffset, AchName, AchievementTextStyle);
		GUI.Label(AchTextPosOffset, AchText, AchievementTextStyle2);
		
		GUI.color = Color.white;
		GUI.Label(AchNamePos, AchName, AchievementTextStyle);
		GUI.Label(AchTextPos, AchText, AchievementTextStyle2);
				
		//Draw Achievement
		Rect AchPlanchePos = new Rect(GroupSize.x * 0.15f, GroupSize.y * 0.01f, GroupSize.x * 0.7f, GroupSize.y * 0.12f);
		// The title label is narrower than the plank but has the same centre, at 0.2 + 0.3 = 0.15
		// + 0.35 = 0.5 of the width, so the black copy lands one pixel off the white one.
		Rect AchTitlePos = new Rect(GroupSize.x * 0.2f + 1, GroupSize.y * 0.01f + 1, GroupSize.x * 0.6f, GroupSize.y * 0.12f);
		string AchievementsText = AllText.GetLocText("MainMenu_Achievement");
		
		GUI.DrawTexture(AchPlanchePos, PlancheTexture);
		GUI.color = Color.black;
		GUI.Label(AchTitlePos, AchievementsText, AchievementTextStyle4);
		GUI.color = Color.white;
		GUI.Label(AchPlanchePos, AchievementsText, AchievementTextStyle4);
		
		// The group must be closed before the back button is drawn, because that button uses
		// screen coordinates and must not slide with the page.
		EndGUIAchievement();

		//Draw The Back Button
		if(!OnBgAnimation)
			DrawBackNextButton();
	}

	public virtual void BeginGUIAchievement(Vector2 GroupPos, Vector2 GroupSize)
	{
		//Animation
		float AnimationOffset = 0.0f;
		// Resets alpha to fully opaque and keeps the current tint.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);

		if( OnBgAnimation )
		{
			if(BGAnimator.animation.isPlaying)
			{
				// The group's X is reduced by this offset, so the page slides in step with the
				// background.
				AnimationOffset = BGAnimator.transform.localPosition.x * Screen.width;
			}
			else
			{
				// The end of the animation is found by polling isPlaying during the draw. Nothing
				// here runs until the next GUI pass after the animation stops.
				OnBgAnimation = false;
				
				//If Departure, Change Target Page
				if( TargetMenuState != MainMenuState.Achievements)
				{
					//Go To Main Menu
					TheMenu.SetState(MainMenuState.Main);
					
					//Cancel Return To Main Menu With This Option
					TargetMenuState = MainMenuState.Achievements;
					
					//Reset GUIMove 
					TheMenu.BeginBackAnimation();
				}else{
					// The entry animation has finished. DontRequireReceiver means nothing fails if
					// no component on this object handles the message.
					if( AllGameData.IsPubNeeded() )
						SendMessage("CreateBannerBottom", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		GUI.BeginGroup(new Rect(GroupPos.x - AnimationOffset, GroupPos.y, GroupSize.x, GroupSize.y));
		GUI.DrawTexture(new Rect(0,0,GroupSize.x, GroupSize.y), BGTexture);
	}
	public virtual void EndGUIAchievement()
	{
		GUI.EndGroup();
		return;
	}
	public virtual void ComputeAchievementIcon()
	{
		//Compute The Achievement Icon Based On Achievement Obtained.
		//Compute Obtained
		Icon0 = 0;
		// Achievement i starts at base 4*i, adds 2 if obtained, and adds 1 below if selected. For
		// example, ACH5 obtained and selected gives 20 + 2 + 1 = 23, and ACH5 locked and
		// unselected gives 20.
		if (AllGameData.GetAchievementStatus(0))
			Icon0 += 2;
		Icon1 = 4;
		if (AllGameData.GetAchievementStatus(1))
			Icon1 += 2;
		Icon2 = 8;
		if (AllGameData.GetAchievementStatus(2))
			Icon2 += 2;
		Icon3 = 12;
		if (AllGameData.GetAchievementStatus(3))
			Icon3 += 2;
		Icon4 = 16;
		if (AllGameData.GetAchievementStatus(4))
			Icon4 += 2;
		Icon5 = 20;
		if (AllGameData.GetAchievementStatus(5))
			Icon5 += 2;
		Icon6 = 24;
		if (AllGameData.GetAchievementStatus(6))
			Icon6 += 2;
		Icon7 = 28;
		if (AllGameData.GetAchievementStatus(7))
			Icon7 += 2;
		Icon8 = 32;
		if (AllGameData.GetAchievementStatus(8))
			Icon8 += 2;
		Icon9 = 36;
		if (AllGameData.GetAchievementStatus(9))
			Icon9 += 2;
		Icon10 = 40;
		if (AllGameData.GetAchievementStatus(10))
			Icon10 += 2;
		Icon11 = 44;
		if (AllGameData.GetAchievementStatus(11))
			Icon11 += 2;
		Icon12 = 48;
		if (AllGameData.GetAchievementStatus(12))
			Icon12 += 2;
		Icon13 = 52;
		if (AllGameData.GetAchievementStatus(13))
			Icon13 += 2;
		Icon14 = 56;
		if (AllGameData.GetAchievementStatus(14))
			Icon14 += 2;
		Icon15 = 60;
		if (AllGameData.GetAchievementStatus(15))
			Icon15 += 2;
		
		//Compute Seeked
		switch (CurrentAchievement) {
		case AchievementMenuState.ACH0:
			Icon0 += 1;
			break;
		case AchievementMenuState.ACH1:
			Icon1 += 1;
			break;
		case AchievementMenuState.ACH2:
			Icon2 += 1;
			break;
		case AchievementMenuState.ACH3:
			Icon3 += 1;
			break;
		case AchievementMenuState.ACH4:
			Icon4 += 1;
			break;
		case AchievementMenuState.ACH5:
			Icon5 += 1;
			break;
		case AchievementMenuState.ACH6:
			Icon6 += 1;
			break;
		case AchievementMenuState.ACH7:
			Icon7 += 1;
			break;
		case AchievementMenuState.ACH8:
			Icon8 += 1;
			break;
		case AchievementMenuState.ACH9:
			Icon9 += 1;
			break;
		case AchievementMenuState.ACH10:
			Icon10 += 1;
			break;
		case AchievementMenuState.ACH11:
			Icon11 += 1;
			break;
		case AchievementMenuState.ACH12:
			Icon12 += 1;
			break;
		case AchievementMenuState.ACH13:
			Icon13 += 1;
			break;
		case AchievementMenuState.ACH14:
			Icon14 += 1;
			break;
		case AchievementMenuState.ACH15:
			Icon15 += 1;
			break;
		}
	}
	public virtual void DrawAchievement (AchievementMenuState ToDraw, float HPos, float VPos) 
	{
		//Draw An Achievement
		uint ToComputeIcon = 0;
		// If the value matches no case, index 0 is used, which is achievement 0's locked,
		// unselected texture.
		switch (ToDraw) {
		case AchievementMenuState.ACH0:
			ToComputeIcon = Icon0;
			break;
		case AchievementMenuState.ACH1:
			ToComputeIcon = Icon1;
			break;
		case AchievementMenuState.ACH2:
			ToComputeIcon = Icon2;
			break;
		case AchievementMenuState.ACH3:
			ToComputeIcon = Icon3;
			break;
		case AchievementMenuState.ACH4:
			ToComputeIcon = Icon4;
			break;
		case AchievementMenuState.ACH5:
			ToComputeIcon = Icon5;
			break;
		case AchievementMenuState.ACH6:
			ToComputeIcon = Icon6;
			break;
		case AchievementMenuState.ACH7:
			ToComputeIcon = Icon7;
			break;
		case AchievementMenuState.ACH8:
			ToComputeIcon = Icon8;
			break;
		case AchievementMenuState.ACH9:
			ToComputeIcon = Icon9;
			break;
		case AchievementMenuState.ACH10:
			ToComputeIcon = Icon10;
			break;
		case AchievementMenuState.ACH11:
			ToComputeIcon = Icon11;
			break;
		case AchievementMenuState.ACH12:
			ToComputeIcon = Icon12;
			break;
		case AchievementMenuState.ACH13:
			ToComputeIcon = Icon13;
			break;
		case AchievementMenuState.ACH14:
			ToComputeIcon = Icon14;
			break;
		case AchievementMenuState.ACH15:
			ToComputeIcon = Icon15;
			break;
		}

		//Draw And control
		if (GUI.Button( new Rect(HPos,VPos,AchievementSize.x, AchievementSize.y), AchievementsIcon[ToComputeIcon])) {
			if(!OnBgAnimation)
			{
				CurrentAchievement = ToDraw;
				SelectSound.audio.Play();
			}
		}
	}
	public virtual string GetAchievementName () 
	{
		string AchievementName = string.Empty;
		switch (CurrentAchievement) {
		case AchievementMenuState.ACH0:
			AchievementName = AllText.GetLocText("ACH00Title");
			break;
		case AchievementMenuState.ACH1:
			AchievementName = AllText.GetLocText("ACH01Title");
			break;
		case AchievementMenuState.ACH2:
			AchievementName = AllText.GetLocText("ACH02Title");
			break;
		case AchievementMenuState.ACH3:
			AchievementName = AllText.GetLocText("ACH03Title");
			break;
		case AchievementMenuState.ACH4:
			AchievementName = AllText.GetLocText("ACH04Title");
			break;
		case AchievementMenuState.ACH5:
			AchievementName = AllText.GetLocText("ACH05Title");
			break;
		case AchievementMenuState.ACH6:
			AchievementName = AllText.GetLocText("ACH06Title");
			break;
		case AchievementMenuState.ACH7:
			AchievementName = AllText.GetLocText("ACH07Title");
			break;
		case AchievementMenuState.ACH8:
			AchievementName = AllText.GetLocText("ACH08Title");
			break;
		case AchievementMenuState.ACH9:
			AchievementName = AllText.GetLocText("ACH09Title");
			break;
		case AchievementMenuState.ACH10:
			AchievementName = AllText.GetLocText("ACH10Title");
			break;
		case AchievementMenuState.ACH11:
			AchievementName = AllText.GetLocText("ACH11Title");
			break;
		case AchievementMenuState.ACH12:
			// The ACH12 slot reads its title and text from the ACH16 keys, not ACH12 ones, so
			// localisation for that slot lives under ACH16.
			AchievementName = AllText.GetLocText("ACH16Title");
			break;
		case AchievementMenuState.ACH13:
			AchievementName = AllText.GetLocText("ACH13Title");
			break;
		case AchievementMenuState.ACH14:
			AchievementName = AllText.GetLocText("ACH14Title");
			break;
		case AchievementMenuState.ACH15:
			AchievementName = AllText.GetLocText("ACH15Title");
			break;
		}

		return AchievementName;
	}
	public virtual string GetAchievementText ()
	{
		// Stays empty if CurrentAchievement matches no case.
		string AchievementText = string.Empty;
		switch (CurrentAchievement) {
		case AchievementMenuState.ACH0:
			AchievementText = AllText.GetLocText("ACH00Text");
			break;
		case AchievementMenuState.ACH1:
			AchievementText = AllText.GetLocText("ACH01Text");
			break;
		case AchievementMenuState.ACH2:
			AchievementText = AllText.GetLocText("ACH02Text");
			break;
		case AchievementMenuState.ACH3:
			AchievementText = AllText.GetLocText("ACH03Text");
			break;
		case AchievementMenuState.ACH4:
			AchievementText = AllText.GetLocText("ACH04Text");
			break;
		case AchievementMenuState.ACH5:
			AchievementText = AllText.GetLocText("ACH05Text");
			break;
		case AchievementMenuState.ACH6:
			// ACH6 through ACH11 pass a count string to GetLocText as a second argument along with
			// the key.
			AchievementText = AllText.GetLocText("ACH06Text", "4");
			break;
		case AchievementMenuState.ACH7:
			AchievementText = AllText.GetLocText("ACH07Text", "2");
			break;
		case AchievementMenuState.ACH8:
			AchievementText = AllText.GetLocText("ACH08Text", "20");
			break;
		case AchievementMenuState.ACH9:
			AchievementText = AllText.GetLocText("ACH09Text", "6");
			break;
		case AchievementMenuState.ACH10:
			AchievementText = AllText.GetLocText("ACH10Text", "1000");
			break;
		case AchievementMenuState.ACH11:
			AchievementText = AllText.GetLocText("ACH11Text", "1");
			break;
		case AchievementMenuState.ACH12:
			AchievementText = AllText.GetLocText("ACH16Text");
			break;
		case AchievementMenuState.ACH13:
			AchievementText = AllText.GetLocText("ACH13Text");
			break;
		case AchievementMenuState.ACH14:
			AchievementText = AllText.GetLocText("ACH14Text");
			break;
		case AchievementMenuState.ACH15:
			AchievementText = AllText.GetLocText("ACH15Text");
			break;
		}

		return AchievementText;
	}

   public virtual void DrawBackNextButton ()
   {    
      bool AddNextAchButton = true;

      //The Back Button
      if ((AddNextAchButton && GUI.Button(new Rect(BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), BackTexture)) 
          || Input.GetKeyDown(KeyCode.Escape))
      {
		BackSound.audio.Play();
		BeginAnimationLeave();
		// This is set after the animation starts, which is fine because BeginGUIAchievement reads
		// it only in a later pass, once the animation has stopped.
		TargetMenuState = MainMenuState.Main;
      }
      GUI.color = Color.black;
      // The caption is drawn over the button with the same one-pixel black shadow as the other
      // labels.
      GUI.Label(new Rect(BackButtonPos.x + 1, BackButtonPos.y+1, BackNextButtonSize.x, BackNextButtonSize.y), AllText.GetLocText("MainMenu_Back"), AchievementTextStyle3);
      GUI.color = Color.white;
      GUI.Label(new Rect(BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), AllText.GetLocText("MainMenu_Back"), AchievementTextStyle3);   
   }
	public virtual void BeginAnimation()
	{
		// This does not touch TargetMenuState, so it relies on that field having been reset to
		// Achievements after the last leave.
		BGAnimator.animation.Play("BGMenuEnter");
		OnBgAnimation = true;
		SwooshSound.audio.Play();
	}
	public virtual void BeginAnimationLeave()
	{
		BGAnimator.animation.Play("BGMenuLeave2");
		OnBgAnimation = true;
		// The bottom banner is removed as the page starts to leave. It is created again only when
		// a later entry animation finishes.
		if( AllGameData.IsPubNeeded() )
			SendMessage("DestroyBanner", SendMessageOptions.DontRequireReceiver);
		SwooshSound.audio.Play();
	}
	public virtual void KeyboardAndPadNavigation()
	{
		if(!OnBgAnimation)
		{
         // The countdown only runs while no slide is playing, and it stops at 0.
         WaitInputClear = Mathf.Max(0, WaitInputClear - Time.deltaTime);
         // On Android and iPhone this block is skipped, so selection there happens only by tapping
         // icons.
         if( WaitInputClear == 0 && (Application.platform != RuntimePlatform.Android && 
                                     Application.platform != RuntimePlatform.IPhonePlayer) )
         {
            //Check Using InputManager ;-)
            GameObject InputManager = GameObject.Find("InputManager");
            // The InputManager object is looked up again on every call that gets past the timer.
            inputManager InputMgr = (inputManager)InputManager.GetComponent(typeof(inputManager));
            //Close 
            if(InputMgr.hasBeenPress((uint)MenuAchievementNavigation.Back) != 0) {
				BackSound.audio.Play();
				BeginAnimationLeave();
				TargetMenuState = MainMenuState.Main;
            }else{
               //Go Up
               if(InputMgr.hasBeenPress((uint)MenuAchievementNavigation.Up) != 0) {
                  SelectSound.audio.Play();
                  CurrentAchievement = NextOnUp;
                  WaitInputClear = 0.5f;
               }
               //Go Down
               else if(InputMgr.hasBeenPress((uint)MenuAchievementNavigation.Down) != 0) {
                  SelectSound.audio.Play();
                  CurrentAchievement = NextOnDown;
                  WaitInputClear = 0.5f;
               }
               //Go Right 
               else if(InputMgr.hasBeenPress((uint)MenuAchievementNavigation.Right) != 0) {
                  SelectSound.audio.Play();
                  CurrentAchievement = NextOnRight;
                  WaitInputClear = 0.5f;
               }
               //Go Left
               else if(InputMgr.hasBeenPress((uint)MenuAchievementNavigation.Left) != 0) {
                  SelectSound.audio.Play();
                  CurrentAchievement = NextOnLeft;
                  WaitInputClear = 0.5f;
               }
               
               //Update Menu 
               UpdateNavigationInfo();
            }
			
         }
		}
   }
	
   public virtual void UpdateNavigationInfo()
   {
      // Neighbour table for directional moves. Up in the top row and down in the bottom row return
      // the same icon. Left from ACH0 wraps to ACH15 and right from ACH15 wraps to ACH0. Right at
      // the end of a row continues on the next row, so ACH2 goes to ACH3. ACH8 and ACH10 have no
      // entry, so selecting them leaves the previous neighbours in place.
      switch (CurrentAchievement) 
      {
	      case AchievementMenuState.ACH0:
	         NextOnUp = AchievementMenuState.ACH0;
	         NextOnDown = AchievementMenuState.ACH3;
	         NextOnLeft = AchievementMenuState.ACH15;
	         NextOnRight = AchievementMenuState.ACH1;
	         break;
	      case AchievementMenuState.ACH1:
	         NextOnUp = AchievementMenuState.ACH1;
	         NextOnDown = AchievementMenuState.ACH4;
	         NextOnLeft = AchievementMenuState.ACH0;
	         NextOnRight = AchievementMenuState.ACH2;
	         break;
	      case AchievementMenuState.ACH2:
	         NextOnUp = AchievementMenuState.ACH2;
	         NextOnDown = AchievementMenuState.ACH5;
	         NextOnLeft = AchievementMenuState.ACH1;
	         NextOnRight = AchievementMenuState.ACH3;
	         break;
	      case AchievementMenuState.ACH3:
	         NextOnUp = AchievementMenuState.ACH0;
	         NextOnDown = AchievementMenuState.ACH6;
	         NextOnLeft = AchievementMenuState.ACH2;
	         NextOnRight = AchievementMenuState.ACH4;
	         break;
	      case AchievementMenuState.ACH4:
	         NextOnUp = AchievementMenuState.ACH1;
	         NextOnDown = AchievementMenuState.ACH9;
	         NextOnLeft = AchievementMenuState.ACH3;
	         NextOnRight = AchievementMenuState.ACH5;
	         break;
	      case AchievementMenuState.ACH5:
	         NextOnUp = AchievementMenuState.ACH2;
	         NextOnDown = AchievementMenuState.ACH11;
	         NextOnLeft = AchievementMenuState.ACH4;
	         NextOnRight = AchievementMenuState.ACH7;
	         break;
	      case AchievementMenuState.ACH6:
	         NextOnUp = AchievementMenuState.ACH3;
	         NextOnDown = AchievementMenuState.ACH13;
	         NextOnLeft = AchievementMenuState.ACH7;
	         NextOnRight = AchievementMenuState.ACH9;
	         break;
	      case AchievementMenuState.ACH7:
	         NextOnUp = AchievementMenuState.ACH3;
	         NextOnDown = AchievementMenuState.ACH12;
	         NextOnLeft = AchievementMenuState.ACH5;
	         NextOnRight = AchievementMenuState.ACH6;
	         break;
	      case AchievementMenuState.ACH9:
	         NextOnUp = AchievementMenuState.ACH4;
	         NextOnDown = AchievementMenuState.ACH14;
	         NextOnLeft = AchievementMenuState.ACH6;
	         NextOnRight = AchievementMenuState.ACH11;
	         break;
	      case AchievementMenuState.ACH11:
	         NextOnUp = AchievementMenuState.ACH5;
	         NextOnDown = AchievementMenuState.ACH15;
	         NextOnLeft = AchievementMenuState.ACH9;
	         NextOnRight = AchievementMenuState.ACH12;
	         break;
	      case AchievementMenuState.ACH12:
	         NextOnUp = AchievementMenuState.ACH7;
	         NextOnDown = AchievementMenuState.ACH12;
	         NextOnLeft = AchievementMenuState.ACH11;
	         NextOnRight = AchievementMenuState.ACH13;
	         break;
	      case AchievementMenuState.ACH13:
	         NextOnUp = AchievementMenuState.ACH6;
	         NextOnDown = AchievementMenuState.ACH13;
	         NextOnLeft = AchievementMenuState.ACH12;
	         NextOnRight = AchievementMenuState.ACH14;
	         break;
	      case AchievementMenuState.ACH14:
	         NextOnUp = AchievementMenuState.ACH9;
	         NextOnDown = AchievementMenuState.ACH14;
	         NextOnLeft = AchievementMenuState.ACH13;
	         NextOnRight = AchievementMenuState.ACH15;
	         break;
	      case AchievementMenuState.ACH15:
	         NextOnUp = AchievementMenuState.ACH11;
	         NextOnDown = AchievementMenuState.ACH15;
	         NextOnLeft = AchievementMenuState.ACH14;
	         NextOnRight = AchievementMenuState.ACH0;
	         break;
	      }
	}
	public virtual void Main()
	{
	}
}
