/*
 * Runs the distance score, oxygen, speed and level progress of an underwater endless-run mode, and
 * draws its HUD, pause menu, help popup and game-over panel with Unity's immediate-mode GUI. Each
 * unpaused frame, Update adds distance and drains oxygen. It also raises a shared speed factor at
 * fixed distance steps and pushes that factor through BoadcastSpeedChange to the spawner, the
 * runner and the scrolling layers. The public methods (ResetScore, Resume, Pause, StopPause,
 * PlayerDie, AddDiamond, FantomCollected and others) are the entry points for play events. OnGUI
 * and KeyboardAndPadPauseNavigation share the menu selection, the WaitInputClear lockout and the
 * SceneToLoad request, and OnGUI handles that request before drawing anything else.
 */
using UnityEngine;

[System.Serializable]

public class SwimRunScore : MonoBehaviour
{
	/// <summary>
	/// Added to SpeedFactor each time distance crosses another IncreaseSpeedDistance step, scaled
	/// by (2 − health multiplier). With a multiplier of 1.0, each step adds exactly 0.01.
	/// </summary>
	public float IncrementSpeedStep=0.01f;
	/// <summary>
	/// Distance between speed increases: with 1000, the steps fire at 1000, 2000, 3000 and so on.
	/// </summary>
	public float IncreaseSpeedDistance=1000.0f;
	/// <summary>
	/// Distance gained per second at speed factor 1. Each frame's gain is deltaTime × factor × this
	/// value.
	/// </summary>
	public float TimeToDistance=1.0f;
	/// <summary>
	/// Seconds before the first level change. Level n then lasts n times this value, so with 15 the
	/// changes fall at 15 s, 45 s and 90 s of unpaused play.
	/// </summary>
	public float TimeBetweenLevel=15.0f;
	
	/// <summary>
	/// Levels start at 1 and stop advancing once CurrentLevel reaches this value.
	/// </summary>
	public uint MaxLevel=4;
	
	public GameObject SoundMusicObject;
	/// <summary>
	/// Bonus music for fantom mode. Unless a fade is in progress, its volume is forced back to 0.4
	/// on every unpaused frame.
	/// </summary>
	public GameObject SoundMusicBonusObject;
	public GameObject SoundAmbObject;
	public GameObject SoundGameOverObject;
	public GameObject SoundVictoryObject;
	public GameObject SoundValid;
	public GameObject SoundSelect;
	public GameObject SoundPause;
	public GameObject SoundSuper;
	public GameObject SoundBigPearl;
	/// <summary>
	/// Pearl pickup clips. AddDiamond plays the one at CurrentDiamondSoundIndex, and that index
	/// never goes above 7.
	/// </summary>
	public GameObject[] SoundPearl;
	
	public GUISkin Skin;
	public Texture2D PauseButton;
	public Texture2D Planche;
	public Texture2D DiamondCounter;
	public Texture2D O2Bg;
	public Texture2D O2Bulle;
	public Texture2D O2BulleRed;
	public Texture2D O2Planche;
	/// <summary>
	/// Full-screen overlay drawn, with LoadingTexture centred on it, while a scene load is pending.
	/// </summary>
	public Texture2D FadeTextures;
	public Texture2D LoadingTexture;
	
	public Texture2D PauseBG;
	public Texture2D GameOverBG;
	public Texture2D TutorialScreen;
	public Texture2D TutorialScreenTV;
	public Texture2D TutorialScreenTVButton1;
	public Texture2D TryAgainButton;
	public Texture2D BackButton;
	public Texture2D WellDone;
	public Texture2D GameOver;
	/// <summary>
	/// Drawn mirrored at the left of each menu button on every platform except iPhone and Android.
	/// </summary>
	public Texture2D TorchTexture;
	
	/// <summary>
	/// Must carry a SwimSpawner. BoadcastSpeedChange also scans its children for names containing
	/// Sequence.
	/// </summary>
	public GameObject SwimSpawnerObject;
	/// <summary>
	/// Its first child must carry the SwimRunner that receives speed changes.
	/// </summary>
	public GameObject RunnerContainerObject;
    public GameObject GroundContainer;
	public GameObject SequenceContainer;
	
	/// <summary>
	/// Pearls collected this run. PlayerDie adds them to the GameData total, and ResetScore zeroes
	/// them.
	/// </summary>
	private uint DiamondCount;
	/// <summary>
	/// Fractional distance. It is shown and compared in whole units through FloorToInt or an int
	/// cast.
	/// </summary>
	private float DistanceScore=0.0f;
	private bool BonusItem=false;
	/// <summary>
	/// Limits the run to one bonus spawn: CanSpawnBonusItem reports this flag, SetBonusItemSpawn
	/// sets it and ResetScore clears it.
	/// </summary>
	private bool BonusWasSpawn=false;
	/// <summary>
	/// While true, distance grows with FantomSpeedFactor and oxygen does not drain.
	/// </summary>
	private bool FantomMode=false;
	/// <summary>
	/// Result of the best-score update at death. It shows the new-record label and selects the
	/// victory sound in scoring mode.
	/// </summary>
	private bool IsNewRecord=false;
	
	private float GCDelayer=5.0f;
	
	/// <summary>
	/// False until Resume runs. It gates scoring, oxygen, the level timer, the HUD and the pause
	/// button.
	/// </summary>
	private bool HasStart=false;
	
	/// <summary>
	/// Shared scroll and spawn multiplier. It starts at 2 minus the player health multiplier and
	/// rises at each distance step.
	/// </summary>
	private float SpeedFactor=1.0f;
	/// <summary>
	/// Set to twice SpeedFactor only when GameData is first found and in ResetScore, so later speed
	/// steps leave it unchanged.
	/// </summary>
	private float FantomSpeedFactor=2.0f;
	/// <summary>
	/// Number of distance steps already applied. The next step triggers at IncreaseSpeedDistance ×
	/// (IncrementCount + 1).
	/// </summary>
	private uint IncrementCount=0;
	
	private uint CurrentLevel=1;
	/// <summary>
	/// Seconds left before the next level change. The timer only runs while playing and unpaused.
	/// </summary>
	private float TimeBeforeChangeLevel;
	
	/// <summary>
	/// Set by PlayerDie and cleared by ResetScore. While true, scoring stops and OnGUI shows the
	/// game-over panel.
	/// </summary>
	private bool OnGameOver=false;
	
	/// <summary>
	/// Looked up by name in Update once the GameData object exists. Until then it stays null.
	/// </summary>
	private GameData GlobalData;
	private TextManager AllText;
	
	/// <summary>
	/// MustFadeMusic lowers the main music every frame and is cleared only by ResetScore.
	/// MustFadeBonusMusic clears itself once the bonus music reaches zero.
	/// </summary>
	private bool MustFadeMusic=false;
	private bool MustFadeBonusMusic=false;
	
	/// <summary>
	/// While true, Update returns immediately, so timers, oxygen, distance and fades all freeze.
	/// </summary>
	private bool OnPause=false;
	/// <summary>
	/// Cleared by FadeMusic to hide the pause button and menu. PlayerDie sets it again.
	/// </summary>
	private bool ShowPause=true;

    /// <summary>
    /// Oxygen, kept between 0 and 100. It is drawn as the sliding bubble bar.
    /// </summary>
    private float OxygenCounter = 100.0f;
	
	/// <summary>
	/// Non-empty once a menu choice requests a scene. From then on, OnGUI only draws the loading
	/// screen and starts the load.
	/// </summary>
	private string SceneToLoad = "";
	
	
	
	/// <summary>
	/// While true, the help popup replaces the pause menu.
	/// </summary>
	private bool ShowTutorialScreen=false;
	
	
	/// <summary>
	/// Stops achievement 7 from being unlocked again on every frame after distance passes 2000.
	/// </summary>
	private bool DistanceAchievementAlreadyUnlock=false;
	
	/// <summary>
	/// Cleared once the adventure objective is met. At death in adventure mode it selects the
	/// victory sound.
	/// </summary>
	bool ObjNotDone = true;
	
