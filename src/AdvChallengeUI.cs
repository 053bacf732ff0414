/*
 * A challenge popup drawn with Unity's immediate-mode GUI that shows a title, a description, Play
 * and Back buttons, an optional paid speed-bonus button, the pearl count with a buy link, and a
 * reward figure. SetupUI fills in the texts and flags. Each DrawChallenge call then lays out and
 * draws one GUI pass and handles its clicks. Off mobile, it also runs keyboard navigation, which
 * moves m_eCurrent between the FireMenu options and places the torch cursor through the manager.
 * The bonus appears only when m_bOfferSpeedBonus is set and the pearl count reaches
 * m_uBonusOnGame; both the click path and the keyboard path then deduct those pearls and activate
 * the speed bonus.
 */
using UnityEngine;
using System;

public class AdvChallengeUI : MonoBehaviour {

	AdvUIManager m_oManager;
	AdventureData m_oAdvData;
	GameData m_oData;
	TextManager m_oTexts;
	inputManager m_oInput;
	
	public Texture2D m_oBackground;
	public Texture2D m_oTitleBG;
	public Texture2D m_oPearlIcon;
	
	public Texture2D m_TorchTexture;
	public Texture2D m_HealthIcon;
	
	/// <summary>
	/// Keyboard-highlighted option, plus the option Up and Down move to from it; DrawChallenge
	/// recomputes the two targets on each non-mobile pass.
	/// </summary>
	FireMenu m_eCurrent;
	FireMenu m_eNextOnUp;
	FireMenu m_eNextOnDown = FireMenu.Cancel;
	
	public enum FireMenu
	{
		Ok,
		Cancel,
		Bonus,
	};
	
	/// <summary>
	/// Input cooldown in seconds, counted down only in KeyboardNavigation; it starts at 0.5 and is
	/// not reset by SetupUI.
	/// </summary>
	float WaitInputClear = 0.5f;
	
	
	GUIStyle GUITextStyle;
	GUIStyle PearlStyle;
	GUIStyle PearlStyleGetMore;
	GUIStyle PopupButtonStyle;
	GUIStyle PopupDescStyle;
	GUIStyle ModifierStyle;
	
	/// <summary>
	/// Set only in Awake on Android or iPhone; when false, keyboard navigation runs and torch
	/// textures are drawn beside the buttons.
	/// </summary>
	bool OnMobile;
	
	string m_TitleString;
	string m_GameNameString;
	string m_DescString;
	
	
	/// <summary>
	/// Both flags are written only by SetupUI; the bonus still needs enough pearls at draw time to
	/// show.
	/// </summary>
	bool m_bOfferSpeedBonus;
	bool m_bImmunity;
	int m_Reward;
	public Texture2D m_oFadeTexture;
	
