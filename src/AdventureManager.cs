/*
 * Runs one adventure day on top of the shared AdventureData found on the GameData object. Awake
 * wires the DayEventManager, ActionManager and ImmunityAndComfortManager components from the same
 * GameObject and initializes the first two. Day-event modifiers go through ComputeAllOnModifier,
 * which scales by player level, then challenge difficulty, then team, and rounds away from zero;
 * ApplyModifier then adds each value and clamps the stat to 0–100. Most public apply methods apply
 * modifiers, advance with NextDayEvent and call SaveAdventure last, so the save includes the
 * changes.
 */
using UnityEngine;

public class AdventureManager : MonoBehaviour 
{
	private AdventureData	m_oData;
	private DayEventManager m_DayEventManager;
	private ActionManager	m_ActionManager;
	private ImmunityAndComfortManager m_ChallengeManager;
	/// <summary>
	/// Per-level scale used by ComputeLevelOnModifier; with this default each level makes losses 6%
	/// larger and gains 6% smaller.
	/// </summary>
	public float m_LevelFactor = 0.06f;
	/// <summary>
	/// The two social factors scale social gains by f and losses by 2 - f, so 1.1 gives Red x1.1 on
	/// gains and x0.9 on losses; the other two scale only one sign of the team value.
	/// </summary>
	public float m_RedTeamSocialBonusFactor = 1.1f;
	public float m_YellowTeamSocialMalusFactor = 0.9f;
	public float m_RedTeamMalusFactor = 0.9f;
	public float m_YellowTeamBonusFactor = 0.9f;
	
	// Use this for initialization
	void Awake () 
	{		
		// A GameData object with an AdventureData component must exist when this runs; Find
		// returns null otherwise and the GetComponent call throws.
		m_oData = GameObject.Find("GameData").GetComponent<AdventureData>();
		// Set in game name
		GameObject.Find("GameData").GetComponent<GameData>().SetPlayerName(m_oData.GetPlayerName());
		
		//Initialize day event manager
		m_DayEventManager = GetComponent<DayEventManager>();
		// Both managers load their data here, before SelectAndComputeDayEvent and the Select
		// action methods read it.
		m_DayEventManager.Initialize();
		
		//Initialize actions manager
		m_ActionManager = GetComponent<ActionManager>();
		m_ActionManager.Initialize();
		
		//Initialise challenge manager
		m_ChallengeManager = GetComponent<ImmunityAndComfortManager>();
	}
	
	/// <summary>
	/// Order: pick the event, handle a merge, scale, apply the special effect, zero team for Merge,
	/// apply, then save; the UI shows the scaled values.
	/// </summary>
	public void SelectAndComputeDayEvent(ref AdvDayEventUI uiDayEvent)
	{
		TextManager tm = GameObject.Find("GameData").GetComponent<TextManager>();

		// The present day is 1-based; DayEventManager reads its schedule at day - 1.
		DayEventManager.DayEvent dayEvent = m_DayEventManager.GetDayEventForDay(m_oData.GetPresentDay());
		
		float finalHealthModifier = dayEvent.m_HealthModifier;
		float finalSocialModifier = dayEvent.m_SocialModifier;
		float finalTeamModifier = dayEvent.m_TeamModifier;
		string concatTeam = string.Empty;
		if (m_DayEventManager.GetEventDayType(m_oData.GetPresentDay()) == DayEventManager.DayEventType.MergeTeam)
		{
			// Checked before MergeTeam runs: a player whose starting team is not the best team at
			// the merge gets no social change from the merge event.
			if (m_oData.GetInitialTeam() != m_oData.BestTeamAtMerge())
			{
				finalSocialModifier = 0;
			}

			// Name of the best team, passed to the localized text as its argument; Yellow unless
			// Red is best.
			concatTeam = tm.GetLocText("Adv_Yellow");
			if (m_oData.BestTeamAtMerge() == AdventureData.AdvTeam.Red)
			{
				concatTeam = tm.GetLocText("Adv_Red");
			}
			MergeTeam();
		}
		
		// Scaling leaves whole numbers, so the int casts for the UI further down lose nothing.
		ComputeAllOnModifier(ref finalHealthModifier, ref finalSocialModifier, ref finalTeamModifier);
		
		int specialEventVariation = dayEvent.m_SpecialEventVariaton;
		int tmpPearlReward = 0;
		int tmpActionReward = 0;
		switch(dayEvent.m_SpecialEvent)
		{
			case DayEventManager.DayEventSpecialEvent.FireOff : 
                m_oData.TurnFireOff();
				break;
			case DayEventManager.DayEventSpecialEvent.FireReduce :
				// A positive variation lowers the fire by that many levels; a negative one raises
				// it by a single IncreaseFireLevel call whatever its size; zero changes nothing.
				// FireReduce2 lowers by 2, FireReduce-3 raises once.
				if (specialEventVariation > 0)
				{
					// Diminution
					m_oData.DecreaseFireLevel(specialEventVariation);
				}
				else if (specialEventVariation < 0)
				{
					// Augmentation
					m_oData.IncreaseFireLevel();
				}
				
				break;
			case DayEventManager.DayEventSpecialEvent.HutDestroy :
			    m_oData.DestroyHut();
				break;
			case DayEventManager.DayEventSpecialEvent.PearlGain :
				m_oData.AddPearlCount((uint)specialEventVariation);
				// Only pearl and action gains are reported to the UI; other effects show 0
				// rewards.
				tmpPearlReward = specialEventVariation;
				break;
			case DayEventManager.DayEventSpecialEvent.ActionGain :
				m_oData.AddAction(specialEventVariation);
				tmpActionReward = specialEventVariation;
				break;
			
			case DayEventManager.DayEventSpecialEvent.None :
			default:
				break;
		}

		// Applied after scaling, so merged players never receive a team change from the day event,
		// and the UI shows 0.
		if (m_oData.GetCurrentTeam()==AdventureData.AdvTeam.Merge)
		{
			finalTeamModifier=0;
		}

		ApplyModifier(finalHealthModifier, finalSocialModifier, finalTeamModifier);
		
		m_oData.AfterDayEvent();
		m_oData.SaveAdventure();

		string text = tm.GetLocText(dayEvent.m_EventText, concatTeam);
		uiDayEvent.SetupUI(text, (int)finalHealthModifier, (int)finalSocialModifier, (int)finalTeamModifier, tmpPearlReward, tmpActionReward);
	}
	
