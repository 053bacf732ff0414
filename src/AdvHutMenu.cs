/*
 * Draws a modal hut popup with Unity's immediate-mode GUI. It offers either a repair, an upgrade
 * or a way to buy pearls, depending on hut level, actions left and pearl count, and it also shows
 * a Resume button and a pearl counter. DrawHutMenu runs on each GUI pass and decides which action
 * is available. On desktop it then calls KeyboardNavigation, which waits out the WaitInputClear
 * delay and moves m_eCurrent between the two buttons. ComputeTorchPos turns m_eCurrent into a
 * torch position that AdvUIManager draws in DrawTorch. Each action changes AdventureData, closes
 * the popup through the manager and saves.
 */
using UnityEngine;

public class AdvHutMenu : 
MonoBehaviour 
{

	/// <summary>
	/// The two selectable buttons: Ok is the action button and Cancel is Resume. m_eCurrent has no
	/// initializer, so it starts at Ok.
	/// </summary>
	public enum FireMenu
	{
		Ok		= 0,
		Cancel,

	}

	//*****************************************************


	public Texture2D	m_oBackground;	
	public Texture2D	m_oTitleBG;
	public Texture2D	m_oPearlIcon;
	public Texture2D	m_TorchTexture;
	public Texture2D	m_oFadeTexture;

	AdvUIManager	m_oManager;
	AdventureData   m_oAdvData;
	TextManager  	m_oTexts;

	inputManager	m_oInput;
	/// <summary>
	/// Seconds left before keyboard input is accepted. KeyboardNavigation counts it down, and it is
	/// reset to 0.5 after each accepted press and by SetupInputClear.
	/// </summary>
	float			WaitInputClear = 0.5f;

	FireMenu		m_eCurrent;
	FireMenu		m_eNextOnDown = FireMenu.Cancel;
	/// <summary>
	/// Has no initializer, so it is Ok: Up selects the action button and Down selects Resume.
	/// </summary>
	FireMenu		m_eNextOnUp;	

	GUIStyle 		GUITextStyle;
	GUIStyle 		PearlStyle;
	GUIStyle 		PearlStyleGetMore;
	GUIStyle 		PopupButtonStyle;
	GUIStyle 		PopupDescStyle;

	bool			OnMobile = false;

	//****************************
	void 	Awake( )
	{
		m_oManager 			= GetComponent<AdvUIManager>();		

		// Needs scene objects named GameData and InputManager; if Find returns null, the
		// GetComponent call throws.
		GameObject oGameData = GameObject.Find("GameData");		
		m_oAdvData	 		= oGameData.GetComponent<AdventureData>();			
		m_oTexts	 		= oGameData.GetComponent<TextManager>();			
		
		m_oInput			= GameObject.Find("InputManager").GetComponent<inputManager>();

		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			OnMobile = true;
		}

	}
	//*****************************************************
	
	public		void 	SetupInputClear()
	{
		WaitInputClear = 0.5f;
	}

	public		void 	DrawHutMenu( Vector2 a_oGroupPos, Vector2 a_oGroupSize )
	{
		// The popup is 60% of the group's width and centred on screen. Items are 70% of the popup
		// width with a 4:1 ratio. Example: a 1000x600 group gives a 600x600 popup and 420x105
		// items.
		Vector2 vSize		= new Vector2(a_oGroupSize.x * 0.6f, a_oGroupSize.y);
		Vector2 vPos		= new Vector2((Screen.width - vSize.x) * 0.5f, (Screen.height - vSize.y) * 0.5f);

		Vector2 vItemSize	= new Vector2(vSize.x * 0.7f,vSize.x *0.7f *0.25f);

		string sep			= m_oTexts.GetLocText( "Numeric_Separator" );	
		// Pads to six digits with a group separator, which is then replaced by the localized one.
		// Under a culture using commas, 1234 becomes "001,234", or "001.234" if sep is ".".
		string numberFormat = "{0:000,000}";
		
		// Styles are built once, from the sizes given on the first draw; later size changes do not
		// rebuild them.
		if(GUITextStyle == null )
		{
			GUITextStyle	= m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter,16, vSize.x * 0.8f);
			PearlStyle	= m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft,20, a_oGroupSize.x * 0.5f);
			PearlStyleGetMore	= m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft,24, a_oGroupSize.x * 0.5f);
			PopupButtonStyle	= m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter,19, vSize.x * 0.7f);
			PopupDescStyle	= m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft,25, vSize.x * 0.8f);
		}


		Color oLast = GUI.color;
		Color oNew	= oLast;
		oNew.a = 0.5f;

		GUI.color = oNew;
		GUI.DrawTexture( new Rect(0,0,Screen.width,Screen.height), m_oFadeTexture);

		GUI.color = oLast;

		// Rects inside the group are relative to the popup's top-left corner, up to EndGroup at
		// the end of the method.
		GUI.BeginGroup( new Rect( vPos.x, vPos.y ,vSize.x, vSize.y ), string.Empty);		
			
			//FOND
			GUI.DrawTexture( new Rect(0,0,vSize.x, vSize.y ), m_oBackground);
			
			GUI.DrawTexture( new Rect(vSize.x *0.1f,+  vSize.y *0.02f, vSize.x *0.8f, vSize.y *0.12f ), m_oTitleBG);
			
			GUI.color = Color.black;
			// Each label is drawn twice: black, one pixel down-right, as a shadow, then white on
			// top.
			GUI.Label( new Rect(vSize.x *0.1f + 1.0f,  vSize.y *0.02f+1, vSize.x *0.8f, vSize.y *0.12f ), m_oTexts.GetLocText("Adv_HutMenuTitle"), GUITextStyle);
			GUI.color = Color.white;
			GUI.Label( new Rect(vSize.x *0.1f,  vSize.y *0.02f, vSize.x *0.8f, vSize.y *0.12f ), m_oTexts.GetLocText("Adv_HutMenuTitle"), GUITextStyle);

			string szDesc 	= string.Empty;
			string szButton = m_oTexts.GetLocText("MainMenu_Ok");
			
			
			bool 	CanRepair	= false;
			bool 	CanUpgrade	= false;
			bool 	CanBuy		= false;
			
			// Level 0 means repair for one action, levels 1 and 2 mean upgrade for
			// m_uHutUpgradeCost pearls, and 3 or more is the maximum. At most one of the three
			// flags ends up true.
			if( m_oAdvData.GetHutLevel() == 0 )
			{
				if(m_oAdvData.GetActionLeft() > 0)
				{
					szDesc	= m_oTexts.GetLocText("Adv_HutRepair");
					CanRepair = true;
				}
				else
				{
					szDesc	= m_oTexts.GetLocText("Adv_HutNoAction");
				}
			}
			else if( m_oAdvData.GetHutLevel() < 3 )
			{
				if(m_oAdvData.GetPearlCount() >= m_oAdvData.m_uHutUpgradeCost)
				{
					szDesc		= m_oTexts.GetLocText("Adv_HutUpgrade",m_oAdvData.m_uHutUpgradeCost.ToString());
					CanUpgrade	= true;
				}
				else
				{
					szDesc		= m_oTexts.GetLocText("Adv_HutUpgradeNoPearl",m_oAdvData.m_uHutUpgradeCost.ToString());
					CanBuy		= true;
					szButton	= m_oTexts.GetLocText("Adv_GetMore");
				}
			}
			else
			{
				szDesc	= m_oTexts.GetLocText("Adv_HutMax");
			}


			// Runs before the buttons are drawn, so this frame's key presses already set
			// m_eCurrent.
			if(!OnMobile)
			{
				KeyboardNavigation(	vPos, vSize, CanRepair,CanUpgrade,CanBuy, vItemSize);
				ComputeTorchPos(	vPos, vSize, vItemSize);
			}
			
			//TEXTE INFO
			Rect 	rDescRect = new Rect(vSize.x *0.1f, vSize.y *0.18f,vSize.x *0.8f, vSize.y *0.3f );
			Rect 	rDropShadow = new Rect(rDescRect.x + 1, rDescRect.y + 1,rDescRect.width, rDescRect.height );
			

			GUI.color = Color.black;
			GUI.Label( rDropShadow, szDesc, PopupDescStyle);
			
			GUI.color = Color.white;
			GUI.Label( rDescRect, szDesc, PopupDescStyle);
			
			Rect 		rUpgradeRect	= new Rect( vSize.x * 0.15f , vSize.y * 0.4f  + vItemSize.y * 0.5f,vItemSize.x,vItemSize.y);
			Rect 		rUpgradeShadow	= new Rect( rUpgradeRect.x + 1, rUpgradeRect.y + 1,rUpgradeRect.width, rUpgradeRect.height);
			Vector2 	vTorchSize		= new Vector2( rUpgradeRect.height*0.75f, rUpgradeRect.height);

			if(m_oAdvData.GetHutLevel() < 3 )
			{
				// On desktop with neither repair nor upgrade, including the CanBuy case, the
				// action button is hidden and the selection is forced to Resume. On mobile the
				// button stays, so its final else branch is reached only at level 0 with no
				// actions left.
				if(!CanUpgrade && !OnMobile && !CanRepair)
				{
					m_eCurrent = FireMenu.Cancel;
				}
				else
				{
				
					if(GUI.Button( rUpgradeRect, m_oTitleBG ))
					{
						m_oManager.PlayValidSound();
						if(CanRepair)
						{
							// As after any action, the day moves on once none is left.
							m_oAdvData.RepairHut();
							m_oManager.ClosePopupMenu(true);
							m_oAdvData.RemoveAction(1);
							if (m_oAdvData.GetActionLeft() == 0)
								m_oAdvData.NextDayEvent();
							m_oAdvData.SaveAdventure();
						}
						else if(CanUpgrade)
						{
							m_oAdvData.IncreaseHutSize();
							// Upgrades change pearls, not actions, so the day does not advance
							// here.
							m_oAdvData.RemovePearlCount((uint)m_oAdvData.m_uHutUpgradeCost);
							m_oManager.ClosePopupMenu(true);
							m_oAdvData.SaveAdventure();
						}
						else if(CanBuy)
						{
							m_oManager.PlaySelectSound();
							m_oManager.OpenPearlBuy();
						}
						else
						{
							m_oManager.ClosePopupMenu(true);
						}
						
						
					}
					
					GUI.color = Color.black;
					GUI.Label( rUpgradeShadow, szButton, PopupButtonStyle);
					
					GUI.color = Color.white;
					GUI.Label( rUpgradeRect, szButton, PopupButtonStyle);
					
					//TORCH UPGRADE
	
					if(!OnMobile)
					{
						// The negative width mirrors the torch texture horizontally, so it ends
						// flush with the button's left edge.
						Rect rTorch = new Rect( rUpgradeRect.x  + vTorchSize.x , rUpgradeRect.y   - vTorchSize.y * 0.1f,-1.0f* vTorchSize.x, vTorchSize.y );
						GUI.DrawTexture(rTorch, m_TorchTexture);	
					}
					
				}
			}
			else
			{
				// At the maximum level only Resume exists, so the selection is forced to Cancel
				// and the torch is repositioned, on mobile too.
				m_eCurrent = FireMenu.Cancel;

				ComputeTorchPos(	vPos, vSize, vItemSize);
			}
			
			Rect 		rExitRect		= new Rect( vSize.x * 0.15f, vSize.y * 0.4f + vItemSize.y * 2,vItemSize.x,vItemSize.y);
			Rect 		rResumeShadow	= new Rect( rExitRect.x + 1, rExitRect.y + 1,rExitRect.width, rExitRect.height);
			
			// Escape closes the popup on any platform and ignores WaitInputClear.
			if(GUI.Button( rExitRect, m_oTitleBG) || Input.GetKeyDown(KeyCode.Escape))
			{
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
			
			}
			
			GUI.color = Color.black;
			GUI.Label( rResumeShadow, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
			
			GUI.color = Color.white;
			GUI.Label( rExitRect, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
			
			if(!OnMobile)
			{
				Rect rTorch = new Rect( rExitRect.x  + vTorchSize.x , rExitRect.y   - vTorchSize.y * 0.1f,-1.0f* vTorchSize.x, vTorchSize.y );
				GUI.DrawTexture(rTorch, m_TorchTexture);	
			}

			
			// Draws the torch at the position last passed to SetTorchPos by ComputeTorchPos.
			m_oManager.DrawTorch();


		//ON RESTE DANS LE GROUP POUR L'ACHAT
		string szComplete	= string.Format(numberFormat, m_oAdvData.GetPearlCount()).Replace(",",sep);
		// Still inside the popup group, so these rects start at the popup's left edge but are
		// sized from the full group size a_oGroupSize.
		Rect   rPearlPos	= new Rect(0,a_oGroupSize.y * 0.88f, a_oGroupSize.y *0.08f,a_oGroupSize.y *0.08f);

		Rect 	rPearlRect 		= new Rect( rPearlPos.width, rPearlPos.y - rPearlPos.height * 0.2f,a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
		Rect 	rPearlDropShadow	= new Rect( rPearlRect.x + 1,rPearlRect.y + 1,rPearlRect.width, rPearlRect.height );

		Rect 	rPearlRectBuy 				= new Rect( rPearlPos.width, rPearlPos.y + rPearlPos.height* 0.5f,a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
		Rect 	rPearlDropShadowBuy			= new Rect( rPearlRectBuy.x + 1,rPearlRectBuy.y + 1,rPearlRectBuy.width, rPearlRectBuy.height);

		GUI.DrawTexture(rPearlPos, m_oPearlIcon);

		GUI.color = Color.black;
		GUI.Label( rPearlDropShadow, szComplete, PearlStyle);
		
		GUI.color = Color.white;
		GUI.Label( rPearlRect, szComplete, PearlStyle);

		GUI.color = Color.black;
		GUI.Label( rPearlDropShadowBuy, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);
		
		GUI.color = Color.white;
		GUI.Label( rPearlRectBuy, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);

		//DETECTION TOUCH
		Rect rButPear = new Rect(0,a_oGroupSize.y *0.85f,a_oGroupSize.x * 0.5f, a_oGroupSize.y *0.2f);

		if(GUI.Button(rButPear, string.Empty))
		{
			m_oManager.PlaySelectSound();
			m_oManager.OpenPearlBuy();
		}

		GUI.EndGroup();
		
	}

	/// <summary>
	/// a_oGroupPos and a_oGroupSize receive the popup's own position and size. Back closes the
	/// popup, and Valid runs the same actions as a click for the selected button. Up and Down
	/// change the selection only when repair or upgrade is possible. Because of else-if, Up wins if
	/// both are pressed.
	/// </summary>
	void KeyboardNavigation(Vector2 a_oGroupPos, Vector2 a_oGroupSize, bool CanRepair, bool CanUpgrade,bool CanBuy, Vector2 PauseItemSize)
	{

		// Clamped at zero. A 0.5 s reset lasts about 30 frames at 60 fps before the next press
		// counts.
		WaitInputClear = Mathf.Max(0,WaitInputClear - Time.deltaTime);

		bool 		AccessMenu	= WaitInputClear <= 0;
		
		if(AccessMenu)
		{
			//RETOUR
			if( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f )
			{
				WaitInputClear = 0.5f;
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
			
			}

			//VALIDATION
			if( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f )
			{
				WaitInputClear = 0.5f;
				switch(m_eCurrent)
				{
				case FireMenu.Ok:
					m_oManager.PlayValidSound();
					if(CanRepair)
					{
						m_oAdvData.RepairHut();
						m_oManager.ClosePopupMenu(true);
						m_oAdvData.RemoveAction(1);
						if (m_oAdvData.GetActionLeft() == 0)
							m_oAdvData.NextDayEvent();
						m_oAdvData.SaveAdventure();
					}
					else if(CanUpgrade)
					{
						m_oAdvData.IncreaseHutSize();
						m_oAdvData.RemovePearlCount((uint)m_oAdvData.m_uHutUpgradeCost);
						m_oManager.ClosePopupMenu(true);
						m_oAdvData.SaveAdventure();
					}
					else if(CanBuy)
					{
						m_oManager.PlaySelectSound();
						m_oManager.OpenPearlBuy();
					}
					else
					{
						m_oManager.ClosePopupMenu(true);
					}
					break;
				case FireMenu.Cancel:
					m_oManager.PlayQuitSound();
					m_oManager.ClosePopupMenu(true);
					break;
				}
			}

			//HAUT
			if( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Up)) > 0.0f )
			{
				if(CanUpgrade || CanRepair)
				{
				WaitInputClear = 0.5f;
				if(m_eCurrent != m_eNextOnUp )
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnUp;
				}
			}

			//BAS
			else if( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Down)) > 0.0f )
			{
				if(CanUpgrade || CanRepair)
				{
					WaitInputClear = 0.5f;
				if(m_eCurrent != m_eNextOnDown )
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnDown;
				}
			}

		}
		
		ComputeTorchPos(	a_oGroupPos, a_oGroupSize, PauseItemSize);
	}

	/// <summary>
	/// The x is 16% of the popup width. The y is 31% of the height plus half an item height for Ok
	/// or two item heights for Cancel, matching the buttons' own offsets. Example: a 600-high popup
	/// with 105-high items puts Ok at y 238.5 and Cancel at y 396.
	/// </summary>
	void 	ComputeTorchPos(	Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		switch(m_eCurrent)
		{
		case FireMenu.Ok:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f,a_oGroupSize.y * 0.31f + PauseItemSize.y* 0.5f));
			break;
		case FireMenu.Cancel:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f,a_oGroupSize.y * 0.31f + PauseItemSize.y* 2));
			break;
		}	
	}


}