    // Use this for initialization
    void Awake () 
	{
		// The scene must hold objects named GameData and InputManager, since GameObject.Find
		// returns null when none matches and the chained GetComponent would then throw.
		m_oManager = GetComponent<AdvUIManager>();
		m_oAdvData = GameObject.Find("GameData").GetComponent<AdventureData>();
		m_oTexts = GameObject.Find("GameData").GetComponent<TextManager>();
		m_oInput = GameObject.Find("InputManager").GetComponent<inputManager>();
		m_oData = GameObject.Find("GameData").GetComponent<GameData>();
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			OnMobile = true;
		}
	}	
	
	public void DrawChallenge( 
		Vector2 a_oGroupPos,
		Vector2 a_oGroupSize)
	{
		// The popup is 60% of the group's width, uses its full height and is centred on the
		// screen; e.g. a 1000x600 group on a 1280x720 screen gives a 600x600 popup at (340,60)
		// with buttons of 420x105.
		Vector2 PauseItemSize = new Vector2(a_oGroupSize.x * 0.6f,a_oGroupSize.y);
		Vector2 PauseItemPos = new Vector2((Screen.width - PauseItemSize.x)*0.5f,(Screen.height - PauseItemSize.y) * 0.5f);
		
		Vector2 ChallengeSelectionButtonSize = new Vector2(
				PauseItemSize.x * 0.7f,
				PauseItemSize.x * 0.7f * 0.25f);
		
		string separator = m_oTexts.GetLocText("Numeric_Separator");
		// Pads to six digits with a group separator; 1234 becomes "001,234" when the separator is
		// a comma, which the Replace below swaps for the localized separator text.
		string scoreString = "{0:000,000}";
		
		// Spacing between button rows, in button heights. With the bonus it drops to 1 and the
		// rows start higher so three buttons fit; with height 600 and buttons of 105, rows sit at
		// 232.5, 337.5 and 442.5 instead of 292.5 and 450.
		float confirmMultiple = 1.5f;
		
		float YPosOffset = PauseItemSize.y * 0.4f;
		
		bool RenderConfirmBonus = false;
		
		if(m_bOfferSpeedBonus && 
			m_oAdvData.GetPearlCount() >= m_oAdvData.m_uBonusOnGame)
		{
			confirmMultiple = 1f;
			RenderConfirmBonus = true;
			YPosOffset = PauseItemSize.y * 0.3f;
		}				
		
		// The styles are built once, from the sizes of the first call; later size changes do not
		// rebuild them.
		if(GUITextStyle == null)
		{
			GUITextStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				TextAnchor.MiddleCenter,
				16,
				PauseItemSize.x * 0.8f);
			
			PearlStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				TextAnchor.UpperLeft,
				20,
				a_oGroupSize.x * 0.5f);
			
			PearlStyleGetMore = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				TextAnchor.UpperLeft,
				24,
				a_oGroupSize.x * 0.5f);
			
			PopupButtonStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				TextAnchor.MiddleCenter,
				19,
				PauseItemSize.x * 0.7f);
			
			PopupDescStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				TextAnchor.UpperLeft,
				25,
				PauseItemSize.x * 0.8f);

			ModifierStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,
				TextAnchor.LowerRight,
				10,
				PauseItemSize.x * 0.8f);			
		}
		
		// Dims the whole screen by drawing the fade texture at half alpha, then restores the
		// previous colour for the rest of the popup.
		Color OldColor = GUI.color;					
		Color NewColor = OldColor;
		NewColor.a = 0.5f;
		GUI.color = NewColor;
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),m_oFadeTexture);		
		GUI.color = OldColor;
		
		//if the game is being played on control mode, handle the navigation
		if(!OnMobile)
		{
			m_eNextOnUp = FireMenu.Ok;
			m_eNextOnDown = FireMenu.Cancel;
			if(RenderConfirmBonus)
			{
				// With the bonus, the on-screen order is Ok, Bonus, Cancel, so Down walks Ok to
				// Bonus to Cancel and Up walks back, stopping at either end.
				switch(m_eCurrent)
				{
					case FireMenu.Ok:
					m_eNextOnUp = FireMenu.Ok;
					m_eNextOnDown = FireMenu.Bonus;
					break;
					
					case FireMenu.Cancel:
					m_eNextOnUp = FireMenu.Bonus;
					m_eNextOnDown = FireMenu.Cancel;
					break;
					
					case FireMenu.Bonus:
					m_eNextOnUp = FireMenu.Ok;
					m_eNextOnDown = FireMenu.Cancel;
					break;
				}
			}
			
			KeyboardNavigation(PauseItemPos,PauseItemSize,ChallengeSelectionButtonSize);
			ComputeTorchPos(PauseItemPos,PauseItemSize,ChallengeSelectionButtonSize);
		}
		
		// All rects until EndGroup are relative to the popup's top-left corner.
		GUI.BeginGroup(new Rect(PauseItemPos.x,PauseItemPos.y,PauseItemSize.x,PauseItemSize.y),string.Empty);
		
		//render the menu background
		GUI.DrawTexture(new Rect(0 ,0, PauseItemSize.x, PauseItemSize.y),m_oBackground);
		
		//render the titlebar background
		GUI.DrawTexture(new Rect(PauseItemSize.x * 0.1f ,PauseItemSize.y * 0.02f, PauseItemSize.x * 0.8f, PauseItemSize.y * 0.12f),m_oTitleBG);
		
		//render the menu title shadow
		GUI.color = Color.black;
		// Black copy offset by one pixel down and right acts as a drop shadow for the white text
		// drawn over it; the same pattern repeats for every label below.
		GUI.Label(new Rect((PauseItemSize.x * 0.1f) + 1, (PauseItemSize.y * 0.02f) + 1, PauseItemSize.x * 0.8f, PauseItemSize.y * 0.12f),
				m_TitleString,GUITextStyle);
		
		//render the menu title
		GUI.color = Color.white;
		GUI.Label(new Rect(PauseItemSize.x * 0.1f,PauseItemSize.y * 0.02f, PauseItemSize.x * 0.8f, PauseItemSize.y * 0.12f),
			m_TitleString,GUITextStyle);
		
		//render the game description shadow
		Rect DescRect = new Rect(PauseItemSize.x * 0.1f , PauseItemSize.y * 0.18f, PauseItemSize.x * 0.8f, PauseItemSize.y * 0.3f);
		Rect DescShadowRect = new Rect(DescRect.x + 1 , DescRect.y + 1, DescRect.width, DescRect.height);
		GUI.color = Color.black;
		GUI.Label(DescShadowRect,
			m_GameNameString + ": " + m_DescString,
			PopupDescStyle);
		
		//render the game description
		GUI.color = Color.white;
		GUI.Label(DescRect,
			m_GameNameString + ": " + m_DescString,
			PopupDescStyle);	
		
		
		//before rendering the options , compute their rects
		float ButtonOffsetMultiplier = 0.5f;
		Rect PlayRect = new Rect(PauseItemSize.x * 0.15f, YPosOffset + (ChallengeSelectionButtonSize.y * ButtonOffsetMultiplier),ChallengeSelectionButtonSize.x,ChallengeSelectionButtonSize.y);
		Rect PlayShadowRect = new Rect(PlayRect.x + 1,PlayRect.y + 1,PlayRect.width,PlayRect.height);
		
		ButtonOffsetMultiplier += confirmMultiple;
		Rect BackRect = new Rect(PauseItemSize.x * 0.15f, YPosOffset + (ChallengeSelectionButtonSize.y * ButtonOffsetMultiplier),ChallengeSelectionButtonSize.x,ChallengeSelectionButtonSize.y);
		Rect BackShadowRect = new Rect(BackRect.x + 1,BackRect.y + 1,BackRect.width,BackRect.height);
				
		ButtonOffsetMultiplier += confirmMultiple;
		
		Rect BonusRect = new Rect(PauseItemSize.x * 0.15f, YPosOffset + (ChallengeSelectionButtonSize.y * ButtonOffsetMultiplier),ChallengeSelectionButtonSize.x,ChallengeSelectionButtonSize.y);
		Rect BonusShadowRect = new Rect(BonusRect.x + 1,BonusRect.y + 1,BonusRect.width,BonusRect.height);
		
		Vector2 TorchSize = new Vector2(PlayRect.height * 0.75f,PlayRect.height); 
		// The button uses the title-bar texture as its face; its text is a separate label drawn on
		// top.
		if(GUI.Button(PlayRect,m_oTitleBG))
		{
			m_oManager.PlayValidSound();
			m_oManager.GoToMG();
		}
		
		GUI.color = Color.black;
		GUI.Label(PlayShadowRect,m_oTexts.GetLocText("Game_Play"),PopupButtonStyle);		
		GUI.color = Color.white;
		GUI.Label(PlayRect,m_oTexts.GetLocText("Game_Play"),PopupButtonStyle);
		
		
		if(!OnMobile)
		{
			// The negative width makes the rect span PlayRect.x to PlayRect.x plus the torch width
			// while drawing the texture mirrored.
			Rect PlayTorchRect = new Rect(PlayRect.x + TorchSize.x,PlayRect.y - (TorchSize.y * 0.1f),-1f * TorchSize.x,TorchSize.y); 
			GUI.DrawTexture(PlayTorchRect,m_TorchTexture);
		}		
		
		// The middle button has two roles. Without the bonus it is Back, and Escape also fires it.
		// With the bonus it starts the minigame, deducts m_uBonusOnGame pearls and turns on the
		// speed bonus, and Escape is left to the third button so it never buys.
		if((GUI.Button(BackRect,m_oTitleBG) || (!RenderConfirmBonus && Input.GetKeyDown(KeyCode.Escape))) )
		{
			if(!RenderConfirmBonus)
			{
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
			}
			else 
			{
				m_oManager.PlayValidSound();
				m_oManager.GoToMG();
				m_oAdvData.RemovePearlCount((uint)m_oAdvData.m_uBonusOnGame);
				m_oData.ActivateSpeedBonus();
			}
		}
		
		// The label follows the same choice as the click handling above.
		string ButtonString = m_oTexts.GetLocText("MainMenu_Back");
		
		if(RenderConfirmBonus)
		{
			ButtonString = m_oTexts.GetLocText("Game_PlayBonus");
		}
		
		
		GUI.color = Color.black;
		GUI.Label(BackShadowRect,ButtonString,PopupButtonStyle);	
		GUI.color = Color.white;
		GUI.Label(BackRect,ButtonString,PopupButtonStyle);
		
		if(!OnMobile)
		{
			Rect BackTorchRect = new Rect(BackRect.x + TorchSize.x,BackRect.y - (TorchSize.y * 0.1f),-1f * TorchSize.x,TorchSize.y); 
			GUI.DrawTexture(BackTorchRect,m_TorchTexture);
		}		
		
		//if is confirm, also render a back button
		if(RenderConfirmBonus)
		{
			
			// In bonus mode this third row is the plain Back, and Escape closes the popup here.
			if(GUI.Button(BonusRect,m_oTitleBG) || Input.GetKeyDown(KeyCode.Escape))
			{
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
			}
			
			GUI.color = Color.black;
			GUI.Label(BonusShadowRect,m_oTexts.GetLocText("MainMenu_Back"),PopupButtonStyle);	
			GUI.color = Color.white;
			GUI.Label(BonusRect,m_oTexts.GetLocText("MainMenu_Back"),PopupButtonStyle);
			
			if(!OnMobile)
			{
				Rect BonusTorchRect = new Rect(BonusRect.x + TorchSize.x,BonusRect.y - (TorchSize.y * 0.1f),-1f * TorchSize.x,TorchSize.y); 
				GUI.DrawTexture(BonusTorchRect,m_TorchTexture);
			}				
		}

	
		m_oManager.DrawTorch();
		
		// The pearl count is read again at draw time, so it reflects any deduction made earlier in
		// this pass.
		string PearlString = string.Format(scoreString,m_oAdvData.GetPearlCount()).Replace(",",separator);
		
		// Pearl widgets sit near the bottom-left and are sized from the group, not the popup; the
		// icon is a square of 8% of the group height at 88% down.
		Rect PearlIconRect = new Rect(0,
					a_oGroupSize.y * 0.88f,
					a_oGroupSize.y * 0.08f,
					a_oGroupSize.y * 0.08f);
		Rect ScoreRect = new Rect(PearlIconRect.width,
					PearlIconRect.y - (PearlIconRect.height * 0.2f),
					a_oGroupSize.x * 0.5f,
					a_oGroupSize.y * 0.1f);

		Rect ScoreShadowRect = new Rect(ScoreRect.x + 1,
					ScoreRect.y + 1,
					ScoreRect.width,
					ScoreRect.height);
					
		Rect GetMoreRect = new Rect(PearlIconRect.width,
					PearlIconRect.y + (PearlIconRect.height * 0.5f),
					a_oGroupSize.x * 0.5f,
					a_oGroupSize.y * 0.1f);
		
		Rect GetMoreShadowRect = new Rect(GetMoreRect.x + 1,
					GetMoreRect.y + 1,
					GetMoreRect.width,
					GetMoreRect.height);
					
		GUI.DrawTexture(PearlIconRect,m_oPearlIcon);
		
		GUI.color = Color.black;
		GUI.Label(ScoreShadowRect,PearlString,PearlStyle);
		GUI.color = Color.white;
		GUI.Label(ScoreRect,PearlString,PearlStyle);
		
		GUI.color = Color.black;
		GUI.Label(GetMoreShadowRect,m_oTexts.GetLocText("Adv_GetMore"),PearlStyleGetMore);
		GUI.color = Color.white;
		GUI.Label(GetMoreRect,m_oTexts.GetLocText("Adv_GetMore"),PearlStyleGetMore);
		
		// Button with empty content drawn over the pearl area; clicking it opens the pearl
		// purchase screen.
		if(GUI.Button(new Rect(0,
					a_oGroupSize.y * 0.85f,
					a_oGroupSize.x * 0.5f,
					a_oGroupSize.y * 0.2f),string.Empty))
		{
			m_oManager.PlaySelectSound();
			m_oManager.OpenPearlBuy();
		}			
		
		// The reward shows only for non-immunity challenges; green when positive, red when zero or
		// negative.
		if(!m_bImmunity)
		{
			//render the reward icon
			Rect RewardIconRect = new Rect(PauseItemSize.x * 0.75f,
					PauseItemSize.y - (PauseItemSize.x * 0.25f),
					PauseItemSize.x * 0.25f,
					PauseItemSize.x * 0.25f);
					
			Rect RewardShadowRect = new Rect(RewardIconRect.x + 1,
					RewardIconRect.y + 1,
					RewardIconRect.width,
					RewardIconRect.height);
			GUI.DrawTexture(RewardIconRect,m_HealthIcon);
			
			
			GUI.color = Color.black;
			GUI.Label(RewardShadowRect,m_Reward.ToString(),ModifierStyle);	
			
			GUI.color = Color.green;
			if(m_Reward <= 0)
			{
				GUI.color = Color.red;
			}
			GUI.Label(RewardIconRect,m_Reward.ToString(),ModifierStyle);	
			GUI.color = Color.white;
		}			
	
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Acts only once the cooldown has run out, and each accepted press resets it to 0.5 seconds.
	/// Back closes, Valid acts on the highlighted option, and Up takes precedence over Down because
	/// of the else-if. The torch is repositioned on every call, whether or not a key was accepted.
	/// </summary>
	void KeyboardNavigation(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		// Clamped at zero so the timer cannot run negative between presses.
		WaitInputClear = Mathf.Max(0f,WaitInputClear - Time.deltaTime);
		if(WaitInputClear <= 0f)
		{
			if(m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0 )
			{
				WaitInputClear = 0.5f;
				
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
			}
			
			if(m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0  )
			{
				WaitInputClear = 0.5f;
				switch(m_eCurrent)
				{
					case FireMenu.Ok:
						
						m_oManager.PlayValidSound();
						m_oManager.GoToMG();
						break;
						
					// Reachable only when the bonus is shown, since only then do the Up and Down
					// targets lead to Bonus; same effect as the paid middle button.
					case FireMenu.Bonus:
						m_oManager.PlayValidSound();
						m_oManager.GoToMG();
						m_oAdvData.RemovePearlCount((uint)m_oAdvData.m_uBonusOnGame);
						m_oData.ActivateSpeedBonus();
						break;
					
					case FireMenu.Cancel:
						m_oManager.PlayQuitSound();
						m_oManager.ClosePopupMenu(true);
						break;
				}
			}
			
			if(m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Up)) > 0  )
			{
				WaitInputClear = 0.5f;
				// The select sound plays only when the highlight actually moves, not when pressing
				// against an end.
				if(m_eCurrent != m_eNextOnUp)
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnUp;
			}
			else if(m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Down)) > 0  )
			{
				WaitInputClear = 0.5f;
				if(m_eCurrent != m_eNextOnDown)
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnDown;
			}
		}
		
		
		ComputeTorchPos(a_oGroupPos,a_oGroupSize,PauseItemSize);
	}
	
	/// <summary>
	/// Parameters arrive as popup position, popup size and button size. The y offsets of 0.5, 1.5,
	/// 2.5 and 0.5, 2 button heights match the row multipliers in DrawChallenge, with the base
	/// raised 0.09 of the popup height above each row base. For example, a 600-high popup with
	/// 105-high buttons and no bonus puts Ok at y 238.5.
	/// </summary>
	void ComputeTorchPos(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
	{
		bool HasBonus = false;
		// Same condition as RenderConfirmBonus in DrawChallenge, so the torch layout matches the
		// buttons drawn.
		if(m_bOfferSpeedBonus && 
			m_oAdvData.GetPearlCount() >= m_oAdvData.m_uBonusOnGame)
		{
			HasBonus = true;
		}
		switch (m_eCurrent)
		{
			case FireMenu.Ok:
				if(HasBonus)
				{
					m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f,a_oGroupSize.y * 0.21f + PauseItemSize.y * 0.5f)); 
				}
				else
				{
					m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f,a_oGroupSize.y * 0.31f + PauseItemSize.y * 0.5f)); 
				}
				break;
			
			case FireMenu.Cancel:
				if(HasBonus)
				{
					m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f,a_oGroupSize.y * 0.21f + PauseItemSize.y * 2.5f)); 
				}
				else
				{
					m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f,a_oGroupSize.y * 0.31f + PauseItemSize.y * 2f)); 
				}
				break;
			
			case FireMenu.Bonus:
				m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f,a_oGroupSize.y * 0.21f + PauseItemSize.y * 1.5f)); 
				break;
		}
	}
	
	/// <summary>
	/// Resets the highlight to Ok and clears both flags before choosing texts. a_ScoreToGo, and for
	/// comfort games a_Reward, are passed to the localized text as format arguments.
	/// </summary>
	public void SetupUI(bool a_Immunity, string a_ChallengeNameTextId, int a_ScoreToGo, int a_Reward)
	{
		 m_eCurrent = FireMenu.Ok;
		 m_eNextOnUp = FireMenu.Ok;
		 m_eNextOnDown = FireMenu.Cancel;
		 m_bImmunity = false;
		 m_Reward = a_Reward;

		m_GameNameString = m_oTexts.GetLocText(a_ChallengeNameTextId);
		
		if(a_Immunity == true)
		{
			m_bOfferSpeedBonus = false;
			m_bImmunity = true;
			m_TitleString = m_oTexts.GetLocText("Adv_Immunity");
			m_DescString = m_oTexts.GetLocText("Adv_ObjImmunity",a_ScoreToGo.ToString());
			
			//render that this is the final game if this is the day of the final
			if(m_oAdvData.GetPresentDay() == m_oAdvData.m_uDayOfFinal)
			{
				m_TitleString = m_oTexts.GetLocText("Adv_Final");
				m_DescString = m_oTexts.GetLocText("Adv_ObjFinal",a_ScoreToGo.ToString());
			}
		}
		else 
		{
			m_bOfferSpeedBonus = false;
			m_TitleString = m_oTexts.GetLocText("Adv_Comfort");
			m_DescString = m_oTexts.GetLocText("Adv_ObjComfort",a_ScoreToGo.ToString(),a_Reward.ToString());
			
			//on the first day, dont show the bonus, so make sure this isnt day one
			if(m_oAdvData.GetPresentDay() != 1)
			{
				//these are the only games that have confirmation popup with the speed bonus
				if(  a_ChallengeNameTextId == "MiniGame_Parkour" ||
					 a_ChallengeNameTextId == "MiniGame_RiverCrossing" ||
					 a_ChallengeNameTextId == "MiniGame_Underwater" ||
					 a_ChallengeNameTextId == "MiniGame_CliffJumping"
					)
					{
						m_bOfferSpeedBonus = true;
					}
			}
		}
	}
}
