/*
 * Draws an in-adventure exit popup with Unity's immediate-mode GUI, so it must run during an OnGUI
 * pass: a half-transparent full-screen fade, a centred panel with a title and two buttons, and a
 * pearl counter with a hidden buy button. DrawExitMenu chooses between the base view (resume, main
 * menu) and the give-up confirmation (resume, give up) from m_Confirm, which SetOnGiveUp sets
 * together with the starting selection. Off mobile, keyboard or controller input moves a selection
 * kept in m_eCurrent, and a torch is placed beside the selected row. Every action, such as
 * closing, leaving, giving up, buying pearls or playing sounds, is handed to the AdvUIManager on
 * the same GameObject.
 */
using UnityEngine;
using System;

public class AdvExitMenu : MonoBehaviour {
	
	//Config
	public Texture2D m_oBackground = null;
	public Texture2D m_oTitleBG = null;
	
	public Texture2D m_oPearlIcon = null;
	public Texture2D m_TorchTexture = null;
	
	public Texture2D m_oFadeTexture = null;
	
	
	
	//Local data
	AdvUIManager 		m_oManager = null;
	AdventureData		m_oAdvData = null;
	inputManager		m_oInput = null;
	TextManager 		m_oTexts = null;
	/// <summary>
	/// Selected entry for keyboard navigation; it starts on the resume row.
	/// </summary>
	NavigationExitMenu 	m_eCurrent = NavigationExitMenu.Cancel;
	/// <summary>
	/// Up and down neighbours of m_eCurrent, refreshed by UpdateNavigationInfo. m_eNextOnDown
	/// starts as MainMenu, the enum's first value, until that first refresh.
	/// </summary>
	NavigationExitMenu 	m_eNextOnUp = NavigationExitMenu.Cancel;
	NavigationExitMenu 	m_eNextOnDown;
	
	
	/// <summary>
	/// When true, the give-up confirmation view is drawn instead of the base view.
	/// </summary>
	bool				m_Confirm = false;
	
	/// <summary>
	/// The base view navigates between MainMenu and Cancel, and the confirmation view between
	/// GiveupOk and GiveupCancel.
	/// </summary>
	public enum NavigationExitMenu{MainMenu, GiveUp, Cancel, GiveupOk, GiveupCancel};
	
	/// <summary>
	/// Cooldowns in seconds, counted down by Time.deltaTime. WaitInputClear gates Back, Valid, Up
	/// and Down, and WaitInputReturn gates Escape. Each is set back to 0.5 after an accepted press.
	/// </summary>
	float				WaitInputClear = 0.5f;
	float				WaitInputReturn = 0.5f;
	
	//Menu Config
	GUIStyle			GUITextStyle = null;
	GUIStyle			PearlStyle = null;
	GUIStyle			PearlStyleGetMore = null;
	GUIStyle			PopupButtonStyle = null;
	GUIStyle			PopupDescStyle = null;
	
	
	/// <summary>
	/// Set in Awake for iPhone and Android, where keyboard navigation and torches are skipped.
	/// </summary>
	bool				OnMobile = false;
	
