/*
 * Shows the fire-upgrade popup over a dimmed screen. It has a title, a message based on fire
 * level, actions left and day state, and an Ok button only when an upgrade is possible, which
 * closes the popup and starts the wood search. It also has a Resume button and a pearl counter
 * whose button opens the pearl shop. Off mobile, KeyboardNavigation moves a selection between Ok
 * and Cancel before drawing and passes the matching torch position to the manager. The manager
 * draws that torch inside the popup group. The upgrade conditions are checked in the draw for the
 * button and again for a keyboard Ok.
 */
using UnityEngine;
using System;

public class AdvFireMenu : MonoBehaviour 
{
	public Texture2D	m_oBackground;
	public Texture2D	m_oTitleBG;
	public Texture2D	m_oPearlIcon;
	public Texture2D 	m_TorchTexture;
	public Texture2D	m_oFadeTexture;
	
	AdvUIManager 	m_oManager;
	AdventureData 	m_oAdvData;
	TextManager		m_oTexts;
	inputManager 	m_oInput;
	
	public enum FireMenu
	{
		Ok,
		Cancel,
	};
	
	/// <summary>
	/// m_eCurrent and m_eNextOnUp default to Ok, the first enum value. m_eNextOnDown starts as
	/// Cancel. Nothing here reassigns the two Next fields, so Up always selects Ok and Down always
	/// selects Cancel.
	/// </summary>
	FireMenu
		m_eCurrent,
	 	m_eNextOnUp,
		m_eNextOnDown = FireMenu.Cancel;

	float WaitInputClear = 0.5f;
	
	GUIStyle GUITextStyle;
	GUIStyle PearlStyle;
	GUIStyle PearlStyleGetMore;
	GUIStyle PopupButtonStyle;
	GUIStyle PopupDescStyle;
	
	/// <summary>
	/// True on iPhone and Android. There, keyboard navigation and the button-side torches are
	/// skipped.
	/// </summary>
	bool OnMobile = false;
	
