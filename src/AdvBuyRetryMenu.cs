/*
 * Draws a modal popup that offers to spend pearls on a retry. It sits on a half-transparent screen
 * fade and also shows the pearl count and a link to the pearl shop. DrawBuyRetryMenu uses
 * immediate-mode GUI calls, so it must run inside an OnGUI pass. It creates its styles once, runs
 * keyboard navigation when not on mobile, draws the panel, and hands the buy and resume buttons to
 * DrawBuyRetryComfirm. The selection in m_eCurrent is shared by navigation, button drawing and
 * ComputeTorchPos. WaitInputClear is a half-second input cooldown that SetupInputClear resets.
 */
using UnityEngine;

public class AdvBuyRetryMenu : MonoBehaviour
{
	public Texture2D			m_oBackground;
	public Texture2D 			m_TorchTexture;
	public Texture2D			m_oPearlIcon;
	public Texture2D			m_oTitleBG;
	public Texture2D			m_oFadeTexture;
	
	/// <summary>
	/// Taken from the same GameObject in Awake; it plays the sounds, closes the popup, opens the
	/// pearl shop and draws the torch.
	/// </summary>
	AdvUIManager	m_oManager;
	
	AdventureData				m_oAdvData;
	inputManager				m_oInput;
	TextManager					m_oTexts;
	
	public enum					NavigationBuyMenu
	{
		Buy,
		Cancel,
	}
	
	/// <summary>
	/// Defaults to Buy, the first enum value; DrawBuyRetryComfirm forces it to Cancel on each
	/// desktop draw while the player cannot afford a retry.
	/// </summary>
	NavigationBuyMenu			m_eCurrent;
	NavigationBuyMenu			m_eNextOnUp;
	NavigationBuyMenu			m_eNextOnDown = NavigationBuyMenu.Cancel;
	
	GUIStyle					GUITextStyle;
	GUIStyle					PearlStyle;
	GUIStyle					PearlStyleGetMore;
	GUIStyle					PopupButtonStyle;
	GUIStyle					PopupDescStyle;
	
	/// <summary>
	/// Set only in Awake for Android and iPhone; when true, keyboard navigation and torch drawing
	/// are skipped, and the top button stays clickable even when unaffordable.
	/// </summary>
	bool						OnMobile;
	
	/// <summary>
	/// Seconds left before Back, Valid, Up or Down input is read; counts down only in
	/// KeyboardNavigation.
	/// </summary>
	float						WaitInputClear = 0.5f;
	
	void Awake()
	{
		m_oManager = GetComponent<AdvUIManager>();
		
		// Relies on scene objects named GameData and InputManager; if either is missing, Find
		// returns null and the GetComponent call throws.
		m_oAdvData = GameObject.Find("GameData").GetComponent<AdventureData>();
		m_oInput = GameObject.Find("InputManager").GetComponent<inputManager>();
		m_oTexts = GameObject.Find("GameData").GetComponent<TextManager>();
		
		if (Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.IPhonePlayer)
			OnMobile = true;
	}
	
	public void SetupInputClear()
	{
		// Restarts the half-second cooldown so navigation input is ignored briefly after this is
		// called.
		WaitInputClear = 0.5f;
	}
	
