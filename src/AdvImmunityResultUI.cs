/*
 * Shows the outcome of an immunity challenge as an immediate-mode GUI popup and, when the
 * challenge was lost, a council scene followed by its verdict. DrawCouncilAndImmunityResult is the
 * per-pass entry point, and m_eCurrentState chooses what sits on top: the immunity result, the
 * draining council gauges, or the council verdict. ResetCouncil has to run first, because it picks
 * each gauge's target level and which gauge loses its torch; Update then lowers the displayed
 * gauges toward those targets once StartCouncil is called. Gains computed while the immunity
 * result is drawn are stored in Health, Social and Team and are applied later on the elimination
 * path. Clicks and, off mobile, the Back/Valid inputs move the popup from one state to the next.
 */
using UnityEngine;

public class AdvImmunityResultUI : MonoBehaviour {
	public Texture2D m_oBackground = null;
	public Texture2D m_TitleBG = null;
  	public Texture2D m_oFadeTexture = null;
	public Texture2D m_oPearlIcon = null;
	public Texture2D m_oSocial = null;
	public Texture2D m_oTeam = null;
	public Texture2D m_oCouncilBG = null;
	public Texture2D m_oJauge = null;
	public Texture2D m_oGenericMan = null;
	public Texture2D m_oGenericGirl = null;
	/// <summary>
	/// Portraits indexed by AdventureData.GetPlayerIndex(); the player's own head is drawn from
	/// here, while opponents use the generic textures.
	/// </summary>
	public Texture2D[] m_oPlayerHead = null;
	public Texture2D m_NextButton = null;
	public Texture2D m_BackButton = null;

	/// <summary>
	/// Torch objects, each of which must carry a Sprite component; the four-gauge layout reads
	/// indices 0 to 3 and the three-gauge layout reads 0 to 2.
	/// </summary>
	public GameObject[] m_AllTorch = null;
	/// <summary>
	/// 1x1 textures built in Awake and stretched by DrawTexture: grey for the empty part of a
	/// gauge, yellow for the filled part.
	/// </summary>
	private Texture2D m_oGreyTex = null;
	private Texture2D m_oPerso1Tex = null;
	private Texture2D m_oPerso2Tex = null;
	private Texture2D m_oPerso3Tex = null;
	private Texture2D m_oPerso4Tex = null;

	/// <summary>
	/// Displayed gauge fill, from 0 (empty) to 1 (full). Update lowers these toward the TargetJauge
	/// values, and ResetCouncil sets them back to 1.
	/// </summary>
	private float CurrentJauge1 = 1.0f;
	private float CurrentJauge2 = 1.0f;
	private float CurrentJauge3 = 1.0f;
	private float CurrentJauge4 = 1.0f;
	/// <summary>
	/// Level each gauge stops at, chosen in ResetCouncil from the social value.
	/// </summary>
	private float TargetJauge1 = 1.0f;
	private float TargetJauge2 = 1.0f;
	private float TargetJauge3 = 1.0f;
	private float TargetJauge4 = 1.0f;

	#region REF
	private AdvUIManager 	m_oManager 	= null;
	private AdventureData	m_oAdvData 	= null;
	private inputManager 	m_oInput 	= null;
	private TextManager 	m_oTexts 	= null; // Link to TextManager
	private AdventureManager 	m_oAdventure = null;
	#endregion
	
	#region GUI_VARIABLE
	private GUIStyle 	GUITextStyle 		= null;
	private GUIStyle 	PopupButtonStyle 	= null;
	private GUIStyle	PopupDescStyle		= null;
	private GUIStyle	m_ModifierStyle		= null;
	#endregion

	/// <summary>
	/// True on iPhone and Android, where the keyboard and controller navigation helpers are
	/// skipped.
	/// </summary>
	private bool 	OnMobile			= false;
	/// <summary>
	/// Modifiers recomputed each time DrawImmunityResult runs and reused unchanged by
	/// ApplyElimintation and ApplyOtherElimination after the state has moved on.
	/// </summary>
	private float	Social				= 0;
	private float	Health				= 0;
	private float	Team				= 0;

	/// <summary>
	/// Set by Update once every gauge has reached its target. After that the eliminated torch is
	/// hidden and a click can advance to the verdict.
	/// </summary>
	private bool	m_Finish					= false;
	/// <summary>
	/// Gate for the gauge animation. It is set only by StartCouncil, so the gauges stay full while
	/// the immunity result is still on screen.
	/// </summary>
	private bool	m_Start						= false;
	/// <summary>
	/// 1-based index of the gauge whose torch goes out. It stays 0 until ResetCouncil picks a
	/// gauge.
	/// </summary>
	private int		JaugeEliminated				= 0;
	/// <summary>
	/// Input cooldown in seconds, shared by the three keyboard navigation helpers. Resetting it to
	/// 0.5 after a press stops the same press from also triggering the handler of the next state.
	/// </summary>
	private float	WaitInputClear				= 0.5f;

	/// <summary>
	/// Popup stages, in display order: challenge outcome, animated council, council verdict.
	/// </summary>
	public enum CurrentImmunityResultState {
		Result = 0,
		Council = 1,
		CouncilResult = 2
	}

	/// <summary>
	/// 0 is Result, so a fresh component starts on the challenge outcome.
	/// </summary>
	private CurrentImmunityResultState	m_eCurrentState = 0;

