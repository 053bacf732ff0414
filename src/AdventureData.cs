using UnityEngine;
using System;

/// <summary>
/// Holds and saves the state of one adventure, identified by m_uAdventureId. It moves the day
/// through DayState and animates the displayed health, social and team values.
/// </summary>
public class AdventureData : MonoBehaviour
{
	// General flag
	bool	m_bAdventureStarted;				 // true is an adventure has been started
	int m_uPresentDay = 0;					 // nb days are passed since the start of the adventure (start day = 0)
	uint m_uHutLevel = 1;						 // 0 is destroyed, 1 standard, 2 downgraded
	bool m_bHutBroken = false;					 // At day start, Hut may be destroyed
	uint m_uFireLevel = 1;					 // 0 for off, 1..2 depending on the number of wood stack
	DayState m_eCurrentDayStatus = DayState.DayEvent;	// See the enum DayState for each state description
	DateTime m_oLastDay = DateTime.Now;					 // Used to check in realtime if new day must be start
	
	public enum AdvTeam
	{
		Red,
		Yellow,
		Merge
	};
	
	public 	enum DayState
	{
		DayEvent,
		AfterDayEvent,
		Actions,
		Comfort,
		ComfortResult,
		Immunity,
		Council,
		Eliminated,
		FinalResult,
		Night,
		WaitForDay
	};
	
	string m_NextChallenge = string.Empty;
	string m_PreviousChallenge = string.Empty;

	uint m_uActionLeft = 6;

	AdvTeam m_eInitialTeam;					 // The team the player is in the first time
	AdvTeam m_eCurrentTeam;

	int	m_uCurrentHealthValue;				 // Current health value of the player
	int	m_uCurrentSocialValue;				 // Current social value of the player
	int	m_uCurrentTeamValue;				 // Current team value of the player
	
	string m_sPlayerName;					 // Player character name
	int		m_uPlayerLevel;					 // Player level

	uint m_uPearlCount;						 // Current pearl count of the player

	public int	m_uBonusLevelCost = 5000;			 // Price to play a bonus
	public int m_uNewDayCost = 500;						 // Price to start a new day
	public int m_uMaxAction = 6;						 // highest number of action allow in a day
	public int m_uHutUpgradeCost = 100;					 // price result of the upgrade (up or repair)
	public int m_uBonusOnGame = 100;						 // Bonus success level add on a player initial level
	public int m_uSocialGainOnWinImmunity = 10;			 // Social gain if the player win immunity competition
	public int m_uTeamGainOnImmunity = 5;
	public int m_uRetryImmunityCost = 200;				 // Pearl amount to buy a retry
	public int m_uRewardAfterAdventure = 10000;			 // Pearl win when adventure is finish (when the champion is elected)
	public int m_uAdventureId;							 // Id of the adventure
	public int m_uDayOfFinal = 16;						 // The day the final result happen
	public int m_uMinHealthBeforeDie = 10;				 // If player health falls lower than this value, he dies
	public int m_uDocUrgencePrice = 200;				 // Price to repair a fallen health
	public int m_uStrategyCost = 10;					 // Price to see your opponents team
	public int m_uSocialGainOnFireHutUpgrade = 5;		 // Social gain when doing hut or fire upgrade

	// information about remaining player counts on the team
	// ie Red team at begining has 5 player, if 2 loose the game, there is 3 red player left
	uint	m_uRedTeamPlayerCount;
	uint	m_uYellowTeamPlayerCount;
	uint	m_uMergeTeamPlayerCount;

	/// <summary>
	/// Five slots per team.
	/// </summary>
	int[] m_aTeamRed;								 // Red valid indicate where -1 mean the player its dead, 0 the player is not in this team, >0 the player is fighting ...
	int[] m_aTeamYellow;

	bool m_ChallengeWin;						 // Win the last challenge
	bool m_TeamChallengeWin;					 // Win with the player team
	bool m_TeamChallengeWinShare;				 // This is the extrem social chance
	bool m_PlayerMustBeEliminated;				 // The player must before eliminated
	int m_Reward;								 // How many pearl the player win
	bool m_PlayerDie = false;					 // Once player health falls lower than m_uMinHealthBeforeDie, the player is announce "mort prématurée"
	
	float m_fHealthToShow;						 // Value is the number displayed is animated from its old value to new value
	float m_fSocialToShow;
	float m_fTeamToShow;

	float m_fHealthToShowIncFactor;
	float m_fSocialToShowIncFactor;
	float m_fTeamToShowIncFactor;

	bool m_bAnimatePlayerValue;					 // true if we nedd to animate value ie: they evolve
	
	bool m_bBonusLevelCanBePlay;				 // true if the bonus level can be played
	bool m_bPlayerBuyBonusTry;					 // true if the player has buy a bonus

	bool m_notificationDone = false;
	