	/// <summary>
	/// Index into SoundPearl, plus the seconds left before it falls back to 0. Every pickup resets
	/// that timer to 1 s.
	/// </summary>
	private uint CurrentDiamondSoundIndex = 0;
	private float TimeSinceLastDiamond = 0;
	
	
	//tutorial part
	NavigPauseStateSwim CurrentPauseState;
	/// <summary>
	/// Game-over selection. On desktop in adventure mode, PlayerDie moves it to GOQuit, because no
	/// retry button is drawn there.
	/// </summary>
	NavigPauseStateSwim CurrentGOState = NavigPauseStateSwim.GORetry;
	/// <summary>
	/// Up and Down neighbours of CurrentPauseState. UpdatePauseNavigationInfo fills them at the end
	/// of each navigation pass, and the next pass uses them.
	/// </summary>
	NavigPauseStateSwim NextOnPauseUp;
	NavigPauseStateSwim NextOnPauseDown;
	/// <summary>
	/// Seconds of input lockout after a menu action. Each handled press sets it to 0.5, and both
	/// OnGUI and the navigation method count it down.
	/// </summary>
	float WaitInputClear=0.0f;
	
	/// <summary>
	/// Sprite component on this object, used as the menu selection pointer. ComputeFlammePos
	/// positions it.
	/// </summary>
	Sprite SpriteDrawer;
	
	/// <summary>
	/// Stays null until OnGUI's one-time layout block completes, because that block is keyed on
	/// this field.
	/// </summary>
	GUIStyle GameScoreGOTextStyle2 = null;
	GUIStyle GameScoreGOTextStyle3 = null;
	GUIStyle GameScoreGOTextStyle4 = null;
	GUIStyle GameScorePauseTextStyle = null;
	GUIStyle GameScorePauseButtonTextStyle = null;
	GUIStyle GameScoreTextStyle;
	GUIStyle GameScoreTextStyle2 = null;
	
	/// <summary>
	/// Set in Awake for iPhone and Android, where torches are not drawn.
	/// </summary>
	bool OnMobile=false;
	
	//notifications
	private float m_fAlphaTimeMutiplierNotification = -1.0f;
	/// <summary>
	/// Alpha of the low-oxygen red background. Update sweeps it between 0.5 and 1 at one unit per
	/// second, and the sign of m_fAlphaTimeMutiplierNotification gives the direction.
	/// </summary>
	private float m_fCurrentAlphaNotification = 1.0f;
	
	/// <summary>
	/// Cached HUD strings. Distance is reformatted only when its whole part changes, and pearls
	/// only on pickup or reset.
	/// </summary>
	private string m_DistanceTitleString;
	private string m_DistanceString;
	private string m_PearlString;
	
	/// <summary>
	/// Size and top-left corner of the game-over and pause panel, computed once in OnGUI.
	/// </summary>
	Vector2 GroupSizeGOver;
	Vector2 GroupPosGOver;
	
	Vector2 GroupSize;
	Vector2 GroupPos;
	
	Vector2 PauseItemSize;
	Vector2 ScorePlancheSize;
	Vector2 ScorePlanchePos;
	
	string SeparatorString;
	/// <summary>
	/// Zeros in these formats are forced digits: 5 pearls format as 0,005 and 1234 distance as
	/// 01,234 when the culture groups with commas. Each comma is then replaced with the localized
	/// SeparatorString.
	/// </summary>
	string DiamonStringFormat;
	string DistanceStringFormat;
	string NewRecordText;
	
	/// <summary>
	/// Shadow rects are the label rects moved one pixel right and down. Black text drawn there
	/// first produces a drop shadow.
	/// </summary>
	Rect GameOverScoreLabel;
	Rect GameOverPearlLabel;
	Rect GameOverScoreLabelShadow;
	Rect GameOverPearlLabelShadow;
	
	Rect InGameScoreNameLabel;
	Rect InGameScoreValueLabel;
	
	/// <summary>
	/// Oxygen bar area to the right of the score board. Whatever is drawn inside is clipped to this
	/// group.
	/// </summary>
	Rect InGameO2RectGroup;
	
	
	
	
	
	
	//end of tutorial part
	
	// Use this for initialization
	public void Awake ()
	{
		// ResetScore also sets the level timer to one level length.
		TimeBeforeChangeLevel=TimeBetweenLevel;
		
		//load gamedata if not already do
		if(GameObject.Find("GameData")==null)
			Application.LoadLevelAdditive("GameData");

		// The pointer sprite stays hidden until keyboard or pad navigation shows it.
		SpriteDrawer = GetComponent(typeof(Sprite)) as Sprite;
		SpriteDrawer.Show(false);
		
		// The mobile flag hides the torch textures. Several checks elsewhere test the platform
		// directly instead.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			OnMobile=true;
	}
	
	
	
	
	// Update is called once per frame
	public void Update ()
	{
		// This early return also freezes the notification pulse, the pearl-sound timer and the
		// music fades while paused.
		if(OnPause)
			return;
		
		//update notif alpha
		m_fCurrentAlphaNotification += Time.deltaTime * m_fAlphaTimeMutiplierNotification;
		// The alpha is clamped to 0.5..1, and its direction flips on reaching either bound.
		// Starting at 1 and falling, it reaches 0.5 after 0.5 s and then climbs back.
		m_fCurrentAlphaNotification = Mathf.Max( 0.5f, m_fCurrentAlphaNotification );
		m_fCurrentAlphaNotification = Mathf.Min( 1.0f, m_fCurrentAlphaNotification );
		if( m_fCurrentAlphaNotification >= 1.0f || m_fCurrentAlphaNotification <= 0.5f )
			m_fAlphaTimeMutiplierNotification = -1.0f * m_fAlphaTimeMutiplierNotification;
		
		
		//update timer for diamond sound
		TimeSinceLastDiamond = Mathf.Max(0, TimeSinceLastDiamond-Time.deltaTime);
		// After one second without a pearl, the next pickup sound starts again from the first
		// clip.
		if(TimeSinceLastDiamond <= 0)
		{
			CurrentDiamondSoundIndex = 0;
		}
		
		
		//first have to found the GameData
		if(GlobalData==null)
		{
			// GameData may be loaded additively in Awake and so appear only in a later frame. This
			// lookup repeats every frame until it succeeds.
			GameObject GameDataObject=GameObject.Find("GameData");
			if(GameDataObject)
			{
				GlobalData=GameDataObject.GetComponent(typeof(GameData)) as GameData;
				AllText=GameDataObject.GetComponent(typeof(TextManager)) as TextManager;
				
				//adapt speed factor with health factor
				SpeedFactor=2.0f-GlobalData.GetPlayerHealthMultiplier();
			// Example: a health multiplier of 0.8 gives 2 − 0.8 = 1.2, which isConfortBonusActive
			// lowers to 1.14. The fantom factor then becomes 2.28.
			if(GlobalData.isConfortBonusActive()) SpeedFactor*=0.95f;
				
				//adapt the fantom mode speed factor
				FantomSpeedFactor=2.0f*SpeedFactor;
				
				// Retunes every moving part to the factor of the current mode.
				if(FantomMode)
					BoadcastSpeedChange(FantomSpeedFactor);
				else
					BoadcastSpeedChange(SpeedFactor);
			}
		}
		
		
		// Scoring runs only between Resume and PlayerDie.
		if(HasStart && !OnGameOver)
		{
			if(!FantomMode)
			{
				// At factor 1, oxygen falls 2 per second, so a full tank lasts 50 s and a higher
				// factor drains it faster. While it sits at 0, NoMoreO2 is broadcast to this
				// object and its children on every such frame.
				OxygenCounter-=Time.deltaTime*2.0f*SpeedFactor;
				OxygenCounter=Mathf.Max(0,OxygenCounter);
				if(OxygenCounter<=0.0f)
					BroadcastMessage("NoMoreO2",SendMessageOptions.DontRequireReceiver);
			}
			
			// Per-frame gain is deltaTime × factor × TimeToDistance, for example 0.02 s × 1.2 × 1
			// = 0.024.
			float NewDistanceScore=DistanceScore;
			
			if(FantomMode)
				NewDistanceScore+=Time.deltaTime*FantomSpeedFactor*TimeToDistance; //no problem with framerate
			else
				NewDistanceScore+=Time.deltaTime*SpeedFactor*TimeToDistance; //no problem with framerate
			
			//update text only if score change
			if(Mathf.FloorToInt(NewDistanceScore)!=Mathf.FloorToInt(DistanceScore))
				m_DistanceString = string.Format (DistanceStringFormat, Mathf.FloorToInt(Mathf.Min(999999,NewDistanceScore))).Replace (",", SeparatorString);
			
			// The displayed string above is capped at 999999, while the stored distance keeps
			// growing.
			DistanceScore=NewDistanceScore;
			
			//if the score acheive a certain level then spawn faster.
			if(DistanceScore>=IncreaseSpeedDistance*(IncrementCount+1))
			{
				// At most one step applies per frame. With 1000 spacing, passing 1000 sets
				// IncrementCount to 1, and the next step waits for 2000. The added speed is
				// IncrementSpeedStep × (2 − health multiplier), and FantomSpeedFactor keeps its
				// value.
				IncrementCount++;
				SpeedFactor += IncrementSpeedStep*(2.0f-GlobalData.GetPlayerHealthMultiplier());
				
				if(FantomMode)
					BoadcastSpeedChange(FantomSpeedFactor);
				else
					BoadcastSpeedChange(SpeedFactor);
			}
			
			//if time up change level
			if(CurrentLevel<MaxLevel)
			{
				// Paused time is not counted, because Update returns early while paused.
				TimeBeforeChangeLevel-=Time.deltaTime;
				if(TimeBeforeChangeLevel<=0)
				{
					CurrentLevel++;
					// Level n lasts n × TimeBetweenLevel. With the default 15, entering level 2
					// starts a 30 s wait before level 3.
					TimeBeforeChangeLevel=CurrentLevel*TimeBetweenLevel;
					
					SwimSpawner TmpSpawnmer=SwimSpawnerObject.GetComponent(typeof(SwimSpawner)) as SwimSpawner;
					TmpSpawnmer.LevelChange(CurrentLevel);
				}
			}
			
			//if we reach 2000 give the achievement !
			if(!DistanceAchievementAlreadyUnlock && DistanceScore>=2000)
			{
				// The flag is set first so the unlock runs only once for this component.
				DistanceAchievementAlreadyUnlock=true;
				GlobalData.UnlockAchievement(7);
			}
		}
		
		// Volume drops by 0.005 per frame, so 0.4 reaches 0 after 80 frames. The fade length is
		// counted in frames, not seconds.
		if(MustFadeMusic==true)
			if(SoundMusicObject.audio.volume>0)
				SoundMusicObject.audio.volume=Mathf.Max(0, SoundMusicObject.audio.volume-0.005f);
		
		// When the bonus fade reaches 0, the flag clears, and on the next frame the else branch
		// restores the volume to 0.4.
		if(MustFadeBonusMusic==true)
			if(SoundMusicBonusObject.audio.volume>0) //fade out
				SoundMusicBonusObject.audio.volume=Mathf.Max(0, SoundMusicBonusObject.audio.volume-0.005f);
			else
				MustFadeBonusMusic=false;
		else
			SoundMusicBonusObject.audio.volume=0.4f;

        // In adventure mode, the whole-number distance is checked against the objective every
        // frame until it first passes.
        if (ObjNotDone && GlobalData.GetGameMode() == GameMode.Adventure && GlobalData.IsObjectiveComplete((int)DistanceScore))
        {
            ObjNotDone = false;
        }
	}
	
