/*
 * Tracks one run's distance and pearl count, raises the game speed and level as the run goes on,
 * and draws the in-run HUD, pause menu, help screen and game-over panel with Unity's
 * immediate-mode GUI. Update adds distance every unpaused frame and sends SpeedChange and
 * LevelChange messages to the components on this object and its children. Other code reports
 * events back through the public methods: AddDiamond, FantomCollected and FantomEnd, Resume,
 * PlayerDie, FadeMusic. OnGUI draws whichever screen the OnGameOver, OnPause and
 * ShowTutorialScreen flags select, and KeyboardAndPadPauseNavigation moves a cursor sprite between
 * the menu buttons. The GameData object, found by name, supplies the game mode, the health
 * multiplier and the best scores. Scene changes go through SceneToLoad: once it is set, the next
 * OnGUI passes it to GameData and loads the "Empty" scene.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BeachRunScore : MonoBehaviour
{
    /// <summary>
    /// Amount added to SpeedFactor at each speed step. It is scaled by (2 - health multiplier), so
    /// with a multiplier of 1.2 each step adds 0.01 × 0.8 = 0.008.
    /// </summary>
    public float IncrementSpeedStep = 0.01f;
    /// <summary>
    /// Distance between speed steps. With 1000, steps fire when DistanceScore reaches 1000, 2000,
    /// 3000 and so on.
    /// </summary>
    public float IncreaseSpeedDistance = 1000.0f;
    /// <summary>
    /// Turns speed over time into distance: each frame adds deltaTime × active speed factor × this
    /// value.
    /// </summary>
    public float TimeToDistance = 0.8f;
    /// <summary>
    /// Base level length in seconds. Level n lasts n times this value before the next level starts,
    /// and the first level uses it once.
    /// </summary>
    public float TimeBetweenLevel = 15.0f;
    /// <summary>
    /// CurrentLevel stops rising once it reaches this value, and the level countdown then stops
    /// too.
    /// </summary>
    public uint MaxLevel = 5;

    public GameObject SoundMusicObject;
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
    /// Indexed by CurrentDiamondSoundIndex, which AddDiamond raises from 0 up to 7, so the array
    /// needs at least eight entries.
    /// </summary>
    public GameObject[] SoundPearl;

    public GUISkin Skin;
    public Texture2D PauseButton;
    public Texture2D Planche;
    public Texture2D DiamondCounter;
    /// <summary>
    /// Elements 0 and 1 are the released and pressed frames of the on-screen mobile buttons. The
    /// index comes straight from the input manager's press state.
    /// </summary>
    public Texture2D[] GameButton;
    public Texture2D FadeTextures;
    public Texture2D LoadingTexture;
    public Texture2D PauseBG;
    public Texture2D GameOverBG;
    public Texture2D TutorialScreen;
    public Texture2D TutorialScreenTV;
    public Texture2D TutorialScreenTVButton1;
    public Texture2D TutorialScreenTVButton2;
    public Texture2D TryAgainButton;
    public Texture2D BackButton;
    public Texture2D WellDone;
    public Texture2D GameOver;
    /// <summary>
    /// Drawn next to the focused menu buttons on non-mobile platforms. Its rectangle has a negative
    /// width, which draws it mirrored.
    /// </summary>
    public Texture2D TorchTexture;

    /// <summary>
    /// Pearls gathered in this run. They are added to GameData only when PlayerDie runs.
    /// </summary>
    private uint DiamondCount = 0;
    /// <summary>
    /// Fractional distance. It is floored to an int for display, for the best score and for the
    /// high-score submit.
    /// </summary>
    private float DistanceScore = 0.0f;
    private bool BonusItem = false;
    /// <summary>
    /// Set when a bonus item spawns and cleared only by ResetScore, so CanSpawnBonusItem allows at
    /// most one bonus item per run.
    /// </summary>
    private bool BonusWasSpawn = false;
    /// <summary>
    /// While this is true, distance gain and the broadcast speed use FantomSpeedFactor instead of
    /// SpeedFactor.
    /// </summary>
    private bool FantomMode = false;

    private bool IsNewRecord = false;
    /// <summary>
    /// Stays false until Resume is called. Distance gain, the level timer, the HUD and the pause
    /// button all wait on it.
    /// </summary>
    private bool HasStart = false;

    /// <summary>
    /// Set from GameData's health multiplier when GameData is first found and again in ResetScore.
    /// It then rises in steps as distance grows.
    /// </summary>
    private float SpeedFactor = 1.0f;
    private float FantomSpeedFactor = 2.0f;
    /// <summary>
    /// Number of speed steps already applied. The next step fires at IncreaseSpeedDistance ×
    /// (IncrementCount + 1).
    /// </summary>
    private uint IncrementCount = 0;
    private uint CurrentLevel = 1;
    /// <summary>
    /// Countdown in seconds to the next level change. It is reloaded with CurrentLevel ×
    /// TimeBetweenLevel after each change.
    /// </summary>
    private float TimeBeforeChangeLevel;

    /// <summary>
    /// Set once by PlayerDie and cleared by ResetScore. It switches OnGUI from the HUD and pause
    /// screens to the game-over panel.
    /// </summary>
    private bool OnGameOver = false;

    /// <summary>
    /// Found by name at runtime, not set in the inspector. It stays null until a GameData object
    /// exists, which can be some frames after Awake.
    /// </summary>
    private GameData GlobalData;
    private TextManager AllText;

    /// <summary>
    /// While a fade flag is set, Update lowers that track's volume by 0.005 per frame, so a fade
    /// from 0.4 to silence takes 80 frames.
    /// </summary>
    private bool MustFadeMusic = false;
    private bool MustFadeBonusMusic = false;
    private bool OnPause = false;
    /// <summary>
    /// Cleared by FadeMusic, which hides the pause button and pause menu. PlayerDie sets it again.
    /// </summary>
    private bool ShowPause = true;
    /// <summary>
    /// A non-empty value means a scene change is pending. OnGUI acts on it before drawing anything
    /// else.
    /// </summary>
    private string SceneToLoad = string.Empty;

    private bool ShowTutorialScreen = false;

    /// <summary>
    /// Stops the distance achievement from being requested on every frame after the threshold is
    /// passed. ResetScore does not clear it.
    /// </summary>
    private bool DistanceAchievementAlreadyUnlock = false;
    private uint CurrentDiamondSoundIndex = 0;
    /// <summary>
    /// Seconds left in the current pearl streak. When it runs out, the pearl sound index drops back
    /// to 0.
    /// </summary>
    private float TimeSinceLastDiamond = 0.0f;

    /// <summary>
    /// Keyboard and pad cursor positions: the first is used in the pause menu, the second on the
    /// game-over panel.
    /// </summary>
    private NavigPauseState CurrentPauseState = NavigPauseState.Resume;
    private NavigPauseState CurrentGOState = NavigPauseState.GORetry;
    /// <summary>
    /// Neighbours of CurrentPauseState. UpdatePauseNavigationInfo fills them, and the next Up or
    /// Down press reads them.
    /// </summary>
    private NavigPauseState NextOnPauseUp;
    private NavigPauseState NextOnPauseDown;
    /// <summary>
    /// Seconds during which keyboard and pad input is ignored. Handled presses set it to 0.5 so
    /// that a single press does not act twice.
    /// </summary>
    private float WaitInputClear = 0.0f;
    /// <summary>
    /// Cursor sprite that ComputeFlammePos positions. It is drawn inside the pause and game-over
    /// panel groups.
    /// </summary>
    private Sprite SpriteDrawer;

    /// <summary>
    /// GUI styles, built once on the first OnGUI after TextManager is available. The null check on
    /// GameScoreGOTextStyle2 guards the building of all seven.
    /// </summary>
    GUIStyle GameScoreGOTextStyle2;
    GUIStyle GameScoreGOTextStyle3;
    GUIStyle GameScoreGOTextStyle4;
    GUIStyle GameScorePauseTextStyle;
    GUIStyle GameScorePauseButtonTextStyle;
    GUIStyle GameScoreTextStyle;
    GUIStyle GameScoreTextStyle2;
    /// <summary>
    /// Becomes false once GameData reports the adventure objective complete for the current
    /// distance. PlayerDie uses it to choose the victory or game-over sound.
    /// </summary>
    bool ObjNotDone = true;
    bool OnMobile = false;

    /// <summary>
    /// Sets up the first level countdown. It loads the GameData scene additively when no GameData
    /// object exists yet. GlobalData is not fetched here because the additive load has not
    /// finished; Update repeats the lookup until the object appears.
    /// </summary>
    virtual public void Awake()
    {
        TimeBeforeChangeLevel = TimeBetweenLevel;
        if(GameObject.Find("GameData") == null)
            Application.LoadLevelAdditive("GameData");

        // Needs a Sprite component on the same object. The cursor stays hidden until a menu shows
        // it.
        SpriteDrawer = GetComponent(typeof(Sprite)) as Sprite;
        SpriteDrawer.Show(false);

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            OnMobile = true;
    }
    /// <summary>
    /// Runs once per frame in this order: pearl streak timer, GameData lookup, distance and speed
    /// steps, level countdown, achievement check, music fades, then the adventure objective check.
    /// </summary>
    virtual public void Update()
    {
        // While paused, nothing below runs, including the streak timer and both music fades.
        if (OnPause)
            return;
        TimeSinceLastDiamond = Mathf.Max(0.0f, TimeSinceLastDiamond - Time.deltaTime);
        if (TimeSinceLastDiamond <= 0)
            CurrentDiamondSoundIndex = 0;

        // On the first frame GameData is found, both speed factors are derived and broadcast so
        // that listeners start at the right speed. Example: a health multiplier of 1.2 gives
        // SpeedFactor 0.8; with the comfort bonus, 0.8 × 0.95 = 0.76; FantomSpeedFactor is then
        // 1.52.
        if (GlobalData == null)
        {
            GameObject GDObj = GameObject.Find("GameData");
            if (GDObj != null)
            {
                GlobalData = GDObj.GetComponent(typeof(GameData)) as GameData;
                AllText = GDObj.GetComponent(typeof(TextManager)) as TextManager;

                SpeedFactor = 2.0f - GlobalData.GetPlayerHealthMultiplier();
                if (GlobalData.isConfortBonusActive())
                    SpeedFactor *= 0.95f;
                FantomSpeedFactor = 2.0f * SpeedFactor;

                if (FantomMode)
                    BroadcastMessage("SpeedChange", FantomSpeedFactor, SendMessageOptions.DontRequireReceiver);
                else
                    BroadcastMessage("SpeedChange", SpeedFactor, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Distance grows only after Resume has started the run and before PlayerDie. Example:
        // SpeedFactor 0.8 and TimeToDistance 0.8 add 0.64 distance per second, and fantom mode
        // doubles that.
        if (HasStart && !OnGameOver)
        {
            if (FantomMode)
                DistanceScore += Time.deltaTime * FantomSpeedFactor * TimeToDistance;
            else
                DistanceScore += Time.deltaTime * SpeedFactor * TimeToDistance;

            // At most one speed step fires per frame, even if the distance jumped past several
            // thresholds. Only SpeedFactor is raised here, and the broadcast sends the factor for
            // the current mode.
            if (DistanceScore >= IncreaseSpeedDistance * (IncrementCount + 1))
            {
                IncrementCount++;
                SpeedFactor += IncrementSpeedStep * (2.0f - GlobalData.GetPlayerHealthMultiplier());
                if (FantomMode)
                    BroadcastMessage("SpeedChange", FantomSpeedFactor, SendMessageOptions.DontRequireReceiver);
                else
                    BroadcastMessage("SpeedChange", SpeedFactor, SendMessageOptions.DontRequireReceiver);
            }


            // Each level lasts longer than the one before. With TimeBetweenLevel 15, level 2
            // starts at 15 s, level 3 at 15 + 30 = 45 s, level 4 at 45 + 45 = 90 s and level 5 at
            // 90 + 60 = 150 s. After level 5 no more LevelChange messages are sent.
            if (CurrentLevel < MaxLevel)
            {
                TimeBeforeChangeLevel -= Time.deltaTime;
                if(TimeBeforeChangeLevel <= 0)
                {
                    CurrentLevel++;
                    TimeBeforeChangeLevel = CurrentLevel * TimeBetweenLevel;
                    BroadcastMessage("LevelChange", CurrentLevel, SendMessageOptions.DontRequireReceiver);
                }
            }

            // Requests achievement 6 the first time the distance reaches 4000 during play.
            // PlayerDie requests it again at the end of a run that reached it.
            if (!DistanceAchievementAlreadyUnlock && DistanceScore >= 4000)
            {
                DistanceAchievementAlreadyUnlock = true;
                GlobalData.UnlockAchievement(6);
            }
        }
        // Lowers the main music by 0.005 per frame until it reaches zero. ResetScore puts it back
        // to 0.4.
        if (MustFadeMusic == true && SoundMusicObject.audio.volume > 0)
            SoundMusicObject.audio.volume = Mathf.Max(0.0f, SoundMusicObject.audio.volume - 0.005f);

        // When the bonus fade reaches zero, the flag clears, and on the following frame the else
        // branch sets the bonus volume back to 0.4.
        if(MustFadeBonusMusic)
        {
            if (SoundMusicBonusObject.audio.volume > 0)
                SoundMusicBonusObject.audio.volume = Mathf.Max(0.0f, SoundMusicBonusObject.audio.volume - 0.005f);
            else
                MustFadeBonusMusic = false;
        }
        else
            SoundMusicBonusObject.audio.volume = 0.4f;

        // Checks the adventure objective with the floored distance every frame until it first
        // reports complete.
        if (ObjNotDone && GlobalData.GetGameMode() == GameMode.Adventure && GlobalData.IsObjectiveComplete((int)DistanceScore))
            ObjNotDone = false;
    }

    /// <summary>
    /// Immediate-mode drawing and click handling. A pending scene change takes priority over
    /// everything else. Otherwise it draws either the game-over panel, or the HUD plus the pause
    /// button, pause menu or help screen.
    /// </summary>
    virtual public void OnGUI()
    {
        // Draws a full-screen fade with a centred loading image, stores the target scene in
        // GameData and loads the "Empty" scene. SceneToLoad is not cleared because loading
        // replaces this object.
        if (SceneToLoad != string.Empty)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTextures);

            Vector2 Size = new Vector2(Screen.width / 3.0f, Screen.width / 12.0f);
            GUI.DrawTexture(new Rect((Screen.width - Size.x) / 2.0f, (Screen.height - Size.y) / 2.0f, Size.x, Size.y), LoadingTexture);

            GlobalData.SetSceneToLoad(SceneToLoad);
            Application.LoadLevel("Empty");
        }
        else
        {
            // Pause and game-over panel: as tall as the screen, 0.82 times as wide as it is tall,
            // centred horizontally. Example: a 1280×720 screen gives a 590.4×720 panel at x =
            // 344.8.
            Vector2 MaxSize = new Vector2(Screen.height * 0.82f, Screen.height);
            Vector2 MaxPos = new Vector2((Screen.width - MaxSize.x) / 2.0f, (Screen.height - MaxSize.y) / 2.0f);

            Vector2 MaxBackButtonSize = new Vector2(Screen.height, Screen.height * 0.75f);
            Vector2 MaxBackButtonPos = new Vector2((Screen.width - MaxBackButtonSize.x) / 2.0f, (Screen.height - MaxBackButtonSize.y) / 2.0f);

            // Board size for menu buttons: 70% of the panel width with a 4:1 aspect. For a
            // 720-pixel-high screen that is about 413×103.
            Vector2 PlancheSize = new Vector2(MaxSize.x * 0.7f, MaxSize.x * 0.7f * 0.25f);
            Vector2 ScorePlancheSize = new Vector2(Screen.width * 0.38f, Screen.height * 0.1f);
            Vector2 ScorePlanchePos = new Vector2(Screen.width * 0.0225f, Screen.height * 0.06f);

            // Group separator for numbers. The formats below pad pearls to at least four digits
            // and distance to at least five. For example, 42 pearls becomes "0,042" and 1234
            // distance becomes "01,234" when the culture groups with commas; the comma is then
            // swapped for the localized separator.
            string GroupSep = AllText.GetLocText("Numeric_Separator");
            string PearlCountFormat = "{0:0,000}";
            string DistanceNumber = "{0:00,000}";
            string NewRecordTxt = AllText.GetLocText("Score_NewRecord");

            GUI.skin = Skin;

            // Styles are sized from the panel and HUD widths of the first frame that builds them.
            // Drawing is skipped until TextManager has been found.
            if (GameScoreGOTextStyle2 == null)
            {
                if (AllText == null) return;

                GameScoreGOTextStyle2 = AllText.GetStyleForSize(TextManager.FontType.Survivant,
                                                                TextAnchor.MiddleLeft,
                                                                20,
                                                                MaxSize.x);

                // Same style with right alignment, so a label and its number can share one
                // rectangle: the text sits on the left and the value on the right.
                GameScoreGOTextStyle3 = new GUIStyle(GameScoreGOTextStyle2);
                GameScoreGOTextStyle3.alignment = TextAnchor.MiddleRight;

                GameScoreGOTextStyle4 = AllText.GetStyleForSize(TextManager.FontType.Survivant,
                                                                TextAnchor.MiddleCenter,
                                                                10,
                                                                MaxSize.x * 0.25f);

                GameScorePauseTextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant,
                                                                  TextAnchor.MiddleCenter,
                                                                  16,
                                                                  MaxSize.x * 0.8f);

                GameScorePauseButtonTextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant,
                                                                        TextAnchor.MiddleCenter,
                                                                        19,
                                                                        MaxSize.x * 0.7f);

                GameScoreTextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant,
                                                             TextAnchor.MiddleLeft,
                                                             15,
                                                             ScorePlancheSize.x);

                GameScoreTextStyle2 = new GUIStyle(GameScoreTextStyle);
                GameScoreTextStyle2.alignment = TextAnchor.MiddleRight;
            }

            // Game-over panel. The keyboard and pad cursor is handled before drawing so that a
            // selection takes effect in the same pass.
            if (OnGameOver)
            {
                KeyboardAndPadPauseNavigation();

                GUI.BeginGroup(new Rect(MaxPos.x, MaxPos.y, MaxSize.x, MaxSize.y));
                GUI.DrawTexture(new Rect(0, 0, MaxSize.x, MaxSize.y), GameOverBG);

                string ResultText = string.Empty;
                string DistanceText = AllText.GetLocText("Score_Distance") + ":";
                Texture2D ResultTexture = null;

                // In Adventure mode the heading says well done when the run's distance reaches the
                // adventure target from GameData, and game over otherwise. Scoring mode always
                // shows game over.
                if (GlobalData.GetGameMode() == GameMode.Adventure)
                {
                    if (GlobalData.GetAdventureScore() <= DistanceScore)
                    {
                        ResultText = AllText.GetLocText("Game_WellDone");
                        ResultTexture = WellDone;
                    }
                    else
                    {
                        ResultText = AllText.GetLocText("Game_GameOver");
                        ResultTexture = GameOver;
                    }
                }
                else
                {
                    ResultText = AllText.GetLocText("Game_GameOver");
                }
                ResultText = ResultText + "!";

                Rect PlancheRect = new Rect(MaxSize.x * 0.1f, MaxSize.y * 0.02f, MaxSize.x * 0.8f, MaxSize.y * 0.12f);
                // Each text is drawn twice: in black one pixel down and to the right, then in its
                // own colour on top, giving a drop shadow.
                Rect PlancheRect0 = new Rect(PlancheRect.x + 1.0f, PlancheRect.y + 1.0f, PlancheRect.width, PlancheRect.height);
                GUI.DrawTexture(PlancheRect, Planche);

                GUI.color = Color.black;
                GUI.Label(PlancheRect0, ResultText, GameScorePauseTextStyle);
                GUI.color = Color.white;
                GUI.Label(PlancheRect, ResultText, GameScorePauseTextStyle);


                // Floors the distance before formatting, so 1234.9 shows as 1,234 with the
                // separator substituted.
                string DistanceCount = string.Format(DistanceNumber, Mathf.FloorToInt(DistanceScore)).Replace(",", GroupSep);

                string PearlText = AllText.GetLocText("Score_Pearl") + ":";
                string DiamondCountBase2 = string.Format(PearlCountFormat, DiamondCount).Replace(",", GroupSep);

                GUI.color = Color.black;
                GUI.Label(new Rect(MaxSize.x * 0.15f + 1.0f, MaxSize.y * 0.185f + 1.0f, MaxSize.x * 0.7f, MaxSize.y / 10), DistanceText, GameScoreGOTextStyle2);
                GUI.Label(new Rect(MaxSize.x * 0.15f + 1.0f, MaxSize.y * 0.185f + 1.0f, MaxSize.x * 0.7f, MaxSize.y / 10), DistanceCount, GameScoreGOTextStyle3);

                GUI.Label(new Rect(MaxSize.x * 0.15f + 1.0f, MaxSize.y * 0.365f + 1.0f, MaxSize.x * 0.7f, MaxSize.y / 10), PearlText, GameScoreGOTextStyle2);
                GUI.Label(new Rect(MaxSize.x * 0.15f + 1.0f, MaxSize.y * 0.365f + 1.0f, MaxSize.x * 0.7f, MaxSize.y / 10), DiamondCountBase2, GameScoreGOTextStyle3);

                GUI.color = Color.white;
                GUI.Label(new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.185f, MaxSize.x * 0.7f, MaxSize.y / 10), DistanceText, GameScoreGOTextStyle2);
                GUI.Label(new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.365f, MaxSize.x * 0.7f, MaxSize.y / 10), PearlText, GameScoreGOTextStyle2);
                GUI.Label(new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.185f, MaxSize.x * 0.7f, MaxSize.y / 10), DistanceCount, GameScoreGOTextStyle3);
                GUI.Label(new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.365f, MaxSize.x * 0.7f, MaxSize.y / 10), DiamondCountBase2, GameScoreGOTextStyle3);

                // Button rows are placed at fixed multiples of the board height below 10% of the
                // panel height. Retry uses the third row offset (3.1) and Quit the fourth (4.3),
                // matching the pause menu's Help and Quit rows.
                Rect RetryButtonRect = new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.1f + PlancheSize.y * 3.1f, PlancheSize.x, PlancheSize.y);
                Rect PauseButtonQuitRect = new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.1f + PlancheSize.y * 4.3f, PlancheSize.x, PlancheSize.y);

                Rect PauseButtonMenuRectText = new Rect(RetryButtonRect.x + 1.0f, RetryButtonRect.y + 1.0f, RetryButtonRect.width, RetryButtonRect.height);
                Rect PauseButtonQuitRectText = new Rect(PauseButtonQuitRect.x + 1.0f, PauseButtonQuitRect.y + 1.0f, PauseButtonQuitRect.width, PauseButtonQuitRect.height);

                Vector2 FlammeSize = new Vector2(RetryButtonRect.height * 0.75f, RetryButtonRect.height * 1.0f);
                // The Try Again button exists only in Scoring mode. In Adventure mode only the
                // Next button remains.
                if (GlobalData.GetGameMode() == GameMode.Scoring)
                {
                    if (GUI.Button(RetryButtonRect, Planche))
                    {
                        RetryFunction();
                        WaitInputClear = 0.5f;
                    }

                    GUI.color = Color.black;
                    GUI.Label(PauseButtonMenuRectText, AllText.GetLocText("Game_TryAgain"), GameScorePauseButtonTextStyle);
                    GUI.color = Color.white;
                    GUI.Label(RetryButtonRect, AllText.GetLocText("Game_TryAgain"), GameScorePauseButtonTextStyle);

                    // The negative width mirrors the torch image. Starting at x + FlammeSize.x
                    // makes it cover the first FlammeSize.x pixels of the button.
                    if (!OnMobile)
                        GUI.DrawTexture(new Rect(RetryButtonRect.x + FlammeSize.x, RetryButtonRect.y - FlammeSize.y * 0.1f, -1.0f * FlammeSize.x, FlammeSize.y), TorchTexture);
                }

                string QuitText = AllText.GetLocText("MainMenu_Back");
                string QuitScene = "MainMenu";

                // In Adventure mode the lower button says Next and returns to the Adventure scene.
                // It also sends NextDayEvent to the GameData object.
                if (GlobalData.GetGameMode() == GameMode.Adventure)
                {
                    QuitText = AllText.GetLocText("MainMenu_Next");
                    QuitScene = "Adventure";
                }

                if (GUI.Button(PauseButtonQuitRect, Planche))
                {
                    SoundValid.audio.Play();
                    SceneToLoad = QuitScene;

                    // Hides the social-post button before the scene change.
                    FacebookPost.instance.Show(false);

                    if (GlobalData != null && QuitScene == "Adventure")
                        GlobalData.gameObject.SendMessage("NextDayEvent");
                }

                GUI.color = Color.black;
                GUI.Label(PauseButtonQuitRectText, QuitText, GameScorePauseButtonTextStyle);
                GUI.color = Color.white;
                GUI.Label(PauseButtonQuitRect, QuitText, GameScorePauseButtonTextStyle);

                if(!OnMobile)
                    GUI.DrawTexture(new Rect(PauseButtonQuitRect.x + FlammeSize.x, PauseButtonQuitRect.y - FlammeSize.y * 0.1f, -1.0f * FlammeSize.x, FlammeSize.y), TorchTexture);

                // Drawn inside the group, so the cursor rectangle set by ComputeFlammePos is
                // measured from the panel's top-left corner.
                SpriteDrawer.DrawSprite();
                GUI.EndGroup();

                // The new-record text is drawn rotated 20 degrees around its own centre,
                // overlapping the panel's upper right.
                if (IsNewRecord)
                {
                    Rect NewRecordRect = new Rect(MaxPos.x + MaxSize.x * 0.7f - PlancheSize.x * 0.25f, MaxPos.y + MaxSize.y * 0.2f, PlancheSize.x, PlancheSize.y);

                    GUIUtility.RotateAroundPivot(-20, NewRecordRect.center);

                    GUI.color = Color.black;
                    GUI.Label(new Rect(NewRecordRect.x + 1.0f, NewRecordRect.y + 1.0f, NewRecordRect.width, NewRecordRect.height), NewRecordTxt, GameScoreGOTextStyle3);
                    GUI.color = Color.green;
                    GUI.Label(NewRecordRect, NewRecordTxt, GameScoreGOTextStyle3);
                    GUI.color = Color.white;

                    // Rotating back by the same angle around the same pivot restores GUI.matrix
                    // for later drawing.
                    GUIUtility.RotateAroundPivot(20, NewRecordRect.center);
                }
            }
            else
            {
                // HUD and pause path. It draws nothing until TextManager has been found.
                if (AllText == null) return;

                // DISTANCE
                if (HasStart && !OnPause)
                {
                    // The distance shown on the HUD is capped at 999999, so it needs at most six
                    // digits, "999,999".
                    string DistanceCount = string.Format(DistanceNumber, Mathf.FloorToInt(Mathf.Min(999999, DistanceScore))).Replace(",", GroupSep);

                    GUI.DrawTexture(new Rect(ScorePlanchePos.x, ScorePlanchePos.y, ScorePlancheSize.x, ScorePlancheSize.y), Planche);

                    GUI.color = Color.black;
                    GUI.Label(new Rect(ScorePlanchePos.x + ScorePlancheSize.x * 0.05f + 1, ScorePlanchePos.y + 1, ScorePlancheSize.x, ScorePlancheSize.y), AllText.GetLocText("Score_Distance"), GameScoreTextStyle);
                    GUI.Label(new Rect(ScorePlanchePos.x + ScorePlancheSize.x * 0.09f + 1, ScorePlanchePos.y + 1, ScorePlancheSize.x * 0.85f, ScorePlancheSize.y), DistanceCount, GameScoreTextStyle2);
                    GUI.color = Color.white;
                    GUI.Label(new Rect(ScorePlanchePos.x + ScorePlancheSize.x * 0.05f, ScorePlanchePos.y, ScorePlancheSize.x, ScorePlancheSize.y), AllText.GetLocText("Score_Distance"), GameScoreTextStyle);
                    GUI.Label(new Rect(ScorePlanchePos.x + ScorePlancheSize.x * 0.09f, ScorePlanchePos.y, ScorePlancheSize.x * 0.85f, ScorePlancheSize.y), DistanceCount, GameScoreTextStyle2);
                    // DIAMOND
                    string DiamondCountBase1 = string.Format(PearlCountFormat, DiamondCount).Replace(",", GroupSep);
                    Vector2 DiamondTextSize = new Vector2(ScorePlancheSize.y, ScorePlancheSize.y);
                    // The pearl counter sits at fixed screen fractions, with its icon square sized
                    // to the height of the distance board.
                    Vector2 DiamondPanelPosOffset = new Vector2(Screen.width * 0.65f, Screen.height * 0.06f);
                    GUI.DrawTexture(new Rect(DiamondPanelPosOffset.x, DiamondPanelPosOffset.y, DiamondTextSize.x, DiamondTextSize.y), DiamondCounter);

                    GUI.color = Color.black;
                    GUI.Label(new Rect(Screen.width * 0.72f + 1.0f, Screen.height * 0.065f + 1.0f, DiamondTextSize.x * 3.0f, DiamondTextSize.y), DiamondCountBase1, GameScoreTextStyle);
                    GUI.color = Color.white;
                    GUI.Label(new Rect(Screen.width * 0.72f, Screen.height * 0.065f, DiamondTextSize.x * 3.0f, DiamondTextSize.y), DiamondCountBase1, GameScoreTextStyle);
                    if (HasStart && !OnPause)
                    {
                        Vector2 ButtonSize = new Vector2(Screen.height * 0.2f, Screen.height * 0.2f);
                        Vector2 ButtonPosLeft = new Vector2(0.0f, Screen.height * 0.8f);
                        Vector2 ButtonPosRight = new Vector2(Screen.width - ButtonSize.x, Screen.height * 0.8f);
                        Vector2 RightButtonCenter = new Vector2(ButtonPosRight.x + ButtonSize.x / 2.0f, ButtonPosRight.y + ButtonSize.y / 2.0f);

                        // Frame index 1 shows a button as pressed while the input manager reports
                        // that action as held.
                        uint LeftButtonFrame = 0;
                        uint RightButtonFrame = 0;
                        if (GameObject.Find("InputManager").GetComponent<inputManager>().isPress((int)NavigAction.UseByGame) != 0)
                            LeftButtonFrame = 1;
                        if (GameObject.Find("InputManager").GetComponent<inputManager>().isPress((int)NavigAction.UseByGame2) != 0)
                            RightButtonFrame = 1;

                        // Touch buttons are drawn only on Android and iOS. The right one is the
                        // same texture rotated 90 degrees around its centre, then the rotation is
                        // undone.
                        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            GUI.DrawTexture(new Rect(ButtonPosLeft.x, ButtonPosLeft.y, ButtonSize.x, ButtonSize.y), GameButton[(int)LeftButtonFrame]);

                            GUIUtility.RotateAroundPivot(90, new Vector2(RightButtonCenter.x, RightButtonCenter.y));
                            GUI.DrawTexture(new Rect(ButtonPosRight.x, ButtonPosRight.y, ButtonSize.y, ButtonSize.y), GameButton[(int)RightButtonFrame]);
                            GUIUtility.RotateAroundPivot(-90, new Vector2(RightButtonCenter.x, RightButtonCenter.y));
                        }
                    }
                }

                // Pause button, visible while the run is active, not paused and not hidden by
                // FadeMusic.
                if (HasStart && ShowPause && !OnPause)
                {
                    bool KeyBack = false;
                    // Off mobile, the back action or Escape also pauses, once per 0.5 s of input
                    // lockout.
                    if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                    {
                        WaitInputClear = Mathf.Max(0.0f, WaitInputClear - Time.deltaTime);
                        if (WaitInputClear == 0)
                            if (GameObject.Find("InputManager").GetComponent<inputManager>().hasBeenPress((int)NavigAction.Back) != 0
                                || Input.GetKeyDown(KeyCode.Escape))
                            {
                                KeyBack = true;
                                WaitInputClear = 0.5f;
                            }
                    }

                    if (GUI.Button(new Rect(Screen.width * 0.89f, Screen.height * 0.05f, Screen.height * 0.11f, Screen.height * 0.11f), PauseButton) || KeyBack)
                    {
                        SoundPause.audio.Play();
                        // BroadcastMessage with no options reaches this component's Pause and any
                        // other Pause receivers on the object and its children. The cursor resets
                        // to Resume.
                        BroadcastMessage("Pause");

                        CurrentPauseState = NavigPauseState.Resume;
                    }
                }

                // Pause overlay: either the help picture or the pause menu, chosen by
                // ShowTutorialScreen.
                if (OnPause == true && HasStart && ShowPause)
                {
                    if (ShowTutorialScreen == true)
                    {
                        KeyboardAndPadPauseNavigation();

                        // The help picture keeps a 3:2 aspect, limited by the screen height or by
                        // 94% of the width. Example: at 1280×720 the height is min(720, 802.1) =
                        // 720, giving a 1080×720 picture at x = 100.
                        float TutorialHeight = Mathf.Min(Screen.height, Screen.width * 0.94f * 2.0f / 3.0f);
                        Vector2 TutorialPicSize = new Vector2(TutorialHeight * (3.0f / 2.0f), TutorialHeight);
                        Vector2 TutorialPicPos = new Vector2((Screen.width - TutorialPicSize.x) / 2, (Screen.height - TutorialPicSize.y) / 2);
                        Rect TutorialScreenRect = new Rect(TutorialPicPos.x, TutorialPicPos.y, TutorialPicSize.x, TutorialPicSize.y);

                        // Mobile shows the touch help picture. Other platforms show the TV picture
                        // with two button icons placed at fixed fractions of it.
                        if (OnMobile)
                        {
                            GUI.DrawTexture(TutorialScreenRect, TutorialScreen);
                        }
                        else
                        {
                            GUI.DrawTexture(TutorialScreenRect, TutorialScreenTV);

                            float buttonSize = TutorialScreenRect.height / 5.0f;
                            GUI.DrawTexture(new Rect(TutorialScreenRect.x + TutorialScreenRect.width * 0.185f, TutorialScreenRect.y + TutorialScreenRect.height * 0.7f, buttonSize, buttonSize), TutorialScreenTVButton1);
                            GUI.DrawTexture(new Rect(TutorialScreenRect.x + TutorialScreenRect.width * 0.69f, TutorialScreenRect.y + TutorialScreenRect.height * 0.7f, buttonSize, buttonSize), TutorialScreenTVButton2);
                        }

                        // An invisible button covering the whole picture closes the help on click
                        // or tap.
                        if (GUI.Button(TutorialScreenRect, string.Empty))
                        {
                            ShowTutorialScreen = false;
                        }
                    }
                    else
                    {
                        KeyboardAndPadPauseNavigation();

                        GUI.BeginGroup(new Rect(MaxPos.x, MaxPos.y, MaxSize.x, MaxSize.y));
                        GUI.DrawTexture(new Rect(0, 0, MaxSize.x, MaxSize.y), PauseBG);

                        Rect PlancheRect = new Rect(MaxSize.x * 0.1f, MaxSize.y * 0.02f, MaxSize.x * 0.8f, MaxSize.y * 0.12f);
                        Rect PlancheRect0 = new Rect(PlancheRect.x + 1.0f, PlancheRect.y + 1.0f, PlancheRect.width, PlancheRect.height);
                        GUI.DrawTexture(PlancheRect, Planche);

                        GUI.color = Color.black;
                        GUI.Label(PlancheRect0, AllText.GetLocText("Game_Pause"), GameScorePauseTextStyle);
                        GUI.color = Color.white;
                        GUI.Label(PlancheRect, AllText.GetLocText("Game_Pause"), GameScorePauseTextStyle);

                        Rect PauseButtonResumeRect = new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.1f + PlancheSize.y * 0.7f, PlancheSize.x, PlancheSize.y);
                        Rect PauseButtonRetryRect = new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.1f + PlancheSize.y * 1.9f, PlancheSize.x, PlancheSize.y);
                        Rect PauseButtonHelpRect = new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.1f + PlancheSize.y * 3.1f, PlancheSize.x, PlancheSize.y);
                        Rect PauseButtonQuitRect = new Rect(MaxSize.x * 0.15f, MaxSize.y * 0.1f + PlancheSize.y * 4.3f, PlancheSize.x, PlancheSize.y);

                        Rect PauseButtonResumeRectText = new Rect(PauseButtonResumeRect.x + 1.0f, PauseButtonResumeRect.y + 1.0f, PauseButtonResumeRect.width, PauseButtonResumeRect.height);
                        Rect PauseButtonRetryRectText = new Rect(PauseButtonRetryRect.x + 1.0f, PauseButtonRetryRect.y + 1.0f, PauseButtonRetryRect.width, PauseButtonRetryRect.height);
                        Rect PauseButtonHelpRectText = new Rect(PauseButtonHelpRect.x + 1.0f, PauseButtonHelpRect.y + 1.0f, PauseButtonHelpRect.width, PauseButtonHelpRect.height);
                        Rect PauseButtonQuitRectText = new Rect(PauseButtonQuitRect.x + 1.0f, PauseButtonQuitRect.y + 1.0f, PauseButtonQuitRect.width, PauseButtonQuitRect.height);

                        Vector2 FlammeSize = new Vector2(PauseButtonResumeRect.height * 0.75f, PauseButtonResumeRect.height * 1.0f);

                        // In Adventure mode, Retry and Quit are not drawn and Resume moves down
                        // into the Retry row. ComputeFlammePos mirrors this by placing the Resume
                        // cursor on that row.
                        Rect ButtonUp = PauseButtonRetryRect;
                        Rect ButtonUpText = PauseButtonRetryRectText;
                        if (GlobalData.GetGameMode() == GameMode.Scoring)
                        {
                            ButtonUp = PauseButtonResumeRect;
                            ButtonUpText = PauseButtonResumeRectText;
                        }
                        if (GUI.Button(ButtonUp, Planche))
                            ResumeFunction();

                        GUI.color = Color.black;
                        GUI.Label(ButtonUpText, AllText.GetLocText("Game_Resume"), GameScorePauseButtonTextStyle);
                        GUI.color = Color.white;
                        GUI.Label(ButtonUp, AllText.GetLocText("Game_Resume"), GameScorePauseButtonTextStyle);

                        if (!OnMobile)
                            GUI.DrawTexture(new Rect(ButtonUp.x + FlammeSize.x, ButtonUp.y - FlammeSize.y * 0.1f, -1.0f * FlammeSize.x, FlammeSize.y), TorchTexture);

                        // Retry and Quit are drawn and clickable only in Scoring mode.
                        if (GlobalData.GetGameMode() == GameMode.Scoring)
                        {
                            if (GUI.Button(PauseButtonRetryRect, Planche))
                                RetryFunction();

                            GUI.color = Color.black;
                            GUI.Label(PauseButtonRetryRectText, AllText.GetLocText("Game_TryAgain"), GameScorePauseButtonTextStyle);
                            GUI.color = Color.white;
                            GUI.Label(PauseButtonRetryRect, AllText.GetLocText("Game_TryAgain"), GameScorePauseButtonTextStyle);

                            if (!OnMobile)
                                GUI.DrawTexture(new Rect(PauseButtonRetryRect.x + FlammeSize.x, PauseButtonRetryRect.y - FlammeSize.y * 0.1f, -1.0f * FlammeSize.x, FlammeSize.y), TorchTexture);
                        }
                        // Help appears in both modes and switches the overlay to the help picture
                        // on the next pass.
                        if (GUI.Button(PauseButtonHelpRect, Planche))
                            ShowTutorialScreen = true;

                        GUI.color = Color.black;
                        GUI.Label(PauseButtonHelpRectText, AllText.GetLocText("Game_Help"), GameScorePauseButtonTextStyle);
                        GUI.color = Color.white;
                        GUI.Label(PauseButtonHelpRect, AllText.GetLocText("Game_Help"), GameScorePauseButtonTextStyle);

                        if (!OnMobile)
                            GUI.DrawTexture(new Rect(PauseButtonHelpRect.x + FlammeSize.x, PauseButtonHelpRect.y - FlammeSize.y * 0.1f, -1.0f * FlammeSize.x, FlammeSize.y), TorchTexture);

                        if (GlobalData.GetGameMode() == GameMode.Scoring)
                        {
                            if (GUI.Button(PauseButtonQuitRect, Planche))
                            {
                                SoundValid.audio.Play();
                                SceneToLoad = "MainMenu";
                            }

                            GUI.color = Color.black;
                            GUI.Label(PauseButtonQuitRectText, AllText.GetLocText("MainMenu_Exit"), GameScorePauseButtonTextStyle);
                            GUI.color = Color.white;
                            GUI.Label(PauseButtonQuitRect, AllText.GetLocText("MainMenu_Exit"), GameScorePauseButtonTextStyle);

                            if (!OnMobile)
                                GUI.DrawTexture(new Rect(PauseButtonQuitRect.x + FlammeSize.x, PauseButtonQuitRect.y - FlammeSize.y * 0.1f, -1.0f * FlammeSize.x, FlammeSize.y), TorchTexture);
                        }

                        // The cursor is drawn inside the panel group, like on the game-over panel.
                        SpriteDrawer.DrawSprite();
                        GUI.EndGroup();

                        // Four invisible buttons cover the screen strips left, above, right and
                        // below the panel, so a click outside the menu resumes the game.
                        if (GUI.Button(new Rect(0, 0, MaxPos.x, Screen.height), string.Empty) ||
                            GUI.Button(new Rect(0, 0, Screen.width, MaxPos.y), string.Empty) ||
                            GUI.Button(new Rect(MaxPos.x + MaxSize.x, 0, Screen.width - MaxPos.x - MaxSize.x, Screen.height), string.Empty) ||
                            GUI.Button(new Rect(0, MaxPos.y + MaxSize.y, Screen.width, Screen.height - MaxPos.y - MaxSize.y), string.Empty))
                           ResumeFunction();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Read access for other components. The count is also cleared by ResetScore.
    /// </summary>
    virtual public uint GetDiamondCount() { return DiamondCount; }
    /// <summary>
    /// Plays a pearl sound and adds to the count. A value of exactly 5 uses the big-pearl sound and
    /// leaves the streak index unchanged. Any other value plays the next sound in SoundPearl.
    /// Example: three quick single pearls play entries 0, 1 and 2. Entry 7 repeats once reached,
    /// and the sequence restarts after one second without a pearl.
    /// </summary>
    virtual public void AddDiamond(uint diamondCount) 
    {
        if(diamondCount == 5)
            SoundBigPearl.audio.Play();
        else
        {
            SoundPearl[CurrentDiamondSoundIndex].audio.Play();
            CurrentDiamondSoundIndex = (uint)Mathf.Min(CurrentDiamondSoundIndex + 1, 7);
        }
        // Each pearl restarts the one-second streak window that Update counts down.
        TimeSinceLastDiamond = 1.0f;
        DiamondCount += diamondCount; 
    }
    /// <summary>
    /// Marks that a bonus item was collected. Nothing in this class reads the flag.
    /// </summary>
    virtual public void BonusCollected() { BonusItem = true; }
    /// <summary>
    /// One bonus item per run: this returns false from SetBonusItemSpawn until ResetScore.
    /// </summary>
    virtual public bool CanSpawnBonusItem() { return !BonusWasSpawn; }
    virtual public void SetBonusItemSpawn() { BonusWasSpawn = true; }
    /// <summary>
    /// Switches distance gain and listeners to the doubled speed and starts the bonus track.
    /// </summary>
    virtual public void FantomCollected()
    {
        FantomMode = true;
        SoundSuper.audio.Play();
        BroadcastMessage("SpeedChange", FantomSpeedFactor, SendMessageOptions.DontRequireReceiver);
        SoundMusicBonusObject.audio.Play();
    }
    /// <summary>
    /// Returns listeners to the normal speed and stops the bonus track.
    /// </summary>
    virtual public void FantomEnd()
    {
        FantomMode = false;
        BroadcastMessage("SpeedChange", SpeedFactor, SendMessageOptions.DontRequireReceiver);
        SoundMusicBonusObject.audio.Stop();
    }
    /// <summary>
    /// Returns the run to its not-started state. It needs GlobalData to be set already, because it
    /// reads the health multiplier. HasStart stays false until Resume is called, so distance and
    /// the HUD wait. CurrentLevel and the countdown go back to level 1, but no LevelChange message
    /// is sent here.
    /// </summary>
    virtual public void ResetScore()
    {
        DiamondCount = 0;
        DistanceScore = 0;
        SpeedFactor = 2.0f - GlobalData.GetPlayerHealthMultiplier();
        FantomSpeedFactor = 2.0f * SpeedFactor;
        FantomMode = false;
        IncrementCount = 0;
        HasStart = false;
        TimeBeforeChangeLevel = TimeBetweenLevel;
        CurrentLevel = 1;
        OnGameOver = false;
        BonusWasSpawn = false;
        MustFadeMusic = false;
        MustFadeBonusMusic = false;
        SoundMusicObject.audio.volume = 0.4f;
        SoundMusicBonusObject.audio.volume = 0.4f;
    }
    /// <summary>
    /// Starts or continues the run. Music and ambience are started only if they are not already
    /// playing, so calling this again does not restart them. Any bonus track is stopped.
    /// </summary>
    virtual public void Resume()
    {
        HasStart = true;

        if (!SoundMusicObject.audio.isPlaying)
            SoundMusicObject.audio.Play();

        SoundMusicBonusObject.audio.Stop();

        if (!SoundAmbObject.audio.isPlaying)
            SoundAmbObject.audio.Play();
    }
    /// <summary>
    /// Ends the run once; later calls do nothing until ResetScore clears OnGameOver. The order
    /// matters: pause is lifted, pearls are saved to GameData, the best score is checked, and then
    /// the result sound is chosen from that outcome.
    /// </summary>
    virtual public void PlayerDie()
    {
        if (OnGameOver == false)
        {
            OnGameOver = true;

            // Off mobile, the cursor is shown. In Adventure mode it starts on the single Next
            // button, because the Retry button is absent there.
            if (!OnMobile)
            {
                SpriteDrawer.Show(true);

                if (GlobalData.GetGameMode() == GameMode.Adventure)
                    CurrentGOState = NavigPauseState.GOQuit;
            }

            // Restores the menus that FadeMusic may have hidden, so the game-over panel can be
            // drawn.
            ShowPause = true;
            SoundMusicObject.audio.Stop();

            // Clears OnPause so OnGUI takes the game-over path and not the pause path.
            StopPause();

            GlobalData.AddDiamond(DiamondCount);
            // GameData reports whether the floored distance is a new best. The result decides the
            // new-record label, the social-post button and, in Scoring mode, the sound.
            IsNewRecord = GlobalData.UpdateBestScoreMG06(Mathf.FloorToInt(DistanceScore));

            if(DistanceScore >= 4000)
                GlobalData.UnlockAchievement(6);
            // Submits the floored distance only when an object named NativeUnityManager exists and
            // the user has approved the service.
            if (GameObject.Find("NativeUnityManager") != null && OpenFeint.hasUserApprovedFeint)
                OpenFeint.SubmitHighScore(Mathf.FloorToInt(DistanceScore), 1145917);

            if (IsNewRecord)
                FacebookPost.instance.InitFacebookButton(Mathf.FloorToInt(DistanceScore), AllText, "MiniGame_Parkour");

            // Scoring mode plays the victory sound only for a new record. Adventure mode plays it
            // only when the objective was completed during the run.
            if (GlobalData.GetGameMode() == GameMode.Scoring)
            {
                if (IsNewRecord)
                    SoundVictoryObject.audio.Play();
                else
                    SoundGameOverObject.audio.Play();
            }
            else
            {
                if (!ObjNotDone)
                    SoundVictoryObject.audio.Play();
                else
                    SoundGameOverObject.audio.Play();
            }
        }
    }

    /// <summary>
    /// Starts the main-music fade in Update and hides the pause button and pause menu until
    /// PlayerDie.
    /// </summary>
    virtual public void FadeMusic() { MustFadeMusic = true; ShowPause = false; }
    virtual public void FadeBonusMusic() { MustFadeBonusMusic = true; }

    /// <summary>
    /// Called by the "Pause" broadcast. Update and the HUD stop while this is true.
    /// </summary>
    virtual public void Pause() 
    {
        OnPause = true; 
    }
    virtual public void StopPause() 
    { 
        OnPause = false;
    }

    /// <summary>
    /// Unpauses by broadcasting StopPause on this object and its children, and sends Resume to the
    /// input manager's object and its children.
    /// </summary>
    virtual public void ResumeFunction()
    {
        SoundValid.audio.Play();
        BroadcastMessage("StopPause");
        GameObject.Find("InputManager").GetComponent<inputManager>().BroadcastMessage("Resume");
    }

    /// <summary>
    /// Stops the end-of-run sounds, unpauses, then calls Reset on the BeachRun component on this
    /// object and hides the social-post button.
    /// </summary>
    virtual public void RetryFunction()
    {
        SoundValid.audio.Play();
        SoundGameOverObject.audio.Stop();
        SoundVictoryObject.audio.Stop();
        BroadcastMessage("StopPause");
        (GetComponent(typeof(BeachRun)) as BeachRun).Reset();

        FacebookPost.instance.Show(false);
    }

    /// <summary>
    /// Keyboard and pad handling for the help screen, pause menu and game-over panel. It runs only
    /// off mobile and once the input lockout has run out. Valid activates the selected item, Back
    /// resumes or retries, and Up or Down moves the selection. It ends by refreshing the neighbour
    /// table and the cursor position.
    /// </summary>
    virtual public void KeyboardAndPadPauseNavigation()
    {
        WaitInputClear = Mathf.Max(0.0f, WaitInputClear - Time.deltaTime);
        // The lockout counts down on every call, including on mobile, but input is read only on
        // other platforms.
        if (WaitInputClear == 0 && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            // Shows the cursor and calls Resume on the sprite, before any option below may hide it
            // again.
            SpriteDrawer.Show(true);
            SpriteDrawer.Resume();
            GameObject IM = GameObject.Find("InputManager");
            inputManager InputMgr = IM.GetComponent<inputManager>();

            // On the help screen, Valid, Back or Escape close it, and nothing else is checked in
            // that pass.
            if (ShowTutorialScreen == true)
            {
                if (InputMgr.hasBeenPress((int)NavigAction.Valid) != 0 ||
                   InputMgr.hasBeenPress((int)NavigAction.Back) != 0 ||
                   UnityEngine.Input.GetKeyDown(KeyCode.Escape))
                {
                    ShowTutorialScreen = false;
                    WaitInputClear = 0.5f;
                }
            }
            else
            {
                // Activates the item under the cursor. On the game-over panel this is Retry or
                // Quit; in the pause menu it is one of the four entries.
                if (InputMgr.hasBeenPress((int)NavigAction.Valid) != 0)
                {
                    if (OnGameOver)
                    {
                        switch (CurrentGOState)
                        {
                            case NavigPauseState.GORetry:
                                RetryFunction();
                                SpriteDrawer.Show(false);
                                WaitInputClear = 0.5f;
                                break;

                            // Game-over Quit goes to the main menu in Scoring mode. In Adventure
                            // mode it goes to the Adventure scene and sends NextDayEvent to the
                            // GameData object, like the Next button.
                            case NavigPauseState.GOQuit:
                                SoundValid.audio.Play();
                                SpriteDrawer.Show(false);
                                FacebookPost.instance.Show(false);

                                if (GlobalData.GetGameMode() == GameMode.Scoring)
                                    SceneToLoad = "MainMenu";
                                else
                                {
                                    SceneToLoad = "Adventure";
                                    GlobalData.gameObject.SendMessage("NextDayEvent");
                                }
                                WaitInputClear = 0.5f;
                                break;
                        }
                    }
                    else
                    {
                        // Pause menu items. Retry, Help and Quit leave the lockout to the common
                        // reset below.
                        switch (CurrentPauseState)
                        {
                            case NavigPauseState.Resume:
                                ResumeFunction();
                                SpriteDrawer.Show(false);
                                WaitInputClear = 0.5f;
                                break;

                            case NavigPauseState.Retry:
                                RetryFunction();
                                SpriteDrawer.Show(false);
                                break;

                            case NavigPauseState.Help:
                                ShowTutorialScreen = true;
                                SpriteDrawer.Show(false);
                                break;

                            case NavigPauseState.Quit:
                                SoundValid.audio.Play();
                                SceneToLoad = "MainMenu";
                                SpriteDrawer.Show(false);
                                break;
                        }
                    }
                    // The lockout is reset after any Valid press, whether or not an item acted.
                    WaitInputClear = 0.5f;
                }

                // Back or Escape resumes from pause. On the game-over panel it retries in Scoring
                // mode and does nothing in Adventure mode.
                if (InputMgr.hasBeenPress((int)NavigAction.Back) != 0 || UnityEngine.Input.GetKeyDown(KeyCode.Escape))
                {
                    if (OnGameOver)
                    {
                        if (GlobalData.GetGameMode() == GameMode.Scoring)
                            RetryFunction();
                    }
                    else
                        ResumeFunction();

                    WaitInputClear = 0.5f;
                }

                // On the game-over panel, Up selects Retry and Down selects Quit, in Scoring mode
                // only. The selection sound plays only when the selection actually changes.
                if (InputMgr.hasBeenPress((int)NavigAction.Up) != 0)
                {
                    if (OnGameOver)
                    {
                        if (GlobalData.GetGameMode() == GameMode.Scoring)
                        {
                            if (CurrentGOState != NavigPauseState.GORetry)
                                SoundSelect.audio.Play();

                            CurrentGOState = NavigPauseState.GORetry;
                        }
                    }
                    else
                    {
                        // In the pause menu, Up and Down move to the neighbours computed by the
                        // previous UpdatePauseNavigationInfo call.
                        if(CurrentPauseState != NextOnPauseUp)
                            SoundSelect.audio.Play();
                        CurrentPauseState = NextOnPauseUp;
                    }
                    WaitInputClear = 0.5f;
                }
                else if (InputMgr.hasBeenPress((int)NavigAction.Down) != 0)
                {
                    if (OnGameOver)
                    {
                        if (GlobalData.GetGameMode() == GameMode.Scoring)
                        {
                            if (CurrentGOState != NavigPauseState.GOQuit)
                                SoundSelect.audio.Play();
                            CurrentGOState = NavigPauseState.GOQuit;
                        }
                    }
                    else
                    {
                        if(CurrentPauseState != NextOnPauseDown)
                            SoundSelect.audio.Play();
                        CurrentPauseState = NextOnPauseDown;
                    }
                    WaitInputClear = 0.5f;
                }
                // The neighbour table matters only in the pause menu. Both paths finish by placing
                // the cursor on the current selection.
                if (!OnGameOver)
                    UpdatePauseNavigationInfo();
                else
                    ComputeFlammePos();
            }
        }
    }

    /// <summary>
    /// Builds the Up and Down neighbours of the current pause item, then moves the cursor to it. In
    /// Scoring mode the order is Resume, Retry, Help, Quit, and the ends point to themselves.
    /// </summary>
    virtual public void UpdatePauseNavigationInfo()
    {
        switch (CurrentPauseState)
        {
            case NavigPauseState.Resume:
                NextOnPauseUp = NavigPauseState.Resume;
                NextOnPauseDown = NavigPauseState.Retry;
                // In Adventure mode, Down from Resume skips the hidden Retry row and goes to Help.
                if (GlobalData.GetGameMode() == GameMode.Adventure)
                    NextOnPauseDown = NavigPauseState.Help;
            break;

            case NavigPauseState.Retry:
                NextOnPauseUp = NavigPauseState.Resume;
                NextOnPauseDown = NavigPauseState.Help;
            break;

            case NavigPauseState.Help:
                NextOnPauseUp = NavigPauseState.Retry;
                NextOnPauseDown = NavigPauseState.Quit;
                // In Adventure mode, Help's Up neighbour is Resume and its Down neighbour is Help
                // itself, so the cursor moves only between Resume and Help.
                if(GlobalData.GetGameMode() == GameMode.Adventure)
                {
                    NextOnPauseUp = NavigPauseState.Resume;
                    NextOnPauseDown = NavigPauseState.Help;
                }
            break;

            case NavigPauseState.Quit:
                NextOnPauseUp = NavigPauseState.Help;
                NextOnPauseDown = NavigPauseState.Quit;
            break;
        }
        // The cursor follows the selection within the same call, before the panel is drawn.
        ComputeFlammePos();
    }

    /// <summary>
    /// Places the cursor sprite in panel-relative coordinates, 0.6 board heights above the matching
    /// button's top. Example: the Retry button sits at 0.1 × height + 1.9 boards and its cursor at
    /// 0.1 × height + 1.3 boards.
    /// </summary>
    virtual public void ComputeFlammePos()
    {
        // Repeats the panel and board sizes from OnGUI. The two must match for the cursor to line
        // up with the buttons.
        Vector2 MaxSize = new Vector2(Screen.height * 0.82f, Screen.height);
        Vector2 PlancheSize = new Vector2(MaxSize.x * 0.7f, MaxSize.x * 0.7f * 0.25f);

        // On the game-over panel, Retry and Quit use the third and fourth row offsets.
        if (OnGameOver)
        {
            switch(CurrentGOState)
            {
                case NavigPauseState.GORetry:
                    SpriteDrawer.m_RectDraw.x = MaxSize.x * 0.165f;
                    SpriteDrawer.m_RectDraw.y = MaxSize.y * 0.1f + PlancheSize.y * 2.5f;
                break;

                case NavigPauseState.GOQuit:
                    SpriteDrawer.m_RectDraw.x = MaxSize.x * 0.165f;
                    SpriteDrawer.m_RectDraw.y = MaxSize.y * 0.1f + PlancheSize.y * 3.7f;
                break;
            }
        }
        else
        {
            switch (CurrentPauseState)
            {
                // Resume uses the Retry row in Adventure mode, because the pause menu draws Resume
                // there in that mode.
                case NavigPauseState.Resume:
                    SpriteDrawer.m_RectDraw.x = MaxSize.x * 0.165f;
                    if(GlobalData.GetGameMode() == GameMode.Adventure)
                        SpriteDrawer.m_RectDraw.y = MaxSize.y * 0.1f + PlancheSize.y * 1.3f;
                    else
                        SpriteDrawer.m_RectDraw.y = MaxSize.y * 0.1f + PlancheSize.y * 0.1f;
                break;

                case NavigPauseState.Retry:
                    SpriteDrawer.m_RectDraw.x = MaxSize.x * 0.165f;
                    SpriteDrawer.m_RectDraw.y = MaxSize.y * 0.1f + PlancheSize.y * 1.3f;
                break;

                case NavigPauseState.Help:
                    SpriteDrawer.m_RectDraw.x = MaxSize.x * 0.165f;
                    SpriteDrawer.m_RectDraw.y = MaxSize.y * 0.1f + PlancheSize.y * 2.5f;
                break;

                case NavigPauseState.Quit:
                    SpriteDrawer.m_RectDraw.x = MaxSize.x * 0.165f;
                    SpriteDrawer.m_RectDraw.y = MaxSize.y * 0.1f + PlancheSize.y * 3.7f;
                break;
            }
        }
    }



    virtual public void Main () 
    {
	
	}


}
