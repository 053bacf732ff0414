/*
 * Keeps player progress alive across scene loads: the high-score tables and best scores of eight
 * mini-games, the pearl balances, 16 achievements, tutorial flags, ad and music settings, and the
 * state of the adventure challenge. Awake loads everything from PlayerPrefs, and most setters
 * write back straight away. Update runs a repeating connection test to keep InternetReachability
 * current. OnGUI works through a queue of banners: GetNextAchievementToShow picks a pending entry,
 * AchievementAnimator plays the "Achievement" clip, and the banner is drawn while the clip runs.
 * When the clip stops, that entry's pending flag is cleared. Score updates overwrite slot 0 of a
 * table and then move it upward with SortHScoreArray.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GameData : MonoBehaviour
{
	/// <summary>
	/// Its animation plays the "Achievement" clip, and OnGUI reads its transform.localPosition.x as
	/// a fraction of screen height to lift the banner.
	/// </summary>
	public UnityEngine.GameObject AchievementAnimator;

	/// <summary>
	/// Indexed by achievement number (0..15) to pick the banner icon.
	/// </summary>
	public UnityEngine.Texture2D[] AchievementScreens;

	/// <summary>
	/// Icon drawn instead of an achievement icon when CurrentShowAchievement equals
	/// FakeAchIndexForObj.
	/// </summary>
	public UnityEngine.Texture2D ObjectifComplete;

	public UnityEngine.Texture2D AchievementBg;

	/// <summary>
	/// True while a connection-test cycle is running; Update clears it when the
	/// InternetTimeBetweenReping countdown expires.
	/// </summary>
	public bool InternetCheckBegin;

	/// <summary>
	/// Seconds left in the current test cycle; Update resets it to 20 whenever a new cycle starts.
	/// </summary>
	public float InternetTimeBetweenReping = 20f;

	/// <summary>
	/// Last known reachability; kept unchanged while the test status is Undetermined or any status
	/// not listed in Update.
	/// </summary>
	public bool InternetReachability;

	/// <summary>
	/// Only gates the start of a new test cycle; turning it off does not end a cycle already
	/// running.
	/// </summary>
	private bool EnableTestConnection = true;

	private GameMode CurrentGameMode = GameMode.Scoring;

	private bool FirstTimeOnMainMenu = true;

	private uint CurrentPlayerLevel = 1u;

	private float CurrentPlayerHealthMultiplier = 1f;

	/// <summary>
	/// Written into high-score entries as the holder's name and checked by IsPlayerFemale.
	/// </summary>
	private string PlayerName = "Robert";

	private bool BenjaminUnlock;

	private bool ComfortBonus;

	/// <summary>
	/// Held as uint but stored in PlayerPrefs as int under "PearlsCount".
	/// </summary>
	private uint DiamondCount;

	/// <summary>
	/// Running total already credited through UpdateTapjoyCounter, stored under
	/// "TapjoyPearlsCount".
	/// </summary>
	private uint DiamondTapjoyCount;

	/// <summary>
	/// Best scores are floats in memory but saved as truncated ints, so after a reload they come
	/// back as whole numbers.
	/// </summary>
	private float MG01_BestScore;

	private float MG02_BestScore;

	private float MG03_BestScore;

	private float MG04_BestScore;

	private float MG05_BestScore;

	private float MG06_BestScore;

	private float MG07_BestScore;

	private float MG08_BestScore;

	/// <summary>
	/// Each table starts with five zero-score entries under default names; Awake replaces each
	/// score from PlayerPrefs and replaces the name only when the stored score is above 0.
	/// </summary>
	private UnityScript.Lang.Array MG01_AllScores = new UnityScript.Lang.Array(new object[]{new HScoreStruct(0, "Robert"), new HScoreStruct(0, "Sonia"), new HScoreStruct(0, "Stephanie"), new HScoreStruct(0, "Thomas"), new HScoreStruct(0, "Benjamin")});

	private UnityScript.Lang.Array MG02_AllScores = new UnityScript.Lang.Array(new object[]{new HScoreStruct(0, "Robert"), new HScoreStruct(0, "Sonia"), new HScoreStruct(0, "Stephanie"), new HScoreStruct(0, "Thomas"), new HScoreStruct(0, "Benjamin")});

	private UnityScript.Lang.Array MG03_AllScores = new UnityScript.Lang.Array(new object[]{new HScoreStruct(0, "Robert"), new HScoreStruct(0, "Sonia"), new HScoreStruct(0, "Stephanie"), new HScoreStruct(0, "Thomas"), new HScoreStruct(0, "Benjamin")});

	private UnityScript.Lang.Array MG04_AllScores = new UnityScript.Lang.Array(new object[]{new HScoreStruct(0, "Robert"), new HScoreStruct(0, "Sonia"), new HScoreStruct(0, "Stephanie"), new HScoreStruct(0, "Thomas"), new HScoreStruct(0, "Benjamin")});

	private UnityScript.Lang.Array MG05_AllScores = new UnityScript.Lang.Array(new object[]{new HScoreStruct(0, "Robert"), new HScoreStruct(0, "Sonia"), new HScoreStruct(0, "Stephanie"), new HScoreStruct(0, "Thomas"), new HScoreStruct(0, "Benjamin")});

	private UnityScript.Lang.Array MG06_AllScores = new UnityScript.Lang.Array(new object[]{new HScoreStruct(0, "Robert"), new HScoreStruct(0, "Sonia"), new HScoreStruct(0, "Stephanie"), new HScoreStruct(0, "Thomas"), new HScoreStruct(0, "Benjamin")});

	private UnityScript.Lang.Array MG07_AllScores = new UnityScript.Lang.Array(new object[]{new HScoreStruct(0, "Robert"), new HScoreStruct(0, "Sonia"), new HScoreStruct(0, "Stephanie"), new HScoreStruct(0, "Thomas"), new HScoreStruct(0, "Benjamin")});

	private UnityScript.Lang.Array MG08_AllScores = new UnityScript.Lang.Array(new object[]{new HScoreStruct(0, "Robert"), new HScoreStruct(0, "Sonia"), new HScoreStruct(0, "Stephanie"), new HScoreStruct(0, "Thomas"), new HScoreStruct(0, "Benjamin")});

	/// <summary>
	/// Both arrays are sized 16 in Awake: AllAchievement marks unlocked achievements,
	/// AchievementToShow marks banners still waiting to be shown.
	/// </summary>
	private bool[] AllAchievement;

	private bool[] AchievementToShow;

	/// <summary>
	/// -1 means no banner is active, FakeAchIndexForObj means the objective banner, and any other
	/// value indexes AchievementScreens and AchievementToShow.
	/// </summary>
	private int CurrentShowAchievement;

	private UnityEngine.GUIStyle AchievementTextStyle;

	private string AchievementText;

	private string ObjectiveText;

	public UnityEngine.GUISkin SkinUI;

	/// <summary>
	/// Set by IsObjectiveComplete and consumed, then cleared, by GetNextAchievementToShow.
	/// </summary>
	private bool MustShowObjectifComplete;

	/// <summary>
	/// Kept outside 0..15 so the objective banner can never be mistaken for a real achievement
	/// index.
	/// </summary>
	private int FakeAchIndexForObj = 100;

	private string SceneToLoad = string.Empty;

	private int AdventureTargetScore;

	private int AdventureComfortReward;

	private bool ImmunityChallenge;

	private bool ObjectiveDone;

	/// <summary>
	/// One flag for each of 8 tutorials; a missing key loads as true.
	/// </summary>
	private bool[] ShowTuto;

	/// <summary>
	/// One-shot flag: ActivateSpeedBonus sets it and CanUseBonus reads and clears it.
	/// </summary>
	private bool CanUseSpeedBonus;

	private bool NeedShowPub = true;

	private bool NeedMusic = true;

	/// <summary>
	/// Runs a single bubble pass that lifts only the entry in slot 0; the other four slots must
	/// already be in order. Walking i from 1 to 4, it swaps slots i-1 and i while the lower entry
	/// BestThan the upper one, and stops at the first pair that does not swap. For example, if slot
	/// 0 beats slots 1 and 2 but not slot 3, it ends in slot 2. The table needs at least five
	/// entries.
	/// </summary>
	public virtual void SortHScoreArray(UnityScript.Lang.Array scoreTable)
	{
		var isDone = false;
		var i = 1;
		var entry = default(HScoreStruct);
		var nextEntry = default(HScoreStruct);
		// The loop has no early exit beyond isDone, so at most four swaps happen.
		while (!isDone && i < 5)
		{
			entry = (HScoreStruct)scoreTable[i - 1];
			nextEntry = (HScoreStruct)scoreTable[i];
			if (entry.BestThan(nextEntry))
			{
				scoreTable[i] = entry;
				scoreTable[i - 1] = nextEntry;
				i++;
			}
			else
			{
				isDone = true;
			}
		}
	}

	public virtual void RestartTestConnection()
	{
		EnableTestConnection = true;
	}

	public virtual void StopTestConnection()
	{
		EnableTestConnection = false;
	}

	/// <summary>
	/// A two-state poll. When idle and enabled, it forces a new test and starts a 20-second window.
	/// During the window it polls the result on every frame. When the window ends, it goes idle, so
	/// the next frame starts a fresh test if testing is still enabled.
	/// </summary>
	public virtual void Update()
	{
		if (!InternetCheckBegin)
		{
			if (EnableTestConnection)
			{
				InternetCheckBegin = true;
				InternetTimeBetweenReping = 20f;
				// Passing true forces Unity to start a new connection test; the calls without an
				// argument below only read that test's status.
				UnityEngine.Network.TestConnection(true);
			}
		}
		else
		{
			var connectionStatus = default(UnityEngine.ConnectionTesterStatus);
			connectionStatus = UnityEngine.Network.TestConnection();
			// Undetermined means the test is still running, so the previous reachability value is
			// kept.
			if (connectionStatus == UnityEngine.ConnectionTesterStatus.Undetermined)
			{
			}
			else if (connectionStatus == UnityEngine.ConnectionTesterStatus.Error)
			{
				InternetReachability = false;
			}
			else if (connectionStatus == UnityEngine.ConnectionTesterStatus.PublicIPIsConnectable || connectionStatus == UnityEngine.ConnectionTesterStatus.PublicIPPortBlocked || connectionStatus == UnityEngine.ConnectionTesterStatus.PublicIPNoServerStarted || connectionStatus == UnityEngine.ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted || connectionStatus == UnityEngine.ConnectionTesterStatus.LimitedNATPunchthroughSymmetric || connectionStatus == UnityEngine.ConnectionTesterStatus.NATpunchthroughFullCone || connectionStatus == UnityEngine.ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone)
			{
				InternetReachability = true;
			}
			// Counts down only while a cycle is active; with the default 20 seconds, a new test
			// starts roughly every 20 seconds.
			InternetTimeBetweenReping -= UnityEngine.Time.deltaTime;
			if (InternetTimeBetweenReping <= 0)
			{
				InternetCheckBegin = false;
			}
		}
	}

	/// <summary>
	/// Runs once, when the object is created. DontDestroyOnLoad keeps this single instance through
	/// scene changes, so every scene reads the same state. A key missing from PlayerPrefs yields 0
	/// or the given default.
	/// </summary>
	public virtual void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		var i = default(uint);
		var someObject = default(HScoreStruct);
		// The keys are the prefix plus the slot number, e.g. "MG03AllScore2" and
		// "MG03AllScoreName2" for slot 2 of table 3. An entry is a struct, so it is copied out,
		// changed and written back.
		for (i = 0u; i < 5; i += 1)
		{
			someObject = (HScoreStruct)MG01_AllScores[(int)i];
			someObject.Score = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("MG01AllScore", i.ToString()));
			if (someObject.Score > 0)
			{
				someObject.Name = UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition("MG01AllScoreName", i.ToString()));
			}
			MG01_AllScores[(int)i] = someObject;
			someObject = (HScoreStruct)MG02_AllScores[(int)i];
			someObject.Score = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("MG02AllScore", i.ToString()));
			if (someObject.Score > 0)
			{
				someObject.Name = UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition("MG02AllScoreName", i.ToString()));
			}
			MG02_AllScores[(int)i] = someObject;
			someObject = (HScoreStruct)MG03_AllScores[(int)i];
			someObject.Score = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("MG03AllScore", i.ToString()));
			if (someObject.Score > 0)
			{
				someObject.Name = UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition("MG03AllScoreName", i.ToString()));
			}
			MG03_AllScores[(int)i] = someObject;
			someObject = (HScoreStruct)MG04_AllScores[(int)i];
			someObject.Score = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("MG04AllScore", i.ToString()));
			if (someObject.Score > 0)
			{
				someObject.Name = UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition("MG04AllScoreName", i.ToString()));
			}
			MG04_AllScores[(int)i] = someObject;
			someObject = (HScoreStruct)MG05_AllScores[(int)i];
			someObject.Score = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("MG05AllScore", i.ToString()));
			if (someObject.Score > 0)
			{
				someObject.Name = UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition("MG05AllScoreName", i.ToString()));
			}
			MG05_AllScores[(int)i] = someObject;
			someObject = (HScoreStruct)MG06_AllScores[(int)i];
			someObject.Score = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("MG06AllScore", i.ToString()));
			if (someObject.Score > 0)
			{
				someObject.Name = UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition("MG06AllScoreName", i.ToString()));
			}
			MG06_AllScores[(int)i] = someObject;
			someObject = (HScoreStruct)MG07_AllScores[(int)i];
			someObject.Score = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("MG07AllScore", i.ToString()));
			if (someObject.Score > 0)
			{
				someObject.Name = UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition("MG07AllScoreName", i.ToString()));
			}
			MG07_AllScores[(int)i] = someObject;
			someObject = (HScoreStruct)MG08_AllScores[(int)i];
			someObject.Score = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("MG08AllScore", i.ToString()));
			if (someObject.Score > 0)
			{
				someObject.Name = UnityEngine.PlayerPrefs.GetString(RuntimeServices.op_Addition("MG08AllScoreName", i.ToString()));
			}
			MG08_AllScores[(int)i] = someObject;
		}
		// Best scores are stored apart from the five-entry tables, under "MGxxScore".
		MG01_BestScore = UnityEngine.PlayerPrefs.GetInt("MG01Score");
		MG02_BestScore = UnityEngine.PlayerPrefs.GetInt("MG02Score");
		MG03_BestScore = UnityEngine.PlayerPrefs.GetInt("MG03Score");
		MG04_BestScore = UnityEngine.PlayerPrefs.GetInt("MG04Score");
		MG05_BestScore = UnityEngine.PlayerPrefs.GetInt("MG05Score");
		MG06_BestScore = UnityEngine.PlayerPrefs.GetInt("MG06Score");
		MG07_BestScore = UnityEngine.PlayerPrefs.GetInt("MG07Score");
		MG08_BestScore = UnityEngine.PlayerPrefs.GetInt("MG08Score");
		AllAchievement = new bool[16];
		AchievementToShow = new bool[16];
		CurrentShowAchievement = -1;
		var j = default(uint);
		// Unlock state comes from "ACH0".."ACH15", and any value above 0 counts as unlocked.
		// Pending flags start false, so achievements unlocked in earlier sessions do not show
		// their banner again.
		for (j = 0u; j < 16; j += 1)
		{
			AllAchievement[(int)j] = false;
			AchievementToShow[(int)j] = false;
			var achValue = default(int);
			achValue = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("ACH", j.ToString()));
			if (achValue > 0)
			{
				AllAchievement[(int)j] = true;
			}
		}
		DiamondCount = (uint)UnityEngine.PlayerPrefs.GetInt("PearlsCount");
		DiamondTapjoyCount = (uint)UnityEngine.PlayerPrefs.GetInt("TapjoyPearlsCount", 0);
		BenjaminUnlock = UnityEngine.PlayerPrefs.GetInt("BenjaminUnlock") != 0;
		// These default to 1, so on a fresh install ads and music are on.
		NeedShowPub = UnityEngine.PlayerPrefs.GetInt("NeedShowPub", 1) != 0;
		NeedMusic = UnityEngine.PlayerPrefs.GetInt("NeedMusic", 1) != 0;
		ShowTuto = new bool[8];
		j = 0u;
		while (j < 8)
		{
			ShowTuto[(int)j] = UnityEngine.PlayerPrefs.GetInt(RuntimeServices.op_Addition("ShowTuto", j.ToString()), 1) != 0;
			j++;
		}
		var FirstLaunch = default(int);
		// On the first run (key missing, so 1), 6000 pearls are granted through AddDiamond, which
		// also saves the balance. The flag is then set to 0 so later launches skip the grant.
		FirstLaunch = UnityEngine.PlayerPrefs.GetInt("FirstLaunch", 1);
		if (FirstLaunch == 1)
		{
			AddDiamond(6000u);
			UnityEngine.PlayerPrefs.SetInt("FirstLaunch", 0);
		}
	}

	/// <summary>
	/// Copies the style so that later changes to the caller's instance do not change the banner
	/// text.
	/// </summary>
	public virtual void RecieveStyleFromTextManager(UnityEngine.GUIStyle aAchievementTextStyle)
	{
		AchievementTextStyle = new UnityEngine.GUIStyle(aAchievementTextStyle);
	}

	public virtual void RecieveTextFromTextManager(string aAchievementText)
	{
		AchievementText = aAchievementText;
	}

	public virtual void RecieveTextFromTextManagerObj(string aObjectiveText)
	{
		ObjectiveText = aObjectiveText;
	}

	/// <summary>
	/// Runs for every GUI event, so a banner is drawn several times per frame. The banner is half
	/// the screen wide and has a 4.16:1 aspect; on a 1024-wide screen it is 512 by about 123. The
	/// icon fills the left 1/4.16 of it (about 123 px square), and the label fills the rest.
	/// </summary>
	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = SkinUI;
		var AcheivementScreenSize = new UnityEngine.Vector2((UnityEngine.Screen.width * 0.5f), ((UnityEngine.Screen.width * 0.5f) / 4.16f));
		// With no style yet, this asks the TextManager component on this object to send one back,
		// presumably through RecieveStyleFromTextManager. The request repeats on every call until
		// a style arrives.
		if (RuntimeServices.EqualityOperator(AchievementTextStyle, null))
		{
			GetComponent("TextManager").SendMessage("GameDataRequireStyle");
		}
		UnityEngine.GUI.depth = 0;
		if (CurrentShowAchievement != -1)
		{
			// While the clip plays, the banner is drawn. When it stops, the real achievement's
			// pending flag is cleared and the slot is freed, so the next call can pick the next
			// banner.
			if (AchievementAnimator.animation.isPlaying)
			{
				var achievementTmpTexture = ObjectifComplete;
				var achievementTmpText = ObjectiveText;
				if (CurrentShowAchievement != FakeAchIndexForObj)
				{
					achievementTmpTexture = AchievementScreens[CurrentShowAchievement];
					achievementTmpText = AchievementText;
				}
				var bannerPos = new UnityEngine.Vector2((UnityEngine.Screen.width - AcheivementScreenSize.x) / 2f, UnityEngine.Screen.height - AcheivementScreenSize.y);
				// The banner sits at the bottom centre and moves up by Screen.height times the
				// animator's local x, so animating x from 0 to about the banner's height ratio
				// slides it into view.
				var UpValue = UnityEngine.Screen.height * AchievementAnimator.transform.localPosition.x;
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(bannerPos.x, bannerPos.y - UpValue, AcheivementScreenSize.x, AcheivementScreenSize.y), AchievementBg);
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(bannerPos.x, bannerPos.y - UpValue, AcheivementScreenSize.x / 4.16f, AcheivementScreenSize.y), achievementTmpTexture);
				UnityEngine.GUI.Label(new UnityEngine.Rect((bannerPos.x + AcheivementScreenSize.x / 4.16f), (bannerPos.y - UpValue), (AcheivementScreenSize.x - (AcheivementScreenSize.x / 4.16f)), AcheivementScreenSize.y), achievementTmpText, AchievementTextStyle);
			}
			else
			{
				if (CurrentShowAchievement != FakeAchIndexForObj)
				{
					AchievementToShow[CurrentShowAchievement] = false;
				}
				CurrentShowAchievement = -1;
			}
		}
		else
		{
			// Selection and Play happen here, so drawing starts on the next OnGUI call.
			CurrentShowAchievement = (int)GetNextAchievementToShow();
			if (CurrentShowAchievement != -1)
			{
				AchievementAnimator.animation.Play("Achievement");
			}
		}
	}

	public virtual void SetAdventureMode()
	{
		CurrentGameMode = GameMode.Adventure;
	}

	public virtual void SetScoringMode()
	{
		CurrentGameMode = GameMode.Scoring;
	}

	public virtual GameMode GetGameMode()
	{
		return CurrentGameMode;
	}

	public virtual void SetShowSplash(bool showSplashState)
	{
		FirstTimeOnMainMenu = showSplashState;
	}

	public virtual bool ShowSplash()
	{
		return FirstTimeOnMainMenu;
	}

	public virtual void SetPlayerCharacteristics(float playerHealthMultiplier, uint playerLevel)
	{
		CurrentPlayerLevel = playerLevel;
		CurrentPlayerHealthMultiplier = playerHealthMultiplier;
	}

	public virtual uint GetPlayerLevel()
	{
		return CurrentPlayerLevel;
	}

	public virtual float GetPlayerHealthMultiplier()
	{
		return CurrentPlayerHealthMultiplier;
	}

	public virtual string GetPlayerName()
	{
		return PlayerName;
	}

	public virtual void SetPlayerName(string newName)
	{
		PlayerName = newName;
	}

	/// <summary>
	/// True only for these two exact names, with case counting.
	/// </summary>
	public virtual bool IsPlayerFemale()
	{
		return PlayerName == "Sonia" || PlayerName == "Stephanie";
	}

	public virtual bool isConfortBonusActive()
	{
		return ComfortBonus;
	}

	public virtual void SetConfortBonusActivateState(bool confortBonusStatus)
	{
		ComfortBonus = confortBonusStatus;
	}

	public virtual uint GetDiamondCount()
	{
		return DiamondCount;
	}

	/// <summary>
	/// Only the in-memory values are cleared; PlayerPrefs keeps the old counts until the next
	/// AddDiamond saves.
	/// </summary>
	public virtual void ResetDiamondCount()
	{
		DiamondCount = 0;
		DiamondTapjoyCount = 0;
	}

	/// <summary>
	/// Adds to the balance, checks the thresholds 10000, 25000, 50000 and 99999 for achievements 0
	/// to 3, then saves both counters. UnlockAchievement ignores achievements that are already
	/// unlocked, so passing a threshold again queues nothing. For example, going from 9000 to 11000
	/// unlocks only achievement 0. Callers use AddDiamond(0) to save and recheck after setting
	/// DiamondCount directly.
	/// </summary>
	public virtual void AddDiamond(uint diamond)
	{
		DiamondCount += diamond;
		if (DiamondCount >= 10000)
		{
			UnlockAchievement(0);
		}
		if (DiamondCount >= 25000)
		{
			UnlockAchievement(1);
		}
		if (DiamondCount >= 50000)
		{
			UnlockAchievement(2);
		}
		if (DiamondCount >= 99999)
		{
			UnlockAchievement(3);
		}
		UnityEngine.PlayerPrefs.SetInt("PearlsCount", (int)DiamondCount);
		UnityEngine.PlayerPrefs.SetInt("TapjoyPearlsCount", (int)DiamondTapjoyCount);
		UnityEngine.PlayerPrefs.Save();
	}

	/// <summary>
	/// Delivered by SendMessage to every component on this same GameObject that has a
	/// SynchronizePearlCount method.
	/// </summary>
	public virtual void SendPearlCountToAdventure()
	{
		gameObject.SendMessage("SynchronizePearlCount", DiamondCount);
	}

	/// <summary>
	/// Replaces the balance outright; AddDiamond(0) then saves it and rechecks the pearl
	/// achievements.
	/// </summary>
	public virtual void NewPearlCountFromAdventure(uint pearlcount)
	{
		DiamondCount = pearlcount;
		AddDiamond(0);
	}

	public virtual bool BenjaminIsUnlock()
	{
		return BenjaminUnlock;
	}

	/// <summary>
	/// Sets and saves the unlock flag, deducts 25000 pearls, then saves the new balance through
	/// AddDiamond(0).
	/// </summary>
	public virtual void UnlockBenjamin()
	{
		BenjaminUnlock = true;
		UnityEngine.PlayerPrefs.SetInt("BenjaminUnlock", System.Convert.ToInt32(BenjaminUnlock));
		DiamondCount -= 25000;
		AddDiamond(0);
	}

	/// <summary>
	/// Only clears the flag; the pearl balance is left unchanged.
	/// </summary>
	public virtual void RelockBenjamin()
	{
		BenjaminUnlock = false;
		UnityEngine.PlayerPrefs.SetInt("BenjaminUnlock", System.Convert.ToInt32(BenjaminUnlock));
	}

	public virtual float GetBestScoreMG01()
	{
		return MG01_BestScore;
	}

	/// <summary>
	/// Index must be 0..4, and the cast to int means a bad value fails inside the array lookup.
	/// </summary>
	public virtual int GetScoreMG01(uint Index)
	{
		var someObject = (HScoreStruct)MG01_AllScores[(int)Index];
		return someObject.Score;
	}

	public virtual string GetScoreNameMG01(uint Index)
	{
		var someObject = (HScoreStruct)MG01_AllScores[(int)Index];
		return someObject.Name;
	}

	/// <summary>
	/// Saves the truncated int and keeps the full float in memory until the next reload.
	/// </summary>
	public virtual void SetBestScoreMG01(float newScore)
	{
		UnityEngine.PlayerPrefs.SetInt("MG01Score", (int)newScore);
		UnityEngine.PlayerPrefs.Save();
		MG01_BestScore = newScore;
	}

	/// <summary>
	/// A score of exactly 0 is ignored. Otherwise, if the new score is at least the score in slot
	/// 0, it replaces that entry under PlayerName, is moved up by SortHScoreArray, and all five
	/// slots are rewritten to PlayerPrefs. The return value depends only on the best score: ties
	/// count, so a new 50 against a best of 50 returns true and saves again.
	/// </summary>
	public virtual bool UpdateBestScoreMG01(float newScore)
	{
		if (newScore == 0)
		{
			return false;
		}
		var entry = default(HScoreStruct);
		var i = default(uint);
		entry = (HScoreStruct)MG01_AllScores[0];
		if (newScore >= entry.Score)
		{
			entry.Score = (int)newScore;
			entry.Name = PlayerName;
			MG01_AllScores[0] = entry;
			SortHScoreArray(MG01_AllScores);
			// All five slots are rewritten because the sort may have moved any of them; Save is
			// called only later, in SetBestScoreMG01.
			for (i = 0u; i < 5; i += 1)
			{
				entry = (HScoreStruct)MG01_AllScores[(int)i];
				UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("MG01AllScore", i.ToString()), entry.Score);
				UnityEngine.PlayerPrefs.SetString(RuntimeServices.op_Addition("MG01AllScoreName", i.ToString()), entry.Name);
			}
		}
		if (newScore >= MG01_BestScore)
		{
			SetBestScoreMG01(newScore);
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Accessors for MG02, same as MG01 but using the MG02 table and keys.
	/// </summary>
	public virtual float GetBestScoreMG02()
	{
		return MG02_BestScore;
	}

	public virtual int GetScoreMG02(uint Index)
	{
		var someObject = (HScoreStruct)MG02_AllScores[(int)Index];
		return someObject.Score;
	}

	public virtual string GetScoreNameMG02(uint Index)
	{
		var someObject = (HScoreStruct)MG02_AllScores[(int)Index];
		return someObject.Name;
	}

	public virtual void SetBestScoreMG02(float newScore)
	{
		UnityEngine.PlayerPrefs.SetInt("MG02Score", (int)newScore);
		UnityEngine.PlayerPrefs.Save();
		MG02_BestScore = newScore;
	}

	/// <summary>
	/// Same insert-sort-save steps as UpdateBestScoreMG01, applied to the MG02 table and keys.
	/// </summary>
	public virtual bool UpdateBestScoreMG02(float newScore)
	{
		if (newScore == 0)
		{
			return false;
		}
		var entry = default(HScoreStruct);
		var i = default(uint);
		entry = (HScoreStruct)MG02_AllScores[0];
		if (newScore >= entry.Score)
		{
			entry.Score = (int)newScore;
			entry.Name = PlayerName;
			MG02_AllScores[0] = entry;
			SortHScoreArray(MG02_AllScores);
			for (i = 0u; i < 5; i += 1)
			{
				entry = (HScoreStruct)MG02_AllScores[(int)i];
				UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("MG02AllScore", i.ToString()), entry.Score);
				UnityEngine.PlayerPrefs.SetString(RuntimeServices.op_Addition("MG02AllScoreName", i.ToString()), entry.Name);
			}
		}
		if (newScore >= MG02_BestScore)
		{
			SetBestScoreMG02(newScore);
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual float GetBestScoreMG03()
	{
		return MG03_BestScore;
	}

	public virtual int GetScoreMG03(uint Index)
	{
		var someObject = (HScoreStruct)MG03_AllScores[(int)Index];
		return someObject.Score;
	}

	public virtual string GetScoreNameMG03(uint Index)
	{
		var someObject = (HScoreStruct)MG03_AllScores[(int)Index];
		return someObject.Name;
	}

	public virtual void SetBestScoreMG03(float newScore)
	{
		UnityEngine.PlayerPrefs.SetInt("MG03Score", (int)newScore);
		UnityEngine.PlayerPrefs.Save();
		MG03_BestScore = newScore;
	}

	/// <summary>
	/// Same logic as UpdateBestScoreMG01, applied to MG03.
	/// </summary>
	public virtual bool UpdateBestScoreMG03(float newScore)
	{
		if (newScore == 0)
		{
			return false;
		}
		var entry = default(HScoreStruct);
		var i = default(uint);
		entry = (HScoreStruct)MG03_AllScores[0];
		if (newScore >= entry.Score)
		{
			entry.Score = (int)newScore;
			entry.Name = PlayerName;
			MG03_AllScores[0] = entry;
			SortHScoreArray(MG03_AllScores);
			for (i = 0u; i < 5; i += 1)
			{
				entry = (HScoreStruct)MG03_AllScores[(int)i];
				UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("MG03AllScore", i.ToString()), entry.Score);
				UnityEngine.PlayerPrefs.SetString(RuntimeServices.op_Addition("MG03AllScoreName", i.ToString()), entry.Name);
			}
		}
		if (newScore >= MG03_BestScore)
		{
			SetBestScoreMG03(newScore);
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual float GetBestScoreMG04()
	{
		return MG04_BestScore;
	}

	public virtual int GetScoreMG04(uint Index)
	{
		var someObject = (HScoreStruct)MG04_AllScores[(int)Index];
		return someObject.Score;
	}

	public virtual string GetScoreNameMG04(uint Index)
	{
		var someObject = (HScoreStruct)MG04_AllScores[(int)Index];
		return someObject.Name;
	}

	public virtual void SetBestScoreMG04(float newScore)
	{
		UnityEngine.PlayerPrefs.SetInt("MG04Score", (int)newScore);
		UnityEngine.PlayerPrefs.Save();
		MG04_BestScore = newScore;
	}

	/// <summary>
	/// Same logic as UpdateBestScoreMG01, applied to MG04.
	/// </summary>
	public virtual bool UpdateBestScoreMG04(float newScore)
	{
		if (newScore == 0)
		{
			return false;
		}
		var entry = default(HScoreStruct);
		var i = default(uint);
		entry = (HScoreStruct)MG04_AllScores[0];
		if (newScore >= entry.Score)
		{
			entry.Score = (int)newScore;
			entry.Name = PlayerName;
			MG04_AllScores[0] = entry;
			SortHScoreArray(MG04_AllScores);
			for (i = 0u; i < 5; i += 1)
			{
				entry = (HScoreStruct)MG04_AllScores[(int)i];
				UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("MG04AllScore", i.ToString()), entry.Score);
				UnityEngine.PlayerPrefs.SetString(RuntimeServices.op_Addition("MG04AllScoreName", i.ToString()), entry.Name);
			}
		}
		if (newScore >= MG04_BestScore)
		{
			SetBestScoreMG04(newScore);
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual float GetBestScoreMG05()
	{
		return MG05_BestScore;
	}

	public virtual int GetScoreMG05(uint Index)
	{
		var someObject = (HScoreStruct)MG05_AllScores[(int)Index];
		return someObject.Score;
	}

	public virtual string GetScoreNameMG05(uint Index)
	{
		var someObject = (HScoreStruct)MG05_AllScores[(int)Index];
		return someObject.Name;
	}

	public virtual void SetBestScoreMG05(float newScore)
	{
		UnityEngine.PlayerPrefs.SetInt("MG05Score", (int)newScore);
		UnityEngine.PlayerPrefs.Save();
		MG05_BestScore = newScore;
	}

	/// <summary>
	/// Same logic as UpdateBestScoreMG01, applied to MG05.
	/// </summary>
	public virtual bool UpdateBestScoreMG05(float newScore)
	{
		if (newScore == 0)
		{
			return false;
		}
		var entry = default(HScoreStruct);
		var i = default(uint);
		entry = (HScoreStruct)MG05_AllScores[0];
		if (newScore >= entry.Score)
		{
			entry.Score = (int)newScore;
			entry.Name = PlayerName;
			MG05_AllScores[0] = entry;
			SortHScoreArray(MG05_AllScores);
			for (i = 0u; i < 5; i += 1)
			{
				entry = (HScoreStruct)MG05_AllScores[(int)i];
				UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("MG05AllScore", i.ToString()), entry.Score);
				UnityEngine.PlayerPrefs.SetString(RuntimeServices.op_Addition("MG05AllScoreName", i.ToString()), entry.Name);
			}
		}
		if (newScore >= MG05_BestScore)
		{
			SetBestScoreMG05(newScore);
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual float GetBestScoreMG06()
	{
		return MG06_BestScore;
	}

	public virtual int GetScoreMG06(uint Index)
	{
		var someObject = (HScoreStruct)MG06_AllScores[(int)Index];
		return someObject.Score;
	}

	public virtual string GetScoreNameMG06(uint Index)
	{
		var someObject = (HScoreStruct)MG06_AllScores[(int)Index];
		return someObject.Name;
	}

	public virtual void SetBestScoreMG06(float newScore)
	{
		UnityEngine.PlayerPrefs.SetInt("MG06Score", (int)newScore);
		UnityEngine.PlayerPrefs.Save();
		MG06_BestScore = newScore;
	}

	/// <summary>
	/// Same logic as UpdateBestScoreMG01, applied to MG06.
	/// </summary>
	public virtual bool UpdateBestScoreMG06(float newScore)
	{
		if (newScore == 0)
		{
			return false;
		}
		var entry = default(HScoreStruct);
		var i = default(uint);
		entry = (HScoreStruct)MG06_AllScores[0];
		if (newScore >= entry.Score)
		{
			entry.Score = (int)newScore;
			entry.Name = PlayerName;
			MG06_AllScores[0] = entry;
			SortHScoreArray(MG06_AllScores);
			for (i = 0u; i < 5; i += 1)
			{
				entry = (HScoreStruct)MG06_AllScores[(int)i];
				UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("MG06AllScore", i.ToString()), entry.Score);
				UnityEngine.PlayerPrefs.SetString(RuntimeServices.op_Addition("MG06AllScoreName", i.ToString()), entry.Name);
			}
		}
		if (newScore >= MG06_BestScore)
		{
			SetBestScoreMG06(newScore);
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual float GetBestScoreMG07()
	{
		return MG07_BestScore;
	}

	public virtual int GetScoreMG07(uint Index)
	{
		var someObject = (HScoreStruct)MG07_AllScores[(int)Index];
		return someObject.Score;
	}

	public virtual string GetScoreNameMG07(uint Index)
	{
		var someObject = (HScoreStruct)MG07_AllScores[(int)Index];
		return someObject.Name;
	}

	public virtual void SetBestScoreMG07(float newScore)
	{
		UnityEngine.PlayerPrefs.SetInt("MG07Score", (int)newScore);
		UnityEngine.PlayerPrefs.Save();
		MG07_BestScore = newScore;
	}

	/// <summary>
	/// Same logic as UpdateBestScoreMG01, applied to MG07.
	/// </summary>
	public virtual bool UpdateBestScoreMG07(float newScore)
	{
		if (newScore == 0)
		{
			return false;
		}
		var entry = default(HScoreStruct);
		var i = default(uint);
		entry = (HScoreStruct)MG07_AllScores[0];
		if (newScore >= entry.Score)
		{
			entry.Score = (int)newScore;
			entry.Name = PlayerName;
			MG07_AllScores[0] = entry;
			SortHScoreArray(MG07_AllScores);
			for (i = 0u; i < 5; i += 1)
			{
				entry = (HScoreStruct)MG07_AllScores[(int)i];
				UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("MG07AllScore", i.ToString()), entry.Score);
				UnityEngine.PlayerPrefs.SetString(RuntimeServices.op_Addition("MG07AllScoreName", i.ToString()), entry.Name);
			}
		}
		if (newScore >= MG07_BestScore)
		{
			SetBestScoreMG07(newScore);
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual float GetBestScoreMG08()
	{
		return MG08_BestScore;
	}

	public virtual int GetScoreMG08(uint Index)
	{
		var someObject = (HScoreStruct)MG08_AllScores[(int)Index];
		return someObject.Score;
	}

	public virtual string GetScoreNameMG08(uint Index)
	{
		var someObject = (HScoreStruct)MG08_AllScores[(int)Index];
		return someObject.Name;
	}

	public virtual void SetBestScoreMG08(float newScore)
	{
		UnityEngine.PlayerPrefs.SetInt("MG08Score", (int)newScore);
		UnityEngine.PlayerPrefs.Save();
		MG08_BestScore = newScore;
	}

	/// <summary>
	/// Same logic as UpdateBestScoreMG01, applied to MG08.
	/// </summary>
	public virtual bool UpdateBestScoreMG08(float newScore)
	{
		if (newScore == 0)
		{
			return false;
		}
		var entry = default(HScoreStruct);
		var i = default(uint);
		entry = (HScoreStruct)MG08_AllScores[0];
		if (newScore >= entry.Score)
		{
			entry.Score = (int)newScore;
			entry.Name = PlayerName;
			MG08_AllScores[0] = entry;
			SortHScoreArray(MG08_AllScores);
			for (i = 0u; i < 5; i += 1)
			{
				entry = (HScoreStruct)MG08_AllScores[(int)i];
				UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("MG08AllScore", i.ToString()), entry.Score);
				UnityEngine.PlayerPrefs.SetString(RuntimeServices.op_Addition("MG08AllScoreName", i.ToString()), entry.Name);
			}
		}
		if (newScore >= MG08_BestScore)
		{
			SetBestScoreMG08(newScore);
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Index must be 0..15.
	/// </summary>
	public virtual bool GetAchievementStatus(uint index)
	{
		return AllAchievement[(int)index];
	}

	/// <summary>
	/// Only the first unlock marks the achievement, queues its banner and saves "ACH"+index as 1,
	/// and only that call returns true; later calls return false and change nothing.
	/// </summary>
	public virtual bool UnlockAchievement(uint index)
	{
		if (!AllAchievement[(int)index])
		{
			AllAchievement[(int)index] = true;
			AchievementToShow[(int)index] = true;
			UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("ACH", index.ToString()), 1);
			UnityEngine.PlayerPrefs.Save();
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when the score reaches the target; after ResetAdventureChallengeInfo sets the target to
	/// 0, any score of 0 or more completes. Each successful call asks for another objective banner,
	/// and ObjectiveDone stays true until the reset.
	/// </summary>
	public virtual bool IsObjectiveComplete(int score)
	{
		if (AdventureTargetScore <= score)
		{
			MustShowObjectifComplete = true;
			ObjectiveDone = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears the unlock flags and their keys but leaves pending banner flags as they are. It does
	/// not call Save, so the zeros are written whenever PlayerPrefs is next saved.
	/// </summary>
	public virtual void RelockAchievement()
	{
		for (var i = 0; i < AllAchievement.Length; i++)
		{
			AllAchievement[i] = false;
			UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("ACH", i.ToString()), 0);
		}
	}

	/// <summary>
	/// A pending objective banner comes first and is consumed here. After that, the lowest pending
	/// achievement index is returned, or -1 if none. The achievement's flag is not cleared here;
	/// OnGUI clears it after its banner finishes.
	/// </summary>
	public virtual long GetNextAchievementToShow()
	{
		if (MustShowObjectifComplete)
		{
			MustShowObjectifComplete = false;
			return FakeAchIndexForObj;
		}
		var i = default(uint);
		for (i = 0u; i < 16; i += 1)
		{
			if (AchievementToShow[(int)i])
			{
				return i;
			}
		}
		return -1;
	}

	public virtual string GetSceneToLoad()
	{
		return SceneToLoad;
	}

	public virtual void SetSceneToLoad(string SceneName)
	{
		SceneToLoad = SceneName;
	}

	/// <summary>
	/// Turns every tutorial back on in memory and in PlayerPrefs, then saves.
	/// </summary>
	public virtual void ResetShowTuto()
	{
		for (int i = 0; i < 8; i++)
		{
			ShowTuto[i] = true;
			UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("ShowTuto", i.ToString()), System.Convert.ToInt32(ShowTuto[i]));
		}
		UnityEngine.PlayerPrefs.Save();
	}

	/// <summary>
	/// gameIndex must be 0..7.
	/// </summary>
	public virtual bool NeedShowTuto(int gameIndex)
	{
		return ShowTuto[gameIndex];
	}

	public virtual void StopShowTuto(int gameIndex)
	{
		ShowTuto[gameIndex] = false;
		UnityEngine.PlayerPrefs.SetInt(RuntimeServices.op_Addition("ShowTuto", gameIndex.ToString()), System.Convert.ToInt32(ShowTuto[gameIndex]));
		UnityEngine.PlayerPrefs.Save();
	}

	/// <summary>
	/// Does not clear ObjectiveDone; only ResetAdventureChallengeInfo clears it.
	/// </summary>
	public virtual void SetAdventureChallengeInfo(int score, bool immunity, int reward)
	{
		SetAdventureScore(score);
		ImmunityChallenge = immunity;
		AdventureComfortReward = reward;
	}

	public virtual void ResetAdventureChallengeInfo()
	{
		SetAdventureScore(0);
		ImmunityChallenge = false;
		AdventureComfortReward = 0;
		ObjectiveDone = false;
	}

	public virtual void SetAdventureScore(int score)
	{
		AdventureTargetScore = score;
	}

	public virtual int GetAdventureScore()
	{
		return AdventureTargetScore;
	}

	public virtual int GetComfortReward()
	{
		return AdventureComfortReward;
	}

	public virtual bool IsObjectiveDone()
	{
		return ObjectiveDone;
	}

	public virtual bool isImmunityChallenge()
	{
		return ImmunityChallenge;
	}

	/// <summary>
	/// Reads and clears the flag, so it returns true once for each ActivateSpeedBonus call.
	/// </summary>
	public virtual bool CanUseBonus()
	{
		var isUsed = CanUseSpeedBonus;
		CanUseSpeedBonus = false;
		return isUsed;
	}

	public virtual void ActivateSpeedBonus()
	{
		CanUseSpeedBonus = true;
	}

	/// <summary>
	/// TapJoyMaxPearl is treated as a running total, and only the amount above the credited counter
	/// is added. For example, a counter of 300 and a total of 500 add 200 pearls and set the
	/// counter to 500. The comparison widens both sides to long, so a negative total does nothing.
	/// </summary>
	public virtual void UpdateTapjoyCounter(int TapJoyMaxPearl)
	{
		if (DiamondTapjoyCount < TapJoyMaxPearl)
		{
			var pearlToAdd = (int)UnityEngine.Mathf.Max(TapJoyMaxPearl - DiamondTapjoyCount, 0);
			// The counter is updated before AddDiamond so that the save inside AddDiamond also
			// stores the new counter.
			DiamondTapjoyCount = (uint)TapJoyMaxPearl;
			AddDiamond((uint)pearlToAdd);
		}
	}

	/// <summary>
	/// Raises only the credited counter and not the balance, so a later UpdateTapjoyCounter adds
	/// that much less.
	/// </summary>
	public virtual void AddTJPerle(uint ToAdd)
	{
		DiamondTapjoyCount += ToAdd;
		UnityEngine.PlayerPrefs.SetInt("TapjoyPearlsCount", (int)DiamondTapjoyCount);
		UnityEngine.PlayerPrefs.Save();
	}

	public virtual bool IsPubNeeded()
	{
		return NeedShowPub;
	}

	/// <summary>
	/// One-way switch: nothing in this class sets the flag back to true.
	/// </summary>
	public virtual void NoPubNeeded()
	{
		NeedShowPub = false;
		UnityEngine.PlayerPrefs.SetInt("NeedShowPub", System.Convert.ToInt32(NeedShowPub));
		UnityEngine.PlayerPrefs.Save();
	}

	public virtual bool NeedPlayMusic()
	{
		return NeedMusic;
	}

	/// <summary>
	/// Toggles and saves the music setting, then messages every object tagged "MusicItem". Turning
	/// music off sends "StartMute", and turning it on sends "StopMute".
	/// </summary>
	public virtual void ChangeNeedMusic()
	{
		NeedMusic = !NeedMusic;
		UnityEngine.PlayerPrefs.SetInt("NeedMusic", System.Convert.ToInt32(NeedMusic));
		UnityEngine.PlayerPrefs.Save();
		UnityEngine.GameObject[] go = null;
		go = UnityEngine.GameObject.FindGameObjectsWithTag("MusicItem");
		if (go != null)
		{
			var message = "StartMute";
			if (NeedMusic)
			{
				message = "StopMute";
			}
			for (var i = 0; i < go.Length; i++)
			{
				go[i].SendMessage(message);
			}
		}
	}

}