	// Use this for initialization
	void Awake () 
	{
		// AdvUIManager is read from this same GameObject. The other references come from scene
		// objects found by name, and GetComponent throws if any of those objects is missing.
		m_oManager 		= GetComponent<AdvUIManager>();
		m_oAdvData 		= GameObject.Find("GameData").GetComponent<AdventureData>();
		m_oInput 		= GameObject.Find("InputManager").GetComponent<inputManager>();
		m_oTexts 		= GameObject.Find("GameData").GetComponent<TextManager>();
		m_oAdventure 	= GameObject.Find("AdventureGame").GetComponent<AdventureManager>();

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			OnMobile = true;
		}

		// Apply uploads the single SetPixel change so the texture can be drawn.
		m_oGreyTex = new Texture2D( 1, 1);	
		m_oGreyTex.SetPixel( 0, 0, Color.gray);
		m_oGreyTex.Apply();

		// All four fill textures hold the same yellow.
		m_oPerso1Tex = new Texture2D(1, 1);	
		m_oPerso1Tex.SetPixel( 0, 0, new Color(1, 1, 0));
		m_oPerso1Tex.Apply();

		m_oPerso2Tex = new Texture2D(1, 1);	
		m_oPerso2Tex.SetPixel( 0, 0, new Color(1, 1, 0));
		m_oPerso2Tex.Apply();

		m_oPerso3Tex = new Texture2D(1, 1);	
		m_oPerso3Tex.SetPixel( 0, 0, new Color(1, 1, 0));
		m_oPerso3Tex.Apply();

