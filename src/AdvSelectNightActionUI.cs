/*
 * Draws the night-phase popup where the player picks Sleep or Work, previews the life, social and
 * team changes that choice gives, and commits it. DrawSelectNightActionMenu runs on each GUI pass.
 * It first builds the modifiers from the hut and fire levels and lets AdventureManager adjust
 * them, then handles keyboard input, and only then draws. The current choice lives in m_eCurrent,
 * which is shared by the mouse buttons, keyboard navigation, the modifier lookup and the torch
 * placement. Picking the option that is already selected, by click or the Valid key, sends the
 * modifiers to AdventureManager and closes the popup.
 */
using UnityEngine;

public class AdvSelectNightActionUI : MonoBehaviour 
{
	public Texture2D m_oBackground;
	public Texture2D m_TitleBG;
	public Texture2D m_oFadeTexture;
	public Texture2D m_LifeChange;
	public Texture2D m_SocialChange;
	public Texture2D m_TeamChange;
	public Texture2D m_TorchTexture;
	public Texture2D m_oPearlIcon;
	/// <summary>
	/// Each array is indexed by the hut level or the fire level from AdventureData, so every array
	/// needs more entries than the highest level it can be given. The previewed value for a stat is
	/// one hut entry plus one fire entry.
	/// </summary>
	public int[] m_OnSleepHutHealthModifier;
	public int[] m_OnSleepFireHealthModifier;
	public int[] m_OnWorkHutHealthModifier;
	public int[] m_OnWorkFireHealthModifier;
	public int[] m_OnSleepHutSocialModifier;
	public int[] m_OnSleepFireSocialModifier;
	public int[] m_OnWorkHutSocialModifier;
	public int[] m_OnWorkFireSocialModifier;
	public int[] m_OnSleepHutTeamModifier;
	public int[] m_OnSleepFireTeamModifier;
	public int[] m_OnWorkHutTeamModifier;
	public int[] m_OnWorkFireTeamModifier;
	private AdvUIManager m_oManager;
	private AdventureData m_oAdvData;
	private inputManager m_oInput;
	private TextManager m_oTexts;
	private AdventureManager m_oAdventure;
	/// <summary>
	/// Starts as Sleep, the enum's zero value, so the popup opens with Sleep selected.
	/// </summary>
	private NightAction m_eCurrent;
	private NightAction m_eNextOnLeft;
	/// <summary>
	/// UpdateNavigationInfo sets this again on every call, so this starting value matters only
	/// before the first call.
	/// </summary>
	private NightAction m_eNextOnRight = NightAction.Work;
	private GUIStyle GUITextStyle;
	private GUIStyle PearlStyleTop;
	private GUIStyle PearlStyleBottom;
	private GUIStyle PopupButtonStyle;
	private GUIStyle PopupDescStyle;
	private GUIStyle m_ModifierStyle;
	/// <summary>
	/// Seconds left before keyboard input is read again. It starts at 0.5, so the first half second
	/// of input is ignored, and each accepted key sets it back to 0.5.
	/// </summary>
	private float WaitInputClear = 0.5f;

	public enum NightAction
	{
		Sleep = 0,
		Work = 1
	}

	/// <summary>
	/// GameObject.Find returns null when no object has that name, so each lookup here throws when
	/// its object is missing from the scene.
	/// </summary>
	void Awake()
	{
		m_oManager = GetComponent<AdvUIManager>();
		m_oAdvData = GameObject.Find("GameData").GetComponent<AdventureData>();
		m_oInput = GameObject.Find("InputManager").GetComponent<inputManager>();
		m_oTexts = GameObject.Find("GameData").GetComponent<TextManager>();
		m_oAdventure = GameObject.Find("AdventureGame").GetComponent<AdventureManager>();
	}