	void Awake()
	{
		m_aTeamRed = new int[ 5 ];
		m_aTeamYellow = new int[ 5 ];

		// Keys carry the adventure id, so each adventure keeps separate saved values. Nothing else
		// is read unless the adventure was started.
		m_bAdventureStarted = PlayerPrefs.GetInt("AdventureStatus" + m_uAdventureId) != 0;

		if (m_bAdventureStarted == true)
		{
			m_uPresentDay = PlayerPrefs.GetInt("PresentDay" + m_uAdventureId);
			m_uHutLevel = (uint)PlayerPrefs.GetInt("HutLevel" + m_uAdventureId, 1);
			m_bHutBroken = PlayerPrefs.GetInt("HutBroken" + m_uAdventureId) != 0;
			m_uFireLevel = (uint)PlayerPrefs.GetInt("FireLevel" + m_uAdventureId, 1);
			m_eCurrentDayStatus = (DayState)PlayerPrefs.GetInt("DayStatus" + m_uAdventureId);

			// LastDay is stored as a short date only, which is enough for the calendar-date
			// comparison in Update. If parsing fails, TryParse leaves DateTime.MinValue, so the
			// next WaitForDay check starts a new day at once.
			DateTime.TryParse(PlayerPrefs.GetString("LastDay" + m_uAdventureId), out m_oLastDay);

			m_uActionLeft = (uint)PlayerPrefs.GetInt("ActionLeft"+ m_uAdventureId, 6);

			// A save taken just after the day event resumes in Actions, so the event is not shown
			// again.
			if (m_eCurrentDayStatus == DayState.AfterDayEvent)
				GoToActionPhase ();
			
			m_uCurrentHealthValue = PlayerPrefs.GetInt("HealthValue" + m_uAdventureId);
			// Check the player is dead
			if (m_uCurrentHealthValue < m_uMinHealthBeforeDie)
				m_PlayerDie = true;
				
			m_uCurrentSocialValue = PlayerPrefs.GetInt("SocialValue" + m_uAdventureId);
			m_uCurrentTeamValue = PlayerPrefs.GetInt("TeamValue" + m_uAdventureId);

			m_sPlayerName = PlayerPrefs.GetString("PlayerName" + m_uAdventureId);
			m_uPlayerLevel = PlayerPrefs.GetInt("PlayerLevel" + m_uAdventureId);

			m_bBonusLevelCanBePlay = false; // If the game is quit with pseudo pearl then quit the game, pseudo pearl are lost
			m_bPlayerBuyBonusTry = PlayerPrefs.GetInt("BonusPlayerLevel" + m_uAdventureId, 0) != 0;

			m_eInitialTeam = (AdvTeam)PlayerPrefs.GetInt("InitialTeam" + m_uAdventureId);
			m_eCurrentTeam = (AdvTeam)PlayerPrefs.GetInt("CurrentTeam" + m_uAdventureId);

			m_uRedTeamPlayerCount = (uint)PlayerPrefs.GetInt("RedTeamCount" + m_uAdventureId);
			m_uYellowTeamPlayerCount = (uint)PlayerPrefs.GetInt("YellowTeamCount" + m_uAdventureId);
			m_uMergeTeamPlayerCount = (uint)PlayerPrefs.GetInt("MergeTeamCount" + m_uAdventureId);

			for (int i = 0; i < 5; i++)
			{
				// Slot values: -1 eliminated, 0 the player, > 0 another competitor's id.
				m_aTeamRed[i] = PlayerPrefs.GetInt("RedTeamPlayer" + i + "ID" + m_uAdventureId);
				m_aTeamYellow[i] = PlayerPrefs.GetInt("YellowTeamPlayer" + i + "ID" + m_uAdventureId);
			}

			m_NextChallenge = PlayerPrefs.GetString("NextChallenge" + m_uAdventureId);
			m_PreviousChallenge = PlayerPrefs.GetString("PreviousChallenge" + m_uAdventureId);
			m_ChallengeWin = PlayerPrefs.GetInt("ChallengeWin" + m_uAdventureId) != 0;
			m_TeamChallengeWin = PlayerPrefs.GetInt("ChallengeTeamWin" + m_uAdventureId) != 0;
			m_TeamChallengeWinShare = PlayerPrefs.GetInt("ChallengeTeamWinShare" + m_uAdventureId) != 0;
			m_PlayerMustBeEliminated = PlayerPrefs.GetInt("MustBeElimitaded" + m_uAdventureId) != 0;
			m_Reward = PlayerPrefs.GetInt("Reward" + m_uAdventureId);
		}
		

		// Animate value reset
		m_fHealthToShow = m_uCurrentHealthValue;	
		m_fSocialToShow = m_uCurrentSocialValue;
		m_fTeamToShow = m_uCurrentTeamValue;
		
		m_fHealthToShowIncFactor = 0;
		m_fSocialToShowIncFactor = 0;
		m_fTeamToShowIncFactor = 0;
		
		m_bAnimatePlayerValue = false;
		
		if (SomethingToDoToday())
		{
			NotificationsHandler.NotifyNow();
		}
		
		// Adjust pearl prices on platforms other than Android and iOS
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// Off-mobile prices become 10% of the configured value, rounded down: 5000 becomes
			// 500, 500 becomes 50, and 10 becomes 1. Any value below 10 becomes 0. This runs after
			// loading, on each Awake.
			m_uBonusLevelCost = Mathf.FloorToInt (m_uBonusLevelCost * 0.10f);
			m_uNewDayCost = Mathf.FloorToInt (m_uNewDayCost * 0.10f);
			m_uHutUpgradeCost = Mathf.FloorToInt (m_uHutUpgradeCost * 0.10f);
			m_uBonusOnGame = Mathf.FloorToInt (m_uBonusOnGame * 0.10f);
			m_uRetryImmunityCost = Mathf.FloorToInt (m_uRetryImmunityCost * 0.10f);
			m_uDocUrgencePrice = Mathf.FloorToInt (m_uDocUrgencePrice * 0.10f);
			m_uStrategyCost = Mathf.FloorToInt (m_uStrategyCost * 0.10f);
		}
	}


	void Update()
	{
		if (m_bAdventureStarted == true)
		{
			if (m_eCurrentDayStatus == DayState.WaitForDay)
			{
				// Compares calendar dates, not elapsed time, so a new day begins at local midnight
				// after the night was closed, even if only minutes have passed.
				DateTime todayDate = DateTime.Now;

				// Check if a new day must be start
				if (todayDate.Year > m_oLastDay.Year || (todayDate.Year == m_oLastDay.Year && todayDate.DayOfYear > m_oLastDay.DayOfYear) )
				{
					NextDay();

					GameObject lAdventureUI = GameObject.Find("AdventureUI");

					if (lAdventureUI != null)
					{
						lAdventureUI.BroadcastMessage("BeginTransitionFromNightToDay", SendMessageOptions.DontRequireReceiver);
						MoPubAndroid.destroyBanner ();
					}
				}
			}

			// Force a message on each iteration to send the pearl count from global to adventure
			gameObject.SendMessage ("SendPearlCountToAdventure");
		}

		if (m_bAnimatePlayerValue == true)
		{
			m_fHealthToShow += m_fHealthToShowIncFactor * Time.deltaTime;
			m_fSocialToShow += m_fSocialToShowIncFactor * Time.deltaTime;
			m_fTeamToShow += m_fTeamToShowIncFactor * Time.deltaTime;

			// The clamp stops the shown value at the target instead of overshooting it in the last
			// frame.
			if (m_fHealthToShowIncFactor > 0)
				m_fHealthToShow = Mathf.Min(m_fHealthToShow, m_uCurrentHealthValue);
			else
				m_fHealthToShow = Mathf.Max(m_fHealthToShow, m_uCurrentHealthValue);				

			if (m_fSocialToShowIncFactor > 0)
				m_fSocialToShow = Mathf.Min(m_fSocialToShow, m_uCurrentSocialValue);
			else
				m_fSocialToShow = Mathf.Max(m_fSocialToShow, m_uCurrentSocialValue);									

			if (m_fTeamToShowIncFactor > 0)
				m_fTeamToShow = Mathf.Min(m_fTeamToShow, m_uCurrentTeamValue);
			else
				m_fTeamToShow = Mathf.Max(m_fTeamToShow, m_uCurrentTeamValue);

			// The animation stops only when all three truncated values match their targets.
			if (m_uCurrentHealthValue == (int)m_fHealthToShow &&
				m_uCurrentSocialValue == (int)m_fSocialToShow &&
				m_uCurrentTeamValue == (int)m_fTeamToShow)
			{
				m_bAnimatePlayerValue = false;
			}
		}
	}
	

	public void AnimateValue()
	{
		// While an animation runs, new calls keep the old speed and direction. Only the clamp in
		// Update follows the new target.
		if (m_bAnimatePlayerValue == false)
		{
			// The difference is halved, so the display moves at that many units per second and
			// reaches the target in about 2 seconds. Health from 40 to 60 moves at 10 per second.
			m_fHealthToShowIncFactor = (m_uCurrentHealthValue - (int)m_fHealthToShow) / 2.0f;
			m_fSocialToShowIncFactor = (m_uCurrentSocialValue - (int)m_fSocialToShow) / 2.0f;
			m_fTeamToShowIncFactor = (m_uCurrentTeamValue - (int)m_fTeamToShow) / 2.0f;

			m_bAnimatePlayerValue = true;
		}
	}



	public bool IsAdventureStarted()
	{
		return m_bAdventureStarted;
	}


	public void StartAdventure(string a_sPlayerName, int a_uPlayerLevel, AdvTeam a_eInitialTeam)
	{
		NotificationsHandler.NotifyNow();
		
		m_eInitialTeam = a_eInitialTeam;
		m_eCurrentTeam = m_eInitialTeam;

		m_uYellowTeamPlayerCount = 5;
		m_uRedTeamPlayerCount = 5;
		m_uMergeTeamPlayerCount = 0;

		m_PlayerMustBeEliminated = false;

		m_bAdventureStarted = true;
		
		m_sPlayerName = a_sPlayerName;
		m_uPlayerLevel = a_uPlayerLevel;
		m_uCurrentHealthValue = GetComponent<CharacterCarac>().GetPlayerMaxHealth(m_sPlayerName, m_uPlayerLevel);
		m_uCurrentSocialValue = GetComponent<CharacterCarac>().GetPlayerMaxSocial(m_sPlayerName, m_uPlayerLevel);
		// Team value doubles as the percentage chance that the team wins when the player loses
		// (see SetChallengeResult). Red starts at 30 and Yellow at 70.
		m_uCurrentTeamValue = 30; // Default team value for red team
		m_PlayerDie = false;

		if (a_eInitialTeam == AdvTeam.Yellow)
				m_uCurrentTeamValue = 70;

		m_uHutLevel = 1;
		m_uFireLevel = 1;
		m_bHutBroken = false;
		m_bBonusLevelCanBePlay = false;

		// Set the team
		int rIndex = 0;
		int yIndex = 0;

		// The player is id 0 in slot 0 of their own team. Every removal test uses > 0, so the
		// player is never picked or marked eliminated there.
		if (a_eInitialTeam == AdvTeam.Red)
		{
			// The player is the first one
			m_aTeamRed[0] = 0;
			rIndex = 1;
		}
		else
		{
			m_aTeamYellow[0] = 0;
			yIndex = 1;
		}

		// Ids 1 to 9 are split at random, with each team capped at 5. When red is full, the
		// comparison fails and the id goes to yellow. When yellow is full, the id is forced into
		// red, so the split always ends 5 and 5.
		for (int i = 1; i < 10; i++)
		{
			float rnd = UnityEngine.Random.value;

			if ((rnd < 0.5f && rIndex < 5) || yIndex == 5)
			{
				m_aTeamRed[rIndex] = i;
				rIndex++;
			}
			else
			{
				m_aTeamYellow[yIndex] = i;
				yIndex++;
			}
		}

		// Animate value reset
		m_fHealthToShow = m_uCurrentHealthValue;	
		m_fSocialToShow = m_uCurrentSocialValue;
		m_fTeamToShow = m_uCurrentTeamValue;
		
		m_fHealthToShowIncFactor = 0;
		m_fSocialToShowIncFactor = 0;
		m_fTeamToShowIncFactor = 0;
		
		m_bAnimatePlayerValue = false;

		gameObject.SendMessage ("ResetShowTuto");
		
		// A new adventure opens directly in Actions, skipping the day event of day 0.
		m_eCurrentDayStatus = DayState.Actions;

		m_NextChallenge = string.Empty;
		m_PreviousChallenge = string.Empty;

		SaveAdventure();
	}


	// Reset the adventure status to allow start a new one
	public void ClearAdventure()
	{
		// Only the flag and the day are reset. Awake ignores the other saved values while the flag
		// is 0.
		m_bAdventureStarted = false;
		m_uPresentDay = 0;

		gameObject.SendMessage ("ResetShowTuto");

		SaveAdventure();
		NotificationsHandler.CancelAll ();
		NotificationsHandler.UnNotify();
	}

	// Save all adventure data (if it's used)
	public void SaveAdventure()
	{
		//Set notification on each save
		if (SomethingToDoToday())
		{
			NotificationsHandler.NotifyNow();
		}
		
		PlayerPrefs.SetInt("AdventureStatus" + m_uAdventureId, Convert.ToInt32(m_bAdventureStarted));
		
		PlayerPrefs.SetInt("PresentDay" + m_uAdventureId, m_uPresentDay);
		PlayerPrefs.SetInt("HutLevel" + m_uAdventureId, Convert.ToInt32(m_uHutLevel));
		PlayerPrefs.SetInt("HutBroken" + m_uAdventureId, Convert.ToInt32(m_bHutBroken));
		PlayerPrefs.SetInt("FireLevel" + m_uAdventureId, Convert.ToInt32(m_uFireLevel));
		PlayerPrefs.SetInt("DayStatus" + m_uAdventureId, Convert.ToInt32(m_eCurrentDayStatus));

		PlayerPrefs.SetString("LastDay" + m_uAdventureId, m_oLastDay.ToString("d"));

		PlayerPrefs.SetInt("ActionLeft" + m_uAdventureId, (int)m_uActionLeft);

		PlayerPrefs.SetInt("HealthValue" + m_uAdventureId, m_uCurrentHealthValue);
		PlayerPrefs.SetInt("SocialValue" + m_uAdventureId, m_uCurrentSocialValue);
		PlayerPrefs.SetInt("TeamValue" + m_uAdventureId, m_uCurrentTeamValue);

		PlayerPrefs.SetString("PlayerName" + m_uAdventureId, m_sPlayerName);
		PlayerPrefs.SetInt("PlayerLevel" + m_uAdventureId, m_uPlayerLevel);

		PlayerPrefs.SetInt("BonusPlayerLevel" + m_uAdventureId, Convert.ToInt32(m_bPlayerBuyBonusTry));

		PlayerPrefs.SetInt("InitialTeam" + m_uAdventureId, Convert.ToInt32(m_eInitialTeam));
		PlayerPrefs.SetInt("CurrentTeam" + m_uAdventureId, Convert.ToInt32(m_eCurrentTeam));

		PlayerPrefs.SetInt("RedTeamCount" + m_uAdventureId, (int)m_uRedTeamPlayerCount);
		PlayerPrefs.SetInt("YellowTeamCount" + m_uAdventureId, (int)m_uYellowTeamPlayerCount);
		PlayerPrefs.SetInt("MergeTeamCount" + m_uAdventureId, (int)m_uMergeTeamPlayerCount);

		for (int i = 0; i < 5; i++)
		{
			PlayerPrefs.SetInt("RedTeamPlayer" + i + "ID" + m_uAdventureId, m_aTeamRed[i]);
			PlayerPrefs.SetInt("YellowTeamPlayer" + i + "ID" + m_uAdventureId, m_aTeamYellow[i]);
		}

		PlayerPrefs.SetString("NextChallenge" + m_uAdventureId, m_NextChallenge);
		PlayerPrefs.SetString("PreviousChallenge" + m_uAdventureId, m_PreviousChallenge);
		PlayerPrefs.SetInt("ChallengeWin" + m_uAdventureId, Convert.ToInt32(m_ChallengeWin));
		PlayerPrefs.SetInt("ChallengeTeamWin" + m_uAdventureId, Convert.ToInt32(m_TeamChallengeWin));
		PlayerPrefs.SetInt("ChallengeTeamWinShare" + m_uAdventureId, Convert.ToInt32(m_TeamChallengeWinShare));
		PlayerPrefs.SetInt("MustBeElimitaded" + m_uAdventureId, Convert.ToInt32(m_PlayerMustBeEliminated));
		PlayerPrefs.SetInt("Reward" + m_uAdventureId, m_Reward);
	}
	

	// Day status
	public int GetPresentDay()
	{
		return m_uPresentDay;
	}
	
	public void NextDay()
	{
		m_uPresentDay++;
		m_eCurrentDayStatus = DayState.DayEvent;

		m_bBonusLevelCanBePlay = false; // If the game is quit with pseudo pearl then quit the game, pseudo pearl are lost

		m_uActionLeft = (uint)m_uMaxAction;
	}

	public void AfterDayEvent()
	{
		m_eCurrentDayStatus = DayState.AfterDayEvent;
	}

	public void GoToActionPhase()
	{
		m_eCurrentDayStatus = DayState.Actions;
	}
	
	public bool SomethingToDoToday()
	{
		// True in every started state except WaitForDay, including Night.
		return  m_bAdventureStarted && m_eCurrentDayStatus != DayState.WaitForDay? true : false;
	}

	public bool IsNight()
	{
		return (m_eCurrentDayStatus == DayState.WaitForDay || m_eCurrentDayStatus == DayState.Night) ? true : false;
	}

	public DayState GetDayState()
	{
		return m_eCurrentDayStatus;
	}

	public void NextDayEvent()
	{
		switch (m_eCurrentDayStatus)
		{
			case DayState.DayEvent:
				m_eCurrentDayStatus = DayState.Actions;
				m_uActionLeft = (uint)m_uMaxAction;
				break;
				
			case DayState.Actions:
				ResetChallenge();
				// Day 0 is even, so days alternate Immunity, Comfort, Immunity, and so on. Only
				// the Immunity branch checks m_uDayOfFinal, so FinalResult is reached only if that
				// day is even; 16 qualifies.
				if (m_uPresentDay % 2 == 0)
					m_eCurrentDayStatus = DayState.Immunity;
				else
					m_eCurrentDayStatus = DayState.Comfort;
				break;
				
			case DayState.Comfort:
				m_eCurrentDayStatus = DayState.ComfortResult;
				break;
				
			case DayState.ComfortResult:
				m_eCurrentDayStatus = DayState.Night;
				break;
				
			case DayState.Immunity:
				if (GetPresentDay() == m_uDayOfFinal)
					m_eCurrentDayStatus = DayState.FinalResult;
				else
					m_eCurrentDayStatus = DayState.Council;
				break;
				
			case DayState.Council:
				if (!m_PlayerMustBeEliminated)
					m_eCurrentDayStatus = DayState.Night;
				else
					m_eCurrentDayStatus = DayState.Eliminated;
				break;
				
			case DayState.Night:
				// This timestamp is what Update compares against to decide when the next day
				// starts.
				m_oLastDay = DateTime.Now;
				NotificationsHandler.ScheduleNotifiy();
				m_eCurrentDayStatus = DayState.WaitForDay;
				break;
				
			case DayState.FinalResult:
				m_eCurrentDayStatus = DayState.Eliminated;
				m_PlayerMustBeEliminated = true;
				break;
		}
	}
		
	// Get health value
	public int GetHealthValue()
	{
		return m_uCurrentHealthValue;
	}

	public float GetHealthToShow()
	{
		return m_fHealthToShow;
	}
	
	// Set the new health value
	public void SetHealthValue(int a_uCurrentHealthValue)
	{
		m_uCurrentHealthValue = a_uCurrentHealthValue;

		if (m_uCurrentHealthValue < m_uMinHealthBeforeDie)
			m_PlayerDie = true;
	}
	
	public bool IsPlayerDie()
	{
		return m_PlayerDie;
	}
	

	public void PlayerResurection()
	{
		m_PlayerDie = false;
		// Resurrection sets health to 30. If that is below m_uMinHealthBeforeDie, the next
		// SetHealthValue marks the player dead again.
		m_uCurrentHealthValue = 30;

		if (m_eCurrentDayStatus == DayState.AfterDayEvent)
			GoToActionPhase ();
		
		AnimateValue ();
		SaveAdventure();
	}

	// Get social value
	public int GetSocialValue()
	{
		return m_uCurrentSocialValue;
	}

	public float GetSocialToShow()
	{
		return m_fSocialToShow;
	}
	
	// Set the new social value
	public void SetSocialValue(int a_uCurrentSocialValue)
	{
		m_uCurrentSocialValue = a_uCurrentSocialValue;
	}
	
	
	// Get team value
	public int GetTeamValue()
	{
		return m_uCurrentTeamValue;
	}

	public float GetTeamToShow()
	{
		return m_fTeamToShow;
	}
	
	// Set the new team value
	public void SetTeamValue(int a_uCurrentTeamValue)
	{
		m_uCurrentTeamValue = a_uCurrentTeamValue;
	}
	
	public AdvTeam GetInitialTeam()
	{
		return m_eInitialTeam;
	}
	
	public AdvTeam GetCurrentTeam()
	{
		return m_eCurrentTeam;
	}

	public void GotoMergeTeam()
	{
		m_eCurrentTeam = AdvTeam.Merge;
	}

	// Get player name
	public string GetPlayerName()
	{
		return m_sPlayerName;
	}
	
	public int GetPlayerIndex()
	{
		return GetComponent<CharacterCarac>().IdToIndex(m_sPlayerName);
	}

	// Get player level
	public int GetPlayerLevel()
	{
		return m_uPlayerLevel;
	}

	// Hut and Fire
	public uint GetHutLevel()
	{
		// A broken hut reports 0 but keeps its stored level, so RepairHut restores the previous
		// size.
		if (m_bHutBroken)
			return 0;
		
		return m_uHutLevel;
	}
	
	public void DestroyHut()
	{
		m_bHutBroken = true;
	}
	
	public void RepairHut()
	{
		m_bHutBroken = false;

		m_uCurrentSocialValue += m_uSocialGainOnFireHutUpgrade;
		m_uCurrentSocialValue = Mathf.Min(100, m_uCurrentSocialValue);
		AnimateValue ();
	}
	
	public void IncreaseHutSize()
	{		
		// Hut and fire levels are capped at 3. Each upgrade also adds social value, capped at 100.
		m_uHutLevel = (uint)Mathf.Min(3, m_uHutLevel + 1);

		m_uCurrentSocialValue += m_uSocialGainOnFireHutUpgrade;
		m_uCurrentSocialValue = Mathf.Min(100, m_uCurrentSocialValue);
		AnimateValue ();
	}
	
	public uint GetFireLevel()
	{
		return m_uFireLevel;
	}
	
	public void TurnFireOff()
	{
		m_uFireLevel = 0;
	}
	
	public void DecreaseFireLevel(int decreaseValue)
	{
		// Done in long so a decrease larger than the level clamps to 0 instead of wrapping.
		m_uFireLevel = (uint)Mathf.Max(0, (long) m_uFireLevel - decreaseValue);
	}

	public void IncreaseFireLevel()
	{
		m_uFireLevel = (uint)Mathf.Min(3, m_uFireLevel + 1);
	}
	

	// Pearl count
	public uint GetPearlCount()
	{
		return m_uPearlCount;
	}
		
	public void SynchronizePearlCount(uint a_uPearlCount)
	{
		m_uPearlCount = a_uPearlCount;
	}

	public void AddPearlCount(uint a_uPearlCount)
	{
		uint newCount = m_uPearlCount + a_uPearlCount;
		gameObject.SendMessage ("NewPearlCountFromAdventure", newCount);
	}

	public void RemovePearlCount(uint a_uPearlCount)
	{
		// The subtraction is done in long and clamped at 0, so a cost above the balance gives 0
		// instead of wrapping a uint. The result is only sent out; m_uPearlCount changes when
		// SynchronizePearlCount is called.
		uint newCount = (uint)Mathf.Max(0, (long)m_uPearlCount - a_uPearlCount);
		gameObject.SendMessage ("NewPearlCountFromAdventure", newCount);
	}
	
	// Action
	public uint GetActionLeft()
	{
		return m_uActionLeft;
	}

	public void AddAction(int actionCount)
	{
		m_uActionLeft += (uint)actionCount;
	}

	public void RemoveAction(int actionCount)
	{
		m_uActionLeft -= (uint)actionCount;
	}

	// Bonus
	public bool CanPlayBonus()
	{
		if (m_bBonusLevelCanBePlay || m_bPlayerBuyBonusTry)
			return true;
		else
			return false;
	}
	
	public void PlayerPlayBonus()
	{
		if (m_bBonusLevelCanBePlay)
			m_bBonusLevelCanBePlay = false;
		else
			m_bPlayerBuyBonusTry = false;

		SaveAdventure();
	}
	
	public void BuyBonusGame()
	{
		RemovePearlCount((uint)m_uBonusLevelCost);

		m_bPlayerBuyBonusTry = true;

		SaveAdventure();
	}
	
	// Day
	public void BuyNextDay()
	{
		// Advances the day at once, without waiting for midnight.
		RemovePearlCount((uint)m_uNewDayCost);
	
		NextDay();

		SaveAdventure();
		NotificationsHandler.UnNotify();
	}
	
	// Team count
	public void RedTeamLoosePlayer()
	{
		m_uRedTeamPlayerCount--;
	}
	
	public uint GetRedTeamPlayerCount()
	{
		return m_uRedTeamPlayerCount;
	}
	
	public void YellowTeamLoosePlayer()
	{
		m_uYellowTeamPlayerCount--;
	}
	
	public uint GetYellowTeamPlayerCount()
	{
		return m_uYellowTeamPlayerCount;
	}

	public AdvTeam BestTeamAtMerge()
	{
		// A tie goes to Yellow.
		if (m_uRedTeamPlayerCount > m_uYellowTeamPlayerCount)
			return AdvTeam.Red;
		else
			return AdvTeam.Yellow;
	}

	public void MergeTeam()
	{
		// Team arrays are left as they are. Merge removals scan both arrays and decrement only the
		// merge count.
		m_uMergeTeamPlayerCount = m_uYellowTeamPlayerCount + m_uRedTeamPlayerCount;
		m_uYellowTeamPlayerCount = 0;
		m_uRedTeamPlayerCount = 0;
		m_eCurrentTeam = AdvTeam.Merge;
	}

	public uint GetCurrentTeamCount()
	{
		switch(m_eCurrentTeam)
		{
		case AdvTeam.Yellow:
			return m_uYellowTeamPlayerCount;

		case AdvTeam.Red:
			return m_uRedTeamPlayerCount;

		case AdvTeam.Merge:
			return m_uMergeTeamPlayerCount;

		default:
			return 0;
		}
	}
	
	public int GetRemovablePlayerId(int index)
	{
		int id = 0;
		// Looks up the player's own team, as ApplyElimination does. An unknown team value
		// returns 0.
		switch(m_eCurrentTeam)
		{
		case AdvTeam.Yellow:
			id = GetRemovableYellowPlayerId(ref index);
			break;
			
		case AdvTeam.Red:
			id = GetRemovableRedPlayerId(ref index);
			break;
			
		case AdvTeam.Merge:
			id = GetRemovableMergePlayerId(ref index);
			break;
		}

		return id;
	}
	
	public int GetRemovableRedPlayerId(ref int index)
	{
		// index is 1-based among living members (value > 0), in array order. Slots holding -1
		// (eliminated) or 0 (the player) are skipped. Returns 0 when index is 0 or larger than the
		// number of living members.
		for (int i=0; i <= 4; i++)
		{
			if (m_aTeamRed[i] > 0)
			{
				index = index - 1;
				if (index == 0)
					return m_aTeamRed[i];
			}
		}
		return 0;
	}
	
	public int GetRemovableYellowPlayerId(ref int index)
	{
		for (int i=0; i <= 4; i++)
		{
			if (m_aTeamYellow[i] > 0)
			{
				index = index - 1;
				if (index == 0)
					return m_aTeamYellow[i];
			}
		}
		return 0;
	}
	
	public int GetRemovableMergePlayerId(ref int index)
	{
		// index is passed by ref so the yellow scan continues the count left over from red. With 3
		// living red players and index 4, red ends with index 1, and the first living yellow
		// player is returned.
		int id = GetRemovableRedPlayerId(ref index);
		if (id == 0)
			id = GetRemovableYellowPlayerId(ref index);
		
		return id;
	}


	// Challenge
	public string GetNextChallenge()
	{
		return m_NextChallenge;
	}

	public string GetPreviousChallenge()
	{
		return m_PreviousChallenge;
	}

	public void ResetChallenge()
	{
		m_NextChallenge = string.Empty;
	}

	public void SetNextChallenge(string next)
	{
		m_NextChallenge = next;
		m_PreviousChallenge = m_NextChallenge;
	}

	// Reward : If challenge win : reward else : 0; The number of reward depend on the challenge type
	// Win : the player win the challenge
	// Immunity : true if the challenge is immunity
	public void SetChallengeResult(int Reward, bool Win, bool Immunity)
	{
		// Runs only while a challenge is set. ResetChallenge at the end clears it, so a second
		// result for the same challenge is ignored.
		if (m_NextChallenge != string.Empty)
		{
			m_ChallengeWin = Win;
			m_Reward = Reward;
			m_TeamChallengeWin = false;
			m_TeamChallengeWinShare = false;
			m_PlayerMustBeEliminated = false;
	
			// If the player has lost and has a good team 
			if (!m_ChallengeWin && m_eCurrentTeam != AdvTeam.Merge)
			{
				float rnd = UnityEngine.Random.value * 100;
				// Team rescue chance is team value in percent: a value of 30 gives about a 30%
				// chance. It is never tried after the merge.
				if (rnd <= m_uCurrentTeamValue)
				{
					m_TeamChallengeWin = true;
					
					// Win team and win share the price
					if (!Immunity)
					{
						// Sharing the prize is only rolled for non-immunity challenges, with
						// social value as the percentage chance.
						rnd = UnityEngine.Random.value * 100;
						if (rnd <= m_uCurrentSocialValue)
						{
							m_TeamChallengeWinShare = true;
						}
					}
				}
			}
	
			m_PlayerMustBeEliminated = false;
	
			// The player has lost his immunity challenge, so he can be eliminat
			if (Immunity && !m_ChallengeWin && !m_TeamChallengeWin)
			{
				// No elimination is decided on the final day; FinalResult handles the ending.
				if (GetPresentDay() == m_uDayOfFinal)
					m_PlayerMustBeEliminated = false;
				else
				{
					// And with some social value he can be rescued
					float rnd = UnityEngine.Random.value * 100;
					// Social value is the percentage chance of being rescued. With social 40,
					// elimination happens on about 60% of rolls.
					if (rnd > m_uCurrentSocialValue)
						m_PlayerMustBeEliminated = true;
				}
			}

			ResetChallenge();
			SaveAdventure();
		}
	}
	
	public bool IsChallengeWin()
	{
		return m_ChallengeWin;
	}
	
	public bool IsChallengeWinByTeam()
	{
		return m_TeamChallengeWin;
	}
	
	public bool IsChallengeWinByTeamAndShare()
	{
		return m_TeamChallengeWinShare;
	}
	
	public int ComfortReward()
	{
		return m_Reward;
	}
	
	public bool IsPlayerMustBeEliminated()
	{
		return m_PlayerMustBeEliminated;
	}

	public void ApplyElimination(int ToEliminate)
	{
		switch(m_eCurrentTeam)
		{
		case AdvTeam.Red:
			RemoveRedPlayer(ToEliminate);
			break;
			
		case AdvTeam.Yellow:
			RemoveYellowPlayer(ToEliminate);
			break;
			
		case AdvTeam.Merge:
			RemoveMergePlayer(ToEliminate);
			break;
		}
	}

	/// <summary>
	/// Removes the first living opponent; after the merge, the first living red then yellow player.
	/// </summary>
	public void EliminateOther() // This is used for emergency teleport
	{
		switch(m_eCurrentTeam)
		{
		case AdvTeam.Red:
			RemoveYellowPlayer(1);
			break;
			
		case AdvTeam.Yellow:
			RemoveRedPlayer(1);
			break;
			
		case AdvTeam.Merge:
			RemoveMergePlayer(1);
			break;
		}
	}

	private void RemoveRedPlayer(int ToEliminate)
	{
		// Only the index-th living member is marked -1; the count is decremented once. If fewer
		// members are alive, nothing changes.
		for (int i=0; i < 5; i++)
		{
			if (m_aTeamRed[i] > 0)
			{
				ToEliminate--;
				if (ToEliminate == 0)
				{
					m_aTeamRed[i] = -1;
					m_uRedTeamPlayerCount--;
					return;
				}
			}
		}
	}

	private void RemoveYellowPlayer(int ToEliminate)
	{
		for (int i=0; i < 5; i++)
		{
			if (m_aTeamYellow[i] > 0)
			{
				ToEliminate--;
				if (ToEliminate == 0)
				{
					m_aTeamYellow[i] = -1;
					m_uYellowTeamPlayerCount--;
					return;
				}
			}
		}
	}

	private void RemoveMergePlayer(int ToEliminate)
	{
		// Red is scanned before yellow, matching the order of GetRemovableMergePlayerId, so the
		// same index selects the same player in both.
		for (int i=0; i < 5; i++)
		{
			if (m_aTeamRed[i] > 0)
			{
				ToEliminate--;
				if (ToEliminate == 0)
				{
					m_aTeamRed[i] = -1;
					m_uMergeTeamPlayerCount--;
					return;
				}
			}
		}

		for (int i=0; i < 5; i++)
		{
			if (m_aTeamYellow[i] > 0)
			{
				ToEliminate--;
				if (ToEliminate == 0)
				{
					m_aTeamYellow[i] = -1;
					m_uMergeTeamPlayerCount--;
					return;
				}
			}
		}
	}

	public void BuyARetry()
	{
		m_PlayerMustBeEliminated = false;
		// Putting the state back to Immunity lets the immunity challenge be replayed. No pearls
		// are taken here.
		m_eCurrentDayStatus = DayState.Immunity;

		SaveAdventure();
	}
}