	/// <summary>
	/// Each GUI call draws one of three things: the loading overlay when SceneToLoad is set, the
	/// game-over panel, or the in-play HUD with its pause button and pause or help menu. The
	/// buttons here trigger the same actions as keyboard and pad navigation.
	/// </summary>
	public void OnGUI()
	{
	// A pending scene request overrides all other drawing. The target name is stored in GameData
	// and the Empty scene is loaded, on every call until the scene changes.
	if(SceneToLoad!="")
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),FadeTextures);
			// The loading image is a third of the screen width with a 4:1 aspect.
			Vector2 LoadingSize=new Vector2(Screen.width/3.0f,Screen.width/12.0f);
			GUI.DrawTexture(new Rect((Screen.width-LoadingSize.x)/2.0f,(Screen.height-LoadingSize.y)/2.0f,LoadingSize.x,LoadingSize.y),LoadingTexture);
			
			GlobalData.SetSceneToLoad(SceneToLoad);
			Application.LoadLevel("Empty");
		}
		else
		{
			GUI.skin=Skin;
			
			// Layout, strings and styles are built on the first call where this style is still
			// null. If AllText is missing, the method returns before the styles are set, so the
			// whole block runs again on the next call.
			if(GameScoreGOTextStyle2==null)
			{
				// The panel is 0.82 × screen height wide, full height and centred: at 1920×1080 it
				// measures about 886×1080 at x 517. Menu items are 70% of the panel width with a
				// 4:1 aspect, about 620×155 at that size.
				GroupSizeGOver=new Vector2(Screen.height*0.82f,Screen.height);
				GroupPosGOver=new Vector2((Screen.width-GroupSizeGOver.x)/2.0f,(Screen.height-GroupSizeGOver.y)/2.0f);
				
				GroupSize=new Vector2(Screen.height,Screen.height*3.0f/4.0f);
				GroupPos=new Vector2((Screen.width-GroupSize.x)/2.0f,(Screen.height-GroupSize.y)/2.0f);
				
				PauseItemSize=new Vector2(GroupSizeGOver.x*0.7f,GroupSizeGOver.x*0.7f*0.25f);
				// The score board covers 35% of the width by 10% of the height, near the top-left
				// corner.
				ScorePlancheSize=new Vector2(Screen.width*0.35f,Screen.height*0.1f);
				ScorePlanchePos=new Vector2(Screen.width*0.0225f,Screen.height*0.06f);
				
				SeparatorString = AllText.GetLocText ("Numeric_Separator");
				DiamonStringFormat="{0:0,000}";
				DistanceStringFormat="{0:00,000}";
				NewRecordText=AllText.GetLocText("Score_NewRecord");
				
				m_DistanceTitleString = AllText.GetLocText ("Score_Distance");
				m_DistanceString = string.Format (DistanceStringFormat, Mathf.FloorToInt(Mathf.Min(999999,DistanceScore))).Replace (",", SeparatorString);
				m_PearlString = string.Format(DiamonStringFormat, DiamondCount).Replace (",", SeparatorString);
				
				GameOverScoreLabel = new Rect(GroupSizeGOver.x*0.15f, GroupSizeGOver.y*0.185f,GroupSizeGOver.x*0.7f, GroupSizeGOver.y/10.0f);
				GameOverPearlLabel = new Rect(GroupSizeGOver.x*0.15f, GroupSizeGOver.y*0.365f,GroupSizeGOver.x*0.7f, GroupSizeGOver.y/10.0f);
				GameOverScoreLabelShadow = new Rect(GameOverScoreLabel.x+1, GameOverScoreLabel.y+1,GameOverScoreLabel.width, GameOverScoreLabel.height);
				GameOverPearlLabelShadow = new Rect(GameOverPearlLabel.x+1, GameOverPearlLabel.y+1,GameOverPearlLabel.width, GameOverPearlLabel.height);
				
				InGameScoreNameLabel = new Rect(ScorePlanchePos.x+ScorePlancheSize.x*0.05f, ScorePlanchePos.y, ScorePlancheSize.x, ScorePlancheSize.y);
				InGameScoreValueLabel = new Rect(ScorePlanchePos.x+ScorePlancheSize.x*0.09f, ScorePlanchePos.y, ScorePlancheSize.x*0.85f, ScorePlancheSize.y);

                // The oxygen bar has a 4:1 aspect at a tenth of the screen height, placed after
                // the score board with a gap of a third of the board's height.
                Vector2 DiamondCounterSize = new Vector2((4.0f * Screen.height) * 0.1f, Screen.height * 0.1f);
                Vector2 DiamondCounterPos = new Vector2(ScorePlanchePos.x + ScorePlancheSize.x + ScorePlancheSize.y / 3.0f, ScorePlanchePos.y);
                InGameO2RectGroup = new Rect(DiamondCounterPos.x, DiamondCounterPos.y, DiamondCounterSize.x, DiamondCounterSize.y);

				if(AllText==null)
					return;
				
				GameScoreGOTextStyle2 = AllText.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleLeft, 20, GroupSizeGOver.x);
				// A right-aligned copy, so a value can share its name's rect on the opposite side.
				GameScoreGOTextStyle3 = new GUIStyle(GameScoreGOTextStyle2);
				GameScoreGOTextStyle3.alignment=TextAnchor.MiddleRight;
				
				GameScoreGOTextStyle4 = AllText.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter, 10, GroupSizeGOver.x*0.25f);
				
				GameScorePauseTextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter, 16, GroupSizeGOver.x*0.8f);
				GameScorePauseButtonTextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter, 19, GroupSizeGOver.x*0.7f);
				
				GameScoreTextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleLeft, 15, ScorePlancheSize.x);
				GameScoreTextStyle2 = new GUIStyle(GameScoreTextStyle);
				GameScoreTextStyle2.alignment=TextAnchor.MiddleRight;
			}
			
			// The game-over panel also runs keyboard and pad navigation, so the pointer and the
			// Valid and Back buttons work here too.
			if(OnGameOver)
			{
				KeyboardAndPadPauseNavigation();
				
				//draw pause menu
				GUI.BeginGroup(new Rect(GroupPosGOver.x, GroupPosGOver.y,GroupSizeGOver.x,GroupSizeGOver.y));
					GUI.DrawTexture(new Rect(0,0,GroupSizeGOver.x,GroupSizeGOver.y),GameOverBG);
	
					string GameOverText=string.Empty;
					string DistanceFormString=AllText.GetLocText("Score_Distance")+":";
					
					//game mode adventure victory ?
					Texture2D ArticyTexture=null;
					// In adventure mode, the title depends on whether the distance reached
					// GetAdventureScore. Scoring mode always shows the game-over text.
					if(GlobalData.GetGameMode()==GameMode.Adventure)
					{
						if(GlobalData.GetAdventureScore()<=DistanceScore)
						{
							GameOverText=AllText.GetLocText("Game_WellDone");
							ArticyTexture=WellDone;
						}
						else
						{
							GameOverText=AllText.GetLocText("Game_GameOver");
							ArticyTexture=GameOver;
						}
					}
					else
					{
						GameOverText=AllText.GetLocText("Game_GameOver");
					}
					
					GameOverText+="!";
					
					Rect TitleRect=new Rect(GroupSizeGOver.x*0.1f,GroupSizeGOver.y*0.02f,GroupSizeGOver.x*0.8f,GroupSizeGOver.y*0.12f);
					
					Rect TitleLabelRect=new Rect(TitleRect.x+1, TitleRect.y+1, TitleRect.width, TitleRect.height);
					GUI.DrawTexture(TitleRect,Planche);
					
					// Text is drawn black one pixel offset, then white on top. GUI.color is
					// global, so it has to be put back to white afterwards.
					GUI.color=Color.black;
					GUI.Label(TitleLabelRect, GameOverText, GameScorePauseTextStyle);
					
					GUI.color=Color.white;
					
					
					GUI.Label(TitleRect, GameOverText, GameScorePauseTextStyle);
				
					
				
					// Unlike the HUD string, this value is not capped at 999999.
					string ScoreString=string.Format (DistanceStringFormat, Mathf.FloorToInt(DistanceScore)).Replace (",", SeparatorString);
					string DiamondString=AllText.GetLocText("Score_Pearl")+":";
					string GetDiamondString=string.Format(DiamonStringFormat, DiamondCount).Replace (",", SeparatorString);
					
					//shadow string
					GUI.color=Color.black;
					GUI.Label(GameOverScoreLabelShadow, DistanceFormString, GameScoreGOTextStyle2);
					GUI.Label(GameOverScoreLabelShadow, ScoreString, GameScoreGOTextStyle3);
					GUI.Label(GameOverPearlLabelShadow, DiamondString, GameScoreGOTextStyle2);
					GUI.Label(GameOverPearlLabelShadow, GetDiamondString, GameScoreGOTextStyle3);
					
					GUI.color=Color.white;
					
					GUI.Label(GameOverScoreLabel, DistanceFormString, GameScoreGOTextStyle2);
					GUI.Label(GameOverPearlLabel, DiamondString, GameScoreGOTextStyle2);
					GUI.Label(GameOverScoreLabel, ScoreString, GameScoreGOTextStyle3);
					GUI.Label(GameOverPearlLabel, GetDiamondString, GameScoreGOTextStyle3);
					

					// Menu rows start a tenth of the panel height down and are spaced 1.2 item
					// heights apart, at 0.7, 1.9, 3.1 and 4.3. The game-over panel uses the last
					// two rows.
					Rect RetryRect=new Rect(GroupSizeGOver.x*0.15f,GroupSizeGOver.y*0.1f+PauseItemSize.y*3.1f,PauseItemSize.x,PauseItemSize.y);
					Rect BackRect=new Rect(GroupSizeGOver.x*0.15f,GroupSizeGOver.y*0.1f+PauseItemSize.y*4.3f,PauseItemSize.x,PauseItemSize.y);

					Rect RetryLabelRect=new Rect(RetryRect.x+1, RetryRect.y+1,RetryRect.width,RetryRect.height);
					Rect BackLabelRect=new Rect(BackRect.x+1, BackRect.y+1,BackRect.width,BackRect.height);
					
					//torch offset
					Vector2 TorchSize=new Vector2(RetryRect.height*0.75f,RetryRect.height*1.0f);
					
					//game mode normal ?
					if(GlobalData.GetGameMode()==GameMode.Scoring)
					{
						// Retry appears only in scoring mode. Clicking it also sets a 0.5 s input
						// lockout.
						if(GUI.Button(RetryRect, Planche) )
						{
							RetryFunction();
							WaitInputClear=0.5f;
						}
						
						GUI.color=Color.black;
						GUI.Label(RetryLabelRect, AllText.GetLocText("Game_TryAgain"),GameScorePauseButtonTextStyle);
					
						GUI.color=Color.white;
						GUI.Label(RetryRect, AllText.GetLocText("Game_TryAgain"),GameScorePauseButtonTextStyle);
						
						if(!OnMobile)
							GUI.DrawTexture(new Rect(RetryRect.x+TorchSize.x,RetryRect.y-TorchSize.y*0.1f,-1.0f*TorchSize.x,TorchSize.y),TorchTexture);
					}
			
					// In adventure mode, the second button moves on to the Adventure scene and
					// sends NextDayEvent to GameData. Otherwise it returns to MainMenu.
					string BackString=AllText.GetLocText("MainMenu_Back");
					string BackLevel="MainMenu";
					if(GlobalData.GetGameMode()==GameMode.Adventure)
					{
						BackString=AllText.GetLocText("MainMenu_Next");
						BackLevel="Adventure";
					}
					
					if(GUI.Button(BackRect, Planche) )
					{
						SoundValid.audio.Play ();
						
						SceneToLoad=BackLevel;
						
						FacebookPost.instance.Show(false);
						
						if(GlobalData != null && BackLevel == "Adventure")
							GlobalData.gameObject.SendMessage("NextDayEvent");
					}
					GUI.color=Color.black;
					GUI.Label(BackLabelRect, BackString,GameScorePauseButtonTextStyle);
					
					GUI.color=Color.white;
					GUI.Label(BackRect, BackString,GameScorePauseButtonTextStyle);
					
					if(!OnMobile)
						GUI.DrawTexture(new Rect(BackRect.x+TorchSize.x,BackRect.y-TorchSize.y*0.1f,-1.0f*TorchSize.x,TorchSize.y),TorchTexture);
					
					// The pointer is drawn inside the group, so its rect is panel-relative,
					// matching ComputeFlammePos.
					SpriteDrawer.DrawSprite();
				GUI.EndGroup();
					
					//draw new record if necessary
					if(IsNewRecord)
					{
						// The record label sits near the upper right of the panel, tilted 20° by
						// rotating the GUI matrix. The matching +20 rotation afterwards restores
						// the matrix for later drawing.
						Rect NewRecordPos=new Rect(GroupPosGOver.x+GroupSizeGOver.x*0.7f-PauseItemSize.x*0.25f,GroupPosGOver.y+GroupSizeGOver.y*0.2f,PauseItemSize.x,PauseItemSize.y);
						
						GUIUtility.RotateAroundPivot(-20, NewRecordPos.center); 
						
						GUI.color=Color.black;
						GUI.Label(new Rect(NewRecordPos.x+1, NewRecordPos.y+1, NewRecordPos.width, NewRecordPos.height), NewRecordText, GameScoreGOTextStyle3);
			
						GUI.color=Color.green;
						GUI.Label(NewRecordPos, NewRecordText, GameScoreGOTextStyle3);
						
						GUI.color=Color.white;
						
						GUIUtility.RotateAroundPivot(20, NewRecordPos.center); 
					}
				}
			else
			{
				// Styles can still be unset if AllText was missing during layout.
				if(AllText==null)
					return;
				
				//draw score and diamond count
				if(HasStart && !OnPause)
				{
					string m_DistanceLocalString = m_DistanceString;
					GUI.DrawTexture(new Rect(ScorePlanchePos.x,ScorePlanchePos.y,ScorePlancheSize.x,ScorePlancheSize.y),Planche);
					
					GUI.color = Color.black;
					GUI.Label (new Rect (InGameScoreNameLabel.x+1, InGameScoreNameLabel.y+1, InGameScoreNameLabel.width, InGameScoreNameLabel.height), m_DistanceTitleString, GameScoreTextStyle);
					GUI.Label (new Rect (InGameScoreValueLabel.x+1, InGameScoreValueLabel.y+1, InGameScoreValueLabel.width, InGameScoreValueLabel.height), m_DistanceLocalString, GameScoreTextStyle2);
					
					GUI.color=Color.white;
					GUI.Label(InGameScoreNameLabel, m_DistanceTitleString, GameScoreTextStyle);
					GUI.Label(InGameScoreValueLabel, m_DistanceLocalString, GameScoreTextStyle2);
					
					
                    GUI.BeginGroup(InGameO2RectGroup, "");
                    // The bubble strip slides left by the used share of 95% of the bar width. At
                    // 50 oxygen on a 432 px bar it shifts 205.2 px, and the group clips the
                    // overflow.
                    float O2BarOffset = (1 - (OxygenCounter / 100)) * InGameO2RectGroup.width * 0.95f;
                    // At 40 or below, the red background pulses with the notification alpha.
                    // GUI.color is saved and restored around it.
                    if (OxygenCounter > 40)
                        GUI.DrawTexture(new Rect(0, 0, InGameO2RectGroup.width, InGameO2RectGroup.height), O2Bg);
                    else
					{
						Color savedGUIColor = GUI.color;
						Color coloredGUIColor = savedGUIColor;
						coloredGUIColor.a = m_fCurrentAlphaNotification;
						GUI.color = coloredGUIColor;
						GUI.DrawTexture(new Rect(0, 0, InGameO2RectGroup.width, InGameO2RectGroup.height), O2BulleRed);
						GUI.color = savedGUIColor;
					}
						
                    GUI.DrawTexture(new Rect(-O2BarOffset, 0, InGameO2RectGroup.width, InGameO2RectGroup.height), O2Bulle);
                    GUI.DrawTexture(new Rect(0, 0, InGameO2RectGroup.width, InGameO2RectGroup.height), O2Planche);
					
                    GUI.EndGroup();

                    string PearlString = m_PearlString;

                    Vector2 DiamondIconSize = new Vector2(ScorePlancheSize.y, ScorePlancheSize.y);
                    // The pearl icon follows the oxygen bar with the same gap. The count's y comes
                    // from 6.5% of the screen height, not from the board's position.
                    Vector2 DiamondCounterPos = new Vector2(InGameO2RectGroup.x + InGameO2RectGroup.width + ScorePlancheSize.y / 3.0f, ScorePlanchePos.y);

                    GUI.DrawTexture(new Rect(DiamondCounterPos.x, DiamondCounterPos.y, DiamondIconSize.x, DiamondIconSize.y), DiamondCounter);

                    GUI.color = Color.black;
                    GUI.Label(new Rect(DiamondCounterPos.x + DiamondIconSize.x * 1.1f, (Screen.height * 0.065f+1), DiamondIconSize.x * 3, DiamondIconSize.y), PearlString, GameScoreTextStyle);
					
                    GUI.color = Color.white;
                    GUI.Label(new Rect(DiamondCounterPos.x + DiamondIconSize.x * 1.1f, (Screen.height * 0.065f), DiamondIconSize.x * 3, DiamondIconSize.y), PearlString, GameScoreTextStyle);
				}
				
				//draw pause button
				if(HasStart && ShowPause && !OnPause)
				{
					// On desktop, once the lockout has expired, Back or Escape opens the pause
					// menu just like the on-screen button.
					bool KeyboardUsed=false;

					if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
					{
						WaitInputClear=Mathf.Max(0,WaitInputClear-Time.deltaTime);
						if(WaitInputClear==0 )
						{
							inputManager inputManagerInstance = GameObject.Find("InputManager").GetComponent(typeof(inputManager)) as inputManager;
							if(inputManagerInstance.hasBeenPress((uint)NavigActionSwim.Back)>0 || Input.GetKeyDown(KeyCode.Escape))
							{
								KeyboardUsed=true;
								WaitInputClear=0.5f;
							}
						}
					}
					
					if(GUI.Button(new Rect(Screen.width*0.89f,Screen.height*0.05f,Screen.height*0.11f,Screen.height*0.11f),PauseButton) || KeyboardUsed )
					{
						SoundPause.audio.Play ();
						// Pause and ForcePause go to this object and its children. This
						// component's Pause sets OnPause, which stops Update.
						BroadcastMessage("Pause");
						BroadcastMessage("ForcePause");
					}
				}
				
				//draw pause menu
				if(OnPause==true && HasStart && ShowPause)
				{
					if(ShowTutorialScreen==true)
					{
						KeyboardAndPadPauseNavigation();
						
						// The popup is 3:2 and as large as fits within the screen height or 94% of
						// the width. At 1920×1080: min(1080, 1203.2) = 1080, giving 1620×1080.
						Vector2 PopupSize=new Vector2(Mathf.Min(Screen.height,Screen.width*0.94f*2.0f/3.0f)*3.0f/2.0f,Mathf.Min(Screen.height,Screen.width*0.94f*2.0f/3.0f));
						Vector2 PopupPos=new Vector2((Screen.width-PopupSize.x)/2.0f,(Screen.height-PopupSize.y)/2.0f);
											
						Rect PopupRect=new Rect(PopupPos.x,PopupPos.y,PopupSize.x,PopupSize.y);
						
						if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
							GUI.DrawTexture(PopupRect,TutorialScreen);
						else
						{
							GUI.DrawTexture(PopupRect,TutorialScreenTV);
							float TVButtonSize=PopupRect.height/5.0f;
							GUI.DrawTexture(new Rect(PopupRect.x+PopupRect.width*0.185f,PopupRect.y+PopupRect.height*0.7f,TVButtonSize,TVButtonSize),TutorialScreenTVButton1);
						}
						
						// The whole popup is an invisible button, so any click on it closes the
						// help screen.
						if(GUI.Button(PopupRect, string.Empty))
							ShowTutorialScreen=false;
					}
					else
					{
						KeyboardAndPadPauseNavigation();
						
						// The pause menu uses the same panel rect and row spacing as the game-over
						// panel.
						GUI.BeginGroup(new Rect(GroupPosGOver.x, GroupPosGOver.y,GroupSizeGOver.x,GroupSizeGOver.y));
							GUI.DrawTexture(new Rect(0,0,GroupSizeGOver.x,GroupSizeGOver.y),PauseBG);
							
							
							Rect PauseTitleRect=new Rect(GroupSizeGOver.x*0.1f,GroupSizeGOver.y*0.02f,GroupSizeGOver.x*0.8f,GroupSizeGOver.y*0.12f);
							Rect PauseTitleLabelRect=new Rect(PauseTitleRect.x+1, PauseTitleRect.y+1, PauseTitleRect.width, PauseTitleRect.height);
							GUI.DrawTexture(PauseTitleRect,Planche);
							
							
							GUI.color=Color.black;
							GUI.Label(PauseTitleLabelRect, AllText.GetLocText("Game_Pause"), GameScorePauseTextStyle);
							
							GUI.color=Color.white;
							GUI.Label(PauseTitleRect, AllText.GetLocText("Game_Pause"), GameScorePauseTextStyle);
								
							Rect ResumeRect=new Rect(GroupSizeGOver.x*0.15f,GroupSizeGOver.y*0.1f+PauseItemSize.y*0.7f,PauseItemSize.x,PauseItemSize.y);
							Rect RetryRect=new Rect(GroupSizeGOver.x*0.15f,GroupSizeGOver.y*0.1f+PauseItemSize.y*1.9f,PauseItemSize.x,PauseItemSize.y);
							Rect HelpRect=new Rect(GroupSizeGOver.x*0.15f,GroupSizeGOver.y*0.1f+PauseItemSize.y*3.1f,PauseItemSize.x,PauseItemSize.y);
							Rect BackRect=new Rect(GroupSizeGOver.x*0.15f,GroupSizeGOver.y*0.1f+PauseItemSize.y*4.3f,PauseItemSize.x,PauseItemSize.y);
							
							
							
							Rect ResumeLabelRect=new Rect(ResumeRect.x+1, ResumeRect.y+1,ResumeRect.width,ResumeRect.height);
							Rect RetryLabelRect=new Rect(RetryRect.x+1, RetryRect.y+1,RetryRect.width,RetryRect.height);
							Rect HelpLabelRect=new Rect(HelpRect.x+1, HelpRect.y+1,HelpRect.width,HelpRect.height);
							Rect BackLabelRect=new Rect(BackRect.x+1, BackRect.y+1,BackRect.width,BackRect.height);
							
							//torch offset
							Vector2 TorchSize=new Vector2(ResumeRect.height*0.75f,ResumeRect.height*1.0f);
							
							//special decal
							Rect ToDecalResume=RetryRect;
							// Adventure mode has no Retry, so Resume moves down into the Retry
							// slot directly above Help. Scoring mode keeps it in the top slot.
							Rect ToDecalResumeLabel=RetryLabelRect;
							if(GlobalData.GetGameMode()==GameMode.Scoring)
							{
								ToDecalResume=ResumeRect;
								ToDecalResumeLabel=ResumeLabelRect;
							}
							
							if(GUI.Button(ToDecalResume, Planche))
								ResumeFunction();
							
							GUI.color=Color.black;
							GUI.Label(ToDecalResumeLabel, AllText.GetLocText("Game_Resume"), GameScorePauseButtonTextStyle);
							
							GUI.color=Color.white;
							GUI.Label(ToDecalResume, AllText.GetLocText("Game_Resume"), GameScorePauseButtonTextStyle);
							
							if(!OnMobile)
							{
								GUI.DrawTexture(new Rect(ToDecalResume.x+TorchSize.x,ToDecalResume.y-TorchSize.y*0.1f,-1.0f*TorchSize.x,TorchSize.y),TorchTexture);
							}
							
							if(GlobalData.GetGameMode()==GameMode.Scoring)
							{
								if(GUI.Button(RetryRect, Planche) )
									RetryFunction();
								
								GUI.color=Color.black;
								GUI.Label(RetryLabelRect, AllText.GetLocText("Game_TryAgain"), GameScorePauseButtonTextStyle);
							
								GUI.color=Color.white;
								GUI.Label(RetryRect, AllText.GetLocText("Game_TryAgain"), GameScorePauseButtonTextStyle);
								
								if(!OnMobile)
									GUI.DrawTexture(new Rect(RetryRect.x+TorchSize.x,RetryRect.y-TorchSize.y*0.1f,-1.0f*TorchSize.x,TorchSize.y),TorchTexture);
							}
							
							if(GUI.Button(HelpRect, Planche) )
								ShowTutorialScreen=true;
							
							GUI.color=Color.black;
							GUI.Label(HelpLabelRect, AllText.GetLocText("Game_Help"),GameScorePauseButtonTextStyle);
							
							GUI.color=Color.white;
							GUI.Label(HelpRect, AllText.GetLocText("Game_Help"),GameScorePauseButtonTextStyle);
							
							if(!OnMobile)
								GUI.DrawTexture(new Rect(HelpRect.x+TorchSize.x,HelpRect.y-TorchSize.y*0.1f,-1.0f*TorchSize.x,TorchSize.y),TorchTexture);
							
							// Exit to the main menu is offered only in scoring mode.
							if(GlobalData.GetGameMode()==GameMode.Scoring)
							{
								if(GUI.Button(BackRect, Planche) )
								{
									SoundValid.audio.Play ();
									SceneToLoad="MainMenu";
								}
							
								GUI.color=Color.black;
								GUI.Label(BackLabelRect, AllText.GetLocText("MainMenu_Exit"),GameScorePauseButtonTextStyle);
							
								GUI.color=Color.white;
								GUI.Label(BackRect, AllText.GetLocText("MainMenu_Exit"),GameScorePauseButtonTextStyle);
								
								if(!OnMobile)
									GUI.DrawTexture(new Rect(BackRect.x+TorchSize.x,BackRect.y-TorchSize.y*0.1f,-1.0f*TorchSize.x,TorchSize.y),TorchTexture);
								
							}
							SpriteDrawer.DrawSprite();
						// After the group closes, four empty buttons cover the strips left of,
						// above, right of and below the panel. A click on any of them resumes
						// play.
						GUI.EndGroup();
						
						//fill side with nothing button (to avoid clicking throught the pause menu)
						if(GUI.Button(new Rect(0,0,GroupPosGOver.x,Screen.height)
							, string.Empty) 
							|| GUI.Button(new Rect(0,0,Screen.width,GroupPosGOver.y), string.Empty)
							|| GUI.Button(new Rect(GroupPosGOver.x+GroupSizeGOver.x,0,Screen.width-GroupPosGOver.x-GroupSizeGOver.x,Screen.height), string.Empty)
							|| GUI.Button(new Rect(0,GroupPosGOver.y+GroupSizeGOver.y,Screen.width,Screen.height-GroupPosGOver.y-GroupSizeGOver.y), string.Empty)
						)
							ResumeFunction();
					}
				}
			}
		}
	}
	
	public uint GetDiamondCount()
	{
		return DiamondCount;
	}
	
	/// <summary>
	/// A count of exactly 5 plays the big-pearl sound and leaves the sequence index alone. Any
	/// other count plays the current clip and advances the index up to 7, so quick pickups climb
	/// through SoundPearl. Every pickup restarts the one-second reset timer, and the HUD string is
	/// rebuilt immediately.
	/// </summary>
	public void AddDiamond(uint diamondCount)
	{
		//play sound
		if(diamondCount==5)
			SoundBigPearl.audio.Play();
		else
		{
			SoundPearl[CurrentDiamondSoundIndex].audio.Play();
			CurrentDiamondSoundIndex = (uint)Mathf.Min(CurrentDiamondSoundIndex+1, 7);
		}
		TimeSinceLastDiamond = 1.0f;
		//^ handle pearl sound
		
		DiamondCount+=diamondCount;
		m_PearlString = string.Format (DiamonStringFormat, DiamondCount).Replace (",", SeparatorString);
	}
	
	public void BonusCollected()
	{
		BonusItem=true;
	}
	/// <summary>
	/// Adds 10 oxygen, capped at 100, so 95 becomes 100.
	/// </summary>
	public void AddO2()
    {
        OxygenCounter = Mathf.Min(100.0f, OxygenCounter + 10.0f);
    }
    
    public void FullO2()
    {
        OxygenCounter = 100.0f;
    }
    
    /// <summary>
    /// True until a bonus has been spawned in the current run.
    /// </summary>
    public bool CanSpawnBonusItem()
	{
		return !BonusWasSpawn;
	}
	
	public void SetBonusItemSpawn()
	{
		BonusWasSpawn=true;
	}
	
	/// <summary>
	/// Switches to the FantomSpeedFactor last computed, stops oxygen drain through FantomMode, and
	/// starts the bonus music.
	/// </summary>
	public void FantomCollected()
	{
		SoundSuper.audio.Play();
		
		FantomMode=true;
		BoadcastSpeedChange(FantomSpeedFactor);
		
		SoundMusicBonusObject.audio.Play();
	}
	
	/// <summary>
	/// Restores the normal factor, including any speed steps gained in the meantime, and stops the
	/// bonus music.
	/// </summary>
	public void FantomEnd()
	{
		FantomMode=false;
		BoadcastSpeedChange(SpeedFactor);
		
		SoundMusicBonusObject.audio.Stop();
	}
	
	
	/// <summary>
	/// Returns everything to the pre-start state for a new run: counters, cached strings, speed,
	/// level timer, flags, music volumes and oxygen. HasStart stays false, so nothing scores until
	/// Resume. GlobalData must already be found.
	/// </summary>
	public void ResetScore()
	{
		DiamondCount=0;
		DistanceScore=0;
		m_DistanceString = string.Format (DistanceStringFormat, Mathf.FloorToInt(Mathf.Min(999999,DistanceScore))).Replace (",", SeparatorString);
		m_PearlString = string.Format(DiamonStringFormat, DiamondCount).Replace (",", SeparatorString);
		
		//adapt speed factor with health factor
		SpeedFactor=2.0f-GlobalData.GetPlayerHealthMultiplier();
		
		//adapt the fantom mode speed factor
		FantomSpeedFactor=2.0f*SpeedFactor;
		FantomMode=false;
		
		IncrementCount=0;
		HasStart=false;
		
		TimeBeforeChangeLevel=TimeBetweenLevel;
		CurrentLevel=1;
		
		OnGameOver=false;
		BonusWasSpawn=false;
		
		MustFadeMusic=false;
		MustFadeBonusMusic=false;
        
		//turn On volume music
		SoundMusicObject.audio.volume=0.4f;
		SoundMusicBonusObject.audio.volume=0.4f;

        //reset O2
        OxygenCounter = 100.0f;

		// Everything is told to run at the SpeedFactor just computed.
		BoadcastSpeedChange(SpeedFactor);
	}
	
	/// <summary>
	/// Starts or continues scoring. Main music and ambience start only if they are not already
	/// playing, and the bonus music is stopped.
	/// </summary>
	public void Resume()
	{
		HasStart=true;
											   
		if(!SoundMusicObject.audio.isPlaying)
			SoundMusicObject.audio.Play();
		
		SoundMusicBonusObject.audio.Stop();
		
		if(!SoundAmbObject.audio.isPlaying)
			SoundAmbObject.audio.Play();
	}
	
	/// <summary>
	/// Acts once per run, guarded by OnGameOver. It clears pause so the game-over screen and Update
	/// run, adds the pearls to GameData, and records the best distance. The record result then
	/// drives the label, the share button and the end sound. On desktop it also shows the pointer
	/// sprite, with adventure mode starting on GOQuit.
	/// </summary>
	public void PlayerDie()
	{
		if(OnGameOver==false)
		{					  
			OnGameOver=true;
			if(!OnMobile)
			{
				SpriteDrawer.Show(true);
				if(GlobalData.GetGameMode()==GameMode.Adventure)
					CurrentGOState=NavigPauseStateSwim.GOQuit;
			}
			
			ShowPause=true;
			SoundMusicObject.audio.Stop();
			
			//force pause state
			StopPause();
			
			GlobalData.AddDiamond(DiamondCount);
			
			
			// UpdateBestScoreMG07 returns whether this distance is a new record.
			IsNewRecord=GlobalData.UpdateBestScoreMG07(Mathf.FloorToInt(DistanceScore));
			
			if(DistanceScore>=2000)
				GlobalData.UnlockAchievement(7);
			
			//submit to open feint
			GameObject TmpGameObject=GameObject.Find("NativeUnityManager");
            // The score is submitted only when a NativeUnityManager object exists and the user has
            // approved submission.
            if (TmpGameObject != null && OpenFeint.hasUserApprovedFeint)
                OpenFeint.SubmitHighScore(Mathf.FloorToInt(DistanceScore), 1145927L);
			
			//Facebook
			if(IsNewRecord)
				FacebookPost.instance.InitFacebookButton(Mathf.FloorToInt(DistanceScore), AllText, "MiniGame_Underwater");
			
			//play gameover sound and stop music or play victory sound
			if(GlobalData.GetGameMode()==GameMode.Scoring)
			{
				// Scoring mode plays the victory sound for a new record. Adventure mode plays it
				// when the objective was met.
				if(IsNewRecord)
					SoundVictoryObject.audio.Play();
				else
					SoundGameOverObject.audio.Play();
			}
			else
			{
				if(!ObjNotDone)
					SoundVictoryObject.audio.Play();
				else
					SoundGameOverObject.audio.Play();
			}
		}
	}
	
	/// <summary>
	/// Starts the main-music fade and hides the pause button and menu until PlayerDie shows them
	/// again.
	/// </summary>
	public void FadeMusic()
	{
		MustFadeMusic=true;
		ShowPause=false;
	}
	
	/// <summary>
	/// Starts the bonus-music fade, which Update carries out and ends.
	/// </summary>
	public void FadeBonusMusic()
	{
		MustFadeBonusMusic=true;
	}
	
	/// <summary>
	/// Only sets the flag. StopPause clears it.
	/// </summary>
	public void Pause()
	{
		OnPause=true;
	}
	
	public void StopPause()
	{
		OnPause=false;
	}
	
	public void AchievementShark()
	{
		GlobalData.UnlockAchievement(13);
	}
	
	/// <summary>
	/// StopPause is broadcast to this object and its children, and Resume to the input manager's
	/// hierarchy. This does not call this component's own Resume.
	/// </summary>
	public void ResumeFunction()
	{
		SoundValid.audio.Play ();
		
		BroadcastMessage("StopPause");
		GameObject.Find("InputManager").GetComponent(typeof(inputManager)).BroadcastMessage("Resume");
		
	}
	
	/// <summary>
	/// Clears pause, silences the end sounds, hides the share button and calls Reset on the SwimRun
	/// on this same object.
	/// </summary>
	public void RetryFunction()
	{
		SoundValid.audio.Play ();
		
		SoundGameOverObject.audio.Stop();
		SoundVictoryObject.audio.Stop();
		
		BroadcastMessage("StopPause");
		SwimRun SwimSceneObject =GetComponent(typeof(SwimRun)) as SwimRun;
		SwimSceneObject.Reset();
		
		FacebookPost.instance.Show(false);
	}
	
	/// <summary>
	/// Desktop-only menu navigation, called from OnGUI whenever a menu is on screen. Once the
	/// lockout has expired, it shows the pointer, handles Valid, Back or Escape, and Up or Down,
	/// then places the pointer for the current selection. Each handled press sets a 0.5 s lockout.
	/// </summary>
	public void KeyboardAndPadPauseNavigation()
	{
		WaitInputClear=Mathf.Max(0,WaitInputClear-Time.deltaTime);
		if(WaitInputClear==0 && (Application.platform != RuntimePlatform.IPhonePlayer &&  Application.platform != RuntimePlatform.Android))
		{
			SpriteDrawer.Show(true);
			SpriteDrawer.Resume();
			
			GameObject InputManagerObj=GameObject.Find("InputManager");
			inputManager InputManagerInstance=InputManagerObj.GetComponent(typeof(inputManager)) as inputManager;
			
			if(ShowTutorialScreen==true)
			{
				// Buttons 2 or 3, or Escape, close the help popup without touching the menu
				// selection.
				if(InputManagerInstance.hasBeenPress(2)>0 || InputManagerInstance.hasBeenPress(3)>0 || Input.GetKeyDown(KeyCode.Escape))
				{
					ShowTutorialScreen=false;
					WaitInputClear=0.5f;
				}
			}
			else
			{
				// Valid runs the selected item. On game over, the Quit item goes to MainMenu in
				// scoring mode, or to Adventure with NextDayEvent otherwise.
				if(InputManagerInstance.hasBeenPress((uint)NavigActionSwim.Valid)>0)
				{
					if(OnGameOver)
					{
						switch(CurrentGOState)
						{
							case NavigPauseStateSwim.GORetry:
								RetryFunction();
								SpriteDrawer.Show(false);
								WaitInputClear=0.5f;
							break;
							case NavigPauseStateSwim.GOQuit:
								SoundValid.audio.Play ();
								SpriteDrawer.Show(false);
								FacebookPost.instance.Show(false);
								
								if(GlobalData.GetGameMode()==GameMode.Scoring)
									SceneToLoad="MainMenu";
								else
								{
									SceneToLoad="Adventure";
									GlobalData.gameObject.SendMessage("NextDayEvent");
								}
									
								WaitInputClear=0.5f;
							break;
						}
					}
					else
					{
						switch(CurrentPauseState)
						{
							case NavigPauseStateSwim.Resume:
								ResumeFunction();
								SpriteDrawer.Show(false);	
								WaitInputClear=0.5f;
							break;
							case NavigPauseStateSwim.Retry:
								RetryFunction();
								SpriteDrawer.Show(false);
							break;
							case NavigPauseStateSwim.Help:
								ShowTutorialScreen=true;
								SpriteDrawer.Show(false);
							break;
							case NavigPauseStateSwim.Quit:
								SoundValid.audio.Play ();
								SceneToLoad="MainMenu";
								SpriteDrawer.Show(false);
							break;
						}
					}
					// The lockout applies after every Valid press, including branches that did not
					// set it themselves.
					WaitInputClear=0.5f;
				}
				
				// Back (button 0) or Escape is a shortcut: retry on game over in normal mode,
				// otherwise resume.
				if(InputManagerInstance.hasBeenPress((uint)NavigActionSwim.Back)>0 || Input.GetKeyDown(KeyCode.Escape))
				{
					if(OnGameOver)
					{
						if(GlobalData.GetGameMode()==GameMode.Scoring)
							RetryFunction();
					}
					else
						ResumeFunction();
					
					WaitInputClear=0.5f;
				}
				
				
				// Up and Down are exclusive within one pass. On game over they move only in
				// scoring mode, switching between GORetry and GOQuit, and the select sound plays
				// only when the selection changes.
				if(InputManagerInstance.hasBeenPress((uint)NavigActionSwim.Up)>0)
				{
					if(OnGameOver)
					{
						if(GlobalData.GetGameMode()==GameMode.Scoring)
						{
							if(CurrentGOState!=NavigPauseStateSwim.GORetry)
								SoundSelect.audio.Play ();
							CurrentGOState=NavigPauseStateSwim.GORetry;
						}
					}
					else
					{
						// These neighbours come from the UpdatePauseNavigationInfo call at the end
						// of the previous pass.
						if(CurrentPauseState!=NextOnPauseUp)
							SoundSelect.audio.Play ();
						CurrentPauseState=NextOnPauseUp;
					}
					
					WaitInputClear=0.5f;
				}
				else if(InputManagerInstance.hasBeenPress((uint)NavigActionSwim.Down)>0)
				{
					if(OnGameOver)
					{
						if(GlobalData.GetGameMode()==GameMode.Scoring)
						{
							if(CurrentGOState!=NavigPauseStateSwim.GOQuit)
								SoundSelect.audio.Play ();
							CurrentGOState=NavigPauseStateSwim.GOQuit;
						}
					}
					else
					{
						if(CurrentPauseState!=NextOnPauseDown)
							SoundSelect.audio.Play ();
						CurrentPauseState=NextOnPauseDown;
					}
					
					WaitInputClear=0.5f;
				}
				
				//should update coordinate of pointer for drawing in OnGUI()
				if(!OnGameOver)
					UpdatePauseNavigationInfo();
				else
					ComputeFlammePos();
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the Up and Down neighbours of the current pause item, then moves the pointer.
	/// Scoring order is Resume, Retry, Help, Quit, clamped at both ends. Adventure has only Resume
	/// and Help: Resume goes down to Help, and Help goes up to Resume while Down stays on Help.
	/// </summary>
	public void UpdatePauseNavigationInfo()
	{
		switch(CurrentPauseState)
		{
			case NavigPauseStateSwim.Resume:
					NextOnPauseUp=NavigPauseStateSwim.Resume;
					NextOnPauseDown=NavigPauseStateSwim.Retry;
					if(GlobalData.GetGameMode()==GameMode.Adventure)
						NextOnPauseDown=NavigPauseStateSwim.Help;
			break;
			case NavigPauseStateSwim.Retry:
					NextOnPauseUp=NavigPauseStateSwim.Resume;
					NextOnPauseDown=NavigPauseStateSwim.Help;
			break;
			case NavigPauseStateSwim.Help:
					NextOnPauseUp=NavigPauseStateSwim.Retry;
					NextOnPauseDown=NavigPauseStateSwim.Quit;
					if(GlobalData.GetGameMode()==GameMode.Adventure)
					{
						NextOnPauseUp=NavigPauseStateSwim.Resume;
						NextOnPauseDown=NavigPauseStateSwim.Help;
					}
			break;
			case NavigPauseStateSwim.Quit:
					NextOnPauseUp=NavigPauseStateSwim.Help;
					NextOnPauseDown=NavigPauseStateSwim.Quit;
			break;
		}
		
		ComputeFlammePos();
	}
	
	/// <summary>
	/// Places the pointer sprite in panel coordinates, using the same panel and item sizes as
	/// OnGUI's layout, recomputed from the screen height. The pointer sits 0.6 item heights above
	/// its button: Help's button is at 3.1 and its pointer at 2.5. In adventure mode, Resume uses
	/// 1.3, matching the Retry slot it occupies.
	/// </summary>
	public void ComputeFlammePos()
	{
		Vector2 PanelSize=new Vector2(Screen.height*0.82f,Screen.height);
		
		Vector2 PauseItemSize=new Vector2(PanelSize.x*0.7f,PanelSize.x*0.7f*0.25f);
		
		if(OnGameOver)
		{
			switch(CurrentGOState)
			{
				case NavigPauseStateSwim.GORetry:					
							SpriteDrawer.m_RectDraw.x=PanelSize.x*0.165f;
							SpriteDrawer.m_RectDraw.y=PanelSize.y*0.1f+PauseItemSize.y*2.5f;
				break;
				case NavigPauseStateSwim.GOQuit:
							SpriteDrawer.m_RectDraw.x=PanelSize.x*0.165f;
							SpriteDrawer.m_RectDraw.y=PanelSize.y*0.1f+PauseItemSize.y*3.7f;
				break;
			}
		}
		else
		{
			switch(CurrentPauseState)
			{
				case NavigPauseStateSwim.Resume:
						SpriteDrawer.m_RectDraw.x=PanelSize.x*0.165f;
						if(GlobalData.GetGameMode()==GameMode.Adventure)
							SpriteDrawer.m_RectDraw.y=PanelSize.y*0.1f+PauseItemSize.y*1.3f;
						else
							SpriteDrawer.m_RectDraw.y=PanelSize.y*0.1f+PauseItemSize.y*0.1f;
				break;
				case NavigPauseStateSwim.Retry:
						SpriteDrawer.m_RectDraw.x=PanelSize.x*0.165f;
						SpriteDrawer.m_RectDraw.y=PanelSize.y*0.1f+PauseItemSize.y*1.3f;
				break;
				case NavigPauseStateSwim.Help:
						SpriteDrawer.m_RectDraw.x=PanelSize.x*0.165f;
						SpriteDrawer.m_RectDraw.y=PanelSize.y*0.1f+PauseItemSize.y*2.5f;
				break;
				case NavigPauseStateSwim.Quit:
						SpriteDrawer.m_RectDraw.x=PanelSize.x*0.165f;
						SpriteDrawer.m_RectDraw.y=PanelSize.y*0.1f+PauseItemSize.y*3.7f;
				break;
			}
		}
	
	}
	
	/// <summary>
	/// Pushes one factor to the spawner, the SwimRunner on the runner container's first child, the
	/// ground scroller, and every child whose name contains Sequence under both the sequence
	/// container and the spawner. Each of those objects must carry the looked-up component, and the
	/// runner container must have at least one child.
	/// </summary>
	public void BoadcastSpeedChange(float NewFactor)
	{
		SwimSpawner TmpSpawner=SwimSpawnerObject.GetComponent(typeof(SwimSpawner)) as SwimSpawner;
		TmpSpawner.SpeedChange(NewFactor);
		
		SwimRunner TmpRunner=RunnerContainerObject.transform.GetChild(0).gameObject.GetComponent(typeof(SwimRunner)) as SwimRunner;
		TmpRunner.SpeedChange(NewFactor);

        scrollAxis TmpScrollAxis = GroundContainer.GetComponent(typeof(scrollAxis)) as scrollAxis;
        TmpScrollAxis.SpeedChange(NewFactor);
		
		// Only direct children are visited. Deeper descendants do not receive the change.
		foreach(Transform child in SequenceContainer.transform)
		{
			GameObject TmpGameObject=child.gameObject;
			
			// The name test is a case-sensitive substring match, so any child name containing
			// Sequence counts.
			if(TmpGameObject.name.Contains("Sequence"))
			{
				scrollAxis TmpScrollAxisTwo = TmpGameObject.GetComponent(typeof(scrollAxis)) as scrollAxis;
        		TmpScrollAxisTwo.SpeedChange(NewFactor);
			}
		}
		
		foreach(Transform child in SwimSpawnerObject.transform)
		{
			GameObject TmpGameObject=child.gameObject;
			
			if(TmpGameObject.name.Contains("Sequence"))
			{
				scrollAxis TmpScrollAxisTwo = TmpGameObject.GetComponent(typeof(scrollAxis)) as scrollAxis;
        		TmpScrollAxisTwo.SpeedChange(NewFactor);
			}
		}
	}
}
