/*
 * Draws a modal action-choice popup with Unity's immediate-mode GUI: a half-transparent
 * full-screen fade, a centred panel with four action buttons, a pearl counter and an invisible
 * pearl-purchase button. DrawActionMenu does all the drawing and must run inside a GUI pass. On
 * non-mobile platforms it first calls KeyboardNavigation, which moves m_eCurrent using the
 * neighbours that UpdateNavigationInfo sets, and then ComputeTorchPos, which hands the selected
 * row's position to AdvUIManager. Clicks and the Valid input use the same sequence of manager
 * calls: a sound, the Launch call, then ClosePopupMenu(false). Clicking beside the panel, Escape
 * or Back instead calls ClosePopupMenu(true).
 */
using UnityEngine;

public class AdvActionMenu : MonoBehaviour {

	// Texture containing the background of the menu
	public Texture2D m_oBackground;
	// Textures for a bit of decoration
	public Texture2D m_oTitleBG;
	public Texture2D m_TorchTexture;
	public Texture2D m_oPearlIcon;
	public Texture2D m_oFadeTexture;
	// cache for all tools
	AdvUIManager m_oManager;
	AdventureData m_oAdvData;
	inputManager m_oInput;
	TextManager m_oTexts;
	// for mobile, no need for navigation
	bool OnMobile;
	/// <summary>
	/// Input lockout in seconds. KeyboardNavigation counts it down by Time.deltaTime and ignores
	/// Back, Valid, Up and Down until it reaches zero. Each accepted press resets it to 0.5, so a
	/// held key acts at most once every half second.
	/// </summary>
	float WaitInputClear = 0.5f;
	
	/// <summary>
	/// GameObject.Find returns null when no object has that name, so the chained GetComponent calls
	/// throw if "InputManager" or "GameData" is missing from the scene.
	/// </summary>
	void Awake () {
		// Initiate our tools
		m_oManager = GetComponent<AdvUIManager>() ;
		m_oInput = GameObject.Find ( "InputManager" ).GetComponent<inputManager>() ;
		m_oTexts = GameObject.Find ( "GameData" ).GetComponent<TextManager>();
		m_oAdvData = GameObject.Find ( "GameData" ).GetComponent<AdventureData>();
		
		// OnMobile becomes true only on Android and iPhone. On every other platform it stays
		// false, so keyboard navigation runs and torches are drawn.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			OnMobile=true;
	}
	
	/// <summary>
	/// Restarts the half-second lockout, so navigation input arriving just after this call is
	/// ignored.
	/// </summary>
	public void SetupInputClear()
	{
		WaitInputClear=0.5f;
	}
	
	/// <summary>
	/// The enum order does not match the on-screen order, which is FoodGood, FoodBad, Strategy,
	/// Adventure. Only UpdateNavigationInfo defines the Up and Down order.
	/// </summary>
	public enum NavigationActionMenu
	{
		FoodGood,
		FoodBad,
		Adventure,
		Strategy,
	}
	/// <summary>
	/// Starts as FoodGood, the default enum value. m_eNextOnDown starts at FoodBad to match.
	/// Nothing in this class resets the selection when the menu is reopened.
	/// </summary>
	NavigationActionMenu m_eCurrent;
	NavigationActionMenu m_eNextOnUp;
	NavigationActionMenu m_eNextOnDown = NavigationActionMenu.FoodBad;
	/// <summary>
	/// The styles are built once, on the first draw, from that call's sizes. Later size changes do
	/// not rebuild them.
	/// </summary>
	GUIStyle GUITextStyle;
	GUIStyle PearlStyle;
	GUIStyle PearlStyleGetMore;
	GUIStyle PopupButtonStyle;
	
