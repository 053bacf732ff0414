/*
 * Draws the popup that shows the result of a comfort challenge and lets the player confirm how the
 * reward is applied. Each call to DrawComfortResult recomputes the health, social and team
 * modifiers from the adventure data and the current choice, then lets AdventureManager adjust
 * them. It then draws a dimmed screen, a title, the outcome text, either two choice buttons or one
 * screen-sized confirm button, the modifier values and the pearl count. Validate closes the popup
 * and passes the same modifiers on, so the values shown are the values applied.
 */
using UnityEngine;

public class AdvComfortResultUI : MonoBehaviour
{
	/// <summary>
	/// Selected side on a won challenge: ForMe keeps the whole reward as health, ForTheTeam splits
	/// it between health and social (see ComputeModifier).
	/// </summary>
	public enum ComfortChoice
	{
		ForMe,
		ForTheTeam
	}
	
	public Texture2D 				m_oBackground;
	public Texture2D				m_TitleBG;
	public Texture2D 				m_oFadeTexture;
	public Texture2D				m_LifeChange;
	public Texture2D				m_SocialChange;
	public Texture2D				m_TorchTexture;
	public Texture2D				m_oPearlIcon;
	
	/// <summary>
	/// Resolved in Awake with GameObject.Find, so objects named GameData, InputManager and
	/// AdventureGame must exist by then, or the GetComponent call on the null result throws.
	/// </summary>
	private AdvUIManager			m_oManager = null;
	private AdventureData			m_oAdvData = null;
	private inputManager			m_oInput = null;
	private TextManager				m_oTexts = null;
	private AdventureManager		m_oAdventure = null;
	
	/// <summary>
	/// Persists between frames and calls; nothing in this class resets it, so the last selection
	/// carries over.
	/// </summary>
	ComfortChoice					m_eCurrent = ComfortChoice.ForMe;
	
	/// <summary>
	/// Built lazily on the first draw from that call's group size; later calls with a different
	/// size keep the first styles.
	/// </summary>
	GUIStyle						GUITextStyle;
	GUIStyle						PearlStyleTop;
	GUIStyle						PearlStyleBottom;
	
	GUIStyle						PopupButtonStyle;
	GUIStyle						PopupDescStyle;
	
	GUIStyle						m_ModifierStyle;
	/// <summary>
	/// Seconds left before keyboard input is read again; it starts at 0.5 and every accepted key
	/// sets it back to 0.5, so holding a key acts at most twice a second.
	/// </summary>
	float							WaitInputClear = 0.5f;
	
	/// <summary>
	/// Set on Android and iOS, where keyboard navigation is skipped and only clicks and touches
	/// act.
	/// </summary>
	bool							OnMobile = false;
	
	void Awake()
	{
		m_oManager = GetComponent<AdvUIManager>();
		m_oAdvData = GameObject.Find ("GameData").GetComponent<AdventureData>();
		m_oInput = GameObject.Find ("InputManager").GetComponent<inputManager>();
		m_oTexts = GameObject.Find ("GameData").GetComponent<TextManager>();
		m_oAdventure = GameObject.Find ("AdventureGame").GetComponent<AdventureManager>();
		
		if(Application.platform == RuntimePlatform.Android
		|| Application.platform == RuntimePlatform.IPhonePlayer)
		{
			OnMobile = true;
		}
	}
	