	public void DrawSelectNightActionMenu(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		Vector2 v2ButtonSize = new Vector2(a_oGroupSize.x * 0.6f, a_oGroupSize.y);
		// Bottom buttons are 70% of the main button width, with a height of a quarter of that. For
		// a group 1000 wide, the main button is 600 and each bottom button is 420 by 105.
		Vector2 v2ButtonOnBottomSize = new Vector2(v2ButtonSize.x * 0.7f, (v2ButtonSize.x * 0.7f) * 0.25f);
		string strNumSeparator = m_oTexts.GetLocText("Numeric_Separator");
		// The format pads to six digits with a group separator, so 1234 becomes "001,234" under a
		// comma-grouping culture. The comma is then swapped for the localized separator.
		string AmountFormat = "{0:000,000}";

		float LifeModifier = 0f;
		float SocialModifier = 0f;
		float TeamModifier = 0f;
		// ComputeModifier overwrites these zeroes with table values, and AdventureManager then
		// adjusts those values by reference. The same adjusted values are shown and are also what
		// a commit sends.
		ComputeModifier(ref LifeModifier, ref SocialModifier, ref TeamModifier);
		m_oAdventure.ComputeAllOnModifier(ref LifeModifier, ref SocialModifier, ref TeamModifier);
		KeyboardNavigation(LifeModifier, SocialModifier, TeamModifier);

		// Styles are built only on the first call, sized from that call's group size. Later size
		// changes do not resize them.
		if(GUITextStyle == null)
		{
			GUITextStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter,16,v2ButtonSize.x * 0.8f);
			PearlStyleTop = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft,7,(a_oGroupSize.x * 0.2f));
			PearlStyleBottom = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.LowerLeft,5,(a_oGroupSize.x * 0.1f));
			m_ModifierStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.LowerRight,3,(a_oGroupSize.x * 0.1f));
			PopupButtonStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter,19,v2ButtonSize.x * 0.7f);
			PopupDescStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft,25,v2ButtonSize.x * 0.8f);
		}

		// The colour is restored after the full-screen fade so the half alpha does not tint
		// everything drawn after it.
		Color OldColor = GUI.color;
        Color SemiTransparentBlack = OldColor;
		SemiTransparentBlack.a = 0.5f;
		GUI.color = SemiTransparentBlack;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),m_oFadeTexture);
		GUI.color = OldColor;

		// Rects inside the group are relative to its top-left corner. The group must be closed by
		// the EndGroup at the end of this method.
		GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y),string.Empty);
		GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.x, a_oGroupSize.y), m_oBackground);
		GUI.DrawTexture(new Rect(a_oGroupSize.x * 0.15f, 0, a_oGroupSize.x * 0.70f, a_oGroupSize.y * 0.13f), m_TitleBG);

		// Each text is drawn twice, first in black one pixel down and right, then in white on top,
		// which gives a drop shadow. The same pattern is used for every label below.
		GUI.color = Color.black;
		GUI.Label(new Rect((a_oGroupSize.x * 0.15f)+1, 1, a_oGroupSize.x * 0.70f, a_oGroupSize.y * 0.13f), m_oTexts.GetLocText("Adv_Night"), GUITextStyle);
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x * 0.15f, 0, a_oGroupSize.x * 0.70f, a_oGroupSize.y * 0.13f), m_oTexts.GetLocText("Adv_Night"), GUITextStyle);

		string strTitleDescrip = m_oTexts.GetLocText("Adv_Night") + " " + m_oTexts.GetLocText("Adv_NightDesc");
		string strTitleFireDescrip = m_oTexts.GetLocText("Adv_NightFireReduce");
		// Only the Work choice switches the fire text to the variant saying the fire is not
		// reduced.
		if(m_eCurrent == NightAction.Work)
		{
			strTitleFireDescrip = m_oTexts.GetLocText("Adv_NightFireNotReduce");
		}
		strTitleDescrip = strTitleDescrip + " " + strTitleFireDescrip;
		GUI.color = Color.black;
		GUI.Label(new Rect(a_oGroupSize.x * 0.10f + 1, (a_oGroupSize.y * 0.15f) +1, a_oGroupSize.x * 0.80f, a_oGroupSize.y * 0.20f), strTitleDescrip, PopupDescStyle);
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x * 0.10f, a_oGroupSize.y * 0.15f, a_oGroupSize.x * 0.80f, a_oGroupSize.y * 0.20f), strTitleDescrip, PopupDescStyle);

		Rect r2ButtonZone;
		if(m_eCurrent == NightAction.Sleep)
		{
			r2ButtonZone = new Rect(a_oGroupSize.x * 0.05f, a_oGroupSize.y  * 0.35f, v2ButtonOnBottomSize.x , v2ButtonOnBottomSize.y);
		}
		else
		{
			r2ButtonZone = new Rect(a_oGroupSize.x * 0.05f, a_oGroupSize.y  * 0.35f, v2ButtonOnBottomSize.x , v2ButtonOnBottomSize.y);
		}
		Rect r2BlackButtonZone = new Rect(a_oGroupSize.x * 0.05f+1, a_oGroupSize.y  * 0.35f +1, v2ButtonOnBottomSize.x , v2ButtonOnBottomSize.y);
		// A click on Sleep when Work is selected only selects Sleep. A second click on Sleep
		// commits it. Clicking the Work button follows the same rule.
		if(GUI.Button(r2ButtonZone, m_TitleBG) == true)
		{
			if(m_eCurrent == NightAction.Sleep)
			{
				m_oManager.PlayValidSound();
				m_eCurrent = NightAction.Sleep;
				GoToBed(LifeModifier, SocialModifier, TeamModifier);
			}
			else
			{
				m_oManager.PlaySelectSound();
				m_eCurrent = NightAction.Sleep;
			}
		}
		GUI.color = Color.black;
		GUI.Label(r2BlackButtonZone, m_oTexts.GetLocText("Adv_NightSleep"), PopupButtonStyle);
		GUI.color = Color.white;
		GUI.Label(r2ButtonZone, m_oTexts.GetLocText("Adv_NightSleep"), PopupButtonStyle);

		Vector2 v2TorchSize = new Vector2(r2ButtonZone.height * 0.75f, r2ButtonZone.height * 1f);
		// A negative width mirrors the torch. The x is moved right by one torch width so the
		// mirrored image still spans the button's left edge. For a 105-high button, the torch is
		// 78.75 by 105 and is raised by 10.5.
		Rect r2LeftTorchZone = new Rect(r2ButtonZone.x + (v2TorchSize.x), r2ButtonZone.y - (v2TorchSize.y * 0.1f), -1f * v2TorchSize.x, v2TorchSize.y);
		GUI.DrawTexture(r2LeftTorchZone, m_TorchTexture);

		Rect r2BuildButtonZone;
		if(m_eCurrent == NightAction.Work)
		{
			r2BuildButtonZone = new Rect(a_oGroupSize.x * 0.55f,a_oGroupSize.y * 0.35f, v2ButtonOnBottomSize.x , v2ButtonOnBottomSize.y);
		}
		else
		{
			r2BuildButtonZone = new Rect(a_oGroupSize.x * 0.55f, a_oGroupSize.y * 0.35f, v2ButtonOnBottomSize.x , v2ButtonOnBottomSize.y);
		}
		Rect r2BlackBuildButtonZone = new Rect(a_oGroupSize.x * 0.55f+1,a_oGroupSize.y * 0.35f +1, v2ButtonOnBottomSize.x , v2ButtonOnBottomSize.y);
		if(GUI.Button(r2BuildButtonZone, m_TitleBG) == true)
		{
			if(m_eCurrent == NightAction.Work)
			{
				m_oManager.PlayValidSound();
				m_eCurrent = NightAction.Work;
				GoToWork(LifeModifier, SocialModifier, TeamModifier);
			}
			else
			{
				m_oManager.PlaySelectSound();
				m_eCurrent = NightAction.Work;
			}
		}
		GUI.color = Color.black;
		GUI.Label(r2BlackBuildButtonZone, m_oTexts.GetLocText("Adv_NightWork"), PopupButtonStyle);
		GUI.color = Color.white;
		GUI.Label(r2BuildButtonZone, m_oTexts.GetLocText("Adv_NightWork"), PopupButtonStyle);

		// This torch is not mirrored and lines up with the right edge of the Work button.
		Rect r2RightTorchZone = new Rect(r2BuildButtonZone.x + r2BuildButtonZone.width - (v2TorchSize.x), r2BuildButtonZone.y - (v2TorchSize.y * 0.1f), v2TorchSize.x, v2TorchSize.y);
		GUI.DrawTexture(r2RightTorchZone, m_TorchTexture);

		// The torch position is set from the current choice just before AdvUIManager draws it, so
		// the torch marks this frame's selection.
		ComputeTorchPos(a_oGroupPos,a_oGroupSize);
		m_oManager.DrawTorch();

		// Icons are square, a quarter of the group height. For a 1000 by 400 group, team sits at x
		// 450, social at 600 and life at 300, with 50 between icons. In the merge case, life and
		// social become 350 and 550.
		Vector2 v2IconSize = new Vector2(a_oGroupSize.y * 0.25f, a_oGroupSize.y * 0.25f);
		float fTeamPosX = a_oGroupSize.x / 2f - (v2IconSize.x / 2);
		float fSocialPosX = fTeamPosX + (v2IconSize.x * 1.5f);
		float fLifePosX = fTeamPosX - (v2IconSize.x * 1.5f);
		// The merged team has no team stat. The team icon is skipped, and life and social move
		// closer together so the pair stays centred on the middle slot.
		if(m_oAdvData.GetCurrentTeam() == AdventureData.AdvTeam.Merge)
		{
			fSocialPosX = fTeamPosX + (v2IconSize.x * 1);
			fLifePosX = fTeamPosX - (v2IconSize.x * 1);
		}

		GUI.DrawTexture(new Rect(fLifePosX, a_oGroupSize.y * 0.6f, v2IconSize.x , v2IconSize.y), m_LifeChange);
		GUI.color = Color.black;
		GUI.Label(new Rect((fLifePosX+1), (a_oGroupSize.y * 0.6f)+1, v2IconSize.x , v2IconSize.y), LifeModifier.ToString(), m_ModifierStyle);
		GUI.color = Color.green;
		// Any value of zero or below is drawn in red, and a positive value in green. The shadow
		// pass stays black either way.
		if(LifeModifier <= 0)
		{
			GUI.color = Color.red;
		}
		GUI.Label(new Rect(fLifePosX, a_oGroupSize.y * 0.6f, v2IconSize.x , v2IconSize.y), LifeModifier.ToString(), m_ModifierStyle);
		GUI.color = Color.white;
		GUI.DrawTexture(new Rect(fSocialPosX, a_oGroupSize.y * 0.6f, v2IconSize.x , v2IconSize.y), m_SocialChange);
		GUI.color = Color.black;
		GUI.Label(new Rect((fSocialPosX+1), (a_oGroupSize.y * 0.6f)+1, v2IconSize.x , v2IconSize.y), SocialModifier.ToString(), m_ModifierStyle);
		GUI.color = Color.green;
		if(SocialModifier <= 0)
		{
			GUI.color = Color.red;
		}
		GUI.Label(new Rect(fSocialPosX, a_oGroupSize.y * 0.6f, v2IconSize.x , v2IconSize.y), SocialModifier.ToString(), m_ModifierStyle);
		// Only the display is skipped here: TeamModifier is still passed on when the merged team
		// commits a choice.
		if(m_oAdvData.GetCurrentTeam() != AdventureData.AdvTeam.Merge)
		{
			GUI.color = Color.white;
			GUI.DrawTexture(new Rect(fTeamPosX, a_oGroupSize.y * 0.6f, v2IconSize.x , v2IconSize.y), m_TeamChange);
			GUI.color = Color.black;
			GUI.Label(new Rect((fTeamPosX+1), (a_oGroupSize.y * 0.6f)+1, v2IconSize.x , v2IconSize.y), TeamModifier.ToString(), m_ModifierStyle);
			GUI.color = Color.green;
			if(TeamModifier <= 0)
			{
				GUI.color = Color.red;
			}
			GUI.Label(new Rect(fTeamPosX, a_oGroupSize.y * 0.6f, v2IconSize.x , v2IconSize.y), TeamModifier.ToString(), m_ModifierStyle);
		}
		GUI.color = Color.white;

		string PearlCount = string.Format(AmountFormat,m_oAdvData.GetPearlCount()).Replace(",",strNumSeparator);
		GUI.DrawTexture(new Rect(a_oGroupSize.x * 0.01f, a_oGroupSize.y * 0.89f, a_oGroupSize.y * 0.1f, a_oGroupSize.y * 0.1f), m_oPearlIcon);
		GUI.color = Color.black;
		GUI.Label(new Rect((a_oGroupSize.x * 0.01f + a_oGroupSize.y * 0.1f)+1, (a_oGroupSize.y * 0.88f)+1, a_oGroupSize.x * 0.2f, a_oGroupSize.y * 0.1f), PearlCount, PearlStyleTop);
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x * 0.01f + a_oGroupSize.y * 0.1f, a_oGroupSize.y * 0.88f, a_oGroupSize.x * 0.2f, a_oGroupSize.y * 0.1f), PearlCount, PearlStyleTop);
		GUI.color = Color.black;
		GUI.Label(new Rect((a_oGroupSize.x * 0.01f + a_oGroupSize.y * 0.1f)+1, (a_oGroupSize.y * 0.88f)+1, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f), m_oTexts.GetLocText("Adv_GetMore"), PearlStyleBottom);
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x * 0.01f + a_oGroupSize.y * 0.1f, a_oGroupSize.y * 0.88f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f), m_oTexts.GetLocText("Adv_GetMore"), PearlStyleBottom);
		// An invisible button covers the pearl icon and both labels, so a click anywhere on that
		// strip opens the pearl purchase screen.
		if(GUI.Button(new Rect(a_oGroupSize.x * 0.01f, a_oGroupSize.y * 0.89f, a_oGroupSize.x * 0.5f + a_oGroupSize.y * 0.1f, a_oGroupSize.y * 0.1f), string.Empty) == true)
		{
			m_oManager.PlaySelectSound();
			m_oManager.OpenPearlBuy();
		}

		GUI.EndGroup();
	}

	/// <summary>
	/// The cooldown drops by the frame time and is clamped at zero, so it never goes negative.
	/// </summary>
	void KeyboardNavigation(float Health, float Social,float Team)
	{
		WaitInputClear = Mathf.Max(0.0f,WaitInputClear - Time.deltaTime);
		if(WaitInputClear <= 0.0f)
		{
			// Valid is checked before the direction keys and commits whatever was selected when
			// the modifiers were computed, so the committed values match that selection.
			if(m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
			{
				WaitInputClear = 0.5f;
				switch(m_eCurrent)
				{
					case AdvSelectNightActionUI.NightAction.Sleep:
						m_oManager.PlayValidSound();
						GoToBed(Health, Social, Team);
						break;
					case AdvSelectNightActionUI.NightAction.Work:
						m_oManager.PlayValidSound();
						GoToWork(Health, Social, Team);
						break;
				}
			}
			// Right is checked before Left, so only Right counts when both are pressed. The select
			// sound plays only when the choice actually changes.
			if(m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Right)) > 0.0f)
			{
				WaitInputClear = 0.5f;
				if(m_eCurrent != m_eNextOnRight)
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnRight;
			}
			else if(m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Left)) > 0.0f)
			{
				WaitInputClear = 0.5f;
				if(m_eCurrent != m_eNextOnLeft)
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnLeft;
			}
		}
		// This runs even during the cooldown. Both cases set the same targets: Left always goes to
		// Sleep and Right always goes to Work.
		UpdateNavigationInfo();
	}

	void UpdateNavigationInfo()
	{
		switch(m_eCurrent)
		{
			case AdvSelectNightActionUI.NightAction.Sleep:
				m_eNextOnRight = NightAction.Work;
				m_eNextOnLeft = NightAction.Sleep;
				break;
			case AdvSelectNightActionUI.NightAction.Work:
				m_eNextOnRight = NightAction.Work;
				m_eNextOnLeft = NightAction.Sleep;
				break;
		}
	}

	/// <summary>
	/// Each stat is one hut-table entry plus one fire-table entry, chosen by the current action.
	/// For example, Sleep with hut level 1 and fire level 2 gives Health =
	/// m_OnSleepHutHealthModifier[1] + m_OnSleepFireHealthModifier[2]. The integer sums are stored
	/// as floats.
	/// </summary>
	private void ComputeModifier(ref float Health, ref float Social, ref float Team)
	{
		uint FireLevel = m_oAdvData.GetFireLevel();
		uint HutLevel = m_oAdvData.GetHutLevel();
		if(m_eCurrent == AdvSelectNightActionUI.NightAction.Sleep)
		{
			Health = m_OnSleepHutHealthModifier[HutLevel] + m_OnSleepFireHealthModifier[FireLevel];
			Social = m_OnSleepHutSocialModifier[HutLevel] + m_OnSleepFireSocialModifier[FireLevel];
			Team = m_OnSleepHutTeamModifier[HutLevel] + m_OnSleepFireTeamModifier[FireLevel];
		}
		else
		{
			Health = m_OnWorkHutHealthModifier[HutLevel] + m_OnWorkFireHealthModifier[FireLevel];
			Social = m_OnWorkHutSocialModifier[HutLevel] + m_OnWorkFireSocialModifier[FireLevel];
			Team = m_OnWorkHutTeamModifier[HutLevel] + m_OnWorkFireTeamModifier[FireLevel];
		}
	}

	/// <summary>
	/// The torch sits at 6% of the group width for Sleep or 92% for Work, at a quarter of the
	/// height. Both values are relative to the group size.
	/// </summary>
	private void ComputeTorchPos(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		switch(m_eCurrent)
		{
			case AdvSelectNightActionUI.NightAction.Sleep:
				m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.06f,a_oGroupSize.y * 0.25f));
				break;
			case AdvSelectNightActionUI.NightAction.Work:
				m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.92f,a_oGroupSize.y * 0.25f));
				break;
		}
	}

	/// <summary>
	/// The values are sent to AdventureManager before the popup is closed. GoToWork below follows
	/// the same order.
	/// </summary>
	private void GoToBed(float Health, float Social,float Team)
	{
		m_oAdventure.GoToBed(Health, Social, Team);
		m_oManager.ClosePopupMenu(true);
	}

	private void GoToWork(float Health, float Social,float Team)
	{		
		m_oAdventure.GoToWork( Health, Social, Team);
		m_oManager.ClosePopupMenu(true);
	}
}