	public void DrawActionMenu (Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		// The panel is 60% of the given width at full height, centred on the screen. Example: a
		// size of 1000x600 on a 1280x720 screen gives a 600x600 panel at (340,60). PauseItemSize
		// is then 420x105, a 4:1 strip.
		Vector2 oGroupSize = new Vector2(a_oGroupSize.x*0.6f, a_oGroupSize.y);
		Vector2 oGroupPos = new Vector2( (Screen.width-oGroupSize.x)*0.5f, (Screen.height-oGroupSize.y)*0.5f);

		Vector2 PauseItemSize = new Vector2(oGroupSize.x*0.7f, oGroupSize.x*0.7f*0.25f);
		// The score format pads the count to six digits with a grouping comma, and the comma is
		// then replaced by the localised separator. Example: 1234 becomes "001,234", and with a
		// separator of "." it becomes "001.234".
		string Separator = m_oTexts.GetLocText("Numeric_Separator");
		string Score = "{0:000,000}";

		if (GUITextStyle == null)
		{
			GUITextStyle = m_oTexts.GetStyleForSize ( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, oGroupSize.x*0.8f );
			PearlStyle = m_oTexts.GetStyleForSize ( TextManager.FontType.Survivant, TextAnchor.UpperLeft, 20, a_oGroupSize.x*0.5f );
			PearlStyleGetMore =  m_oTexts.GetStyleForSize ( TextManager.FontType.Survivant, TextAnchor.UpperLeft, 24, a_oGroupSize.x*0.5f );
			PopupButtonStyle = m_oTexts.GetStyleForSize ( TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, oGroupSize.x*0.7f );
		}
		
		// Draw background
		Color OldCol = GUI.color;
		// The fade is drawn before the group so it sits under the panel. GUI.color is restored
		// right after, so only the fade is half transparent.
		Color FadeCol = OldCol;
		FadeCol.a = 0.5f;
		GUI.color = FadeCol;
		GUI.DrawTexture ( new Rect (0, 0, Screen.width, Screen.height), m_oFadeTexture );
		GUI.color = OldCol;
		
		// Navigation runs before the buttons are drawn, so the torch and selection reflect this
		// frame's input.
		if (!OnMobile) // no need for navigation
		{
			KeyboardNavigation(oGroupPos, oGroupSize, PauseItemSize);
		
			// Depending of the selection, place the fire on the buttons
			ComputeTorchPos(oGroupPos, oGroupSize, PauseItemSize);
		}
		
		// Inside the group, every rect is relative to the panel's top-left corner.
		GUI.BeginGroup ( new Rect(oGroupPos.x, oGroupPos.y, oGroupSize.x, oGroupSize.y), string.Empty);
		//red bg
		GUI.DrawTexture ( new Rect (0,0, oGroupSize.x, oGroupSize.y), m_oBackground );
		GUI.DrawTexture ( new Rect (oGroupSize.x*0.1f,oGroupSize.y*0.02f, oGroupSize.x*0.8f,oGroupSize.y*0.12f), m_oTitleBG );
		GUI.color = Color.black;
		
		// Text is drawn twice, a black copy offset by one pixel and then a white copy on top, to
		// fake a drop shadow. The same pattern is used for every label below.
		GUI.Label ( new Rect (oGroupSize.x*0.1f+1,oGroupSize.y*0.02f+1, oGroupSize.x*0.8f,oGroupSize.y*0.12f), m_oTexts.GetLocText("Adv_TakeAction"), GUITextStyle);
		GUI.color = Color.white;
		GUI.Label ( new Rect (oGroupSize.x*0.1f,oGroupSize.y*0.02f, oGroupSize.x*0.8f,oGroupSize.y*0.12f), m_oTexts.GetLocText("Adv_TakeAction"), GUITextStyle);

		// Draw food
		Rect MenuFoodGood = new Rect (oGroupSize.x*0.15f, oGroupSize.y*0.15f + PauseItemSize.y*0.5f, PauseItemSize.x, PauseItemSize.y );
		// The rows start at 15% of the panel height plus PauseItemSize.y times 0.5, 1.7, 2.9 and
		// 4.1. That is a step of 1.2 item heights, leaving a 0.2-height gap between rows. With
		// 105-pixel items, the tops are at 142.5, 268.5, 394.5 and 520.5. Each Bg rect is slightly
		// inset behind its button.
		Rect MenuFoodGoodBg = new Rect (oGroupSize.x*0.17f, oGroupSize.y*0.16f + PauseItemSize.y*0.5f, PauseItemSize.x*0.95f, PauseItemSize.y*0.9f  );
		Rect MenuFoodGoodShadow = new Rect (MenuFoodGood.x+1,MenuFoodGood.y+1,MenuFoodGood.width,MenuFoodGood.height);
		
		// Draw medicine
		Rect MenuFoodBad = new Rect (oGroupSize.x*0.15f, oGroupSize.y*0.15f + PauseItemSize.y*1.7f, PauseItemSize.x, PauseItemSize.y );
		Rect MenuFoodBadBg = new Rect (oGroupSize.x*0.17f,oGroupSize.y*0.16f + PauseItemSize.y*1.7f, PauseItemSize.x*0.95f, PauseItemSize.y*0.9f );
		Rect MenuFoodBadShadow = new Rect (MenuFoodBad.x+1,MenuFoodBad.y+1,MenuFoodBad.width,MenuFoodBad.height);
		
		// Draw strategy
		Rect MenuStrategy = new Rect (oGroupSize.x*0.15f, oGroupSize.y*0.15f + PauseItemSize.y*2.9f , PauseItemSize.x, PauseItemSize.y );
		Rect MenuStrategyBg = new Rect (oGroupSize.x*0.17f,oGroupSize.y*0.16f + PauseItemSize.y*2.9f, PauseItemSize.x*0.95f, PauseItemSize.y*0.9f );
		Rect MenuStrategyShadow = new Rect (MenuStrategy.x+1,MenuStrategy.y+1,MenuStrategy.width,MenuStrategy.height);
		
		// Draw adventure
		Rect MenuAdventure = new Rect (oGroupSize.x*0.15f, oGroupSize.y*0.15f + PauseItemSize.y*4.1f, PauseItemSize.x, PauseItemSize.y );
		Rect MenuAdventureBg = new Rect (oGroupSize.x*0.17f,oGroupSize.y*0.16f + PauseItemSize.y*4.1f, PauseItemSize.x*0.95f, PauseItemSize.y*0.9f );
		Rect MenuAdventureShadow = new Rect (MenuAdventure.x+1, MenuAdventure.y+1,MenuAdventure.width,MenuAdventure.height);

		// The torch is 3:4 width to height, scaled from the button height.
		Vector2 TorchSize = new Vector2(MenuFoodGood.height*0.75f, MenuFoodGood.height*1f);

		Rect TorchPos;
		// The costs are only text. The two-action threshold shown here is the one tested for this
		// button and in the keyboard path.
		string DetailsGoodFood = "\n(2 "+m_oTexts.GetLocText("Adv_Actions")+")";
		string DetailsBadFood = "\n(1 "+m_oTexts.GetLocText("Adv_Action")+")";
		string DetailsStrategy = "\n(1 "+m_oTexts.GetLocText("Adv_Action")+" + "+m_oAdvData.m_uStrategyCost.ToString()+" "+m_oTexts.GetLocText("Score_Pearl")+")";
		// Food
		GUI.DrawTexture(MenuFoodGoodBg, m_oTitleBG);
		// GUI.Button is evaluated first, so the button is always drawn and takes the click. With
		// fewer than two actions left, the click does nothing. Putting the action check first
		// would skip drawing the button through short-circuiting.
		if ( GUI.Button (MenuFoodGood, string.Empty) && m_oAdvData.GetActionLeft() >= 2  )
		{
			m_oManager.PlayValidSound();
			m_oManager.LaunchGoodFoodAction();
			m_oManager.ClosePopupMenu(false);
		}
		GUI.color = Color.black;
		GUI.Label(MenuFoodGoodShadow, m_oTexts.GetLocText("Adv_ActionFGood")+DetailsGoodFood, PopupButtonStyle);
		GUI.color = Color.white;
		// The label turns grey under the same threshold as the click check above.
		if (m_oAdvData.GetActionLeft() < 2)
			GUI.color = Color.grey;
		GUI.Label(MenuFoodGood, m_oTexts.GetLocText("Adv_ActionFGood")+DetailsGoodFood, PopupButtonStyle);
		GUI.color = Color.white;
		
		if (!OnMobile)
		{
			// The negative width mirrors the torch texture. Shifting x by TorchSize.x makes the
			// mirrored image span from the button's left edge to TorchSize.x to its right. It is
			// raised by 10% of the torch height.
			TorchPos = new Rect(MenuFoodGood.x+TorchSize.x, MenuFoodGood.y-TorchSize.y*0.1f, -1.0f*TorchSize.x, TorchSize.y);
			GUI.DrawTexture(TorchPos, m_TorchTexture);
		}
		
		// Medicine
		GUI.DrawTexture(MenuFoodBadBg, m_oTitleBG);
		if (GUI.Button (MenuFoodBad, string.Empty))
		{
			m_oManager.PlayValidSound();
			m_oManager.LaunchBadFoodAction();
			m_oManager.ClosePopupMenu(false);
		}
		GUI.color = Color.black;
		GUI.Label(MenuFoodBadShadow, m_oTexts.GetLocText("Adv_ActionFBad")+DetailsBadFood, PopupButtonStyle);
		GUI.color = Color.white;
		GUI.Label(MenuFoodBad, m_oTexts.GetLocText("Adv_ActionFBad")+DetailsBadFood, PopupButtonStyle);
		
		if (!OnMobile)
		{
			TorchPos = new Rect(MenuFoodBad.x+TorchSize.x, MenuFoodBad.y-TorchSize.y*0.1f, -1.0f*TorchSize.x, TorchSize.y);
			GUI.DrawTexture(TorchPos, m_TorchTexture);
		}
		
		// Strategy Action
		GUI.DrawTexture(MenuStrategyBg, m_oTitleBG);
		// The pearl cost is checked after the button, the same as the food check: the button still
		// takes the click when there are too few pearls.
		if ( GUI.Button (MenuStrategy, string.Empty)
			&& m_oAdvData.GetPearlCount() >= m_oAdvData.m_uStrategyCost )
		{
			m_oManager.PlayValidSound();
			m_oManager.LaunchStrategyAction();
			m_oManager.ClosePopupMenu(false);
		}
		
		// Unlike the other rows, this torch is drawn before the row's labels, so the text lies on
		// top of it.
		if (!OnMobile)
		{
			TorchPos = new Rect(MenuStrategy.x+TorchSize.x, MenuStrategy.y-TorchSize.y*0.1f, -1.0f*TorchSize.x, TorchSize.y);
			GUI.DrawTexture(TorchPos, m_TorchTexture);
		}
		
		GUI.color = Color.black;
		GUI.Label(MenuStrategyShadow, m_oTexts.GetLocText("Adv_ActionStrategy")+DetailsStrategy, PopupButtonStyle);
		GUI.color = Color.white;
		if (m_oAdvData.GetPearlCount() < m_oAdvData.m_uStrategyCost)
			GUI.color = Color.grey;
		GUI.Label(MenuStrategy, m_oTexts.GetLocText("Adv_ActionStrategy")+DetailsStrategy, PopupButtonStyle);
		GUI.color = Color.white;
		
		
		// Adventure
		GUI.DrawTexture(MenuAdventureBg, m_oTitleBG);
        if (GUI.Button (MenuAdventure, string.Empty))
		{
			m_oManager.PlayValidSound();
			m_oManager.LaunchAdventureAction();
			m_oManager.ClosePopupMenu(false);
		}
		
		GUI.color = Color.black;
		// The Adventure label reuses the one-action detail text from bad food.
		GUI.Label(MenuAdventureShadow, m_oTexts.GetLocText("Adv_ActionAdventure")+DetailsBadFood, PopupButtonStyle);
		GUI.color = Color.white;
		GUI.Label(MenuAdventure, m_oTexts.GetLocText("Adv_ActionAdventure")+DetailsBadFood, PopupButtonStyle);
		
		
		if (!OnMobile)
		{
			TorchPos = new Rect(MenuAdventure.x+TorchSize.x, MenuAdventure.y-TorchSize.y*0.1f, -1.0f*TorchSize.x, TorchSize.y);
			GUI.DrawTexture(TorchPos, m_TorchTexture);
		}
		
		// Draw fire on selected item
		m_oManager.DrawTorch();
		
		// Draw pearls
		string PearlScorePlaceHolder = string.Format ( Score, m_oAdvData.GetPearlCount() ).Replace (",", Separator);
		
		// The pearl area is sized from the full a_oGroupSize, not the panel size, but it is
		// positioned inside the group. With a height of 600, the icon is 48x48 at y=528, and the
		// score and "get more" text sit to its right.
		Rect PearlIcon = new Rect ( 0, a_oGroupSize.y*0.88f, a_oGroupSize.y*0.08f, a_oGroupSize.y*0.08f );
		Rect PearlScoreRect = new Rect ( PearlIcon.width, PearlIcon.y-PearlIcon.height*0.2f, a_oGroupSize.x*0.5f, a_oGroupSize.y*0.1f );
		Rect PearlScoreShadowRect = new Rect ( PearlScoreRect.x+1, PearlScoreRect.y+1, PearlScoreRect.width, PearlScoreRect.height );
		Rect PearlGetMoreLabel = new Rect ( PearlIcon.width, PearlIcon.y+PearlIcon.height*0.5f, a_oGroupSize.x*0.5f, a_oGroupSize.y*0.1f );
		Rect PearlGetMoreShadowLabel = new Rect ( PearlGetMoreLabel.x+1, PearlGetMoreLabel.y+1, PearlGetMoreLabel.width, PearlGetMoreLabel.height );
		
		GUI.DrawTexture( PearlIcon, m_oPearlIcon);
		
		GUI.color = Color.black;
		GUI.Label ( PearlScoreShadowRect, PearlScorePlaceHolder, PearlStyle );
		GUI.color = Color.white;
		GUI.Label ( PearlScoreRect, PearlScorePlaceHolder, PearlStyle );
		
		GUI.color = Color.black;
		GUI.Label ( PearlGetMoreShadowLabel, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore );
		GUI.color = Color.white;
		GUI.Label ( PearlGetMoreLabel, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore );
		
		// An empty-content button over the pearl area makes the icon and text clickable as one
		// target.
		if  ( GUI.Button( new Rect(0, a_oGroupSize.y*0.85f, a_oGroupSize.x*0.5f, a_oGroupSize.y*0.2f), string.Empty ) )
		{
			m_oManager.PlaySelectSound();
			m_oManager.OpenPearlBuy();
		}
		GUI.EndGroup();
				
		// Two invisible full-height buttons fill the screen to the left and right of the panel. A
		// click there, or Escape, closes the menu with true. Escape is read directly, bypassing
		// the lockout, and is also checked on mobile.
		if(GUI.Button ( new Rect(0,0, oGroupPos.x, Screen.height),string.Empty )
		   || GUI.Button ( new Rect(oGroupPos.x+oGroupSize.x,0, Screen.width-(oGroupPos.x+oGroupSize.x), Screen.height),string.Empty )
		   || Input.GetKeyDown ( KeyCode.Escape ) )
		{
			m_oManager.PlayQuitSound();
			m_oManager.ClosePopupMenu(true);
		}
	}
	