	public ImmunityAndComfortManager.ChallengeDesc SelectImmunity()
	{
		// SendMessage calls ResetAdventureChallengeInfo on the GameData object's components before
		// the challenge is chosen.
		GameObject.Find("GameData").SendMessage("ResetAdventureChallengeInfo");
		return m_ChallengeManager.SelectImmunityChallenge();
	}
	
	public ImmunityAndComfortManager.ChallengeDesc SelectComfort()
	{
		GameObject.Find("GameData").SendMessage("ResetAdventureChallengeInfo");
		return m_ChallengeManager.SelectComfortChallenge();
	}
	
	/// <summary>
	/// Modifiers are applied as given, with no scaling here; the fire drops by one level before
	/// they are applied.
	/// </summary>
	public void GoToBed(float Health, float Social, float Team)
	{
		m_oData.DecreaseFireLevel(1);		
		ApplyModifier(Health, Social, Team);
		
		m_oData.NextDayEvent();
		
		m_oData.SaveAdventure();
	}
	
	public void GoToWork(float Health, float Social, float Team)
	{
		ApplyModifier(Health, Social, Team);
		
		m_oData.NextDayEvent();			
		
		m_oData.SaveAdventure();
	}
	
	public void ApplyComfortImmunityModifier(float Health, float Social, float Team)
	{
		ApplyModifier(Health, Social, Team);
		m_oData.NextDayEvent();
		m_oData.SaveAdventure();
	}
	
	/// <summary>
	/// The elimination happens before the modifiers and the save, so the saved state reflects it;
	/// AnimateValue runs last, after saving.
	/// </summary>
	public void ApplyElimination(float Health, float Social, float Team, int ToEliminate)
	{
		m_oData.ApplyElimination(ToEliminate);
		
		ApplyComfortImmunityModifier(Health, Social, Team);
		m_oData.AnimateValue();
	}
	
	public void ApplyOtherElimination(float Health, float Social, float Team)
	{
		m_oData.EliminateOther();
		
		ApplyComfortImmunityModifier(Health, Social, Team);
		m_oData.AnimateValue();
	}
	
	public ActionManager.ActionDesc SelectFoodGoodAction()
	{
		return m_ActionManager.GetFoodGoodAction();
	}
	
	public ActionManager.ActionDesc SelectFoodBadAction()
	{
		return m_ActionManager.GetFoodBadAction();
	}
	
	public ActionManager.ActionDesc SelectWoodAction()
	{
		return m_ActionManager.GetWoodAction();
	}
	
	public ActionManager.ActionDesc SelectAdventureAction()
	{
		return m_ActionManager.GetAdventureAction();
	}
	
	public ActionManager.ActionDesc SelectStrategyAction()
	{
		return m_ActionManager.GetStrategyAction();
	}
	
	/// <summary>
	/// Example at level 5, difficulty 5, Red team, social -10: x1.3 gives -13, x1.06 gives -13.78,
	/// x0.9 gives -12.402, and rounding away from zero gives -13.
	/// </summary>
	public void ComputeAllOnModifier(ref float Health, ref float Social, ref float Team)
	{
		ComputeLevelOnModifier(ref Health, ref Social, ref Team);
		ComputeDayOnModifier(ref Health, ref Social, ref Team);
		ComputeTeamOnModifier(ref Social, ref Team);
		
		RoundModifier(ref Health);
		RoundModifier(ref Social);
		RoundModifier(ref Team);
	}
	