		m_oPerso4Tex = new Texture2D(1, 1);	
		m_oPerso4Tex.SetPixel( 0, 0, new Color(1, 1, 0));
		m_oPerso4Tex.Apply();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only the Council state animates; Result and CouncilResult leave the gauges untouched.
		if(m_eCurrentState == CurrentImmunityResultState.Council)
		{
			if(!m_Start)
			{
				return;
			}

			// Once finished, the gauges freeze and only the timer keeps counting down to 0.
			if(m_Finish)
			{
				m_TimeCounter = Mathf.Max(0, m_TimeCounter - Time.deltaTime);
				if(m_TimeCounter <= 0)
				{
				}
				return;
			}

			if(m_TimeCounter > 0)
			{
				m_TimeCounter = Mathf.Max(0, m_TimeCounter - Time.deltaTime);
			}
			// Each gauge drops 0.25 per second and is clamped at its target, so it never goes
			// below it. Example: from 1.0 to a target of 0.3 takes 0.7 / 0.25 = 2.8 seconds.
			CurrentJauge1 = Mathf.Max(TargetJauge1, CurrentJauge1 - (Time.deltaTime * 0.25f));
			CurrentJauge2 = Mathf.Max(TargetJauge2, CurrentJauge2 - (Time.deltaTime * 0.25f));
			CurrentJauge3 = Mathf.Max(TargetJauge3, CurrentJauge3 - (Time.deltaTime * 0.25f));
			CurrentJauge4 = Mathf.Max(TargetJauge4, CurrentJauge4 - (Time.deltaTime * 0.25f));

			// In the three-gauge layout, gauge 4 starts at 1.0 with a target of 1.0, so it counts
			// as done from the first frame.
			if(CurrentJauge1 <= TargetJauge1 && CurrentJauge2 <= TargetJauge2 && CurrentJauge3 <= TargetJauge3 && CurrentJauge4 <= TargetJauge4)
			{
				m_TimeCounter = 1.0f;
				m_Finish = true;
			}
		}
	}

	/// <summary>
	/// Set to 1 on start, reset and finish, and decremented by Update while the council runs.
	/// </summary>
	private float m_TimeCounter 		= 1.0f;

	/// <summary>
	/// Called when leaving the immunity result for the council. Without it, Update returns early
	/// and the gauges never move.
	/// </summary>
	public void StartCouncil()
	{
		m_Start = true;
		m_TimeCounter = 1.0f;
	}

	/// <summary>
	/// Prepares a council round: it returns to the Result state, refills the gauges, clears the
	/// finish flags, and rolls new targets and a new eliminated gauge. It must run before each
	/// showing, because the targets and JaugeEliminated are otherwise left from the previous round.
	/// </summary>
	public void ResetCouncil() 
	{
		m_eCurrentState 	= CurrentImmunityResultState.Result;
		
		CurrentJauge1 = 1.0f;
		CurrentJauge2 = 1.0f;
		CurrentJauge3 = 1.0f;
		CurrentJauge4 = 1.0f;
		
		m_Finish 			= false;
		m_Start 			= false;
		
		m_TimeCounter = 1.0f;
		
		// Seeds Unity's global generator with whole seconds since startup, so two resets within
		// the same second roll the same values.
		Random.seed = (int)Time.realtimeSinceStartup;
		
		// With four or more team members, gauge 3 is the player's (drawn with the player's head).
		// Gauges 1, 2 and 4 belong to removable players 1, 2 and 3.
		if(m_oAdvData.GetCurrentTeamCount() >= 4)
		{
			// Social value read as a percentage. Example: 60 gives a target of 0.6.
			TargetJauge3 	= (float)m_oAdvData.GetSocialValue() / 100.0f;
			// Player eliminated: each opponent's target is the player's times a factor between 1
			// and its cap, clamped to 1, so no opponent ends below the player. Example: player 0.6
			// with Random.value 0.05 gives gauge 1 = min(1.1, 1.05) * 0.6 = 0.63.
			if(m_oAdvData.IsPlayerMustBeEliminated())
			{
				TargetJauge1 	= Mathf.Min(1.0f, Mathf.Min(1.1f, 1.0f + Random.value) * TargetJauge3);
				TargetJauge2 	= Mathf.Min(1.0f, Mathf.Min(1.5f, 1.0f + Random.value) * TargetJauge3);
				TargetJauge4 	= Mathf.Min(1.0f, Mathf.Min(1.3f, 1.0f + Random.value) * TargetJauge3);
				JaugeEliminated = 3;
			}
			else
			{
				// Range with int arguments excludes the max, so this picks 0, 1 or 2.
				int iChance = Random.Range(0, 3);
				switch(iChance)
				{
				// Gauge 1 gets at most 0.7 of the player's level while the others stay at or above
				// it, so gauge 1 loses its torch.
				case 0:
					TargetJauge1 	= Mathf.Min(0.7f, Random.value) * TargetJauge3;
					TargetJauge2 	= Mathf.Min(1.0f, Mathf.Min(1.2f, 1.0f + Random.value) * TargetJauge3);
					TargetJauge4 	= Mathf.Min(1.0f, Mathf.Min(1.5f, 1.0f + Random.value) * TargetJauge3);
					JaugeEliminated = 1;
					break;
				// Both gauges 1 and 2 fall below the player, and the lower of the two is
				// eliminated. Example: gauge 1 = 0.2 and gauge 2 = 0.3 gives 1. On a tie, gauge 2
				// is chosen.
				case 1:
					TargetJauge1 	= Mathf.Min(0.7f, Random.value) * TargetJauge3;
					TargetJauge2 	= Mathf.Min(0.8f, Random.value) * TargetJauge3;
					TargetJauge4 	= Mathf.Min(1.0f, Mathf.Min(1.2f, 1.0f + Random.value) * TargetJauge3);
					JaugeEliminated = 2;
					
					if(TargetJauge2 > TargetJauge1)
					{
						JaugeEliminated = 1;
					}
					break;
				// Gauge 4 is the low one here. ApplyElimintation later maps it to removable slot
				// 3.
				case 2:
					TargetJauge1 	= Mathf.Min(1.0f, Mathf.Min(1.5f, 1.0f + Random.value) * TargetJauge3);
					TargetJauge2 	= Mathf.Min(1.0f, Mathf.Min(1.2f, 1.0f + Random.value) * TargetJauge3);
					TargetJauge4 	= Mathf.Min(0.7f, Random.value) * TargetJauge3;

					JaugeEliminated = 4;
					break;
				}
			}
		}
		else
		{
			// With fewer than four members, gauge 2 is the player's and sits in the centre; gauges
			// 1 and 3 are removable players 1 and 2.
			TargetJauge2 	= (float)m_oAdvData.GetSocialValue() / 100.0f;
			// Gauge 4 is not drawn in this layout. Setting it to 1 keeps it at its target, so it
			// never blocks m_Finish in Update.
			TargetJauge4		= 1.0f;
			if(m_oAdvData.IsPlayerMustBeEliminated())
			{
				TargetJauge1 	= Mathf.Min(1.0f, Mathf.Min(1.5f, 1.0f + Random.value) * TargetJauge2);
				TargetJauge3 	= Mathf.Min(1.0f, Mathf.Min(1.2f, 1.0f + Random.value) * TargetJauge2);
				JaugeEliminated = 2;
			}
			else
			{
				// Picks 0 or 1: gauge 1 or gauge 3 drops below the player.
				int iChance = Random.Range(0, 2);
				switch(iChance)
				{
				case 0:
					TargetJauge1 	= Mathf.Min(0.7f, Random.value) * TargetJauge2;
					TargetJauge3 	= Mathf.Min(1.0f, Mathf.Min(1.3f, 1.0f + Random.value) * TargetJauge2);
					JaugeEliminated = 1;
					break;
				case 1:
					TargetJauge1 	= Mathf.Min(1.0f, Mathf.Min(1.4f, 1.0f + Random.value) * TargetJauge2);
					TargetJauge3 	= Mathf.Min(0.7f, Random.value) * TargetJauge2;
					JaugeEliminated = 3;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Entry point for each GUI pass. The council panel is drawn first (unless immunity was won)
	/// and the Result or CouncilResult panel is layered over it. In the Council state only the
	/// council panel shows.
	/// </summary>
	public void DrawCouncilAndImmunityResult(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		Vector2 Size 					= new Vector2(a_oGroupSize.x * 0.6f, a_oGroupSize.y);

		// Styles are built once, using the group size of the first call; later size changes do not
		// rebuild them.
		if(GUITextStyle 	== null)
		{
			GUITextStyle 		= m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, Size.x * 0.8f);
			m_ModifierStyle		= m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.LowerRight, 3, a_oGroupSize.x * 0.1f);
			PopupButtonStyle 	= m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19,  Size.x * 0.7f);
			PopupDescStyle		= m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25,  Size.x * 0.8f);
		}

		// A personal or team win needs no council, so only the immunity result panel appears.
		bool bShowCouncil = true;
		if(m_oAdvData.IsChallengeWin() || m_oAdvData.IsChallengeWinByTeam())
		{
			bShowCouncil = false;
		}

		if(bShowCouncil)
	 		DrawCouncil(a_oGroupPos, a_oGroupSize);
		
		switch(m_eCurrentState)
		{
		case CurrentImmunityResultState.Result:
			DrawImmunityResult(a_oGroupPos, a_oGroupSize);
			break;
		case CurrentImmunityResultState.CouncilResult:
			DrawCouncilResult(a_oGroupPos, a_oGroupSize);
			break;
		}
	}

	private void DrawCouncil(Vector2 GroupPos, Vector2 GroupSize)
	{
		// Darkens the whole screen with the fade texture at half the current alpha, outside the
		// group. The saved colour is restored afterwards.
		Color SaveCol = GUI.color;
		
		Color FadeCol = SaveCol;
		FadeCol.a = 0.5f;
		GUI.color = FadeCol;
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), m_oFadeTexture);
		GUI.color = SaveCol;


		GUI.BeginGroup(new Rect(GroupPos.x, GroupPos.y, GroupSize.x, GroupSize.y), string.Empty);
		GUI.DrawTexture(new Rect(0, 0, GroupSize.x, GroupSize.y), m_oCouncilBG);
		GUI.DrawTexture(new Rect(GroupSize.x * 0.15f, 0, GroupSize.x * 0.7f, GroupSize.y * 0.13f), m_TitleBG);
		
		// Draws the title in black one pixel down and right, then in white on top, which gives a
		// drop shadow. The other labels in this class use the same pattern.
		GUI.color = Color.black;
		GUI.Label(new Rect(GroupSize.x * 0.15f + 1, 1, GroupSize.x * 0.7f, GroupSize.y * 0.13f), m_oTexts.GetLocText("Adv_Council"), GUITextStyle);
		GUI.color = Color.white;
		GUI.Label(new Rect(GroupSize.x * 0.15f, 0, GroupSize.x * 0.7f, GroupSize.y * 0.13f), m_oTexts.GetLocText("Adv_Council"), GUITextStyle);
		
		// All sizes derive from the group width. Example: for a width of 800, TorchWidth 120,
		// TorchHeight 60, TorchYPos 270, HeadPos 340, HeadPos2 520, HeadPos3 160.
		float TorchWidth  	= GroupSize.x * 0.15f;
		float TorchHeight 	= TorchWidth / 2.0f;
		float TorchYPos 	= TorchHeight * 4.5f;
		float HeadPos 		= GroupSize.x * 0.5f - (TorchWidth * 0.5f);
		float HeadPos2		= HeadPos + TorchWidth * 1.5f;
		float HeadPos3		= HeadPos - TorchWidth * 1.5f;
		float HeadPos4		= GroupSize.x * 0.53f;
		float HeadPos5		= GroupSize.x * 0.32f;
		float HeadPos6		= GroupSize.x * 0.73f;
		float JaugeOffset 	= GroupSize.x * 0.12f;
		float HeadYpos 		= GroupSize.y * 0.64f;
		
		// Bar area inside each gauge frame. Each x is the slot's head position plus BarPos.x.
		Vector2 BarSize 	= new Vector2(TorchHeight * 0.9f, TorchYPos * 0.8f);
		Vector2 BarPos	 	= new Vector2(TorchWidth / 3.7f,  HeadYpos - TorchYPos * 0.75f);
		if(m_oAdvData.GetCurrentTeamCount() >= 4)
		{
			GUI.DrawTexture(new Rect(JaugeOffset + BarPos.x, BarPos.y, BarSize.x, BarSize.y), m_oGreyTex);
			// The fill is anchored at the bottom of the bar: the top offset is BarSize.y * (1 -
			// fill) and the height is BarSize.y * fill. Example: fill 0.25 covers the lowest
			// quarter.
			GUI.DrawTexture(new Rect(JaugeOffset + BarPos.x, BarPos.y + (BarSize.y * (1.0f - CurrentJauge1)), BarSize.x, BarSize.y * CurrentJauge1), m_oPerso1Tex);
			
			// The gauge frame is drawn over the grey and yellow bars.
			GUI.DrawTexture(new Rect(JaugeOffset + (TorchWidth / 4.0f), HeadYpos - TorchYPos * 0.95f, TorchHeight, TorchYPos), m_oJauge); 
			
			GUI.DrawTexture(new Rect(HeadPos5 + BarPos.x, BarPos.y, BarSize.x, BarSize.y), m_oGreyTex);
			GUI.DrawTexture(new Rect(HeadPos5 + BarPos.x, BarPos.y + (BarSize.y * (1.0f - CurrentJauge2)), BarSize.x, BarSize.y * CurrentJauge2), m_oPerso2Tex);
			
			GUI.DrawTexture(new Rect(HeadPos5 + (TorchWidth / 4.0f), HeadYpos - TorchYPos * 0.95f, TorchHeight, TorchYPos), m_oJauge); 
			
			GUI.DrawTexture(new Rect(HeadPos4 + BarPos.x, BarPos.y, BarSize.x, BarSize.y), m_oGreyTex);
			GUI.DrawTexture(new Rect(HeadPos4 + BarPos.x, BarPos.y + (BarSize.y * (1.0f - CurrentJauge3)), BarSize.x, BarSize.y * CurrentJauge3), m_oPerso3Tex);
			
			GUI.DrawTexture(new Rect(HeadPos4 + (TorchWidth / 4.0f), HeadYpos - TorchYPos * 0.95f, TorchHeight, TorchYPos), m_oJauge); 
			
			GUI.DrawTexture(new Rect(HeadPos6 + BarPos.x, BarPos.y, BarSize.x, BarSize.y), m_oGreyTex);
			GUI.DrawTexture(new Rect(HeadPos6 + BarPos.x, BarPos.y + (BarSize.y * (1.0f - CurrentJauge4)), BarSize.x, BarSize.y * CurrentJauge4), m_oPerso4Tex);
			
			GUI.DrawTexture(new Rect(HeadPos6 + (TorchWidth / 4.0f), HeadYpos - TorchYPos * 0.95f, TorchHeight, TorchYPos), m_oJauge); 
			
			// Each torch sprite is repositioned above its gauge every pass. The torch whose index
			// matches JaugeEliminated disappears only after m_Finish.
			Sprite oTorch 	= m_AllTorch[0].GetComponent<Sprite>();
			oTorch.m_RectDraw.x	= JaugeOffset + (TorchWidth * 0.35f);
			oTorch.m_RectDraw.y	= HeadYpos - TorchYPos * 1.13f;
			if(JaugeEliminated != 1 || !m_Finish)
				oTorch.DrawSprite();

			Sprite oTorch2 	= m_AllTorch[1].GetComponent<Sprite>();
			oTorch2.m_RectDraw.x	= HeadPos5 + (TorchWidth * 0.35f);
			oTorch2.m_RectDraw.y	= HeadYpos - TorchYPos * 1.13f;
			if(JaugeEliminated != 2 || !m_Finish)
				oTorch2.DrawSprite();

			Sprite oTorch3 	= m_AllTorch[2].GetComponent<Sprite>();
			oTorch3.m_RectDraw.x	= HeadPos4 + (TorchWidth * 0.35f);
			oTorch3.m_RectDraw.y	= HeadYpos - TorchYPos * 1.13f;
			if(JaugeEliminated != 3 || !m_Finish)
				oTorch3.DrawSprite();

			Sprite oTorch4 	= m_AllTorch[3].GetComponent<Sprite>();
			oTorch4.m_RectDraw.x	= HeadPos6 + (TorchWidth * 0.35f);
			oTorch4.m_RectDraw.y	= HeadYpos - TorchYPos * 1.13f;
			if(JaugeEliminated != 4 || !m_Finish)
				oTorch4.DrawSprite();
			
			// A removable player id of 4 or less gets the generic girl head; any other id gets the
			// generic man head.
			Texture2D 	oHead1 = m_oGenericMan;
			Texture2D 	oHead2 = m_oGenericMan;
			Texture2D 	oHead3 = m_oGenericMan;
			int iRemovable1 	= m_oAdvData.GetRemovablePlayerId(1);
			int iRemovable2 	= m_oAdvData.GetRemovablePlayerId(2);
			int iRemovable3 	= m_oAdvData.GetRemovablePlayerId(3);
			if(iRemovable1 <= 4)
			{
				oHead1 = m_oGenericGirl;
			}
			if(iRemovable2 <= 4)
			{
				oHead2 = m_oGenericGirl;
			}
			if(iRemovable3 <= 4)
			{
				oHead3 = m_oGenericGirl;
			}
			GUI.DrawTexture(new Rect(JaugeOffset, HeadYpos, TorchWidth, TorchWidth), oHead1);
			GUI.DrawTexture(new Rect(HeadPos5, HeadYpos, TorchWidth, TorchWidth), oHead2);
			
			// The player's own portrait sits in slot 3, matching gauge 3 as the player's gauge in
			// the four-member targets.
			GUI.DrawTexture(new Rect(HeadPos4, HeadYpos, TorchWidth, TorchWidth), m_oPlayerHead[m_oAdvData.GetPlayerIndex()]);
			GUI.DrawTexture(new Rect(HeadPos6, HeadYpos, TorchWidth, TorchWidth), oHead3);
			
		}
		else
		{
			// Three-gauge layout: gauges 1, 2 and 3 sit left, centre and right at HeadPos3,
			// HeadPos and HeadPos2.
			GUI.DrawTexture(new Rect(HeadPos3 + BarPos.x, BarPos.y, BarSize.x, BarSize.y), m_oGreyTex);
			GUI.DrawTexture(new Rect(HeadPos3 + BarPos.x, BarPos.y + (BarSize.y * (1.0f - CurrentJauge1)), BarSize.x, BarSize.y * CurrentJauge1), m_oPerso1Tex);

			GUI.DrawTexture(new Rect(HeadPos3 + (TorchWidth / 4.0f), HeadYpos - TorchYPos * 0.95f, TorchHeight, TorchYPos), m_oJauge); 

			GUI.DrawTexture(new Rect(HeadPos + BarPos.x, BarPos.y, BarSize.x, BarSize.y), m_oGreyTex);
			GUI.DrawTexture(new Rect(HeadPos + BarPos.x, BarPos.y + (BarSize.y * (1.0f - CurrentJauge2)), BarSize.x, BarSize.y * CurrentJauge2), m_oPerso2Tex);

			GUI.DrawTexture(new Rect(HeadPos + (TorchWidth / 4.0f), HeadYpos - TorchYPos * 0.95f, TorchHeight, TorchYPos), m_oJauge); 
			
			GUI.DrawTexture(new Rect(HeadPos2 + BarPos.x, BarPos.y, BarSize.x, BarSize.y), m_oGreyTex);
			GUI.DrawTexture(new Rect(HeadPos2 + BarPos.x, BarPos.y + (BarSize.y * (1.0f - CurrentJauge3)), BarSize.x, BarSize.y * CurrentJauge3), m_oPerso3Tex);

			GUI.DrawTexture(new Rect(HeadPos2 + (TorchWidth / 4.0f), HeadYpos - TorchYPos * 0.95f, TorchHeight, TorchYPos), m_oJauge); 
			
			Sprite oTorch 	= m_AllTorch[0].GetComponent<Sprite>();
			oTorch.m_RectDraw.x	= HeadPos3 + (TorchWidth * 0.35f);
			oTorch.m_RectDraw.y	= HeadYpos - TorchYPos * 1.13f;
			if(JaugeEliminated != 1 || !m_Finish)
				oTorch.DrawSprite();

			Sprite oTorch2 	= m_AllTorch[1].GetComponent<Sprite>();
			oTorch2.m_RectDraw.x	= HeadPos + (TorchWidth * 0.35f);
			oTorch2.m_RectDraw.y	= HeadYpos - TorchYPos * 1.13f;
			if(JaugeEliminated != 2 || !m_Finish)
				oTorch2.DrawSprite();

			Sprite oTorch3 	= m_AllTorch[2].GetComponent<Sprite>();
			oTorch3.m_RectDraw.x	= HeadPos2 + (TorchWidth * 0.35f);
			oTorch3.m_RectDraw.y	= HeadYpos - TorchYPos * 1.13f;
			if(JaugeEliminated != 3 || !m_Finish)
				oTorch3.DrawSprite();
			
			// Removable players 1 and 2 flank the player, matching gauges 1 and 3.
			Texture2D 	oPerso1 = m_oGenericMan;
			Texture2D 	oPerso2 = m_oGenericMan;
			int iRemovable1 	= m_oAdvData.GetRemovablePlayerId(1);
			int iRemovable2 	= m_oAdvData.GetRemovablePlayerId(2);
			if(iRemovable1 <= 4)
			{
				oPerso1 = m_oGenericGirl;
			}
			if(iRemovable2 <= 4)
			{
				oPerso2 = m_oGenericGirl;
			}
			GUI.DrawTexture(new Rect(HeadPos3, HeadYpos, TorchWidth, TorchWidth), oPerso1);
			
			GUI.DrawTexture(new Rect(HeadPos, HeadYpos, TorchWidth, TorchWidth), m_oPlayerHead[m_oAdvData.GetPlayerIndex()]);
			GUI.DrawTexture(new Rect(HeadPos2, HeadYpos, TorchWidth, TorchWidth), oPerso2);
		}
		
		// After the gauges settle, a screen-sized blank button (clipped by the group) lets a click
		// anywhere on the panel move to the verdict.
		if(m_Finish && m_eCurrentState == CurrentImmunityResultState.Council)
		{
			if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty))
			{
				m_eCurrentState = CurrentImmunityResultState.CouncilResult;
			}
			// Off mobile, Back or Valid does the same as the click.
			if(!OnMobile)
            {
                KeyboardNavigationCouncil();
            }
		}
		
		GUI.EndGroup();
    }

    /// <summary>
    /// Shows the council verdict. An eliminated player can only go back: this closes the popup,
    /// advances the day and saves. Otherwise Next applies the opponent's elimination.
    /// </summary>
    private void DrawCouncilResult(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        Color SaveCol = GUI.color;

        Color FadeCol = SaveCol;
        FadeCol.a = 0.5f;
        GUI.color = FadeCol;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_oFadeTexture);
        GUI.color = SaveCol;

        GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y), string.Empty);
        GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.x, a_oGroupSize.y), m_oBackground);

        GUI.DrawTexture(new Rect(a_oGroupSize.x * 0.15f, 0, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_TitleBG);

        GUI.color = Color.black;
        GUI.Label(new Rect(a_oGroupSize.x * 0.15f + 1, 1, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_oTexts.GetLocText("Adv_Council"), GUITextStyle);
        GUI.color = Color.white;
        GUI.Label(new Rect(a_oGroupSize.x * 0.15f, 0, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_oTexts.GetLocText("Adv_Council"), GUITextStyle);

        string 		oNameDesc = string.Empty;

		// The losing text is given the retry cost as a format argument.
		if(m_oAdvData.IsPlayerMustBeEliminated())
		{
			oNameDesc = m_oTexts.GetLocText("Adv_CouncilLoose", m_oAdvData.m_uRetryImmunityCost.ToString());
		}
		else
		{
			oNameDesc = m_oTexts.GetLocText("Adv_CouncilWin");
		}

		GUI.color = Color.black;
		GUI.Label(new Rect(a_oGroupSize.x * 0.1f + 1, a_oGroupSize.y * 0.25f + 1, a_oGroupSize.x * 0.8f, a_oGroupSize.y * 0.2f), oNameDesc, PopupDescStyle);
		
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x * 0.1f, a_oGroupSize.y * 0.25f, a_oGroupSize.x * 0.8f, a_oGroupSize.y * 0.2f), oNameDesc, PopupDescStyle);

		// Square buttons, 30% of the group height. Next sits at the right edge and Back at the
		// left, both at 65% height.
		Rect NextButtonRect = new Rect(a_oGroupSize.x - a_oGroupSize.y * 0.3f,
		                                a_oGroupSize.y * 0.65f,
		                                a_oGroupSize.y * 0.3f,
		                                a_oGroupSize.y * 0.3f);

		Rect ReturnButtonRect = new Rect(0,
										 a_oGroupSize.y * 0.65f,
		                                 a_oGroupSize.y * 0.3f,
		                                 a_oGroupSize.y * 0.3f);

		if(m_oAdvData.IsPlayerMustBeEliminated())
		{
			// Escape works here only on the elimination path; the Next button has no key shortcut
			// in this method.
			if(GUI.Button(ReturnButtonRect, m_BackButton) || Input.GetKeyDown(KeyCode.Escape))
			{
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
				m_oAdvData.NextDayEvent();
				m_oAdvData.SaveAdventure();
			}
			
			GUI.color = Color.black;
			GUI.Label(ReturnButtonRect, m_oTexts.GetLocText("MainMenu_Back"), PopupButtonStyle);
			GUI.color = Color.white;
			GUI.Label(ReturnButtonRect, m_oTexts.GetLocText("MainMenu_Back"), PopupButtonStyle);
		}
		else
		{
			if(GUI.Button(NextButtonRect, m_NextButton))
			{
				m_oManager.PlayQuitSound();
				ApplyElimintation();
			}
			
			GUI.color = Color.black;
			GUI.Label(NextButtonRect, m_oTexts.GetLocText("MainMenu_Next"), PopupButtonStyle);
			GUI.color = Color.white;
			GUI.Label(NextButtonRect, m_oTexts.GetLocText("MainMenu_Next"), PopupButtonStyle);
		}

		GUI.EndGroup();
		
		// Runs after EndGroup. Its Back/Valid handling repeats the button actions.
		if(!OnMobile)
        {
            KeyboardNavigationResult();
        }
    }

    /// <summary>
    /// Shows the challenge outcome and the resulting Social and Team changes. A click either starts
    /// the council (on a loss) or closes the popup and applies the gains.
    /// </summary>
    private void DrawImmunityResult(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        Color SaveCol = GUI.color;

        Color FadeCol = SaveCol;
        FadeCol.a = 0.5f;
        GUI.color = FadeCol;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_oFadeTexture);
        GUI.color = SaveCol;

        GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y), string.Empty);
        GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.x, a_oGroupSize.y), m_oBackground);

        GUI.DrawTexture(new Rect(a_oGroupSize.x * 0.15f, 0, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_TitleBG);

        GUI.color = Color.black;
        GUI.Label(new Rect(a_oGroupSize.x * 0.15f + 1, 1, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_oTexts.GetLocText("Adv_ImmunityResult"), GUITextStyle);
        GUI.color = Color.white;
        GUI.Label(new Rect(a_oGroupSize.x * 0.15f, 0, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_oTexts.GetLocText("Adv_ImmunityResult"), GUITextStyle);

        string 		oNameDesc = string.Empty;

		// True only when the challenge was lost; it decides whether the click leads to the
		// council.
		bool 		bShowResult = false;
		Social = 0;
		Health = 0;
		Team = 0;
		
		
		// Personal win before merge: team and social gains. After merge: a social loss with a
		// different text.
		if(m_oAdvData.IsChallengeWin())
		{
			if(m_oAdvData.GetCurrentTeam() != AdventureData.AdvTeam.Merge)
            {
                oNameDesc = m_oTexts.GetLocText("Adv_ImmunityWin");

                Team = m_oAdvData.m_uTeamGainOnImmunity;
                Social = m_oAdvData.m_uSocialGainOnWinImmunity;
			}
			else
			{
				oNameDesc = m_oTexts.GetLocText("Adv_ImmunityWin2");
                Social = -1 * m_oAdvData.m_uSocialGainOnWinImmunity;
			}
		}
		else if(m_oAdvData.IsChallengeWinByTeam())
		{
			oNameDesc = m_oTexts.GetLocText("Adv_ImmunityTeamWin");
			
			Social = -1.0f * m_oAdvData.m_uSocialGainOnWinImmunity;
			if(m_oAdvData.GetCurrentTeam() != AdventureData.AdvTeam.Merge)
			{
				Team = m_oAdvData.m_uTeamGainOnImmunity;
			}
		}
		else
		{
			oNameDesc = m_oTexts.GetLocText("Adv_ImmunityFail");
			bShowResult = true;
			
			if(m_oAdvData.GetCurrentTeam() != AdventureData.AdvTeam.Merge)
				Team = -1.0f * m_oAdvData.m_uTeamGainOnImmunity;
			
			Social = -1.0f * m_oAdvData.m_uSocialGainOnWinImmunity;
		}

		// Health starts at 0 and can only change through these modifiers, along with Social and
		// Team.
		m_oAdventure.ComputeAllOnModifier(ref Health, ref Social, ref Team);

		GUI.color = Color.black;
		GUI.Label(new Rect(a_oGroupSize.x * 0.1f + 1, a_oGroupSize.y * 0.15f + 1, a_oGroupSize.x * 0.8f, a_oGroupSize.y * 0.2f), oNameDesc, PopupDescStyle);
		
		GUI.color = Color.white;
		GUI.Label(new Rect(a_oGroupSize.x * 0.1f, a_oGroupSize.y * 0.15f, a_oGroupSize.x * 0.8f, a_oGroupSize.y * 0.2f), oNameDesc, PopupDescStyle);

		// Icons are squares of 25% of the group height. OffsetX centres one icon, and the social
		// and team icons sit one icon width to its left and right.
		Vector2 IconSize		= new Vector2(a_oGroupSize.y * 0.25f, a_oGroupSize.y * 0.25f);

        float   OffsetX     	= (a_oGroupSize.x / 2) - IconSize.x / 2;
        float   TeamIconX  	= OffsetX + (    IconSize.x * 1);
        float   SocialIconX    	= OffsetX - (    IconSize.x * 1);
		float 	SocialPosRealX	= OffsetX;
		
		// After merge only the social icon is shown, so it moves to the centre.
		if(m_oAdvData.GetCurrentTeam() != AdventureData.AdvTeam.Merge)
			SocialPosRealX = SocialIconX;
		
		GUI.DrawTexture(new Rect(SocialPosRealX, a_oGroupSize.y * 0.6f, IconSize.x, IconSize.y), m_oSocial);
		GUI.color = Color.black;
		GUI.Label(new Rect(SocialPosRealX + 1, a_oGroupSize.y * 0.6f + 1, IconSize.x, IconSize.y), Social.ToString(), m_ModifierStyle);

		// Positive values are green; zero and negative values are red.
		GUI.color = Color.green;
		if(Social <= 0)
		{
			GUI.color = Color.red;
		}
		GUI.Label(new Rect(SocialPosRealX, a_oGroupSize.y * 0.6f, IconSize.x, IconSize.y), Social.ToString(), m_ModifierStyle);
		GUI.color = Color.white;
        if(m_oAdvData.GetCurrentTeam() != AdventureData.AdvTeam.Merge)
        {
            GUI.DrawTexture(new Rect(TeamIconX, a_oGroupSize.y * 0.6f, IconSize.x, IconSize.y), m_oTeam);
			GUI.color = Color.black;
			GUI.Label(new Rect(TeamIconX + 1, a_oGroupSize.y * 0.6f + 1, IconSize.x, IconSize.y), Team.ToString(), m_ModifierStyle);
			
			GUI.color = Color.green;
			if(Team <= 0)
			{
				GUI.color = Color.red;
			}
			GUI.Label(new Rect(TeamIconX, a_oGroupSize.y * 0.6f, IconSize.x, IconSize.y), Team.ToString(), m_ModifierStyle);
			GUI.color = Color.white;
        }
		
		// Blank screen-sized button (clipped by the group) that takes any click on the panel as
		// confirmation.
		if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty))
		{
			m_oManager.PlayValidSound();
			// A loss moves on to the council. Any other outcome closes the popup and applies the
			// stored Health, Social and Team through ApplyOtherElimination.
			if(bShowResult)
			{
				m_eCurrentState = CurrentImmunityResultState.Council;
				StartCouncil();
				
				m_oManager.PlaySelectSound();
			}
			else
			{
				m_oManager.PlayQuitSound();
				m_oManager.ClosePopupMenu(true);
				
				m_oAdventure.ApplyOtherElimination(Health, Social, Team);
			}
		}
		
		// Called before EndGroup, unlike in DrawCouncilResult.
		if(!OnMobile)
        {
            KeyboardNavigationDesc(bShowResult);
        }
		
		GUI.EndGroup();
    }

    /// <summary>
    /// Turns JaugeEliminated into the removable player slot and applies the stored modifiers. Four
    /// members: gauges 1, 2, 4 give slots 1, 2, 3. Fewer: gauges 1, 3 give slots 1, 2. It is
    /// reached only when the player survives, so the player's gauge never gets here.
    /// </summary>
    private void ApplyElimintation()
    {
        int iEliminatedSlot = 0;
        if (m_oAdvData.GetCurrentTeamCount() >= 4)
        {
            iEliminatedSlot = JaugeEliminated;
            if (JaugeEliminated == 4)
            {
                iEliminatedSlot = 3;
            }
        }
        else
        {
            iEliminatedSlot = JaugeEliminated;
            if (JaugeEliminated == 3)
            {
                iEliminatedSlot = 2;
            }
        }

        m_oAdventure.ApplyElimination(Health, Social, Team, iEliminatedSlot);

        m_oManager.ClosePopupMenu(true);
    }

    private void KeyboardNavigationResult()
    {
        // Counts the shared cooldown down each call, clamped at 0.
        WaitInputClear = Mathf.Max(0, WaitInputClear - Time.deltaTime);

        if (WaitInputClear <= 0)
        {
            // Back and Valid behave the same way.
            if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Back) > 0 || m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Valid) > 0)
            {
                WaitInputClear = 0.5f;
                
                // Same outcomes as the Back and Next buttons in DrawCouncilResult.
                if(m_oAdvData.IsPlayerMustBeEliminated())
                {
                    m_oManager.PlayQuitSound();
                    m_oManager.ClosePopupMenu(true);
                    m_oAdvData.NextDayEvent();
                    m_oAdvData.SaveAdventure();
                }
                else
                {
                    m_oManager.PlayQuitSound();
                    ApplyElimintation();
                }
            }
        }
    }

    /// <summary>
    /// Called only once the council has finished. A press moves on to the verdict, just as a click
    /// does.
    /// </summary>
    private void KeyboardNavigationCouncil()
    {
        WaitInputClear = Mathf.Max(0, WaitInputClear - Time.deltaTime);
        
        if (WaitInputClear <= 0)
        {
            if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Back) > 0 || m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Valid) > 0)
            {
                WaitInputClear = 0.5f;
                m_eCurrentState = CurrentImmunityResultState.CouncilResult;
            }
        }
    }

    /// <summary>
    /// Keyboard version of the immunity result click. a_bGoToCouncil carries bShowResult, so it
    /// picks between starting the council and closing with the gains applied.
    /// </summary>
    private void KeyboardNavigationDesc(bool a_bGoToCouncil)
    {
        WaitInputClear = Mathf.Max(0, WaitInputClear - Time.deltaTime);

        if (WaitInputClear <= 0)
        {
            if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Back) > 0 || m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Valid) > 0)
            {
                WaitInputClear = 0.5f;
				
				m_oManager.PlayValidSound();

                if (a_bGoToCouncil)
                {
                    m_eCurrentState = CurrentImmunityResultState.Council;
                    StartCouncil();
                
				    m_oManager.PlaySelectSound();
                }
                else
                {
                    m_oManager.PlayQuitSound();
				    m_oManager.ClosePopupMenu(true);
				
				    m_oAdventure.ApplyOtherElimination(Health, Social, Team);
                }
            }
        }
    }
}
