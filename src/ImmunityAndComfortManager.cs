/*
 * Picks the mini-game for an adventure day and sets the score the player must reach to win it, in
 * either an immunity or a comfort flavour. Awake caches three components from the "GameData"
 * object, so it must run before either Select method. Each Select method follows the same path. It
 * reuses or randomly draws a challenge name and stores it back in AdventureData. It then derives a
 * difficulty from player level and day, turns that into a score target, and pushes the target,
 * health-based modifiers and reward into GameData before saving. The result comes back as a
 * ChallengeDesc.
 */
using UnityEngine;
using System;

public class ImmunityAndComfortManager : MonoBehaviour 
{
	// Difficulties for immunity
	public int[] m_DifficultyLevel0;
	public int[] m_DifficultyLevel1;
	public int[] m_DifficultyLevel2;
	public int[] m_DifficultyLevel3;
	
	// Scores to achieve for each game and difficulties
	public int[] m_ParkourScore;
	public int[] m_CliffScore;
	public int[] m_UnderwaterScore;
	public int[] m_BalanceScore;
	public int[] m_SurfScore;
	public int[] m_RiverScore;
	public int[] m_FruitJuiceScore;

	private AdventureData m_oAdventureData;
	private GameData m_oGameData;
	private CharacterCarac m_oCharacterData;

	/// <summary>
	/// Base comfort reward; the difficulty is subtracted from it, so base 20 at difficulty 3 gives
	/// 17.
	/// </summary>
	public int m_ComfortBaseReward = 20;
	
	/// <summary>
	/// Set at the start of each Select method and copied into the returned ChallengeDesc.
	/// </summary>
	private bool m_bImmunity;
	
	/// <summary>
	/// Result of a Select call: the mode, a localisation text id, the target score and the reward.
	/// </summary>
	public struct ChallengeDesc
	{
		public bool m_Immunity;
		public string m_ChallengeNameTextId;
		public int m_ScoreToGo;
		public int m_Reward;
	}
	
	void Awake()
	{
	    m_oAdventureData = GameObject.Find( "GameData" ).GetComponent<AdventureData>();
		m_oGameData = GameObject.Find( "GameData" ).GetComponent<GameData>();
        m_oCharacterData = GameObject.Find("GameData").GetComponent<CharacterCarac>();
	}
	
	// Adventure Challenge			
	public ChallengeDesc SelectImmunityChallenge()
	{
		m_bImmunity = true;
		
		// Select Challenge
		string Challenge = m_oAdventureData.GetNextChallenge();
		string lPreviousChallenge = m_oAdventureData.GetPreviousChallenge();
		
		// A challenge already stored as next is kept as is, so repeated calls for the same day
		// return the same game.
		if(Challenge == string.Empty)
		{
			// Select new challenge
			int random_challenge_number = 3;
	
			// The pool grows with the day: 3 options up to day 2, 4 on day 3, 5 on days 4 and 5, 6
			// from day 6. Random.Range with ints excludes its max, so on day 4 cases 0 to 4 can be
			// drawn.
			if(m_oAdventureData.GetPresentDay() > 2)
				random_challenge_number++;
	
			if(m_oAdventureData.GetPresentDay() > 3)
				random_challenge_number++;
	
			if(m_oAdventureData.GetPresentDay() > 5)
				random_challenge_number++;
	
			int random_challenge = UnityEngine.Random.Range(0,random_challenge_number);
	
			switch(random_challenge)
			{
			case 0:
				Challenge = "Run";
				// Each case swaps to another game when the draw repeats the previous challenge, so
				// the same game never comes up twice in a row.
				if(lPreviousChallenge == "Run")
					Challenge = "Swim";
				break;
	
			case 1:
				Challenge = "Swim";
				if(lPreviousChallenge == "Swim")
				{
					if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
						Challenge = "RiverCrossing";
					else
						Challenge = "FruitJuice";
				}
				break;
	
			case 2:
				// On Android and iPhone, FruitJuice takes the place of RiverCrossing in this slot.
				if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
				{
					Challenge = "RiverCrossing";
					if(lPreviousChallenge == "RiverCrossing")
						Challenge = "Surf";
				}
				else
				{
					Challenge = "FruitJuice";
					if(lPreviousChallenge == "FruitJuice")
						Challenge = "RiverCrossing";
				}
				break;
	
			case 3:
				Challenge = "RiverCrossing";
				if(lPreviousChallenge == "RiverCrossing")
					Challenge = "Surf";
				break;
	
			case 4:
				Challenge = "Surf";
				if(lPreviousChallenge == "Surf")
					Challenge = "CliffJumping";
				break;
	
			case 5:
				Challenge = "CliffJumping";
				if(lPreviousChallenge == "CliffJumping")
					Challenge = "Run";
				break;
	
			}
	
			// On the final day Balance overrides whatever was drawn.
			if (m_oAdventureData.GetPresentDay() == m_oAdventureData.m_uDayOfFinal)
				Challenge = "Balance";
				
			// Stored before scoring, so later calls take the early branch above.
			m_oAdventureData.SetNextChallenge(Challenge);
		}
		
		int Difficulty = GetDifficulty();
        int ScoreToGo = GetScoreToGo(Challenge, Difficulty);
        int healthvalue = m_oAdventureData.GetHealthValue();
        m_oGameData.SetPlayerCharacteristics(m_oCharacterData.GetNormalizeGameModifier(healthvalue), m_oGameData.GetPlayerLevel());
        
        // Immunity challenges pass a reward of 0 to GameData, while the desc still reports base
        // minus difficulty.
        m_oGameData.SetAdventureChallengeInfo(ScoreToGo, true, 0);
        m_oAdventureData.SaveAdventure();
        
        ChallengeDesc challengeDesc = new ChallengeDesc();
			
		challengeDesc.m_Immunity = m_bImmunity;
		challengeDesc.m_ChallengeNameTextId = ChallengeNameToStringId(Challenge);
		challengeDesc.m_ScoreToGo = ScoreToGo;
		
		// Reward
       	challengeDesc.m_Reward = m_ComfortBaseReward - Difficulty;
       	
		return challengeDesc;
	}
	
	
	// Adventure Challenge			
	public ChallengeDesc SelectComfortChallenge()
	{
		m_bImmunity = false;
		
		// Select Challenge
		string Challenge = m_oAdventureData.GetNextChallenge();
		string lPreviousChallenge = m_oAdventureData.GetPreviousChallenge();
		
		if(Challenge == string.Empty)
		{
			// Select new challenge
			int random_challenge_number = 3;
	
			// The comfort pool is smaller: 3 options up to day 3, then 4. It has no final-day
			// override.
			if(m_oAdventureData.GetPresentDay() > 3)
				random_challenge_number++;
	
			int random_challenge = UnityEngine.Random.Range(0,random_challenge_number);
	
			switch(random_challenge)
			{
			case 0:
				Challenge = "Run";
				if(lPreviousChallenge == "Run")
					Challenge = "Swim";
				break;
	
			case 1:
				Challenge = "Swim";
				if(lPreviousChallenge == "Swim")
				{
					if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
						Challenge = "Surf";
					else
						Challenge = "FruitJuice";
				}
				break;
	
			case 2:
				if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
				{
					Challenge = "Surf";
					if(lPreviousChallenge == "Surf")
						Challenge = "Run";
				}
				else
				{
					Challenge = "FruitJuice";
					if(lPreviousChallenge == "FruitJuice")
						Challenge = "Surf";
				}
				break;	
			case 3:
				Challenge = "Surf";
				if(lPreviousChallenge == "Surf")
					Challenge = "Run";
				break;
			}
			
			m_oAdventureData.SetNextChallenge(Challenge);
		}
		
		int Difficulty = GetDifficulty();
		int ScoreToGo = GetScoreToGo(Challenge, Difficulty);
		int healthvalue = m_oAdventureData.GetHealthValue();
        m_oGameData.SetPlayerCharacteristics(m_oCharacterData.GetNormalizeGameModifier(healthvalue), m_oGameData.GetPlayerLevel());
		      
        // Unlike the immunity path, the comfort reward is passed on to GameData here.
        m_oGameData.SetAdventureChallengeInfo(ScoreToGo, false, (m_ComfortBaseReward - Difficulty));
        m_oAdventureData.SaveAdventure();
        
        ChallengeDesc challengeDesc = new ChallengeDesc();
			
		challengeDesc.m_Immunity = m_bImmunity;
		challengeDesc.m_ChallengeNameTextId = ChallengeNameToStringId(Challenge);
		challengeDesc.m_ScoreToGo = ScoreToGo;
		
		// Reward
       	challengeDesc.m_Reward = m_ComfortBaseReward - Difficulty;
       	
		return challengeDesc;
	}