	void Awake()
	{
		m_oManager 	= GetComponent<AdvUIManager>();
		m_oAdvData 	= GameObject.Find("GameData").GetComponent<AdventureData>();
		m_oTexts 	= GameObject.Find("GameData").GetComponent<TextManager>();
		m_oInput 	= GameObject.Find("InputManager").GetComponent<inputManager>();
		
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android)
		{
			OnMobile = true;	
		}
	}
	
	/// <summary>
	/// Rearms the 0.5-second delay before keyboard input counts.
	/// </summary>
	public void SetupInputClear()
	{
		WaitInputClear = 0.5f;
	}
	
	public void DrawFireMenu(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		Vector2 GroupSize = new Vector2(a_oGroupSize.x * 0.6f, a_oGroupSize.y);
		// The popup is 60% of the given width and is centred on the screen.
		Vector2 GroupPos = new Vector2((Screen.width - GroupSize.x) * 0.5f, (Screen.height - GroupSize.y) * 0.5f);
		
		// Buttons are 70% of the popup width, with a height of a quarter of that width.
		Vector2 ItemSize = new Vector2(GroupSize.x * 0.7f, GroupSize.x * 0.7f * 0.25f);
		
		String Separator = m_oTexts.GetLocText("Numeric_Separator");
		String OriginalFormatting = "{0:000,000}";
		
		if (GUITextStyle == null)
        {
            GUITextStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, GroupSize.x*0.8f);
			PearlStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 20, a_oGroupSize.x*0.5f);
			PearlStyleGetMore = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 24, a_oGroupSize.x*0.5f);
			PopupButtonStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, GroupSize.x*0.7f);
			PopupDescStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25, GroupSize.x*0.8f);
        }
        
		Color TmpColor = GUI.color;
		Color NewColor = TmpColor;
		NewColor.a = 0.5f;
		GUI.color = NewColor;
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), m_oFadeTexture);
		GUI.color = TmpColor;
					
		// Navigation runs before drawing, so a selection change or a close applies in the same
		// pass.
		if (!OnMobile)
		{
			KeyboardNavigation(GroupPos, GroupSize, ItemSize);
			ComputeTorchPos(GroupPos, GroupSize, ItemSize);
		}
		
        GUI.BeginGroup (new Rect(GroupPos.x, GroupPos.y, GroupSize.x, GroupSize.y), string.Empty);

        	/*Dessin des images*/
			GUI.DrawTexture(new Rect(0.0f, 0.0f, GroupSize.x, GroupSize.y), m_oBackground);
			GUI.DrawTexture(new Rect(GroupSize.x * 0.1f, GroupSize.y * 0.02f, GroupSize.x * 0.8f, GroupSize.y * 0.12f), m_oTitleBG);
			
			GUI.color = Color.black;
			GUI.Label(new Rect(GroupSize.x*0.1f+1, GroupSize.y*0.02f+1, GroupSize.x * 0.8f, GroupSize.y * 0.12f), m_oTexts.GetLocText("Adv_FireMenuTitle"), GUITextStyle);
			GUI.color = Color.white;
			GUI.Label(new Rect(GroupSize.x*0.1f, GroupSize.y*0.02f, GroupSize.x * 0.8f, GroupSize.y * 0.12f), m_oTexts.GetLocText("Adv_FireMenuTitle"), GUITextStyle);
			
			String sTmpLine = string.Empty;
			bool	CanPlay = false;
			
			// The fire tops out at level 3; an upgrade also needs an action left and the day in
			// its Actions state.
			if (m_oAdvData.GetFireLevel() < 3)
			{
				// Upgrading needs an action left and the day in its Actions state. Otherwise a
				// no-action message is shown and CanPlay stays false.
				if (m_oAdvData.GetActionLeft() > 0 && m_oAdvData.GetDayState() == AdventureData.DayState.Actions)
				{
		            sTmpLine = m_oTexts.GetLocText("Adv_FireUpgrade");
					CanPlay = true;
				}
				else
				{
					sTmpLine = m_oTexts.GetLocText("Adv_FireNoAction");
				}
			}
			else
			{
	            sTmpLine = m_oTexts.GetLocText("Adv_FireMax");	
			}
			
			Rect TextPos = new Rect(GroupSize.x*0.1f, GroupSize.y*0.18f, GroupSize.x*0.8f, GroupSize.y*0.3f);
			Rect TextPosTmp = new Rect(TextPos.x+1, TextPos.y+1, TextPos.width, TextPos.height);
			
			GUI.color = Color.black;
			GUI.Label(TextPosTmp, sTmpLine, PopupDescStyle);
			GUI.color = Color.white;
			GUI.Label(TextPos, sTmpLine, PopupDescStyle);

		
			// Ok sits half a button height below 40% of the popup height. Cancel sits two button
			// heights below that point, leaving a gap of one and a half buttons.
			Rect OkPos = new Rect(GroupSize.x * 0.15f, GroupSize.y * 0.4f + ItemSize.y * 0.5f, ItemSize.x, ItemSize.y);
			Rect OkPosTmp = new Rect(OkPos.x + 1, OkPos.y + 1, OkPos.width, OkPos.height);
			Vector2 TorchSize = new Vector2(OkPos.height * 0.75f, OkPos.height * 1.0f);

			if (CanPlay)
			{
				if (GUI.Button(OkPos, m_oTitleBG))
				{
					m_oManager.PlayValidSound();
					m_oManager.ClosePopupMenu(true);

        			MoPubAndroid.destroyBanner();
				
					if (CanPlay)
					{
						m_oManager.LaunchSearchingWoodAction();
					}					
				}
				
				GUI.color = Color.black;
				GUI.Label(OkPosTmp, m_oTexts.GetLocText("MainMenu_Ok"), PopupButtonStyle);
				GUI.color = Color.white;
				GUI.Label(OkPos, m_oTexts.GetLocText("MainMenu_Ok"), PopupButtonStyle);
	
				if (!OnMobile)
				{
		            // A negative width mirrors the torch. It spans from OkPos.x to OkPos.x +
		            // TorchSize.x and starts 10% of its height above the button.
		            Rect OkPosTor = new Rect(OkPos.x + TorchSize.x, OkPos.y - TorchSize.y * 0.1f, -1 * TorchSize.x, TorchSize.y);
					GUI.DrawTexture(OkPosTor, m_TorchTexture);
				}
			}
			else
			{
				// With no upgrade possible, the selection is forced to Cancel so a keyboard Valid
				// cannot choose Ok, and the torch moves beside Resume.
				m_eCurrent = FireMenu.Cancel;
				ComputeTorchPos(GroupPos, GroupSize, ItemSize);
			}
			
			Rect CancelPos = new Rect(GroupSize.x * 0.15f, GroupSize.y * 0.4f + ItemSize.y * 2.0f, ItemSize.x, ItemSize.y);
			Rect CancelPosTmp = new Rect(CancelPos.x+1, CancelPos.y+1, CancelPos.width, CancelPos.height);
			// Escape closes the popup at once, with no input delay.
			if (GUI.Button(CancelPos, m_oTitleBG) || Input.GetKeyDown(KeyCode.Escape))
			{
				m_oManager.PlayQuitSound();
	            m_oManager.ClosePopupMenu(true);
			}
			
			GUI.color = Color.black;
			GUI.Label(CancelPosTmp, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
			GUI.color = Color.white;
			GUI.Label(CancelPos, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
			
			if (!OnMobile)
			{
	            Rect CancelPosTor = new Rect(CancelPos.x + TorchSize.x, CancelPos.y - TorchSize.y * 0.1f, -1 * TorchSize.x, TorchSize.y);
				GUI.DrawTexture(CancelPosTor, m_TorchTexture);
			}
			
			// Called inside the group, so the torch position from ComputeTorchPos is relative to
			// the popup.
			m_oManager.DrawTorch();
			
            String PearlCountFormatted = String.Format(OriginalFormatting, m_oAdvData.GetPearlCount()).Replace(",", Separator);
			Rect 	PearlIconPos = new Rect(0.0f, a_oGroupSize.y * 0.88f, a_oGroupSize.y * 0.08f, a_oGroupSize.y * 0.08f);
            Rect 	PearlTextPos = new Rect(PearlIconPos.width, PearlIconPos.y - PearlIconPos.height*0.2f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
			Rect 	PearlTextPosBg = new Rect(PearlTextPos.x+1, PearlTextPos.y+1, PearlTextPos.width, PearlTextPos.height);
			Rect	GetMoreText = new Rect(PearlIconPos.width, PearlIconPos.y + PearlIconPos.height*0.5f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
			Rect	GetMoreTextBg = new Rect(GetMoreText.x+1, GetMoreText.y+1, GetMoreText.width, GetMoreText.height);

			GUI.DrawTexture(PearlIconPos, m_oPearlIcon);
			
			GUI.color = Color.black;
			GUI.Label(PearlTextPosBg, PearlCountFormatted, PearlStyle);
			GUI.color = Color.white;
			GUI.Label(PearlTextPos, PearlCountFormatted, PearlStyle);
			
			GUI.color = Color.black;
			GUI.Label(GetMoreTextBg, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);
			GUI.color = Color.white;
			GUI.Label(GetMoreText, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);

			// An invisible button over the pearl counter and its get-more text opens the pearl
			// shop.
			if (GUI.Button(new Rect(0.0f, a_oGroupSize.y * 0.85f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.2f), string.Empty))
			{
				m_oManager.PlaySelectSound();
				m_oManager.OpenPearlBuy();
			}
		
        GUI.EndGroup();
	}
	
	void KeyboardNavigation(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		WaitInputClear = Mathf.Max(0.0f, WaitInputClear-Time.deltaTime);
		
		if (WaitInputClear <= 0.0f)
		{
			// Back and Valid are each checked in the same pass, so both can act on one pass.
			if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f)
			{
				WaitInputClear = 0.5f;
				m_oManager.PlayQuitSound();
		        m_oManager.ClosePopupMenu(true);
			}
			if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
			{
				WaitInputClear = 0.5f;
							
				switch (m_eCurrent)
				{
				case FireMenu.Ok:
					m_oManager.PlayValidSound();
					m_oManager.ClosePopupMenu(true);

					// A keyboard Ok always closes the popup, but it starts the wood search only if
					// the draw's three conditions still hold.
					if (m_oAdvData.GetFireLevel() < 3 && m_oAdvData.GetActionLeft() > 0 && m_oAdvData.GetDayState() == AdventureData.DayState.Actions)
					{
						m_oManager.LaunchSearchingWoodAction();
					}
					break;
				case FireMenu.Cancel:
					m_oManager.PlayQuitSound();
		            m_oManager.ClosePopupMenu(true);
					break;
				}
			}
			// Up and Down work only with actions left. Because of the else-if, Up wins if both are
			// pressed. The select sound plays only when the selection actually changes.
			if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Up)) > 0.0f && m_oAdvData.GetActionLeft() > 0)
			{
				WaitInputClear = 0.5f;
				if (m_eCurrent != m_eNextOnUp)
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnUp;					
			}
			else if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Down)) > 0.0f && m_oAdvData.GetActionLeft() > 0)
			{
				WaitInputClear = 0.5f;
				if (m_eCurrent != m_eNextOnDown)
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnDown;					
			}
		}
		
		ComputeTorchPos(a_oGroupPos, a_oGroupSize, PauseItemSize);
	}
	
	void ComputeTorchPos(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		switch (m_eCurrent)
		{
		case FireMenu.Ok:
			// The torch goes at 16% of the popup width and at 31% of its height plus the same item
			// offsets as the buttons. For a 480x600 popup (84-pixel items) the Ok torch is at y =
			// 228 and the Cancel torch at y = 354, each 54 pixels above its button.
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + PauseItemSize.y * 0.5f));
			break;
		case FireMenu.Cancel:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + PauseItemSize.y * 2.0f));
			break;
		}
	}
}