	/// <summary>
	/// Must run inside OnGUI, since it uses GUI calls. All layout is a fraction of the group size;
	/// for a 500x400 group, ButtonSize is 300x400 and GotItButtonSize is 210x52.5.
	/// </summary>
	public void DrawComfortResult(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		// Compute Size
		Vector2 ButtonSize = new Vector2(a_oGroupSize.x*0.6f, a_oGroupSize.y);
		Vector2 GotItButtonSize = new Vector2(ButtonSize.x*0.7f, ButtonSize.x*0.7f*0.25f);

		// Pearls
		string Separator = m_oTexts.GetLocText("Numeric_Separator");
		// Pads to at least six digits with a group separator, e.g. 1234 gives "001,234" under a
		// culture that groups with commas; the comma is then swapped for the localized separator
		// text.
		string PearlDesc = "{0:000,000}";
		
		// Compute Modifiers
		float Health = 0.0f;
		float Social = 0.0f;
		float Team = 0.0f;
		// Uses m_eCurrent, so switching the selection changes the displayed values on the next
		// frame.
		ComputeModifier(out Health, out Social, out Team);
		
		// Health increase by who's the leader
		m_oAdventure.ComputeAllOnModifier(ref Health, ref Social, ref Team);
		
		// Input
		if(!OnMobile)
		{
			// Runs before drawing so a keyboard confirm applies this frame's modifiers.
			KeyboardNavigation(Health, Social, Team);
		}
		
		// Init Styles
		if(GUITextStyle == null)
		{
			GUITextStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, ButtonSize.x*0.8f);
			PearlStyleTop = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 7, a_oGroupSize.x * 0.2f);
			PearlStyleBottom = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.LowerLeft, 5, a_oGroupSize.x * 0.1f);
			
			m_ModifierStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.LowerRight, 3, a_oGroupSize.x * 0.1f);
			
			PopupButtonStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, ButtonSize.x*0.7f);
			PopupDescStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25, ButtonSize.x*0.8f);
		}
		
		// Make background
		
		// Backup original Color
		Color BackupColor = GUI.color;
		
		// Make screen transparent
		Color SemiTransparent = GUI.color;
		// The fade is drawn at half alpha over the whole screen before BeginGroup, so it uses
		// screen coordinates; the colour is restored afterwards so later drawing is not faded.
		SemiTransparent.a = 0.5f;
		GUI.color = SemiTransparent;
		
		GUI.DrawTexture(new Rect (0,0,Screen.width, Screen.height),
					    m_oFadeTexture);
		
		// Restore original Color
		GUI.color = BackupColor;
					
		// From here until EndGroup, every Rect is relative to the group's top-left corner.
		GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y), string.Empty);
		
		// BG
		GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.x, a_oGroupSize.y), m_oBackground);
		GUI.DrawTexture(new Rect(a_oGroupSize.x*0.15f, 0, a_oGroupSize.x*0.7f, a_oGroupSize.y*0.13f), m_TitleBG);
		
		// Title
		GUI.color = Color.black;
		// Shadowed text: a black copy offset one pixel right and down is drawn first, then the
		// white copy on top; the same pattern is used for every label below.
		GUI.Label(new Rect(a_oGroupSize.x*0.15f + 1.0f, 0 + 1.0f, a_oGroupSize.x*0.7f, a_oGroupSize.y*0.13f), m_oTexts.GetLocText("Adv_ComfortResult"), GUITextStyle);
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x*0.15f, 0, a_oGroupSize.x*0.7f, a_oGroupSize.y*0.13f), m_oTexts.GetLocText("Adv_ComfortResult"), GUITextStyle);
		
		string Desc = string.Empty;
		// A win takes priority over any team outcome, and the share check only runs when the team
		// won. After a merge the AfterMerge texts are used, except the keep case, which reuses
		// Adv_ComfortTeamWinKeep.
		if(m_oAdvData.GetCurrentTeam() != AdventureData.AdvTeam.Merge)
		{
			if(m_oAdvData.IsChallengeWin())
			{
				Desc = m_oTexts.GetLocText("Adv_ComfortWin");
			}
			else
			{
				Desc = m_oTexts.GetLocText("Adv_ComfortFail");
				
				// Check Team Option
				if(m_oAdvData.IsChallengeWinByTeam())
				{
					Desc = m_oTexts.GetLocText("Adv_ComfortTeamWinKeep");
					if(m_oAdvData.IsChallengeWinByTeamAndShare())
					{
						Desc = m_oTexts.GetLocText("Adv_ComfortTeamWinShare");
					}
				}
			}
		}
		else
		{
			if(m_oAdvData.IsChallengeWin())
			{
				Desc = m_oTexts.GetLocText("Adv_ComfortWinAfterMerge");
			}
			else
			{
				Desc = m_oTexts.GetLocText("Adv_ComfortFailAfterMerge");
				
				// Check Team Option
				if(m_oAdvData.IsChallengeWinByTeam())
				{
					Desc = m_oTexts.GetLocText("Adv_ComfortTeamWinKeep");
					if(m_oAdvData.IsChallengeWinByTeamAndShare())
					{
						Desc = m_oTexts.GetLocText("Adv_ComfortFailShareAfterMerge");
					}
				}
			}
		}
		
		GUI.color = Color.black;
		GUI.Label(new Rect(a_oGroupSize.x*0.1f + 1.0f, a_oGroupSize.y*0.15f + 1.0f, a_oGroupSize.x*0.8f, a_oGroupSize.y*0.20f), Desc, PopupDescStyle);
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x*0.1f, a_oGroupSize.y*0.15f, a_oGroupSize.x*0.8f, a_oGroupSize.y*0.20f), Desc, PopupDescStyle);
		
		// Only a win offers a choice; otherwise an empty button the size of the screen, placed at
		// the group origin, confirms on any click inside it.
		if(m_oAdvData.IsChallengeWin())
		{
			// Buttons
			Rect LeftButton = new Rect(a_oGroupSize.x*0.05f,
									   a_oGroupSize.y*0.35f,
									   GotItButtonSize.x,
									   GotItButtonSize.y);
			
			Rect LeftShadow = new Rect(a_oGroupSize.x*0.05f + 1.0f,
									   a_oGroupSize.y*0.35f + 1.0f,
									   GotItButtonSize.x,
									   GotItButtonSize.y);
			
			// The first click on an unselected side only selects it; a click on the side already
			// selected confirms.
			if(GUI.Button(LeftButton, m_TitleBG))
			{
				if(m_eCurrent == ComfortChoice.ForMe)
				{
					m_oManager.PlayValidSound();
					Validate(Health, Social, Team);
				}
				else
				{
					m_oManager.PlaySelectSound();
					m_eCurrent = ComfortChoice.ForMe;
				}
			}
			
			GUI.color = Color.black;
			GUI.Label(LeftShadow, m_oTexts.GetLocText("Adv_ComfortKeep"), PopupButtonStyle);
			GUI.color = Color.white;
			GUI.Label(LeftButton, m_oTexts.GetLocText("Adv_ComfortKeep"), PopupButtonStyle);
			
			Vector2 TorchSize = new Vector2(LeftButton.height * 0.75f, LeftButton.height * 1.0f);
			// The torch is 0.75 times the button height wide and one height tall, raised by a
			// tenth of its height. The negative width mirrors it horizontally, and adding
			// TorchSize.x to x makes the mirrored image cover the button's left edge. Example: a
			// 52.5-high button gives a 39.4x52.5 torch drawn 5.25 above the button.
			Rect TorchLeftPos = new Rect(LeftButton.x + TorchSize.x, LeftButton.y - TorchSize.y*0.1f, -1.0f * TorchSize.x, TorchSize.y);
			
			GUI.DrawTexture(TorchLeftPos, m_TorchTexture);
			
			Rect RightButton = new Rect(a_oGroupSize.x*0.55f,
									    a_oGroupSize.y*0.35f,
									    GotItButtonSize.x,
									    GotItButtonSize.y);
			
			Rect RightShadow = new Rect(a_oGroupSize.x*0.55f + 1.0f,
									    a_oGroupSize.y*0.35f + 1.0f,
									    GotItButtonSize.x,
									    GotItButtonSize.y);
			
			if(GUI.Button(RightButton, m_TitleBG))
			{
				if(m_eCurrent == ComfortChoice.ForTheTeam)
				{
					m_oManager.PlayValidSound();
					Validate(Health, Social, Team);
				}
				else
				{
					m_oManager.PlaySelectSound();
					m_eCurrent = ComfortChoice.ForTheTeam;
				}
			}
			
			GUI.color = Color.black;
			GUI.Label(RightShadow, m_oTexts.GetLocText("Adv_ComfortGave"), PopupButtonStyle);
			GUI.color = Color.white;
			GUI.Label(RightButton, m_oTexts.GetLocText("Adv_ComfortGave"), PopupButtonStyle);
			
			// Unmirrored copy aligned to the right button's right edge.
			Rect TorchRightPos = new Rect(RightButton.x + RightButton.width - TorchSize.x, RightButton.y - TorchSize.y*0.1f, TorchSize.x, TorchSize.y);
			GUI.DrawTexture(TorchRightPos, m_TorchTexture);
			
			// The torch position must be set before DrawTorch so the highlight follows the current
			// selection in the same frame.
			ComputeTorchPos(a_oGroupPos, a_oGroupSize);
			m_oManager.DrawTorch();
		}
		else
		{
			if(GUI.Button(new Rect(0,0, Screen.width, Screen.height), string.Empty))
			{
				m_oManager.PlayValidSound();
				Validate(Health, Social, Team);
			}
		}
		
		// Draw Modifiers
		Vector2 buttonSize = new Vector2(a_oGroupSize.y * 0.25f, a_oGroupSize.y * 0.25f);
		// Square icons with a side of a quarter of the group height, centred horizontally with
		// health one icon to the left and social one to the right. For a 500x400 group the side is
		// 100, middlePos is 200, health sits at x 100 and social at x 300. Team is not displayed.
		float middlePos = a_oGroupSize.x/2.0f - buttonSize.x / 2.0f;
		
		float socialIconX = middlePos + buttonSize.x * 1.0f;
		float healthIconX = middlePos - buttonSize.x * 1.0f;
		
		GUI.DrawTexture(new Rect(healthIconX, a_oGroupSize.y * 0.6f, buttonSize.x, buttonSize.y), m_LifeChange);
		
		GUI.color = Color.black;
		GUI.Label(new Rect(healthIconX + 1, a_oGroupSize.y * 0.6f + 1, buttonSize.x, buttonSize.y), Health.ToString(), m_ModifierStyle);
		
		GUI.color = Color.green;
		// Zero counts as a loss and is shown in red as well.
		if(Health <= 0.0f)
		{
			GUI.color = Color.red;
		}
		GUI.Label(new Rect(healthIconX, a_oGroupSize.y * 0.6f, buttonSize.x, buttonSize.y), Health.ToString(), m_ModifierStyle);
		
		GUI.color = Color.white;
		GUI.DrawTexture(new Rect(socialIconX, a_oGroupSize.y * 0.6f, buttonSize.x, buttonSize.y), m_SocialChange);
		GUI.color = Color.black;
		GUI.Label(new Rect(socialIconX + 1, a_oGroupSize.y * 0.6f + 1, buttonSize.x, buttonSize.y), Social.ToString(), m_ModifierStyle);
		
		GUI.color = Color.green;
		if(Social <= 0.0f)
		{
			GUI.color = Color.red;
		}
		GUI.Label(new Rect(socialIconX, a_oGroupSize.y * 0.6f, buttonSize.x, buttonSize.y), Social.ToString(), m_ModifierStyle);
		
		GUI.color = Color.white;
		
		// Draw Pearl Count
		string PearlAmount = string.Format(PearlDesc, m_oAdvData.GetPearlCount()).Replace(",", Separator);
		
		GUI.DrawTexture(new Rect(a_oGroupSize.x*0.01f, a_oGroupSize.y*0.89f, a_oGroupSize.y*0.1f, a_oGroupSize.y*0.1f), m_oPearlIcon);
		GUI.color = Color.black;
		GUI.Label(new Rect(a_oGroupSize.x*0.01f +a_oGroupSize.y*0.1f + 1.0f, a_oGroupSize.y*0.88f + 1.0f, a_oGroupSize.x * 0.2f, a_oGroupSize.y*0.1f), PearlAmount, PearlStyleTop);
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x*0.01f +a_oGroupSize.y*0.1f, a_oGroupSize.y*0.88f, a_oGroupSize.x * 0.2f, a_oGroupSize.y*0.1f), PearlAmount, PearlStyleTop);
		
		GUI.color = Color.black;
		GUI.Label(new Rect(a_oGroupSize.x*0.01f +a_oGroupSize.y*0.1f + 1.0f, a_oGroupSize.y*0.88f + 1.0f, a_oGroupSize.x * 0.5f, a_oGroupSize.y*0.1f), m_oTexts.GetLocText("Adv_GetMore"), PearlStyleBottom);
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x*0.01f +a_oGroupSize.y*0.1f , a_oGroupSize.y*0.88f, a_oGroupSize.x * 0.5f, a_oGroupSize.y*0.1f), m_oTexts.GetLocText("Adv_GetMore"), PearlStyleBottom);
		
		// The clickable area spans the pearl icon and the text beside it.
		Rect GetMoreButton = new Rect(a_oGroupSize.x*0.01f, 
										a_oGroupSize.y*0.89f, 
										a_oGroupSize.x * 0.5f + a_oGroupSize.y*0.1f, 
										a_oGroupSize.y*0.1f);
		if(GUI.Button(GetMoreButton, string.Empty))
		{
			m_oManager.PlaySelectSound();
			m_oManager.OpenPearlBuy();
		}
			
		GUI.EndGroup();
	}
	
	void KeyboardNavigation(float Health, float Social, float Team)
	{
		// Clear
		WaitInputClear = Mathf.Max(0.0f, WaitInputClear - Time.deltaTime);
		
		// On a win, a confirm validates whichever side is selected with the same call. Right is
		// checked before Left, so if both are pressed Right takes effect.
		if(m_oAdvData.IsChallengeWin())
		{
			if(WaitInputClear <= 0.0f)
			{
				// Confirm
				if( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
				{
					WaitInputClear = 0.5f;
					switch(m_eCurrent)
					{
					case ComfortChoice.ForMe:
						m_oManager.PlayValidSound();
						Validate(Health, Social, Team);
						break;
						
					case ComfortChoice.ForTheTeam:
						m_oManager.PlayValidSound();
						Validate(Health, Social, Team);
						break;
					}
				}
	
				// Go Right
				if( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Right)) > 0.0f)
				{
					WaitInputClear = 0.5f;
					// The select sound plays only when the selection actually changes.
					if(m_eCurrent != ComfortChoice.ForTheTeam)
					{
						m_oManager.PlaySelectSound();
					}
					m_eCurrent = ComfortChoice.ForTheTeam;
				}
				// Go Left
				else if( m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Left)) > 0.0f)
				{
					WaitInputClear = 0.5f;
					if(m_eCurrent != ComfortChoice.ForMe)
					{
						m_oManager.PlaySelectSound();
					}
					m_eCurrent = ComfortChoice.ForMe;
				}	
			}
		}
		else
		{
			// Confirm
			if(WaitInputClear <= 0.0f && m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
			{
				WaitInputClear = 0.5f;
				m_oManager.PlayValidSound();
				Validate(Health, Social, Team);
			}
		}
	}
	
	/// <summary>
	/// Positions are fractions of the group size: 6% across for the left choice, 92% for the right,
	/// both at a quarter of the height.
	/// </summary>
	void ComputeTorchPos(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		switch(m_eCurrent)
		{
		case ComfortChoice.ForMe:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x*0.06f, a_oGroupSize.y*0.25f));
			break;
			
		case ComfortChoice.ForTheTeam:
			m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x*0.92f, a_oGroupSize.y*0.25f));
			break;
		}
	}
	
	/// <summary>
	/// Team is 5 unless the challenge was lost outright. With a reward of 7: ForMe gives health 7
	/// and social 0; ForTheTeam gives 3.5 each, floored to 3 and 3. A team win without sharing
	/// gives health -5 and social 0; with sharing, health floor(3.5)=3 and social -5. A full loss
	/// gives health -5, social 0 and team -10.
	/// </summary>
	void ComputeModifier(out float Health, out float Social, out float Team)
	{
		float HealthReward = m_oAdvData.ComfortReward();
		Team = 5;
		
		if(m_oAdvData.IsChallengeWin())
		{
			if(m_eCurrent == ComfortChoice.ForMe)
			{
				Health = HealthReward;
				Social = 0.0f;
			}
			else
			{
				Health = HealthReward / 2.0f;
				Social = HealthReward / 2.0f;
			}
		}
		else if(m_oAdvData.IsChallengeWinByTeam())
		{
			Health = -5.0f;
			Social = 0.0f;
			if(m_oAdvData.IsChallengeWinByTeamAndShare())
			{
				Health = HealthReward / 2.0f;
				Social = -5.0f;
			}
		}
		else
		{
			Health = -5.0f;
			Social = 0.0f;
			Team = -10.0f;
		}
		
		Health = Mathf.Floor(Health);
		Social = Mathf.Floor(Social);
	}
	
	/// <summary>
	/// Shared by the mouse and keyboard paths. It closes the popup first, then applies the
	/// modifiers and starts the value animation.
	/// </summary>
	void Validate(float Health, float Social, float Team)
	{
		m_oManager.ClosePopupMenu(true);
		m_oAdventure.ApplyComfortImmunityModifier(Health, Social, Team);
		m_oAdvData.AnimateValue();
	}
}