	public void DrawBuyRetryMenu(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		//Compute Size / Pos
		Vector2 MenuGroupSize = new Vector2(a_oGroupSize.x * (0.6f), a_oGroupSize.y);
		// Centres the panel on screen. Example: a 1000x600 group gives a 600x600 panel at
		// ((Screen.width-600)/2, (Screen.height-600)/2) and 420x105 buttons.
		Vector2 MenuGroupPos = new Vector2((Screen.width - MenuGroupSize.x) * 0.5f, (Screen.height - MenuGroupSize.y) * 0.5f);
		Vector2 PauseItemSize = new Vector2(MenuGroupSize.x * 0.7f, MenuGroupSize.x * 0.7f * 0.25f);
		string CurrentNumericSeparator = m_oTexts.GetLocText("Numeric_Separator");
		// Pads the count to six digits in groups, e.g. 1234 becomes "001,234"; the comma is then
		// replaced with the localized separator.
		string NumberFormat = "{0:000,000}";
		
		// Styles are built only on the first draw, so their sizes come from that call's group size
		// and later size changes do not affect them.
		if (GUITextStyle == null)
		{
			GUITextStyle = m_oTexts.GetStyleForSize(
				TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, MenuGroupSize.x * 0.8f);
			PearlStyle = m_oTexts.GetStyleForSize(
				TextManager.FontType.Survivant, TextAnchor.UpperLeft, 20, a_oGroupSize.x * 0.5f);
			PearlStyleGetMore = m_oTexts.GetStyleForSize(
				TextManager.FontType.Survivant, TextAnchor.UpperLeft, 24, a_oGroupSize.x * 0.5f);
			PopupButtonStyle = m_oTexts.GetStyleForSize(
				TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, MenuGroupSize.x * 0.7f);
			PopupDescStyle = m_oTexts.GetStyleForSize(
				TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25, MenuGroupSize.x * 0.8f);
		}
		
		Color savedColor = GUI.color;
		Color FadeOutColor = savedColor;
		FadeOutColor.a = 0.5f;
		// Tints the full-screen fade to half alpha, then restores the saved colour so later
		// drawing is not faded.
		GUI.color = FadeOutColor;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_oFadeTexture);
		GUI.color = savedColor;
		
		if (OnMobile == false)
		{
			// Runs before drawing, so a selection change is visible in the same frame.
			KeyboardNavigation(MenuGroupPos, MenuGroupSize, PauseItemSize);
			ComputeTorchPos(MenuGroupPos, MenuGroupSize, PauseItemSize);
		}
		