	void KeyboardNavigation(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{		
		// The countdown is clamped at zero so it never goes negative while idle.
		WaitInputClear = Mathf.Max(0,WaitInputClear - Time.deltaTime);
		if (WaitInputClear<=0)
		{
			// Back -> close the menu
			if ( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f )
			{
				WaitInputClear = 0.5f;
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
			}
			if ( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f )
			{
				WaitInputClear = 0.5f;
				// Launch current menu
				switch (m_eCurrent)
				{
				// FoodGood and Strategy repeat the click path's availability checks. When a check
				// fails, the press still resets the lockout but plays no sound.
				case NavigationActionMenu.FoodGood:
					if(m_oAdvData.GetActionLeft() >= 2 )
					{
						m_oManager.PlayValidSound();
						m_oManager.LaunchGoodFoodAction();
						m_oManager.ClosePopupMenu(false);
					}
					break;
				case NavigationActionMenu.FoodBad:
					{
						m_oManager.PlayValidSound();
						m_oManager.LaunchBadFoodAction();
						m_oManager.ClosePopupMenu(false);
						break;
					}
				case NavigationActionMenu.Adventure:
					{
						m_oManager.PlayValidSound();
						m_oManager.LaunchAdventureAction();
						m_oManager.ClosePopupMenu(false);
						break;
					}
				case NavigationActionMenu.Strategy:
					if (m_oAdvData.GetPearlCount() >= m_oAdvData.m_uStrategyCost)
					{
						m_oManager.PlayValidSound();
						m_oManager.LaunchStrategyAction();
						m_oManager.ClosePopupMenu(false);
					}
					break;
				}
			}
			
			// Navigate arround available menus
			if ( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Up)) > 0.0f )
			{
				WaitInputClear = 0.5f;
				if( m_eCurrent != m_eNextOnUp )
					m_oManager.PlaySelectSound();
				m_eCurrent = m_eNextOnUp;
			}
			else if ( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Down)) > 0.0f )
			{
				WaitInputClear = 0.5f;
				if( m_eCurrent != m_eNextOnDown)
					m_oManager.PlaySelectSound();
				m_eCurrent = m_eNextOnDown;
			}
		}
		
		// Setup future button for navigation
		UpdateNavigationInfo();
	}
	
	// Compute next menu based on current
	void UpdateNavigationInfo()
	{
		// The list is clamped, not wrapped: Up from FoodGood and Down from Adventure point back to
		// themselves. The order follows the screen, not the enum.
		switch (m_eCurrent)
		{
		case NavigationActionMenu.FoodGood:
			m_eNextOnUp = NavigationActionMenu.FoodGood;
			m_eNextOnDown = NavigationActionMenu.FoodBad;
			break;
		case NavigationActionMenu.FoodBad:
			m_eNextOnUp = NavigationActionMenu.FoodGood;
			m_eNextOnDown = NavigationActionMenu.Strategy;
			break;
		case NavigationActionMenu.Strategy:
			m_eNextOnUp = NavigationActionMenu.FoodBad;
			m_eNextOnDown = NavigationActionMenu.Adventure;
			break;
		case NavigationActionMenu.Adventure:
			m_eNextOnUp = NavigationActionMenu.Strategy;
			m_eNextOnDown = NavigationActionMenu.Adventure;
			break;
		}
	}
	
	/// <summary>
	/// The multipliers 0.5, 1.7, 2.9 and 4.1 match the button rows, so the torch follows the
	/// selected row. The base offsets of 0.16 width and 0.06 height differ from the button rects'
	/// 0.15.
	/// </summary>
	void ComputeTorchPos(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		// Depending of the selection, place the fire on the buttons
		switch (m_eCurrent)
		{
		case NavigationActionMenu.FoodGood:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x*0.16f, a_oGroupSize.y*0.06f + PauseItemSize.y*0.5f));
			break;
		case NavigationActionMenu.FoodBad:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x*0.16f, a_oGroupSize.y*0.06f + PauseItemSize.y*1.7f));
			break;
		case NavigationActionMenu.Strategy:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x*0.16f, a_oGroupSize.y*0.06f + PauseItemSize.y*2.9f));
			break;
		case NavigationActionMenu.Adventure:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x*0.16f, a_oGroupSize.y*0.06f + PauseItemSize.y*4.1f));
			break;
		}
	}
}
