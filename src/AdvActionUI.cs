/*
 * Runs a three-step straw-drawing minigame with Unity's immediate-mode GUI: a description panel,
 * the straw pick, then a result panel. SetupUI must run first. It sets the texts, the win and lose
 * modifiers and a random layout of straw values 1 to 8 over eight slots, then resets the state to
 * Desc. DrawActionGame is called on every GUI pass and chooses the panels to draw from
 * m_CurrentState. Clicks or keyboard input move that state from Desc to Game to Result through
 * CloseDesc and OpenResult. The result panel compares the picked straw's value with the target
 * score and passes the matching modifiers to the adventure manager before the transition back to
 * the board.
 */
using UnityEngine;
using System;

public class AdvActionUI : MonoBehaviour
{
	//If you add something here, do not forget to do also the desktop KeyboardNavigation!
	
	//Textures
	public Texture2D 		m_BgTexture=null;
	public Texture2D 		m_BgParcheminTexture=null;
	public Texture2D 		m_TextBgTexture=null;
	public Texture2D 		m_TitleBg=null;
	public Texture2D 		m_TorchTexture=null;
	public Texture2D 		m_FadeTexture=null;
	public Texture2D 		m_PearlCounter=null;
	/// <summary>
	/// Indexed by m_LogoIndex, the integer value of the action type, so the order of these textures
	/// must follow the action type enum.
	/// </summary>
	public Texture2D[] 		m_ActionIcon=null;
	public Texture2D		m_HealthIcon=null;
	public Texture2D		m_SocialIcon=null;
	public Texture2D		m_TeamIcon=null;
	/// <summary>
	/// Indexed by slot modulo 4, so four textures repeat across the eight straws.
	/// </summary>
	public Texture2D[] 		m_StrawIcon=null;
	/// <summary>
	/// Indexed by straw value minus one, so it needs an entry for each of the values 1 to 8.
	/// </summary>
	public Texture2D[] 		m_StrawResultIcon=null;
	public Texture2D		m_ForMe=null;
	public Texture2D		m_ForTeam=null;
	/// <summary>
	/// Drawn at the bottom of the screen under the straw that the keyboard cursor is on, only
	/// before a straw is picked.
	/// </summary>
	public Texture2D		m_PCStrawMark=null;
	
	public enum ActionUIState
	{
		Desc,
		Game,
		Result,
	}
	/// <summary>
	/// Desc shows the straws behind the description, Game makes them clickable, and Result overlays
	/// the outcome.
	/// </summary>
	private ActionUIState 	m_CurrentState=ActionUIState.Desc;
	
	public enum ShareState
	{
		ForMe,
		ForTeam,
	}
		
	/// <summary>
	/// All of these are looked up once in Awake and are not checked for null afterwards.
	/// </summary>
	private AdvUIManager		m_oManager=null;
	private AdventureData		m_oAdvData=null;
	private GameData 			m_oGameData=null;
	private AdventureManager	m_oAdventure=null;
	private TextManager			m_oTexts=null;
	private inputManager		m_oInput=null;
	
	/// <summary>
	/// These styles are created lazily on the first description draw. The Game state uses
	/// GUITextStyleUpperLeft, so the description panel has to be drawn at least once before it.
	/// </summary>
	private GUIStyle 			GUITextStyle=null;
	private GUIStyle 			GUITextStyleUpperLeft=null;
	private GUIStyle 			GUITextStyle2=null;	
	private GUIStyle 			PearlStyleTop=null;	
	private GUIStyle 			PearlStyleBottom=null;	
	private GUIStyle 			ModifierStyle=null;	
	
	//Result Setup !
	private string				m_TitleDesc=string.Empty;
	private string				m_Desc=string.Empty;
	private string				m_GoodResult=string.Empty;
	private string				m_BadResult=string.Empty;
	private int					m_LogoIndex=0;
	
	/// <summary>
	/// A picked straw wins when its value is greater than or equal to this; a target of 1 always
	/// wins and a target above 8 never does.
	/// </summary>
	private int					m_TargetScore=0;
		
	/// <summary>
	/// These hold the win modifiers after ComputeAllOnModifier, truncated to int.
	/// </summary>
	private int					m_HealthOnWin=0;
	private int					m_SocialOnWin=0;
	private int					m_TeamOnWin=0;
	
	/// <summary>
	/// These hold the lose modifiers, computed the same way as the win modifiers.
	/// </summary>
	private int					m_HealthOnLoose=0;
	private int					m_SocialOnLoose=0;
	private int					m_TeamOnLoose=0;
	
	/// <summary>
	/// False when the current team is Merge. Then the team column is hidden and the health and
	/// social icons shift half an item to the right to stay centred.
	/// </summary>
	private bool				m_BeforeMerge=true;
	/// <summary>
	/// Only the FoodGood action sets this. On a win it adds the keep-or-give choice to the result
	/// panel.
	/// </summary>
	private bool				m_CanBeShare=false;

	/// <summary>
	/// Only the Wood action sets this. A win then raises the fire level in QuitFunction.
	/// </summary>
	private bool				m_ForWood=false;							
	
	//Straw Setup !
	private int[] 				m_StrawValue=null;
	/// <summary>
	/// Holds the value divided by 40, the highest a straw rises as a fraction of the group width.
	/// Value 8 gives 0.2 and value 1 gives 0.025.
	/// </summary>
	private float[] 			m_MaxMove=null;
	/// <summary>
	/// -1 means no straw has been picked yet. A click or the Valid key sets it to a slot index from
	/// 0 to 7.
	/// </summary>
	private int					m_SelectedStraw=-1;
		
	/// <summary>
	/// Grows by 0.1 per second once a straw is picked. At 0.2, about two seconds later, the straw
	/// number is revealed.
	/// </summary>
	private float				m_CurrentStrawMove=0.0f;
	private bool				m_ShowStrawNumber=false;
	
	private ShareState			m_CurrentShareState=ShareState.ForMe;
	/// <summary>
	/// Set once the modifiers are applied, so later clicks or keys cannot apply them a second time.
	/// </summary>
	private bool				m_OnTransition=false;
	
	/// <summary>
	/// Keyboard cursor over the straw slots, kept between 0 and 7.
	/// </summary>
	private int					m_uCurrentStraw = 0;
	
	private bool				OnMobile=false;
	
	/// <summary>
	/// Seconds left before keyboard input is read again. Each accepted press resets it to 0.5 so
	/// one press is not handled on several passes.
	/// </summary>
	private float				WaitInputClear=0.5f;
	