		GUI.BeginGroup(new Rect(MenuGroupPos.x, MenuGroupPos.y, MenuGroupSize.x, MenuGroupSize.y), string.Empty);
		{
			// Background
			GUI.DrawTexture(new Rect(0, 0, MenuGroupSize.x, MenuGroupSize.y), m_oBackground);
			
			// Title background
			GUI.DrawTexture(new Rect(MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.02f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.12f), m_oTitleBG); 
			
			// Title
			GUI.color = Color.black;
			// Black text is offset by one pixel and white text is drawn over it to make a drop
			// shadow; the same pattern is used for every label here.
			GUI.Label(new Rect(MenuGroupSize.x * 0.1f + 1, MenuGroupSize.y * 0.02f + 1, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.12f), m_oTexts.GetLocText("Adv_RetryTitle"), GUITextStyle);
			GUI.color = Color.white;
			GUI.Label(new Rect(MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.02f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.12f), m_oTexts.GetLocText("Adv_RetryTitle"), GUITextStyle);
			
			DrawBuyRetryComfirm(MenuGroupPos, MenuGroupSize, PauseItemSize);

			// The torch is drawn at the position most recently given by ComputeTorchPos.
			m_oManager.DrawTorch();

			//Compute String
			string PearlInfo = string.Format(NumberFormat, m_oAdvData.GetPearlCount()).Replace(",", CurrentNumericSeparator);
			
			//Compute rect
			Rect PearlIconRect = new Rect(0, MenuGroupSize.y * 0.88f, MenuGroupSize.y * 0.08f, MenuGroupSize.y * 0.08f);
			Rect PearlGaugeTextRect = new Rect(PearlIconRect.width, PearlIconRect.y - PearlIconRect.height * 0.2f, a_oGroupSize.x * 0.5f, MenuGroupSize.y * 0.1f);
			Rect PearlGaugeTextShadowRect = new Rect(PearlGaugeTextRect.x + 1, PearlGaugeTextRect.y + 1, PearlGaugeTextRect.width, PearlGaugeTextRect.height);
			
			Rect GetMoreRect = new Rect(PearlIconRect.width, PearlIconRect.y + PearlIconRect.height * 0.5f, a_oGroupSize.x * 0.5f, MenuGroupSize.y * 0.1f);
			Rect GetMoreTextShadowRect = new Rect(GetMoreRect.x + 1, GetMoreRect.y + 1, GetMoreRect.width, GetMoreRect.height);

			GUI.DrawTexture(PearlIconRect, m_oPearlIcon);

			GUI.color = Color.black;
			GUI.Label(PearlGaugeTextShadowRect, PearlInfo, PearlStyle);
			GUI.color = Color.white;
			GUI.Label(PearlGaugeTextRect, PearlInfo, PearlStyle);
			
			GUI.color = Color.black;
			GUI.Label(GetMoreTextShadowRect, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);
			GUI.color = Color.white;
			GUI.Label(GetMoreRect, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);
			
			// An invisible button over the pearl area at the bottom of the panel; clicking it
			// opens the pearl shop.
			if (GUI.Button(new Rect(0, MenuGroupSize.y * 0.85f, a_oGroupSize.x * 0.5f, MenuGroupSize.y * 0.2f), string.Empty))
			{
				m_oManager.PlaySelectSound();
				m_oManager.OpenPearlBuy();
			}
		}
		GUI.EndGroup();
	}
	
	public void DrawBuyRetryComfirm(Vector2 MenuGroupPos, Vector2 MenuGroupSize, Vector2 PauseItemSize)
	{
		string RetryConfirmMessage = m_oTexts.GetLocText("Adv_CanNotRetry", m_oAdvData.m_uRetryImmunityCost.ToString());
		string ValidText = m_oTexts.GetLocText("Adv_GetMore");
		
		bool BuyAvailable = false;
		// A retry is affordable when pearls are at least the cost. Example: cost 50 with 49 pearls
		// keeps the Adv_CanNotRetry message and the Get More label.
		if (m_oAdvData.GetPearlCount() >= m_oAdvData.m_uRetryImmunityCost)
		{
			RetryConfirmMessage = m_oTexts.GetLocText("Adv_CanRetry", m_oAdvData.m_uRetryImmunityCost.ToString());
			ValidText = m_oTexts.GetLocText("MainMenu_Ok");
			BuyAvailable = true;
		}
		
		Rect ConfirmTextRect = new Rect(MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.18f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.3f);
		Rect ConfirmTextShadowRect = new Rect(ConfirmTextRect.x + 1, ConfirmTextRect.y + 1, ConfirmTextRect.width, ConfirmTextRect.height);

		GUI.color = Color.black;
		GUI.Label(ConfirmTextShadowRect, RetryConfirmMessage, PopupDescStyle);
		GUI.color = Color.white;
		GUI.Label(ConfirmTextRect, RetryConfirmMessage, PopupDescStyle);
		
		Rect ItemButtonRect = new Rect(MenuGroupSize.x * 0.15f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 0.5f, PauseItemSize.x, PauseItemSize.y);
		Rect ItemButtonTextShadowRect = new Rect(ItemButtonRect.x + 1, ItemButtonRect.y + 1, ItemButtonRect.width, ItemButtonRect.height);
		
		Vector2 TorchSize = new Vector2(ItemButtonRect.height * 0.75f, ItemButtonRect.height * 1.0f);
		
		// On desktop, an unaffordable retry hides the top button entirely, so only Resume is
		// selectable; on mobile the button is drawn and sends the player to the shop.
		if (BuyAvailable == false && OnMobile == false)
			m_eCurrent = NavigationBuyMenu.Cancel;
		else
		{
			if (GUI.Button(ItemButtonRect, m_oTitleBG))
			{
				if (BuyAvailable == true)
				{
					m_oManager.PlayValidSound();
					m_oManager.ClosePopupMenu(true);
					// Pearls are deducted first, then BuyARetry is called; the keyboard Buy path
					// uses the same order.
					m_oAdvData.RemovePearlCount((uint)m_oAdvData.m_uRetryImmunityCost);
					m_oAdvData.BuyARetry();
				}
				else
				{
					m_oManager.PlaySelectSound();
					m_oManager.OpenPearlBuy();
				}
			}
			GUI.color = Color.black;
			GUI.Label(ItemButtonTextShadowRect, ValidText, PopupButtonStyle);
			GUI.color = Color.white;
			GUI.Label(ItemButtonRect, ValidText, PopupButtonStyle);
			
			if (OnMobile == false)
			{
				// Torch
				Rect TorchRect = new Rect(ItemButtonRect.x + TorchSize.x , ItemButtonRect.y - TorchSize.y * 0.1f,
				                          -1 * TorchSize.x, TorchSize.y);
				GUI.DrawTexture(TorchRect, m_TorchTexture);
			}
		}
		
		Rect CancelItemButtonRect = new Rect(MenuGroupSize.x * 0.15f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 2, PauseItemSize.x, PauseItemSize.y);
		Rect CancelItemButtonTextShadowRect = new Rect(CancelItemButtonRect.x + 1, CancelItemButtonRect.y + 1, CancelItemButtonRect.width, CancelItemButtonRect.height);

		// Escape closes the popup whenever this is drawn, without waiting for the WaitInputClear
		// cooldown.
		if (GUI.Button(CancelItemButtonRect, m_oTitleBG) || Input.GetKeyDown(KeyCode.Escape))
		{
			m_oManager.PlayQuitSound();
			m_oManager.ClosePopupMenu(true);
		}
		GUI.color = Color.black;
		GUI.Label(CancelItemButtonTextShadowRect, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
		GUI.color = Color.white;
		GUI.Label(CancelItemButtonRect, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
		
		if (OnMobile == false)
		{
			// Torch
			Rect TorchRect = new Rect(CancelItemButtonRect.x + TorchSize.x , CancelItemButtonRect.y - TorchSize.y * 0.1f,
			                          -1 * TorchSize.x, TorchSize.y);
			
			GUI.DrawTexture(TorchRect, m_TorchTexture);
		}
	}
	
	void KeyboardNavigation(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		// Counts down by frame time and is clamped at zero, so it never goes negative.
		WaitInputClear = Mathf.Max(0.0f, WaitInputClear - Time.deltaTime);
		
		bool BuyAvailable = false;
		if (m_oAdvData.GetPearlCount() >= m_oAdvData.m_uRetryImmunityCost)
		{
			BuyAvailable = true;
		}
		
		if (WaitInputClear <= 0.0f)
		{
			// Back does not return early, so Valid, Up and Down are still checked in the same
			// frame.
			if (m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f)
			{
				WaitInputClear = 0.5f;
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
			}

			if (m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
			{
				WaitInputClear = 0.5f;
				// Acts on the highlighted entry: Buy charges and grants a retry, and Cancel only
				// closes.
				switch(m_eCurrent)
				{
				case NavigationBuyMenu.Buy:
					m_oManager.PlayValidSound();
					m_oManager.ClosePopupMenu(true);
					m_oAdvData.RemovePearlCount((uint)m_oAdvData.m_uRetryImmunityCost);
					m_oAdvData.BuyARetry();
					break;
				case NavigationBuyMenu.Cancel:
					m_oManager.PlayQuitSound();
					m_oManager.ClosePopupMenu(true);
					break;
				}
			}

			// Up is accepted only when affordable. Down is checked only when Up did not fire, and
			// it changes the selection and resets the cooldown only when affordable.
			if (m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Up)) > 0.0f && BuyAvailable)
			{
				WaitInputClear = 0.5f;
				if (m_eCurrent != m_eNextOnUp)
					m_oManager.PlaySelectSound();
				m_eCurrent = m_eNextOnUp;
			}
			else if (m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Down)) > 0.0f)
			{
				if (BuyAvailable)
				{
					WaitInputClear = 0.5f;
					if (m_eCurrent != m_eNextOnDown)
						m_oManager.PlaySelectSound();
					m_eCurrent = m_eNextOnDown;
				}
			}
		}
		
		UpdateNavigationInfo();
		ComputeTorchPos(a_oGroupPos, a_oGroupSize, PauseItemSize);
	}
	
	void UpdateNavigationInfo()
	{
		switch(m_eCurrent)
		{
		case NavigationBuyMenu.Buy:
			m_eNextOnUp = NavigationBuyMenu.Buy;
			m_eNextOnDown = NavigationBuyMenu.Cancel;
			break;
		case NavigationBuyMenu.Cancel:
			m_eNextOnUp = NavigationBuyMenu.Buy;
			m_eNextOnDown = NavigationBuyMenu.Cancel;
			break;
		}
	}
	
	void ComputeTorchPos(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		// Example with a 600-high panel and 105-high items: Buy puts the torch at y
		// 186+52.5=238.5, and Cancel puts it at 186+210=396.
		switch(m_eCurrent)
		{
		case NavigationBuyMenu.Buy:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + PauseItemSize.y * 0.5f));
			break;
		case NavigationBuyMenu.Cancel:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + PauseItemSize.y * 2.0f));
			break;
		}
	}
}