	/// <summary>
	/// Indexes the array for the player level (0 to 3) with the day minus one, so day 1 reads
	/// element 0. Any other level yields difficulty 0. The arrays must hold an entry for every day
	/// that can be reached.
	/// </summary>
	public int GetDifficulty()
	{
		int PlayerLevel = m_oAdventureData.GetPlayerLevel();

		// Get difficulty
		int Difficulty = 0;
		switch(PlayerLevel)
		{
			case 0:
				Difficulty = m_DifficultyLevel0[m_oAdventureData.GetPresentDay() - 1];
				break;
			case 1:
				Difficulty = m_DifficultyLevel1[m_oAdventureData.GetPresentDay() - 1];
				break;
			case 2:
				Difficulty = m_DifficultyLevel2[m_oAdventureData.GetPresentDay() - 1];
				break;
			case 3:
				Difficulty = m_DifficultyLevel3[m_oAdventureData.GetPresentDay() - 1];
				break;
		}
		return Difficulty;
	}

	// Internal methods
	private int GetScoreToGo(string Challenge, int Difficulty)
	{
		// The difficulty is used directly as an index into the score array of the chosen game, so
		// each array needs an entry for every difficulty the level tables contain. An unknown name
		// returns 0.
		if(Challenge == "Run")
			return m_ParkourScore[Difficulty];

		if(Challenge == "Swim")
			return m_UnderwaterScore[Difficulty];
		
		if(Challenge == "FruitJuice")
			return m_FruitJuiceScore[Difficulty];
		
		if(Challenge == "RiverCrossing")
			return m_RiverScore[Difficulty];
		
		if(Challenge == "CliffJumping")
			return m_CliffScore[Difficulty];
		
		if(Challenge == "Surf")
			return m_SurfScore[Difficulty];
		
		if(Challenge == "Balance")
			return m_BalanceScore[Difficulty];
			
		return 0;
	}

	/// <summary>
	/// Maps the internal challenge name to a localisation text id; an unknown name returns an empty
	/// string.
	/// </summary>
	private string ChallengeNameToStringId(string Challenge)
	{
		if(Challenge == "Run")
			return "MiniGame_Parkour";
		
		if(Challenge == "Swim")
			return "MiniGame_Underwater";
		
		if(Challenge == "FruitJuice")
			return "MiniGame_FruitJuice";
		
		if(Challenge == "RiverCrossing")
			return "MiniGame_RiverCrossing";
		
		if(Challenge == "CliffJumping")
			return "MiniGame_CliffJumping";
		
		if(Challenge == "Surf")
			return "MiniGame_Surfing";
		
		if(Challenge == "Balance")
			return "MiniGame_Balance";
			
		return string.Empty;
	}
}