	/// <summary>
	/// Throws if no scene objects named "InputManager" or "GameData" exist, because Find returns
	/// null and GetComponent is then called on it.
	/// </summary>
	void Awake()
	{
		m_oManager = GetComponent<AdvUIManager>();
		m_oInput = GameObject.Find("InputManager").GetComponent<inputManager>();
		m_oTexts = GameObject.Find("GameData").GetComponent<TextManager>();
		m_oAdvData = GameObject.Find("GameData").GetComponent<AdventureData>();
		
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			OnMobile = true;
		}
	}
	
	/// <summary>
	/// Restarts the 0.5 s window in which KeyboardNavigation ignores input.
	/// </summary>
	public void SetupInputClear()
	{
		WaitInputClear = 0.5f;
	}
	
	/// <summary>
	/// Both branches select that view's resume entry.
	/// </summary>
	public void SetOnGiveUp(bool a_bOnGiveUp)
	{
		if(a_bOnGiveUp) {
			m_Confirm = true;
			m_eCurrent = NavigationExitMenu.GiveupCancel;
		}
		else {
			m_Confirm = false;
			m_eCurrent = NavigationExitMenu.Cancel;
		}
		
	}
	
	/// <summary>
	/// Example: with a_oGroupSize 1000x600 on a 1280x720 screen, the panel is 600x600 at (340, 60)
	/// and PauseItemSize is 420x105.
	/// </summary>
	public void DrawExitMenu(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		Vector2 MenuGroupSize = new Vector2 (a_oGroupSize.x * 0.6f, a_oGroupSize.y);
		Vector2 MenuGroupPos = new Vector2((Screen.width-MenuGroupSize.x)*0.5f, (Screen.height-MenuGroupSize.y)*0.5f);
		
		Vector2 PauseItemSize = new Vector2(MenuGroupSize.x * (0.7f), MenuGroupSize.x * (0.7f) * 0.25f);
		
		// Example: 1234 formats as "001,234", always padded to six digits, and each comma is then
		// swapped for the localized separator.
		string pattern =  m_oTexts.GetLocText("Numeric_Separator");
		string format = "{0:000,000}";
		
		if(GUITextStyle == null)
		{
			GUITextStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter, 16, MenuGroupSize.x * (0.8f));
			PearlStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft, 20, a_oGroupSize.x * (0.5f));
			PearlStyleGetMore = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft, 24, a_oGroupSize.x * (0.5f));
			PopupButtonStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter, 19, MenuGroupSize.x * (0.7f));
			PopupDescStyle     = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft, 25, MenuGroupSize.x*(0.8f));
		}
		
		// Halves the alpha only for the fade texture and then restores the caller's colour.
		Color currentcolor = GUI.color;
		Color ccolor = currentcolor;
		ccolor.a = 0.5f;
		GUI.color = ccolor;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_oFadeTexture);
		
		GUI.color = currentcolor;
		
		// Input and torch placement run before drawing, so a selection change shows in this same
		// call.
		if(!OnMobile)
		{
			KeyboardNavigation(MenuGroupPos, MenuGroupSize, PauseItemSize);
			ComputeTorchPos(MenuGroupPos, MenuGroupSize, PauseItemSize);
		}
		
		// Rects inside the group are relative to the panel's top-left corner.
		GUI.BeginGroup(new Rect(MenuGroupPos.x, MenuGroupPos.y, MenuGroupSize.x , MenuGroupSize.y ), string.Empty );
		
		//Background
		GUI.DrawTexture(new Rect(0, 0, MenuGroupSize.x, MenuGroupSize.y), m_oBackground);
		GUI.DrawTexture(new Rect(MenuGroupSize.x*0.1f, MenuGroupSize.y*0.02f, MenuGroupSize.x*0.8f, MenuGroupSize.y*0.12f), m_oTitleBG);
		
		
		string title = m_oTexts.GetLocText("MainMenu_Exit");
		if(m_Confirm)
		{
			title = m_oTexts.GetLocText("Adv_GiveUp");
		}
		
		// Text is drawn as a black copy one pixel down and right, then a white copy over it. The
		// same shadow pattern is used for every label below.
		GUI.color = Color.black;
		GUI.Label(new Rect(MenuGroupSize.x*0.1f+1, MenuGroupSize.y*0.02f+1, MenuGroupSize.x*0.8f, MenuGroupSize.y*0.12f), title, GUITextStyle);
		GUI.color = Color.white;
		GUI.Label(new Rect(MenuGroupSize.x*0.1f, MenuGroupSize.y*0.02f, MenuGroupSize.x*0.8f, MenuGroupSize.y*0.12f), title, GUITextStyle);
		
		
		if(m_Confirm)
			DrawExitComfirm(MenuGroupPos, MenuGroupSize, PauseItemSize);
		else
			DrawExitBase(MenuGroupPos, MenuGroupSize, PauseItemSize);
		
		// Called inside the group, after the buttons are drawn.
		m_oManager.DrawTorch();
		
		
		string displayPearlCount =  string.Format(format, m_oAdvData.GetPearlCount()).Replace(",", pattern);
		
		// The pearl widget is sized from the outer a_oGroupSize but placed in panel coordinates.
		// Example: for a height of 600, the icon is 48x48 at y 528, the count at x 48 and y 518.4,
		// and the "get more" label at y 552.
		Rect PearlIconRect = new Rect(0, a_oGroupSize.y * 0.88f, a_oGroupSize.y * 0.08f, a_oGroupSize.y * 0.08f);
		Rect PearlLabelRect = new Rect(PearlIconRect.width , PearlIconRect.y - PearlIconRect.height * (0.2f), a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
		
		Rect PearlLabelRectSha = new Rect(PearlLabelRect.x+1f, PearlLabelRect.y+1, PearlLabelRect.width, PearlLabelRect.height);
		
		Rect LabelBuyMoreRect = new Rect(PearlIconRect.width, PearlIconRect.y + PearlIconRect.height*(0.5f), a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
		Rect LabelBuyMoreSnaRect = new Rect(LabelBuyMoreRect.x+1f, LabelBuyMoreRect.y+1f, LabelBuyMoreRect.width, LabelBuyMoreRect.height);
		
		
		GUI.DrawTexture(PearlIconRect, m_oPearlIcon);
		
		GUI.color = Color.black;
		GUI.Label(PearlLabelRectSha, displayPearlCount, PearlStyle);
		GUI.color = Color.white;
		GUI.Label(PearlLabelRect, displayPearlCount, PearlStyle);
		
		GUI.color = Color.black;
		GUI.Label(LabelBuyMoreSnaRect, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);
		GUI.color = Color.white;
		GUI.Label(LabelBuyMoreRect, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);
		
		// An empty-text button over the pearl area, from 85% to 105% of the height, that opens the
		// pearl purchase.
		if(GUI.Button(new Rect(0, a_oGroupSize.y*0.85f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.2f), string.Empty))
		{
			m_oManager.PlaySelectSound();
			m_oManager.OpenPearlBuy();
		}
		
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// The resume row sits at 0.4 of the panel height plus half an item, and the main-menu row at
	/// plus two items. Example: 292.5 and 450 for a 600-high panel with 105-high items.
	/// </summary>
	void DrawExitBase(Vector2 MenuGroupPos, Vector2 MenuGroupSize, Vector2 PauseItemSize)
	{
		
		
		Rect CancelRect = new Rect((MenuGroupSize.x * (0.15f)), (MenuGroupSize.y * (0.4f) + PauseItemSize.y * (0.5f)), PauseItemSize.x, PauseItemSize.y);
		Rect CancelRectSha = new Rect(CancelRect.x+1, CancelRect.y+1, CancelRect.width, CancelRect.height);
		if(GUI.Button(CancelRect, m_oTitleBG))
		{
			m_oManager.PlayQuitSound();
			m_oManager.ClosePopupMenu(true);
		}
		
		// Escape closes the menu only once WaitInputReturn has reached zero, and it then re-arms
		// the 0.5 s wait.
		WaitInputReturn = Mathf.Max(0, WaitInputReturn - Time.deltaTime);
		if(GUI.Button(CancelRect, m_oTitleBG)
		   ||(Input.GetKeyDown(KeyCode.Escape) && WaitInputReturn <= 0f))
		{
			WaitInputReturn = 0.5f;
			
			m_oManager.PlayQuitSound();
			m_oManager.ClosePopupMenu(true);
		}
		
		
		GUI.color = Color.black;
		GUI.Label(CancelRectSha, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
		GUI.color = Color.white;
		GUI.Label(CancelRect, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
		
		// Example: a 105-high row gives a torch of 78.75x105, raised 10.5 above the row.
		Vector2 TorchSize = new Vector2(CancelRect.height*0.75f, CancelRect.height*1f);
		if(!OnMobile)
		{
			// The negative width mirrors the texture horizontally. Shifting x by the torch width
			// keeps the image between x and x plus TorchSize.x.
			Rect LeftTorchRect = new Rect(CancelRect.x+TorchSize.x, CancelRect.y-TorchSize.y*0.1f, -1f*TorchSize.x, TorchSize.y);
			GUI.DrawTexture(LeftTorchRect, m_TorchTexture);
		}
		
		Rect MainMenuRect = new Rect((MenuGroupSize.x * (0.15f)), (MenuGroupSize.y * (0.4f) + PauseItemSize.y * (2f)), PauseItemSize.x, PauseItemSize.y);
		Rect MainMenuRectSha = new Rect(MainMenuRect.x+1, MainMenuRect.y+1, MainMenuRect.width, MainMenuRect.height);
		
		if(GUI.Button(MainMenuRect, m_oTitleBG))
		{
			m_oManager.PlayQuitSound();
			m_oManager.ReturnToMainMenu();
		}
		
		GUI.color = Color.black;
		GUI.Label(MainMenuRectSha, m_oTexts.GetLocText("Game_MainMenu"), PopupButtonStyle);
		GUI.color = Color.white;
		GUI.Label(MainMenuRect, m_oTexts.GetLocText("Game_MainMenu"), PopupButtonStyle);
		
		
		if(!OnMobile)
		{
			Rect RightTorchRect = new Rect(MainMenuRect.x+TorchSize.x, MainMenuRect.y-TorchSize.y*0.1f, -1f*TorchSize.x, TorchSize.y);
			GUI.DrawTexture(RightTorchRect, m_TorchTexture);
		}
	}
	
	/// <summary>
	/// Same layout as DrawExitBase, with the give-up warning in the band from 18% to 48% of the
	/// height above the buttons. The lower button calls GiveUp instead of returning to the main
	/// menu.
	/// </summary>
	void DrawExitComfirm(Vector2 MenuGroupPos, Vector2 MenuGroupSize, Vector2 PauseItemSize)
	{
		
		Rect ConfirmDescRect = new Rect(MenuGroupSize.x*0.1f, MenuGroupSize.y*0.18f, MenuGroupSize.x*0.8f, MenuGroupSize.y*0.3f);
		Rect ConfirmDescRectSha = new Rect(ConfirmDescRect.x+1, ConfirmDescRect.y+1, ConfirmDescRect.width, ConfirmDescRect.height);
		
		GUI.color = Color.black;
		GUI.Label(ConfirmDescRectSha, m_oTexts.GetLocText("Adv_GiveUpWarning"), PopupDescStyle);
		GUI.color = Color.white;
		GUI.Label(ConfirmDescRect, m_oTexts.GetLocText("Adv_GiveUpWarning"), PopupDescStyle);
		
		
		Rect CancelRect = new Rect((MenuGroupSize.x * (0.15f)), (MenuGroupSize.y * (0.4f) + PauseItemSize.y * (0.5f)), PauseItemSize.x, PauseItemSize.y);
		Rect CancelRectSha = new Rect(CancelRect.x+1, CancelRect.y+1, CancelRect.width, CancelRect.height);
		if(GUI.Button(CancelRect, m_oTitleBG))
		{
			m_oManager.PlayQuitSound();
			m_oManager.ClosePopupMenu(true);
		}
		
		WaitInputReturn = Mathf.Max(0, WaitInputReturn - Time.deltaTime);
		if(GUI.Button(CancelRect, m_oTitleBG)
		   ||(Input.GetKeyDown(KeyCode.Escape) && WaitInputReturn <= 0f))
		{
			WaitInputReturn = 0.5f;
			
			m_oManager.PlayQuitSound();
			m_oManager.ClosePopupMenu(true);
		}
		
		
		GUI.color = Color.black;
		GUI.Label(CancelRectSha, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
		GUI.color = Color.white;
		GUI.Label(CancelRect, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
		
		Vector2 TorchSize = new Vector2(CancelRect.height*0.75f, CancelRect.height*1f);
		if(!OnMobile)
		{
			Rect LeftTorchRect = new Rect(CancelRect.x+TorchSize.x, CancelRect.y-TorchSize.y*0.1f, -1f*TorchSize.x, TorchSize.y);
			GUI.DrawTexture(LeftTorchRect, m_TorchTexture);
		}
		
		Rect GiveUpRect = new Rect((MenuGroupSize.x * (0.15f)), (MenuGroupSize.y * (0.4f) + PauseItemSize.y * (2f)), PauseItemSize.x, PauseItemSize.y);
		Rect GiveUpRectSha = new Rect(GiveUpRect.x+1, GiveUpRect.y+1, GiveUpRect.width, GiveUpRect.height);
		
		if(GUI.Button(GiveUpRect, m_oTitleBG))
		{
			m_oManager.PlayQuitSound();
			m_oManager.GiveUp();
		}
		
		GUI.color = Color.black;
		GUI.Label(GiveUpRectSha, m_oTexts.GetLocText("Adv_GiveUp"), PopupButtonStyle);
		GUI.color = Color.white;
		GUI.Label(GiveUpRect, m_oTexts.GetLocText("Adv_GiveUp"), PopupButtonStyle);
		
		
		if(!OnMobile)
		{
			Rect RightTorchRect = new Rect(GiveUpRect.x+TorchSize.x, GiveUpRect.y-TorchSize.y*0.1f, -1f*TorchSize.x, TorchSize.y);
			GUI.DrawTexture(RightTorchRect, m_TorchTexture);
		}
	}
	
	/// <summary>
	/// Nothing is read while WaitInputClear is running, and each accepted press restarts it. A
	/// positive hasBeenPress result counts as a press. Up is checked before Down, so Up wins when
	/// both arrive together. The neighbours are refreshed on every call, even during the cooldown.
	/// </summary>
	void KeyboardNavigation(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		WaitInputClear = Mathf.Max(0f, WaitInputClear - Time.deltaTime);
		if(WaitInputClear <= 0f)
		{
			if(m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0)
			{
				WaitInputClear = 0.5f;
				
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
			}
			
			if(m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0)
			{
				WaitInputClear = 0.5f;
				
				// A selection of GiveUp matches no case, so Valid does nothing.
				switch(m_eCurrent)
				{
				case NavigationExitMenu.MainMenu:
					m_oManager.PlayQuitSound();
					m_oManager.ReturnToMainMenu();
					break;
				case NavigationExitMenu.Cancel:
					m_oManager.PlayQuitSound();
					m_oManager.ClosePopupMenu(true);
					break;
				case NavigationExitMenu.GiveupOk:
					m_oManager.PlayQuitSound();
					m_oManager.GiveUp();
					break;
				case NavigationExitMenu.GiveupCancel:
					m_oManager.PlayQuitSound();
					m_oManager.ClosePopupMenu(true);
					break;
				}
			}
			
			if(m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Up)) > 0)
			{
				WaitInputClear = 0.5f;
				
				if(m_eCurrent != m_eNextOnUp)
				{
					// The select sound plays only when the selection really changes, not when
					// pressing against an end of the list.
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnUp;
			}
			else if(m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Down)) > 0)
			{
				WaitInputClear = 0.5f;
				
				if(m_eCurrent != m_eNextOnDown)
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnDown;
			}
		}
		
		UpdateNavigationInfo();
	}
	
	/// <summary>
	/// Each view is a two-row list with no wrap-around. Example: from Cancel, Up stays on Cancel
	/// and Down goes to MainMenu. From MainMenu, Down stays on MainMenu.
	/// </summary>
	void UpdateNavigationInfo()
	{
		switch(m_eCurrent)
		{
		case NavigationExitMenu.MainMenu:
			m_eNextOnUp = NavigationExitMenu.Cancel;
			m_eNextOnDown = NavigationExitMenu.MainMenu;
			break;
			
		case NavigationExitMenu.Cancel:
			m_eNextOnUp = NavigationExitMenu.Cancel;
			m_eNextOnDown = NavigationExitMenu.MainMenu;
			break;
			
		case NavigationExitMenu.GiveupOk:
			m_eNextOnUp = NavigationExitMenu.GiveupCancel;
			m_eNextOnDown = NavigationExitMenu.GiveupOk;
			break;
			
		case NavigationExitMenu.GiveupCancel:
			m_eNextOnUp = NavigationExitMenu.GiveupCancel;
			m_eNextOnDown = NavigationExitMenu.GiveupOk;
			break;
			
		}
	}
	
	/// <summary>
	/// Torch rows follow the button rows but sit at 0.31 of the height instead of 0.4. Example: for
	/// 600x600 with 105-high items, the torch is at (96, 238.5) for the resume row and (96, 396)
	/// for the lower row.
	/// </summary>
	void ComputeTorchPos(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		switch(m_eCurrent)
		{
		case NavigationExitMenu.MainMenu:
			m_oManager.SetTorchPos(new Vector2((a_oGroupSize.x * (0.16f)), (a_oGroupSize.y * (0.31f) + PauseItemSize.y * (2f))));
			break;
		case NavigationExitMenu.Cancel:
			m_oManager.SetTorchPos(new Vector2((a_oGroupSize.x * (0.16f)), (a_oGroupSize.y * (0.31f) + PauseItemSize.y * (0.5f))));
			break;
		case NavigationExitMenu.GiveupOk:
			m_oManager.SetTorchPos(new Vector2((a_oGroupSize.x * (0.16f)), (a_oGroupSize.y * (0.31f) + PauseItemSize.y * (2f))));
			break;
		case NavigationExitMenu.GiveupCancel:
			m_oManager.SetTorchPos(new Vector2((a_oGroupSize.x * (0.16f)), (a_oGroupSize.y * (0.31f) + PauseItemSize.y * (0.5f))));
			break;
		}
	}
	
}