	public void ApplyActionModifier(float Health, float Social, float Team)
	{
		ApplyModifier(Health, Social, Team);
		// The day only advances once actions have run out, so several actions can share one day.
		if (m_oData.GetActionLeft() <= 0)
		{
			m_oData.NextDayEvent();
		}
		
		m_oData.SaveAdventure();
	}
	
	private void MergeTeam()
	{
		m_oData.MergeTeam();
	}
	
	private void ComputeLevelOnModifier(ref float Health, ref float Social, ref float Team)
	{
		// Losses are multiplied by factor and gains by 2 - factor: at level 5 the factor is 1.3,
		// so -10 becomes -13 and +10 becomes +7. Gains reach zero when factor reaches 2, near
		// level 16.7 at the default 0.06. Zero is left alone, and negatives stay negative after
		// the first block, so no value is scaled twice.
		float factor = 1 + m_LevelFactor * m_oData.GetPlayerLevel();
		if(Health < 0.0f)
		{
			Health = Health * factor;
		}
		if(Social < 0.0f)
		{
			Social = Social * factor;
		}
		if(Team < 0.0f)
		{
			Team = Team * factor;
		}
		
		if(Health > 0.0f)
		{
			Health = Health * (2.0f - factor);
		}
		if(Social > 0.0f)
		{
			Social = Social * (2.0f - factor);
		}
		if(Team > 0.0f)
		{
			Team = Team * (2.0f - factor);
		}
	}
	
	private void ComputeDayOnModifier(ref float Health, ref float Social, ref float Team)
	{
		// Difficulty 5 gives factor 1 + 10 x 0.006 = 1.06, so -10 becomes -10.6 and +10 becomes
		// 9.4; difficulty*2 is computed as an integer before the float multiply.
		int difficulty = GetComponent<ImmunityAndComfortManager>().GetDifficulty();
		float factor = 1 + difficulty*2 * 0.006f;
		if(Health < 0.0f)
		{
			Health = Health * factor;
		}
		if(Social < 0.0f)
		{
			Social = Social * factor;
		}
		if(Team < 0.0f)
		{
			Team = Team * factor;
		}
		
		if(Health > 0.0f)
		{
			Health = Health * (2.0f - factor);
		}
		if(Social > 0.0f)
		{
			Social = Social * (2.0f - factor);
		}
		if(Team > 0.0f)
		{
			Team = Team * (2.0f - factor);
		}
	}
	
	/// <summary>
	/// With the defaults, Yellow gets social gains x0.9, social losses x1.1 and team losses x0.9
	/// with team gains unchanged; Red gets social gains x1.1, social losses x0.9 and team gains
	/// x0.9 with team losses unchanged.
	/// </summary>
	private void ComputeTeamOnModifier(ref float Social, ref float Team)
	{
		// Teams other than Yellow and Red, such as a merged team, are left unscaled here.
		if(m_oData.GetCurrentTeam() == AdventureData.AdvTeam.Yellow)
		{
			if(Social < 0)
			{
				Social = Social * (2.0f - m_YellowTeamSocialMalusFactor);
			}
			else
			{
				Social = Social * m_YellowTeamSocialMalusFactor;
			}
			
			if(Team < 0)
			{
				Team = Team * m_YellowTeamBonusFactor;
			}
		}
		else if(m_oData.GetCurrentTeam() == AdventureData.AdvTeam.Red)
		{
			if(Social < 0)
			{
				Social = Social * (2.0f - m_RedTeamSocialBonusFactor);
			}
			else
			{
				Social = Social * m_RedTeamSocialBonusFactor;
			}
			
			if(Team > 0)
			{
				Team = Team * m_RedTeamMalusFactor;
			}
		}
	}
	
	private void RoundModifier(ref float Modifier)
	{
		// Rounds away from zero: 2.1 becomes 3 and -2.1 becomes -3; 0 goes through FloorToInt and
		// stays 0.
		if (Modifier > 0.0f)
		{
			Modifier = Mathf.CeilToInt(Modifier);
		}
		else
		{
			Modifier = Mathf.FloorToInt(Modifier);	
		}
	}
	
	private void ApplyModifier(float Health, float Social, float Team)
	{
		// Each stat is clamped to 0–100 before the int cast truncates: a stat of 50 with a
		// modifier of 2.7 becomes 52, and 98 with +5 becomes 100.
		m_oData.SetHealthValue((int)Mathf.Min(Mathf.Max(0.0f, m_oData.GetHealthValue() + Health), 100));
		m_oData.SetSocialValue((int)Mathf.Min(Mathf.Max(0.0f, m_oData.GetSocialValue() + Social), 100));
		m_oData.SetTeamValue((int)Mathf.Min(Mathf.Max(0.0f, m_oData.GetTeamValue() + Team), 100));
	}
}