	/// <summary>
	/// Each named object must exist in the scene when this component wakes, because GetComponent is
	/// called directly on the result of GameObject.Find.
	/// </summary>
	void Awake()
	{
		m_oManager=GetComponent<AdvUIManager>();
		m_oTexts=GameObject.Find("GameData").GetComponent<TextManager>();
		m_oAdvData=GameObject.Find("GameData").GetComponent<AdventureData>();
		m_oGameData=GameObject.Find ("GameData").GetComponent<GameData>();
		m_oAdventure=GameObject.Find("AdventureGame").GetComponent<AdventureManager>();
		m_oInput=GameObject.Find("InputManager").GetComponent<inputManager>();
		
		// Only Android and iPhone count as mobile. Every other platform gets keyboard navigation
		// and the straw cursor mark.
		if (Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		{
			OnMobile = true;
		}
	}
	
	/// <summary>
	/// Resets the debounce so input is ignored for half a second after the panel opens.
	/// </summary>
	public void SetupInputClear()
	{
		WaitInputClear=0.5f;
	}
		
	/// <summary>
	/// The straw field is drawn in every state, underneath the other panels. It accepts clicks only
	/// in Game while m_SelectedStraw is still -1, and the description or result panel is drawn on
	/// top of it afterwards.
	/// </summary>
	public void DrawActionGame(Vector2 a_oGroupPos,Vector2 a_oGroupSize)
	{
		switch (m_CurrentState)
		{
			case ActionUIState.Desc:
			DrawActionGameGame(false,a_oGroupPos,a_oGroupSize);
			DrawActionGameDescription(a_oGroupPos,a_oGroupSize);
			break;
			case ActionUIState.Game:
			DrawActionGameGame (m_SelectedStraw==-1,a_oGroupPos,a_oGroupSize);
			break;
			case ActionUIState.Result:
			DrawActionGameGame (false,a_oGroupPos,a_oGroupSize);
			DrawActionGameResult (a_oGroupPos,a_oGroupSize);
			break;
		}
	}
	
	/// <summary>
	/// Resets all per-action state and must be called before each new action is shown. The share
	/// and wood flags are cleared first so that only the matching action type sets them again.
	/// </summary>
	public void SetupUI(ActionManager.ActionType a_Type,ActionManager.ActionDesc a_Descriptor)
	{
		//Setting up Title and Desc
		m_CanBeShare=false;
		m_ForWood=false;
		m_CurrentShareState=ShareState.ForMe;
		
		m_uCurrentStraw=0;
		
		switch (a_Type)
		{
		case ActionManager.ActionType.FoodGood:
			m_TitleDesc=m_oTexts.GetLocText("Adv_ActionFGood");
			m_CanBeShare=true;
			break;
		case ActionManager.ActionType.FoodBad:
			m_TitleDesc=m_oTexts.GetLocText("Adv_ActionFBad");
			break;
		case ActionManager.ActionType.Adventure:
			m_TitleDesc=m_oTexts.GetLocText("Adv_ActionAdventure");
			break;
		case ActionManager.ActionType.Strategy:
			m_TitleDesc=m_oTexts.GetLocText("Adv_ActionStrategy");
			break;
		case ActionManager.ActionType.Wood:
			m_TitleDesc=m_oTexts.GetLocText("Adv_Fire");
			m_ForWood=true;
			break;
		}
		
		// The icon index is the enum's integer value, so it must stay in range of m_ActionIcon.
		m_LogoIndex=Convert.ToInt32(a_Type);
		
		m_TargetScore=a_Descriptor.m_TargetScore;
		
		// A non-empty event parameter means the description names a player. Random.Range with ints
		// excludes its upper bound, so with a team count of 4 the team index is 1, 2 or 3.
		if (a_Descriptor.m_EventParam1!=string.Empty)
		{
			int l_RandomTeam=UnityEngine.Random.Range(1,(int)m_oAdvData.GetCurrentTeamCount());
			int l_PlayerId=m_oAdvData.GetRemovablePlayerId(l_RandomTeam);

			string l_PlayerName=m_oTexts.GetLocText("Adv_Player" + l_PlayerId.ToString());		
		
			m_Desc=string.Empty;
			// For player ids up to 4, a variant key ending in "F" is tried first when it exists.
			// The plain key is used if the variant is missing or returns an empty string.
			if (l_PlayerId<=4 && m_oTexts.TextExist(a_Descriptor.m_EventText+"F"))
			{
				m_Desc=m_oTexts.GetLocText( a_Descriptor.m_EventText+"F",l_PlayerName,a_Descriptor.m_TargetScore.ToString());			
			}
			if (m_Desc==string.Empty)
			{
				m_Desc=m_oTexts.GetLocText( a_Descriptor.m_EventText,l_PlayerName,a_Descriptor.m_TargetScore.ToString());
			}
			
		}
		else
		{
			// Without a player, only the target score is passed to the localized text.
			m_Desc=m_oTexts.GetLocText( a_Descriptor.m_EventText,a_Descriptor.m_TargetScore.ToString());
		}
		
		m_BeforeMerge=true;
		// In the Merge team the team column is hidden on both panels.
		if (m_oAdvData.GetCurrentTeam()==AdventureData.AdvTeam.Merge)
		{
			m_BeforeMerge=false;
		}
		
		//Results Values
		float l_OnPlusHealth=a_Descriptor.m_GoodResult.m_HealthModifier;
		float l_OnPlusSocial=a_Descriptor.m_GoodResult.m_SocialModifier;
		float l_OnPlusTeam=a_Descriptor.m_GoodResult.m_TeamModifier;

		float l_OnMinusHealth=a_Descriptor.m_BadResult.m_HealthModifier;
		float l_OnMinusSocial=a_Descriptor.m_BadResult.m_SocialModifier;
		float l_OnMinusTeam=a_Descriptor.m_BadResult.m_TeamModifier;
		
		// The wood bonus is added to the win social value only, before the adventure manager
		// adjusts it.
		if (a_Type==ActionManager.ActionType.Wood)
		{
			l_OnPlusSocial+=m_oAdvData.m_uSocialGainOnFireHutUpgrade;
		}
		
		// Both triples are adjusted in place by the adventure manager and then cast to int, which
		// truncates toward zero: 2.7 becomes 2 and -1.5 becomes -1.
		m_oAdventure.ComputeAllOnModifier(ref l_OnPlusHealth,ref l_OnPlusSocial,ref l_OnPlusTeam);
		m_oAdventure.ComputeAllOnModifier(ref l_OnMinusHealth,ref l_OnMinusSocial,ref l_OnMinusTeam);
		
		m_HealthOnWin=(int)l_OnPlusHealth;
		m_SocialOnWin=(int)l_OnPlusSocial;
		m_TeamOnWin=(int)l_OnPlusTeam;
		
		m_HealthOnLoose=(int)l_OnMinusHealth;
		m_SocialOnLoose=(int)l_OnMinusSocial;
		m_TeamOnLoose=(int)l_OnMinusTeam;
		//Results Values !
		
		m_StrawValue=new int[8];
		m_MaxMove=new float[8];
		m_SelectedStraw=-1;
		m_CurrentStrawMove=0.0f;
		m_ShowStrawNumber=false;
		
		// Slots are zeroed first because 0 marks a slot as free in the placement loop below.
		for (int Straw=0;Straw<8;Straw++)
		{
			m_StrawValue[Straw]=0;
			m_MaxMove[Straw]=0.0f;
		}
		
		// Each value from 1 to 8 is placed by drawing random slots until a free one turns up. The
		// result is a random permutation. The last value may need several draws, but one free slot
		// always remains, so the loop ends.
		for (int Straw=1;Straw<9;Straw++)
		{
			bool l_FreeStraw=false;
			while(!l_FreeStraw)
			{
				int l_StrawPlace=UnityEngine.Random.Range(0,8);
				
				if (m_StrawValue[l_StrawPlace]==0)
				{					
					m_StrawValue[l_StrawPlace]=Straw;
					m_MaxMove[l_StrawPlace]=(float)Straw/40.0f;
					l_FreeStraw=true;
				}
			}
		}
		
		m_GoodResult=m_oTexts.GetLocText( a_Descriptor.m_GoodResult.m_EventText);
		m_BadResult=m_oTexts.GetLocText( a_Descriptor.m_BadResult.m_EventText);
		
		// Every new action starts on the description panel with no transition pending.
		m_CurrentState=ActionUIState.Desc;
		m_OnTransition=false;
		
		SetupInputClear();
	}
	
	/// <summary>
	/// Draws the description over a half-transparent screen fade. It shows the title and text, the
	/// action icon, the win and lose modifier rows, and the pearl counter. A click outside the
	/// pearl counter closes the panel.
	/// </summary>
	void DrawActionGameDescription(Vector2 a_oGroupPos,Vector2 a_oGroupSize)
	{
		// Text box area: half the group width and 60% of its height. It also sets the wrap width
		// of the lazily built styles.
		Vector2 l_GroupSize=new Vector2(a_oGroupSize.x*0.5f,a_oGroupSize.y*0.6f);
		
		if (GUITextStyle==null)
		{
			GUITextStyle=m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter,16,l_GroupSize.x*0.8f);
			GUITextStyleUpperLeft=new GUIStyle(GUITextStyle);
			GUITextStyleUpperLeft.alignment=TextAnchor.UpperLeft;
			GUITextStyle2=m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft,20,l_GroupSize.x*0.8f);
			PearlStyleTop=m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.UpperLeft,7,a_oGroupSize.x*0.20f);
			PearlStyleBottom=m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.LowerLeft,5,a_oGroupSize.x*0.10f);
			ModifierStyle=m_oTexts.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.LowerRight,3,a_oGroupSize.x*0.10f);
		}
		
		// Only the alpha is halved for the fade, and the previous GUI color is restored afterwards
		// so later draws are not tinted.
		Color l_PreviousColor=GUI.color;
		Color l_BgColor=l_PreviousColor;
		l_BgColor.a=0.5f;
		GUI.color=l_BgColor;
		GUI.DrawTexture(new Rect(0.0f,0.0f,Screen.width,Screen.height),m_FadeTexture);
		GUI.color=l_PreviousColor;
		
		GUI.BeginGroup(new Rect(a_oGroupPos.x,a_oGroupPos.y,a_oGroupSize.x,a_oGroupSize.y),string.Empty);
		GUI.DrawTexture(new Rect(0.0f,0.0f,a_oGroupSize.x,a_oGroupSize.y),m_BgTexture);
		GUI.DrawTexture(new Rect(l_GroupSize.x*0.12f,l_GroupSize.y*0.04f,l_GroupSize.x,l_GroupSize.y),m_TextBgTexture);
				
		// Each text is drawn twice, first in black offset by one pixel, then in white at the exact
		// spot, giving a drop shadow.
		GUI.color=Color.black;
		GUI.Label(new Rect(l_GroupSize.x*0.12f+1.0f,(l_GroupSize.y*0.04f)+1.0f,l_GroupSize.x,l_GroupSize.y*0.15f),m_TitleDesc,GUITextStyle);
		GUI.Label(new Rect(l_GroupSize.x*0.25f+1.0f,(l_GroupSize.y*0.22f)+1.0f,l_GroupSize.x*0.8f,l_GroupSize.y*0.71f),m_Desc,GUITextStyle2);
		GUI.color=Color.white;
		GUI.Label(new Rect(l_GroupSize.x*0.12f,(l_GroupSize.y*0.04f),l_GroupSize.x,l_GroupSize.y*0.15f),m_TitleDesc,GUITextStyle);
		GUI.Label(new Rect(l_GroupSize.x*0.25f,(l_GroupSize.y*0.22f),l_GroupSize.x*0.8f,l_GroupSize.y*0.71f),m_Desc,GUITextStyle2);
		
		GUI.DrawTexture(new Rect(a_oGroupSize.x*0.655f,a_oGroupSize.y*0.12f,a_oGroupSize.x*0.15f,a_oGroupSize.x*0.15f),m_ActionIcon[m_LogoIndex]);
		
		// Each icon is 12% of the group width. With a width of 1000 the row starts at 550 and
		// three icons end at 910, centred on 730.
		float l_ItemPositionX=a_oGroupSize.x*0.55f;
		float l_ItemSizeX=a_oGroupSize.x*0.12f;
		
		// Without the team column, shifting by half an item keeps the two icons centred. With a
		// width of 1000 they start at 610 and end at 850, still centred on 730.
		if (!m_BeforeMerge)
		{
			l_ItemPositionX+=l_ItemSizeX*0.5f;
		}
		
		float l_ItemPositionY=a_oGroupSize.y*0.415f;
		
		float l_ItemPositionYLower=a_oGroupSize.y*0.675f;
		
		GUI.DrawTexture(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSizeX,l_ItemSizeX),m_HealthIcon);
		
		GUI.color=Color.black;
		GUI.Label(new Rect(l_ItemPositionX+1.0f,l_ItemPositionY+1.0f,l_ItemSizeX,l_ItemSizeX),m_HealthOnWin.ToString(),ModifierStyle);

		GUI.color=Color.white;
		
		// Values above zero are green; zero and negative values are red.
		GUI.color=Color.green;
		if (m_HealthOnWin<=0)
		{
			GUI.color=Color.red;
		}
		GUI.Label(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSizeX,l_ItemSizeX),m_HealthOnWin.ToString(),ModifierStyle);
		GUI.color=Color.white;
		
		l_ItemPositionX+=l_ItemSizeX;
		
		GUI.DrawTexture(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSizeX,l_ItemSizeX),m_SocialIcon);
		
		GUI.color=Color.black;
		GUI.Label(new Rect(l_ItemPositionX+1.0f,l_ItemPositionY+1.0f,l_ItemSizeX,l_ItemSizeX),m_SocialOnWin.ToString(),ModifierStyle);
		
		GUI.color=Color.white;
		
		GUI.color=Color.green;
		if (m_SocialOnWin<=0)
		{
			GUI.color=Color.red;
		}
		GUI.Label(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSizeX,l_ItemSizeX),m_SocialOnWin.ToString(),ModifierStyle);
		GUI.color=Color.white;
		
		if (m_BeforeMerge)
		{		
			// For a shareable action the preview shows 0 for team, which matches the ForMe default
			// that zeroes the team value on the result panel.
			int l_TeamChange=m_TeamOnWin;
			if (m_CanBeShare)
			{
				l_TeamChange=0;
			}
			l_ItemPositionX+=l_ItemSizeX;
			GUI.DrawTexture(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSizeX,l_ItemSizeX),m_TeamIcon);
			GUI.color=Color.black;
		GUI.Label(new Rect(l_ItemPositionX+1.0f,l_ItemPositionY+1.0f,l_ItemSizeX,l_ItemSizeX),l_TeamChange.ToString(),ModifierStyle);
			GUI.color=Color.white;
			
			GUI.color=Color.green;
			if (l_TeamChange<=0)
			{
				GUI.color=Color.red;
			}
			GUI.Label(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSizeX,l_ItemSizeX),l_TeamChange.ToString(),ModifierStyle);
			GUI.color=Color.white;
		}
		
		// The lose row repeats the win row layout at the lower height, starting from the same x
		// position.
		l_ItemPositionX=a_oGroupSize.x*0.55f;
		
		if (!m_BeforeMerge)
		{
			l_ItemPositionX+=l_ItemSizeX*0.5f;
		}
		
		GUI.DrawTexture(new Rect(l_ItemPositionX,l_ItemPositionYLower,l_ItemSizeX,l_ItemSizeX),m_HealthIcon);
		GUI.color=Color.black;
		GUI.Label(new Rect(l_ItemPositionX+1.0f,l_ItemPositionYLower+1.0f,l_ItemSizeX,l_ItemSizeX),m_HealthOnLoose.ToString(),ModifierStyle);
		GUI.color=Color.white;
		
		GUI.color=Color.green;
		if (m_HealthOnLoose<=0)
		{
			GUI.color=Color.red;
		}
		GUI.Label(new Rect(l_ItemPositionX,l_ItemPositionYLower,l_ItemSizeX,l_ItemSizeX),m_HealthOnLoose.ToString(),ModifierStyle);
		GUI.color=Color.white;
		
		l_ItemPositionX+=l_ItemSizeX;
		
		GUI.DrawTexture(new Rect(l_ItemPositionX,l_ItemPositionYLower,l_ItemSizeX,l_ItemSizeX),m_SocialIcon);
		
		GUI.color=Color.black;
		GUI.Label(new Rect(l_ItemPositionX+1.0f,l_ItemPositionYLower+1.0f,l_ItemSizeX,l_ItemSizeX),m_SocialOnLoose.ToString(),ModifierStyle);
		GUI.color=Color.white;
		
		GUI.color=Color.green;
		if (m_SocialOnLoose<=0)
		{
			GUI.color=Color.red;
		}
		GUI.Label(new Rect(l_ItemPositionX,l_ItemPositionYLower,l_ItemSizeX,l_ItemSizeX),m_SocialOnLoose.ToString(),ModifierStyle);
		GUI.color=Color.white;
		if (m_BeforeMerge)
		{
			l_ItemPositionX+=l_ItemSizeX;
			GUI.DrawTexture(new Rect(l_ItemPositionX,l_ItemPositionYLower,l_ItemSizeX,l_ItemSizeX),m_TeamIcon);
			GUI.color=Color.black;
			GUI.Label(new Rect(l_ItemPositionX+1.0f,l_ItemPositionYLower+1.0f,l_ItemSizeX,l_ItemSizeX),m_TeamOnLoose.ToString(),ModifierStyle);
			GUI.color=Color.white;
			
			GUI.color=Color.green;
			if (m_TeamOnLoose<=0)
			{
				GUI.color=Color.red;
			}
			GUI.Label(new Rect(l_ItemPositionX,l_ItemPositionYLower,l_ItemSizeX,l_ItemSizeX),m_TeamOnLoose.ToString(),ModifierStyle);
			GUI.color=Color.white;
		}
		
		string l_StrawMarkGoodResult=m_oTexts.GetLocText("Adv_ActionScoreGood",m_TargetScore.ToString());
		string l_StrawMarkBadResult=m_oTexts.GetLocText("Adv_ActionScoreLoose",m_TargetScore.ToString());
		
		// Header bars sit directly above each row and span all three item widths.
		GUI.DrawTexture(new Rect(a_oGroupSize.x*0.55f,l_ItemPositionY-(l_ItemSizeX*0.62f),l_ItemSizeX*3.0f,l_ItemSizeX*0.62f),m_TitleBg);
		GUI.DrawTexture(new Rect(a_oGroupSize.x*0.55f,l_ItemPositionYLower-(l_ItemSizeX*0.62f),l_ItemSizeX*3.0f,l_ItemSizeX*0.62f),m_TitleBg);
		
		GUI.color=Color.black;
		GUI.Label(new Rect(a_oGroupSize.x*0.55f+1.0f,l_ItemPositionY-(l_ItemSizeX*0.62f)+1.0f,l_ItemSizeX*3.0f,l_ItemSizeX*0.62f),l_StrawMarkGoodResult,GUITextStyle);
		GUI.Label(new Rect(a_oGroupSize.x*0.55f+1.0f,l_ItemPositionYLower-(l_ItemSizeX*0.62f)+1.0f,l_ItemSizeX*3.0f,l_ItemSizeX*0.62f),l_StrawMarkBadResult,GUITextStyle);
		GUI.color=Color.white;
		GUI.Label(new Rect(a_oGroupSize.x*0.55f,l_ItemPositionY-(l_ItemSizeX*0.62f),l_ItemSizeX*3.0f,l_ItemSizeX*0.62f),l_StrawMarkGoodResult,GUITextStyle);
		GUI.Label(new Rect(a_oGroupSize.x*0.55f,l_ItemPositionYLower-(l_ItemSizeX*0.62f),l_ItemSizeX*3.0f,l_ItemSizeX*0.62f),l_StrawMarkBadResult,GUITextStyle);
		
		// The format pads the count to six digits with a group separator. With a comma separator,
		// 1234 becomes 001,234 before commas are replaced by the localized separator.
		string l_Separator=m_oTexts.GetLocText("Numeric_Separator");
		string l_String="{0:000,000}";
		string l_PearlCount=string.Format(l_String,m_oAdvData.GetPearlCount()).Replace(",",l_Separator);
		
		GUI.DrawTexture(new Rect(a_oGroupSize.x*0.15f,a_oGroupSize.y*0.7f,a_oGroupSize.y*0.10f,a_oGroupSize.y*0.10f),m_PearlCounter);
		
		GUI.color=Color.black;
		GUI.Label(new Rect(a_oGroupSize.x*0.15f+a_oGroupSize.y*0.10f+1.0f,a_oGroupSize.y*0.69f+1.0f,a_oGroupSize.x*0.20f,a_oGroupSize.y*0.10f),l_PearlCount,PearlStyleTop);	
		GUI.color=Color.white;
		GUI.Label(new Rect(a_oGroupSize.x*0.15f+a_oGroupSize.y*0.10f,a_oGroupSize.y*0.69f,a_oGroupSize.x*0.20f,a_oGroupSize.y*0.10f),l_PearlCount,PearlStyleTop);	
		
		GUI.color=Color.black;
		GUI.Label(new Rect(a_oGroupSize.x*0.15f+a_oGroupSize.y*0.10f+1.0f,a_oGroupSize.y*0.7f+1.0f,a_oGroupSize.x*0.50f,a_oGroupSize.y*0.10f),m_oTexts.GetLocText("Adv_GetMore"),PearlStyleBottom);	
		GUI.color=Color.white;
		GUI.Label(new Rect(a_oGroupSize.x*0.15f+a_oGroupSize.y*0.10f,a_oGroupSize.y*0.7f,a_oGroupSize.x*0.50f,a_oGroupSize.y*0.10f),m_oTexts.GetLocText("Adv_GetMore"),PearlStyleBottom);	
		
		// An empty button over the pearl icon and labels opens the pearl purchase screen.
		if (GUI.Button(new Rect(a_oGroupSize.x*0.15f,a_oGroupSize.y*0.7f,a_oGroupSize.x*0.50f+a_oGroupSize.y*0.10f,a_oGroupSize.y*0.10f),string.Empty))
		{
			m_oManager.PlaySelectSound();
			m_oManager.OpenPearlBuy();
		}
		
		// The group is closed before the close buttons below, so their rects use screen
		// coordinates.
		GUI.EndGroup();
		
		if (!OnMobile) KeyboardNavigationDesc();
		
		// Four empty buttons surround the pearl button area, and a click on any of them closes the
		// description. The || operator stops at the first button that returns true, so the
		// remaining ones are skipped on that pass.
		if (GUI.Button(new Rect(0.0f,0.0f,Screen.width,a_oGroupSize.y*0.7f),string.Empty ) ||
		    GUI.Button(new Rect(0.0f,a_oGroupSize.y*0.7f,a_oGroupSize.x*0.15f+a_oGroupPos.x,a_oGroupSize.y*0.3f),string.Empty)  ||
		    GUI.Button(new Rect(a_oGroupSize.x*0.5f+a_oGroupSize.y*0.10f,a_oGroupSize.y*0.7f,Screen.width-a_oGroupSize.x*0.5f-a_oGroupSize.y*0.10f,a_oGroupSize.y*0.3f),string.Empty)   ||
		    GUI.Button(new Rect(a_oGroupSize.x*0.15f+a_oGroupPos.x,a_oGroupSize.y*0.8f,a_oGroupSize.x*0.5f+a_oGroupSize.y*0.10f,a_oGroupSize.y*0.2f),string.Empty)	)
		{
			CloseDesc();
		}
	}
	
	/// <summary>
	/// Actif is true only in Game before a pick. It controls the instruction text and the clickable
	/// columns. The reveal animation and the win or lose sound run from here whenever a straw is
	/// picked.
	/// </summary>
	void  DrawActionGameGame(bool Actif,Vector2 a_oGroupPos,Vector2 a_oGroupSize)
	{
		float l_gameHeigth=a_oGroupSize.y * 1.0f;
		
		float l_StrawSize=l_gameHeigth*0.07f;
		float l_StrawPositionY=a_oGroupPos.y+a_oGroupSize.y*0.4f;
		// The group width is split into eight equal columns, one per straw, and each straw sits
		// 30% into its column.
		float l_OffsetX=a_oGroupSize.x/8.0f;
		float l_StrawPositionX=a_oGroupPos.x+l_OffsetX*0.3f;
		
		if (m_SelectedStraw!=-1 && !m_ShowStrawNumber)
		{
			// At 60 frames per second this adds about 0.0017 per frame, so the 0.2 threshold is
			// reached after about two seconds.
			m_CurrentStrawMove+=Time.deltaTime*0.1f;
			if (m_CurrentStrawMove>=0.2f)
			{
				m_ShowStrawNumber=true;
				
				// The sound is played once, on the pass that crosses the threshold, because
				// m_ShowStrawNumber then stops this block.
				if ( m_StrawValue[m_SelectedStraw]>=m_TargetScore)
				{
					m_oManager.m_oActionWinSound.audio.Play();
				}
				else
				{	
					// The integer Range excludes 2, so each of the two lose sounds has an equal
					// chance.
					int Rand = UnityEngine.Random.Range(0,2);
					switch(Rand)
					{
					case 0:
						m_oManager.m_oActionLooseSound.audio.Play();
						break;
					default:
						m_oManager.m_oActionLoose2Sound.audio.Play();
						break;
					}
				}
			}
		}
		
		// Keyboard handling is limited to Game because this method also draws under the Desc and
		// Result panels.
		if (!OnMobile && m_CurrentState == ActionUIState.Game) KeyboardNavigationGame();
		
		GUI.DrawTexture(new Rect(a_oGroupPos.x,a_oGroupPos.y+a_oGroupSize.y*0.10f,a_oGroupSize.x,a_oGroupSize.y),
			m_BgParcheminTexture);
		
		if (!m_ShowStrawNumber)
		{
			if (Actif)
			{
				GUI.color=Color.black;				
				GUI.Label(new Rect(a_oGroupPos.x+a_oGroupSize.x*0.1f+1.0f,a_oGroupPos.y+(a_oGroupSize.y)*0.1f+1.0f,a_oGroupSize.x*0.8f,a_oGroupSize.y*0.2f),
        	      		  m_oTexts.GetLocText("Adv_DrawStrawInstruction"),GUITextStyleUpperLeft);
				GUI.color=Color.white;
				GUI.Label(new Rect(a_oGroupPos.x+a_oGroupSize.x*0.1f,a_oGroupPos.y+(a_oGroupSize.y)*0.1f,a_oGroupSize.x*0.8f,a_oGroupSize.y*0.2f),
        	      		  m_oTexts.GetLocText("Adv_DrawStrawInstruction"),GUITextStyleUpperLeft);				
			}
		}
		
		// Every straw rises up to its own limit, so the straw lengths reveal the values.
		// Unselected straws also fade: alpha is 1 minus four times the move, which is 0.2 when the
		// move stops at 0.2.
		for (int Straw=0;Straw<8;Straw++)
		{
			Color l_PreviousColor=GUI.color;
			Color l_StrawColor=l_PreviousColor;
			l_StrawColor.a=1.0f-(m_CurrentStrawMove*4.0f);
			
			if (Straw!=m_SelectedStraw)
			{
				GUI.color=l_StrawColor;
			}
			
			// With a group width of 800, a straw of value 3 stops at 0.075 times 800, or 60
			// pixels, while value 8 reaches 160 pixels.
			float l_Move=Mathf.Min(m_CurrentStrawMove,m_MaxMove[Straw])*a_oGroupSize.x;
			
			GUI.DrawTexture(new Rect(l_StrawPositionX,l_StrawPositionY-l_Move,l_StrawSize,l_gameHeigth),m_StrawIcon[Straw%4]);
			
			l_StrawPositionX+=l_OffsetX;
			if (Straw!=m_SelectedStraw)
			{
				GUI.color=l_PreviousColor;
			}
			
			if (!OnMobile && Straw == m_uCurrentStraw && m_SelectedStraw == -1)
			{
				Vector2 l_StrawMarkSize=new Vector2(l_StrawSize*1.5f,l_StrawSize*1.5f);
	
				// The x position was already advanced by one column above, so one offset is
				// subtracted to put the mark under the current straw.
				GUI.DrawTexture(new Rect(l_StrawPositionX - l_OffsetX, Screen.height - l_StrawMarkSize.y,
				                         l_StrawMarkSize.x,l_StrawMarkSize.y),m_PCStrawMark);
			}
		}
		
		l_StrawPositionX=a_oGroupPos.x;
		if (Actif)
		{
			// The click columns cover the full column width and height, not just the straw
			// texture, and they start at the group's left edge.
			for (int Straw=0;Straw<8;Straw++)
			{
				if (GUI.Button(new Rect(l_StrawPositionX,a_oGroupPos.y,l_OffsetX,a_oGroupSize.y),string.Empty))
				{
					m_SelectedStraw=Straw;
					m_oManager.PlaySwooshSound();
				}
				l_StrawPositionX+=l_OffsetX;
			}
		}
		
		if (m_ShowStrawNumber && m_CurrentState == ActionUIState.Game)
		{
			// Values run from 1 to 8, so subtracting one gives the index into m_StrawResultIcon.
			int l_ImageStrawValue=m_StrawValue[m_SelectedStraw]-1;
			GUI.DrawTexture(new Rect(a_oGroupPos.x+a_oGroupSize.x*0.4f,a_oGroupPos.y+(a_oGroupSize.y)*0.2f,
			                         a_oGroupSize.x*0.2f,a_oGroupSize.x*0.2f),m_StrawResultIcon[l_ImageStrawValue]);
		
			// A full-screen empty button means any click after the reveal opens the result.
			if ( GUI.Button(new Rect(0.0f,0.0f,Screen.width,Screen.height),string.Empty))
			{
				OpenResult();
			}
		}
	}
	
	/// <summary>
	/// Shows the outcome of the picked straw and the modifiers that will be applied. For a won
	/// shareable action it also offers a keep-or-give choice. Otherwise any click applies the
	/// modifiers through QuitFunction.
	/// </summary>
	void DrawActionGameResult(Vector2 a_oGroupPos,Vector2 a_oGroupSize)
	{
		Vector2 l_GroupSize=new Vector2(a_oGroupSize.x*0.7f,a_oGroupSize.y*0.50f);
		Vector2 l_GroupPos=new Vector2(a_oGroupSize.x*0.15f,a_oGroupSize.y*0.025f);
		
		Color l_PreviousColor=GUI.color;
		Color l_BgColor=l_PreviousColor;
		l_BgColor.a=0.5f;
		GUI.color=l_BgColor;
		GUI.DrawTexture(new Rect(0.0f,0.0f,Screen.width,Screen.height),m_FadeTexture);
		GUI.color=l_PreviousColor;
		
		GUI.BeginGroup(new Rect(a_oGroupPos.x,a_oGroupPos.y,a_oGroupSize.x,a_oGroupSize.y),string.Empty);
		GUI.DrawTexture(new Rect(0.0f,0.0f,a_oGroupSize.x,a_oGroupSize.y),m_BgTexture);
		GUI.DrawTexture(new Rect(l_GroupPos.x,l_GroupPos.y,l_GroupSize.x,l_GroupSize.y),m_TextBgTexture);
		
		GUI.color=Color.black;
		GUI.Label(new Rect(l_GroupPos.x+1.0f,l_GroupPos.y+1.0f,l_GroupSize.x,l_GroupSize.y*0.15f),m_oTexts.GetLocText("Adv_DrawStrawResult"),GUITextStyle);
		GUI.color=Color.white;
		GUI.Label(new Rect(l_GroupPos.x,l_GroupPos.y,l_GroupSize.x,l_GroupSize.y*0.15f),m_oTexts.GetLocText("Adv_DrawStrawResult"),GUITextStyle);		
		
		GUI.DrawTexture(new Rect(a_oGroupSize.x*0.44f,l_GroupPos.y+l_GroupSize.y*0.18f,a_oGroupSize.x*0.12f,a_oGroupSize.x*0.12f),m_ActionIcon[m_LogoIndex]);

		// The win check is the same greater-or-equal comparison used for the sound and by
		// QuitFunction.
		int l_Straw=m_StrawValue[m_SelectedStraw];
		
		string l_String=m_BadResult;
	
		if (l_Straw>=m_TargetScore)
		{
			l_String=m_GoodResult;
			if (m_CanBeShare)
			{
				l_String=l_String+" "+m_oTexts.GetLocText("Adv_FGoodShare");
			}
		}
		
		GUI.color=Color.black;
		GUI.Label(new Rect(l_GroupPos.x+l_GroupSize.x*0.15f+1.0f,l_GroupPos.y+l_GroupSize.y*0.5f+1.0f,l_GroupSize.x*0.75f,l_GroupSize.y*0.50f),l_String,GUITextStyle2);
		GUI.color=Color.white;
		GUI.Label(new Rect(l_GroupPos.x+l_GroupSize.x*0.15f,l_GroupPos.y+l_GroupSize.y*0.5f,l_GroupSize.x*0.75f,l_GroupSize.y*0.50f),l_String,GUITextStyle2);

		int l_Health=m_HealthOnLoose;
		int l_Social=m_SocialOnLoose;
		int l_Team=m_TeamOnLoose;
		
		if (l_Straw>=m_TargetScore)
		{
			l_Health=m_HealthOnWin;
			l_Social=m_SocialOnWin;
			l_Team=m_TeamOnWin;
			
			// Giving to the team replaces the social value with half the win health and cuts
			// health to a quarter, while team keeps its win value. With a health of 10 this gives
			// social 5 and health 2, since 2.5 truncates to 2. Keeping zeroes the team value
			// instead.
			if (m_CanBeShare)
			{
				if (m_CurrentShareState==ShareState.ForTeam)
				{
					l_Social=(int)((float)l_Health*0.5f);
					l_Health=(int)((float)l_Health*0.25f);
				}
				else
				{
					l_Team=0;
				}
			}
		}
		
		// The keyboard handler receives the values computed above, so a Valid press applies
		// exactly what is displayed.
		if (!OnMobile) KeyboardNavigationResult(l_Health, l_Social, l_Team);
		
		float l_ItemPositionX=a_oGroupSize.x*0.20f;
		float l_ItemSize=a_oGroupSize.x*0.15f;
		
		if (!m_BeforeMerge)
		{
			// With items 15% wide and spaced 1.5 items apart, a start of 0.2 centres three icons
			// and 0.3125 centres two: for a width of 1000 they span 200 to 800 or 312.5 to 687.5.
			l_ItemPositionX=a_oGroupSize.x*0.3125f;
		}
		
		float l_ItemPositionY=a_oGroupSize.y*0.65f;
		
		GUI.DrawTexture(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSize,l_ItemSize),m_HealthIcon);
		
		GUI.color=Color.green;
		if (l_Health<=0)
		{
			GUI.color=Color.red;
		}
		GUI.Label(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSize,l_ItemSize),l_Health.ToString(),ModifierStyle);
		GUI.color=Color.white;
		
		l_ItemPositionX+=l_ItemSize*1.5f;
		
		GUI.DrawTexture(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSize,l_ItemSize),m_SocialIcon);
		
		GUI.color=Color.green;
		if (l_Social<=0)
		{
			GUI.color=Color.red;
		}
		GUI.Label(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSize,l_ItemSize),l_Social.ToString(),ModifierStyle);
		GUI.color=Color.white;
		
		if (m_BeforeMerge)
		{
			l_ItemPositionX+=l_ItemSize*1.5f;
			GUI.DrawTexture(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSize,l_ItemSize),m_TeamIcon);
			GUI.color=Color.green;
			if (l_Team<=0)
			{
				GUI.color=Color.red;
			}
			GUI.Label(new Rect(l_ItemPositionX,l_ItemPositionY,l_ItemSize,l_ItemSize),l_Team.ToString(),ModifierStyle);
			GUI.color=Color.white;
		}
		
		if (m_CanBeShare && l_Straw>=m_TargetScore)
		{
			GUI.DrawTexture(new Rect(a_oGroupSize.x*0.1f,a_oGroupSize.y*0.53f,a_oGroupSize.x*0.4f,a_oGroupSize.y*0.1f),m_ForMe);
			// This rect starts at 90% of the width with a negative width, so it extends back
			// toward the middle and mirrors the left tab.
			GUI.DrawTexture(new Rect(a_oGroupSize.x*0.9f,a_oGroupSize.y*0.53f,-1.0f*a_oGroupSize.x*0.4f,a_oGroupSize.y*0.10f),m_ForTeam);
			GUI.DrawTexture(new Rect(a_oGroupSize.x*0.1f+a_oGroupSize.y*0.10f,a_oGroupSize.y*0.48f,-1.0f*a_oGroupSize.y*0.10f,a_oGroupSize.y*0.15f),m_TorchTexture);
			GUI.DrawTexture(new Rect(a_oGroupSize.x*0.9f-a_oGroupSize.y*0.10f,a_oGroupSize.y*0.48f,a_oGroupSize.y*0.10f,a_oGroupSize.y*0.15f),m_TorchTexture);
			
			GUI.color=Color.black;
			GUI.Label(new Rect(a_oGroupSize.x*0.1f+1.0f,a_oGroupSize.y*0.53f+1.0f,a_oGroupSize.x*0.4f,a_oGroupSize.y*0.1f),m_oTexts.GetLocText("Adv_ComfortKeep"),GUITextStyle);
			GUI.Label(new Rect(a_oGroupSize.x*0.5f+1.0f,a_oGroupSize.y*0.53f+1.0f,a_oGroupSize.x*0.4f,a_oGroupSize.y*0.1f),m_oTexts.GetLocText("Adv_ComfortGave"),GUITextStyle);
			GUI.color=Color.white;
			GUI.Label(new Rect(a_oGroupSize.x*0.1f,a_oGroupSize.y*0.53f,a_oGroupSize.x*0.4f,a_oGroupSize.y*0.1f),m_oTexts.GetLocText("Adv_ComfortKeep"),GUITextStyle);
			GUI.Label(new Rect(a_oGroupSize.x*0.5f,a_oGroupSize.y*0.53f,a_oGroupSize.x*0.4f,a_oGroupSize.y*0.1f),m_oTexts.GetLocText("Adv_ComfortGave"),GUITextStyle);

			// Clicking a side only selects it; clicking the side that is already selected applies
			// the modifiers. This path applies them directly rather than through QuitFunction.
			if (GUI.Button(new Rect(a_oGroupSize.x*0.15f,a_oGroupSize.y*0.5f,a_oGroupSize.x*0.35f,a_oGroupSize.y*0.15f),string.Empty) && !m_OnTransition)
			{
				if (m_CurrentShareState==ShareState.ForMe)
				{
					m_oAdventure.ApplyActionModifier(l_Health,l_Social,l_Team);
					m_oManager.BeginTransitionFromActionToBoard();
					m_OnTransition=true;
					m_oManager.PlayQuitSound();
				}
				else
				{
					m_CurrentShareState=ShareState.ForMe;
				}
			}
			
			if (GUI.Button(new Rect(a_oGroupSize.x*0.5f,a_oGroupSize.y*0.5f,a_oGroupSize.x*0.35f,a_oGroupSize.y*0.15f),string.Empty)  && !m_OnTransition)
			{
				if (m_CurrentShareState==ShareState.ForTeam)
				{
					m_oAdventure.ApplyActionModifier(l_Health,l_Social,l_Team);
					m_oManager.BeginTransitionFromActionToBoard();
					m_OnTransition=true;
					m_oManager.PlayQuitSound();
				}
				else
				{
					m_CurrentShareState=ShareState.ForTeam;
				}
			}

			// The torch marker follows the selected side and is drawn by the manager inside this
			// group.
			if (m_CurrentShareState==ShareState.ForMe)
			{
				m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x*0.11f,a_oGroupSize.y*0.4f));
			}
			else
			{
				m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x*0.85f,a_oGroupSize.y*0.4f));
			}
			
			m_oManager.DrawTorch();
		}
		else
		{
			// For all other outcomes, one click anywhere applies the displayed values and leaves
			// the panel.
			if ( GUI.Button(new Rect(0.0f,0.0f,Screen.width,Screen.height),string.Empty)  && !m_OnTransition)
			{
				QuitFunction(l_Health, l_Social, l_Team);
			}
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// The fire level is raised before the modifiers are applied, and only for a won Wood action.
	/// m_OnTransition then stops the result panel from calling this again.
	/// </summary>
	void QuitFunction(int Health, int Social, int Team)
	{
		if (m_ForWood && m_StrawValue[m_SelectedStraw]>=m_TargetScore)
		{
			m_oAdvData.IncreaseFireLevel();
		}
		
		m_oAdventure.ApplyActionModifier(Health,Social,Team);
		m_oManager.BeginTransitionFromActionToBoard();
		m_OnTransition=true;
		
		if (m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
		
		m_oManager.PlayQuitSound();
	}
	
	/// <summary>
	/// The banner is destroyed and then created again when entering the Game state.
	/// </summary>
	void CloseDesc()
	{
		m_CurrentState = ActionUIState.Game;
		if (m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
			MoPubAndroid.createBanner(true);
		}
		m_oManager.PlayValidSound();
	}
	
	/// <summary>
	/// This only moves to Result; nothing is applied until the result panel is confirmed.
	/// </summary>
	void OpenResult()
	{
		m_CurrentState = ActionUIState.Result;
		if (m_oGameData.IsPubNeeded())
		{
			MoPubAndroid.destroyBanner();
		}
		m_oManager.PlayValidSound();
	}
	
	/// <summary>
	/// Each call counts the debounce down by the frame time. While no straw is picked, Valid picks
	/// the cursor straw, and Left and Right move the cursor.
	/// </summary>
	void KeyboardNavigationGame()
	{
		WaitInputClear = Mathf.Max(0.0f,WaitInputClear-Time.deltaTime);
		
		if (WaitInputClear <= 0.0f && m_SelectedStraw == -1)
		{			
			if (m_ShowStrawNumber)
			{
				if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f
				    || m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
				{
					OpenResult();
					WaitInputClear=0.5f;
				}
			}
			else
			{
				if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
				{
					WaitInputClear = 0.5f;
					
					m_SelectedStraw = m_uCurrentStraw;
					m_oManager.PlaySwooshSound();
				}
				
				if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Left)) > 0.0f)
				{
					WaitInputClear = 0.5f;
					
					// The select sound plays only when the cursor actually moves; at either end
					// the value is clamped and no sound plays.
					if (m_uCurrentStraw != 0)
					{
						m_oManager.PlaySelectSound();
					}
					
					m_uCurrentStraw = (int)Mathf.Max(0.0f,m_uCurrentStraw-1.0f);
				}
				
				if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Right)) > 0.0f)
				{
					WaitInputClear = 0.5f;
					
					if (m_uCurrentStraw != 7)
					{
						m_oManager.PlaySelectSound();
					}
					
					m_uCurrentStraw = (int)Mathf.Min(7.0f,m_uCurrentStraw+1.0f);
				}
			}
		}
		
		// Once the number is revealed, either Back or Valid opens the result, the same as the
		// full-screen click.
		if (WaitInputClear <= 0.0f && m_SelectedStraw != -1 && m_ShowStrawNumber)
		{
			if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f
			    || m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
			{
				OpenResult();
				WaitInputClear=0.5f;
			}
		}
	}
	
	/// <summary>
	/// Back and Valid both close the description once the debounce has expired.
	/// </summary>
	void KeyboardNavigationDesc()
	{
		WaitInputClear = Mathf.Max(0.0f,WaitInputClear-Time.deltaTime);
		
		if (WaitInputClear <= 0.0f)
		{
			if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f
			    || m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
			{
				CloseDesc();
				WaitInputClear=0.5f;
			}
		}
	}
	
	/// <summary>
	/// For a won shareable action, Left and Right choose a side and Valid applies at once, unlike
	/// the two-click mouse flow. In every other case Back or Valid goes through QuitFunction.
	/// </summary>
	void KeyboardNavigationResult(int Health, int Social, int Team)
	{
		WaitInputClear = Mathf.Max(0.0f,WaitInputClear-Time.deltaTime);
		
		if (WaitInputClear <= 0.0f && !m_OnTransition)
		{
			// Left and Right use if-else, so only one of them is handled per pass.
			if (m_CanBeShare && m_StrawValue[m_SelectedStraw]>=m_TargetScore)
			{
				if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Left)) > 0.0f)
				{
					WaitInputClear = 0.5f;
					if (m_CurrentShareState!=ShareState.ForMe)
					{
						m_oManager.PlaySelectSound();
					}
					
					m_CurrentShareState=ShareState.ForMe;
				}
				else if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Right)) > 0.0f)
				{
					 WaitInputClear = 0.5f;
					if (m_CurrentShareState!=ShareState.ForTeam)
					{
						m_oManager.PlaySelectSound();
					}
					
					m_CurrentShareState=ShareState.ForTeam;
				}
				
				if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
				{
					m_oAdventure.ApplyActionModifier(Health,Social,Team);
					m_oManager.BeginTransitionFromActionToBoard();
					m_OnTransition=true;
					m_oManager.PlayQuitSound();
				}
			}
			else if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f
				     || m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f)
			{
				QuitFunction(Health, Social, Team);
			}
		}
	}
}
