/// <summary>
/// Runs a game's main menu with Unity's immediate-mode GUI, inside a 4:3 area centred on the
/// screen. Start finds or creates the shared "GameData" object, collects the screen drawers on the
/// same GameObject and sizes everything. OnGUI then draws, based on MenuState, the splash sequence,
/// the main buttons or one of those drawers. Leaving the main screen takes two steps: a click sets
/// TargetMenuState and plays the button-leave clip. When that clip ends, GUIMain starts the
/// background-leave clip, and when that ends BeginGUIMainMenu switches to the target screen or sets
/// SceneToLoad. Once SceneToLoad is set, OnGUI starts the scene load. Flags for the purchase popup,
/// the offer wall and the feature app block the menu buttons while any of them is set.
/// </summary>
[System.Serializable]
public class MainMenuScript : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Unity fills serialized public fields from the scene after construction, so these values are
	/// only defaults for fields the scene does not store.
	/// </summary>
	public MainMenuScript() {
		UseSplashScreen = true;
		SplashDuration = 1f;
		FadeDuration = 0.25f;
		SceneToLoad = string.Empty;
		TargetMenuState = MainMenuState.Main;
		// With a multiplier of -1 and alpha at 1, the notification pulse starts by fading down.
		m_fAlphaTimeMutiplierNotification = -1f;
		m_fCurrentAlphaNotification = 1f;
		MenuState = MainMenuState.Splash;
		CurrentSplashState = SplashState.FadeIn;
		CurrentButton = MenuNavigState.Scoring;
		// The first relayout happens 10 seconds after start; Update then rearms this timer at 5
		// seconds.
		Recompute2DTimer = 10f;
		// Counts down once; Update sends its message a single time, when the value first drops to
		// zero or below.
		PearlUpdaterTimer = 5f;
	}
	/// <summary>
	/// Clearing the flag turns the main buttons and the offer-wall button back on. The bottom
	/// banner is recreated unless the character selection screen is showing. Messages go to
	/// components on this GameObject, and DontRequireReceiver lets the call pass silently when no
	/// component handles it.
	/// </summary>
	public virtual void ClosePearlBuy() {
		m_IsPurchasePopupOpen = false;
		if (AllGameData.IsPubNeeded() && MenuState != MainMenuState.CharacterSelection) {
			SendMessage("CreateBannerBottom", UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}
	public virtual void Start() {
		// The screen may rotate only between the two landscape orientations.
		UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.AutoRotation;
		UnityEngine.Screen.autorotateToLandscapeLeft = true;
		UnityEngine.Screen.autorotateToLandscapeRight = true;
		UnityEngine.Screen.autorotateToPortraitUpsideDown = false;
		UnityEngine.Screen.autorotateToPortrait = false;
		// A missing "GameData" object means this is the first start, so the prefab is created and
		// renamed. The Find calls below, and the same check on later visits, then find it. The
		// review prompt and popup setup run only on that first creation.
		if (UnityEngine.GameObject.Find("GameData") == null) {
			UnityEngine.Object.Instantiate(PrefabForGameData).name = "GameData";
			UnityEngine.GameObject.Find("AskForReview").SendMessage("StartReview");
			SendMessage("InitPopup");
		}
		AllGameData = (GameData)UnityEngine.GameObject.Find("GameData").GetComponent(typeof(GameData));
		AllText = (TextManager)UnityEngine.GameObject.Find("GameData").GetComponent(typeof(TextManager));
		AllAdvenureData = (AdventureData)UnityEngine.GameObject.Find("GameData").GetComponent(typeof(AdventureData));
		// The drawers must sit on this GameObject, because ComputeSizeAndPos, called next,
		// initialises each one.
		CharacterSelectionDrawer = (CharacterSelection)GetComponent(typeof(CharacterSelection));
		MiniGameSelectionDrawer = (MiniGameSelection)GetComponent(typeof(MiniGameSelection));
		AchievementsDrawer = (Achievement)GetComponent(typeof(Achievement));
		ScoresDrawer = (ScoreBoard)GetComponent(typeof(ScoreBoard));
		SpriteDrawer = (Sprite)GetComponent(typeof(Sprite));
		TeamDrawer = (TeamSelection)GetComponent(typeof(TeamSelection));
		SpriteDrawer.Show(false);
		ComputeSizeAndPos(true);
		// The feature app opens only when ads are needed and the splash is due. bFeatAppOpen then
		// blocks the menu until FeatAppIsClose runs, or until Update clears it while there is no
		// internet.
		if (AllGameData.IsPubNeeded() && AllGameData.ShowSplash()) {
			UnityEngine.GameObject.Find("TapjoyManager").SendMessage("DisplayFeatureApp", UnityEngine.SendMessageOptions.DontRequireReceiver);
			bFeatAppOpen = true;
		} else {
			UnityEngine.GameObject.Find("TapjoyManager").SendMessage("DontDisplayFeatureApp", UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
		// TimeCounter serves as the splash fade-in timer or, when the splash is skipped, as the
		// fade-from-black timer in GUIMain.
		TimeCounter = FadeDuration;
		// The splash is skipped when it is turned off, has no textures, or GameData says it has
		// already been shown. The menu then enters at once, with music, and the splash is marked
		// as shown.
		if (!UseSplashScreen || SplashScreens.Length == 0 || !AllGameData.ShowSplash()) {
			MenuState = MainMenuState.Main;
			BeginAnimation();
			MusicSound.audio.Play();
			AllGameData.SetShowSplash(false);
		} else {
			// On the splash path, GUISplash later starts the menu and sends "SplashDone" after the
			// last texture.
			CurrentSplashState = SplashState.FadeIn;
			UnityEngine.GameObject tapjoyManager = UnityEngine.GameObject.Find("TapjoyManager");
			if (tapjoyManager != null) {
				tapjoyManager.SendMessage("WaitForSplashScreen", UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
		// Sets the up and down neighbours and the torch sprite position for the starting Scoring
		// button.
		UpdateNavigationInfo();
		// OnMobile hides the torches, shows the offer-wall and music controls, and sends the Score
		// button to the OpenFeint leaderboard.
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
			OnMobile = true;
		}
		// A 1x1 white texture, stretched to full screen, is the background behind the splash
		// images.
		SplashBG = new UnityEngine.Texture2D(1, 1);
		SplashBG.SetPixel(0, 0, UnityEngine.Color.white);
		SplashBG.Apply();
	}
	/// <summary>
	/// Fits a 4:3 rectangle centred on the screen. At 1920x1080 the aspect is 1.78, above 4:3, so
	/// the width becomes 1.333/1.778*1920 = 1440 and x = (1920-1440)/2 = 240. At 1024x1024 the
	/// aspect is 1, so the height becomes 768 and y = 128.
	/// </summary>
	public virtual void ComputeSizeAndPos(
		bool FirstTime
	) {
		float aspect = UnityEngine.Camera.main.aspect;
		float targetAspect = 1.3333334f;
		if (aspect > targetAspect) {
			GroupSize = new UnityEngine.Vector2(targetAspect / aspect * UnityEngine.Screen.width, UnityEngine.Screen.height);
			GroupPos = new UnityEngine.Vector2((UnityEngine.Screen.width - GroupSize.x) / 2f, 0f);
		} else if (aspect < targetAspect) {
			GroupSize = new UnityEngine.Vector2(UnityEngine.Screen.width, aspect / targetAspect * UnityEngine.Screen.height);
			GroupPos = new UnityEngine.Vector2(0f, (UnityEngine.Screen.height - GroupSize.y) / 2f);
		} else {
			GroupSize = new UnityEngine.Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
			GroupPos = new UnityEngine.Vector2(0f, 0f);
		}
		// Every layout size is a fraction of the group. With a 1440x1080 group, the logo is
		// 480x360 and a button is 662.4x97.2, placed at (172.8, 388.8) inside the group. A torch
		// is 97.2 wide and 145.8 tall.
		MainLogoSize = new UnityEngine.Vector2(GroupSize.x / 3f, GroupSize.x / 3f * 0.75f);
		MainScreenButtonSize = new UnityEngine.Vector2(GroupSize.x * 0.46f, GroupSize.y * 0.09f);
		MainScreenButtonPos = new UnityEngine.Vector2(GroupSize.x * 0.12f, GroupSize.y * 0.36f);
		TorchSize = new UnityEngine.Vector2(MainScreenButtonSize.y, MainScreenButtonSize.y * 1.5f);
		// FirstTime is true only when Start calls this. Update's later relayouts pass false, so
		// the drawers resize through ReinitSize instead of Init.
		if (FirstTime) {
			CharacterSelectionDrawer.Init(GroupSize);
			MiniGameSelectionDrawer.Init(GroupSize);
			AchievementsDrawer.Init(GroupSize);
			ScoresDrawer.Init(GroupSize);
			TeamDrawer.Init(GroupSize);
		} else {
			CharacterSelectionDrawer.ReinitSize(GroupSize);
			MiniGameSelectionDrawer.ReinitSize(GroupSize);
			AchievementsDrawer.ReinitSize(GroupSize);
			ScoresDrawer.ReinitSize(GroupSize);
			TeamDrawer.ReinitSize(GroupSize);
		}
	}
	public virtual void Update() {
		// Relayouts every 5 seconds pick up rotation or resolution changes. With no internet, the
		// feature-app flag is cleared here, which turns back on the buttons and the diamond
		// counter it blocks.
		if (Recompute2DTimer > 0) {
			Recompute2DTimer -= UnityEngine.Time.deltaTime;
		}
		if (Recompute2DTimer <= 0) {
			ComputeSizeAndPos(false);
			Recompute2DTimer = 5f;
			if (!AllGameData.InternetReachability) {
				bFeatAppOpen = false;
			}
		}
		// After the timer drops to zero or below it stays there, so the outer check stops the
		// message from being sent again. Without DontRequireReceiver, Unity logs an error if
		// nothing handles the message.
		if (PearlUpdaterTimer > 0) {
			PearlUpdaterTimer -= UnityEngine.Time.deltaTime;
			if (PearlUpdaterTimer <= 0) {
				UnityEngine.GameObject tapjoyManager = UnityEngine.GameObject.Find("TapjoyManager");
				tapjoyManager.SendMessage("UpdateTapjoyCounter");
			}
		}
		// Moves the badge alpha between 0.5 and 1 at one unit per second. It clamps, then reverses
		// direction at either bound. Example: at 0.52, going down, with deltaTime 0.03 the value
		// becomes 0.49, is clamped to 0.5, and the multiplier flips to +1.
		m_fCurrentAlphaNotification += UnityEngine.Time.deltaTime * m_fAlphaTimeMutiplierNotification;
		m_fCurrentAlphaNotification = UnityEngine.Mathf.Max(0.5f, m_fCurrentAlphaNotification);
		m_fCurrentAlphaNotification = UnityEngine.Mathf.Min(1f, m_fCurrentAlphaNotification);
		if (m_fCurrentAlphaNotification >= 1f || m_fCurrentAlphaNotification <= 0.5f) {
			m_fAlphaTimeMutiplierNotification = -1f * m_fAlphaTimeMutiplierNotification;
		}
	}
	public virtual void OnGUI() {
		// A set SceneToLoad replaces the whole menu with the fade texture and a loading image a
		// third of the screen wide and 1/12 of its width tall. The target is stored in GameData,
		// and the scene named "Empty" is loaded. This repeats on each OnGUI call until the scene
		// changes.
		if (SceneToLoad != string.Empty) {
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), FadeTextures);
			UnityEngine.Vector2 loadingSize = new UnityEngine.Vector2(UnityEngine.Screen.width / 3f, UnityEngine.Screen.width / 12f);
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((UnityEngine.Screen.width - loadingSize.x) / 2f, (UnityEngine.Screen.height - loadingSize.y) / 2f, loadingSize.x, loadingSize.y), LoadingTexture);
			AllGameData.SetSceneToLoad(SceneToLoad);
			UnityEngine.Application.LoadLevel("Empty");
		} else {
			UnityEngine.GUI.skin = MenuSkin;
			// The styles are built on the first GUI call, because their size depends on
			// MainScreenButtonSize from Start. They are never rebuilt, so later relayouts keep the
			// first text size.
			if (MainMenuTextStyle == null) {
				MainMenuTextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant, UnityEngine.TextAnchor.MiddleCenter, 18, MainScreenButtonSize.x);
				MainMenuTextStyle2 = AllText.GetStyleForSize(TextManager.FontType.Survivant, UnityEngine.TextAnchor.UpperLeft, 24, MainScreenButtonSize.x);
				// Style 3 is a separate copy, so changing its alignment leaves style 2 as it was.
				MainMenuTextStyle3 = new UnityEngine.GUIStyle(MainMenuTextStyle2);
				MainMenuTextStyle3.alignment = UnityEngine.TextAnchor.UpperLeft;
				MainMenuTextStyle4 = AllText.GetStyleForSize(TextManager.FontType.Survivant, UnityEngine.TextAnchor.UpperLeft, 24, MainScreenButtonSize.x);
			}
			// GoToAdventure has no case and draws nothing. BeginGUIMainMenu sets SceneToLoad at
			// the same time, so the next call takes the loading branch.
			switch (MenuState) {
				case MainMenuState.Splash:
					GUISplash();
					break;
				case MainMenuState.Main:
					GUIMain();
					break;
				case MainMenuState.CharacterSelection:
					GUICharacterSelection();
					break;
				case MainMenuState.MiniGames:
					GUIMiniGameSelection();
					break;
				case MainMenuState.Adventures:
					GUIAdventureSelection();
					break;
				case MainMenuState.Achievements:
					GUIAchievements();
					break;
				case MainMenuState.Scores:
					GUIScores();
					break;
			}
		}
	}
	/// <summary>
	/// Opens the GUI group for the 4:3 area and draws the background. EndGUIMainMenu must close it.
	/// While the background clip plays, the group slides by the animator's x position. Once the
	/// clip stops, a pending target is applied. With no target pending, the enter or back clip has
	/// ended, so ads are set up.
	/// </summary>
	public virtual void BeginGUIMainMenu() {
		UnityEngine.Color color = UnityEngine.GUI.color;
		color.a = 1f;
		UnityEngine.GUI.color = color;
		float offset = 0f;
		if (OnBgAnimation) {
			if (BGAnimator.animation.isPlaying) {
				// The animator's local x is in screen widths: a value of 0.5 on a 960-pixel screen
				// shifts the group 480 pixels left.
				offset = BGAnimator.transform.localPosition.x * UnityEngine.Screen.width;
			} else {
				OnBgAnimation = false;
				if (TargetMenuState != MainMenuState.Main) {
					MenuState = TargetMenuState;
					TargetMenuState = MainMenuState.Main;
					// Only these targets start anything here. MiniGames and Adventures switch
					// state with no entry animation.
					switch (MenuState) {
						case MainMenuState.CharacterSelection:
							CharacterSelectionDrawer.BeginAnimation();
							break;
						case MainMenuState.Achievements:
							AchievementsDrawer.BeginAnimation();
							break;
						case MainMenuState.Scores:
							ScoresDrawer.BeginAnimation();
							break;
						case MainMenuState.GoToAdventure:
							SceneToLoad = "Adventure";
							break;
					}
				} else if (AllGameData.IsPubNeeded()) {
					SendMessage("InitAdWhirl", UnityEngine.SendMessageOptions.DontRequireReceiver);
					if (!bFeatAppOpen) {
						SendMessage("CreateBannerBottom", UnityEngine.SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(GroupPos.x - offset, GroupPos.y, GroupSize.x, GroupSize.y));
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, GroupSize.x, GroupSize.y), BGTexture);
	}
	public virtual void EndGUIMainMenu() {
		UnityEngine.GUI.EndGroup();
	}
	/// <summary>
	/// Hidden during either animation and while the offer wall or the feature app is open. Desktop
	/// shows only the count; mobile adds the offer and "get more" buttons.
	/// </summary>
	public virtual void DrawDiamondCounter() {
		if (OnButtonAnimation || OnBgAnimation || bOfferWallOpen || bFeatAppOpen) {
			return;
		}
		float iconSize = UnityEngine.Screen.width / 15f;
		// Places the icon just right of a centred logo's right edge, with 0.95 of the logo width
		// as margin. For a 1440 group at x 240 with a 480 logo, x = 240 + (1440+456)/2 = 1188. The
		// y is 5% of the group height, measured from the top of the screen.
		UnityEngine.Vector2 iconPos = new UnityEngine.Vector2(GroupPos.x + (GroupSize.x + MainLogoSize.x * 0.95f) * 0.5f, GroupSize.y * 0.05f);
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(iconPos.x, iconPos.y, iconSize, iconSize), DiamondTexture);
		string separator = AllText.GetLocText("Numeric_Separator");
		// Pads to six digits and groups by thousands, so 1234 becomes "001,234". Commas are then
		// replaced by the localized separator. This replacement only works under a culture whose
		// group separator is a comma. Values above 999,999 just gain digits, as in "1,234,567".
		string format = "{0:000,000}";
		string countText = string.Format(format, AllGameData.GetDiamondCount()).Replace(",", separator);
		float labelWidth = iconSize * 5f;
		float labelHeight = iconSize / 1.85f;
		UnityEngine.Rect countRect = new UnityEngine.Rect(iconPos.x + iconSize, iconPos.y * 0.8f, labelWidth, labelHeight);
		UnityEngine.Rect offerRect = new UnityEngine.Rect(iconPos.x + iconSize, iconPos.y + labelHeight - iconSize * 0.1f, labelWidth, labelHeight);
		// Each label is drawn twice, black at a 1-pixel offset and then in colour, to give a drop
		// shadow.
		UnityEngine.Rect countShadowRect = new UnityEngine.Rect(countRect.x + 1, countRect.y + 1, countRect.width, countRect.height);
		UnityEngine.Rect offerShadowRect = new UnityEngine.Rect(offerRect.x + 1, offerRect.y + 1, offerRect.width, offerRect.height);
		UnityEngine.Rect getMoreRect = new UnityEngine.Rect(iconPos.x + iconSize, iconPos.y + iconSize, labelWidth + iconSize, labelHeight);
		UnityEngine.Rect getMoreShadowRect = new UnityEngine.Rect(getMoreRect.x + 1, getMoreRect.y + 1, getMoreRect.width, getMoreRect.height);
		UnityEngine.GUI.color = UnityEngine.Color.black;
		UnityEngine.GUI.Label(countShadowRect, countText, MainMenuTextStyle4);
		UnityEngine.GUI.color = UnityEngine.Color.white;
		UnityEngine.GUI.Label(countRect, countText, MainMenuTextStyle4);
		if (!OnMobile) {
			return;
		}
		UnityEngine.GUI.color = UnityEngine.Color.black;
		UnityEngine.GUI.Label(offerShadowRect, AllText.GetLocText("TapjoyButton"), MainMenuTextStyle2);
		UnityEngine.GUI.color = UnityEngine.Color.green;
		UnityEngine.GUI.Label(offerRect, AllText.GetLocText("TapjoyButton"), MainMenuTextStyle2);
		UnityEngine.GUI.color = UnityEngine.Color.white;
		// An invisible button runs from the top of the screen to the bottom of the offer label,
		// and clicks on it are ignored while the purchase popup is open. Opening the offer wall
		// sets bOfferWallOpen. That hides this counter and blocks the menu buttons until
		// OfferWallIsClose runs.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(countRect.x, 0f, countRect.width, offerRect.y + offerRect.height), string.Empty) && !m_IsPurchasePopupOpen) {
			UnityEngine.GameObject.Find("TapjoyManager").SendMessage("ShowOffers");
			gameObject.SendMessage("SetOfferWallOpen");
			bOfferWallOpen = true;
		}
		UnityEngine.GUI.color = UnityEngine.Color.black;
		UnityEngine.GUI.Label(getMoreShadowRect, AllText.GetLocText("Adv_GetMore"), MainMenuTextStyle3);
		UnityEngine.GUI.color = UnityEngine.Color.white;
		UnityEngine.GUI.Label(getMoreRect, AllText.GetLocText("Adv_GetMore"), MainMenuTextStyle3);
		// The hit area is twice the label height. The flag it sets is cleared by ClosePearlBuy,
		// and the banner it removes is recreated there.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(getMoreRect.x, getMoreRect.y, getMoreRect.width, getMoreRect.height * 2f), string.Empty)) {
			m_IsPurchasePopupOpen = true;
			SendMessage("ShowBuyPopupFromMain");
			if (AllGameData.IsPubNeeded()) {
				SendMessage("DestroyBanner", UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// While the offer wall is open, this dims the screen with the fade texture at half alpha. It
	/// adds a close button, a square 1/15 of the screen width, in the top-left corner. It restores
	/// the previous GUI colour afterwards.
	/// </summary>
	public virtual void DrawOfferWallCloser() {
		if (!bOfferWallOpen) {
			return;
		}
		UnityEngine.Color previousColor = UnityEngine.GUI.color;
		UnityEngine.Color fadeColor = previousColor;
		fadeColor.a = 0.5f;
		UnityEngine.GUI.color = fadeColor;
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), FadeTextures);
		UnityEngine.GUI.color = previousColor;
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width / 15f, UnityEngine.Screen.width / 15f), CloserTex)) {
			OfferWallIsClose();
			UnityEngine.Debug.Log("Close buy button");
		}
	}
	/// <summary>
	/// Also called when the offer wall reports that it has closed, so the menu unblocks either way.
	/// </summary>
	public virtual void OfferWallIsClose() {
		bOfferWallOpen = false;
		UnityEngine.Debug.Log("Close buy callback");
	}
	/// <summary>
	/// Clearing the flag unblocks the buttons and shows the counter again. The banner held back in
	/// BeginGUIMainMenu is created now.
	/// </summary>
	public virtual void FeatAppIsClose() {
		bFeatAppOpen = false;
		SendMessage("CreateBannerBottom", UnityEngine.SendMessageOptions.DontRequireReceiver);
		UnityEngine.Debug.Log("Close buy callback");
	}
	/// <summary>
	/// Covers the screen with the fade texture at the given alpha (0 is invisible, 1 is opaque). It
	/// then puts back the alpha from before the call, so later drawing is not tinted.
	/// </summary>
	public virtual void DrawFadeScreen(
		float alphaColor
	) {
		float previousAlpha = UnityEngine.GUI.color.a;
		UnityEngine.Color color = UnityEngine.GUI.color;
		color.a = alphaColor;
		UnityEngine.GUI.color = color;
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), FadeTextures);
		color = UnityEngine.GUI.color;
		color.a = previousAlpha;
		UnityEngine.GUI.color = color;
	}
	/// <summary>
	/// Each splash texture goes through FadeIn (FadeDuration), then Splash (SplashDuration), then
	/// FadeOut (FadeDuration), then the next texture. With the defaults of 0.25/1/0.25, each
	/// texture lasts 1.5 seconds.
	/// </summary>
	public virtual void GUISplash() {
		UnityEngine.Color color = UnityEngine.GUI.color;
		color.a = 1f;
		UnityEngine.GUI.color = color;
		float aspect = UnityEngine.Camera.main.aspect;
		float targetAspect = 1.3333334f;
		UnityEngine.Vector2 splashSize;
		if (aspect > targetAspect) {
			splashSize = new UnityEngine.Vector2(targetAspect / aspect * UnityEngine.Screen.width, UnityEngine.Screen.height);
		} else if (aspect < targetAspect) {
			splashSize = new UnityEngine.Vector2(UnityEngine.Screen.width, aspect / targetAspect * UnityEngine.Screen.height);
		} else {
			splashSize = new UnityEngine.Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
		}
		// At 1920x1080 the 4:3 fit of 1440x1080 shrinks to 1080x810, centred at (420, 135), on the
		// white background.
		splashSize *= 0.75f;
		UnityEngine.Vector2 splashPos = new UnityEngine.Vector2((UnityEngine.Screen.width - splashSize.x) / 2f, (UnityEngine.Screen.height - splashSize.y) / 2f);
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), SplashBG);
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(splashPos.x, splashPos.y, splashSize.x, splashSize.y), SplashScreens[(int)CurrentSplashScreen]);
		TimeCounter -= UnityEngine.Time.deltaTime;
		// The counter is reset to a full duration on each change, so any time past zero is dropped
		// rather than carried over.
		if (TimeCounter <= 0) {
			switch (CurrentSplashState) {
				case SplashState.FadeIn:
					CurrentSplashState = SplashState.Splash;
					TimeCounter = SplashDuration;
					break;
				case SplashState.FadeOut:
					CurrentSplashState = SplashState.FadeIn;
					TimeCounter = FadeDuration;
					CurrentSplashScreen++;
					// After the last texture fades out, the menu starts. TimeCounter has just been
					// set to FadeDuration, which GUIMain uses for its fade from black.
					if (CurrentSplashScreen >= SplashScreens.Length) {
						MenuState = MainMenuState.Main;
						MusicSound.audio.Play();
						AllGameData.SetShowSplash(false);
						BeginAnimation();
						UnityEngine.GameObject tapjoyManager = UnityEngine.GameObject.Find("TapjoyManager");
						if (tapjoyManager != null) {
							tapjoyManager.SendMessage("SplashDone", UnityEngine.SendMessageOptions.DontRequireReceiver);
						}
					}
					break;
				case SplashState.Splash:
					CurrentSplashState = SplashState.FadeOut;
					TimeCounter = FadeDuration;
					break;
			}
		}
		// During FadeIn the overlay goes from 1 to 0 as the counter runs down; during FadeOut it
		// goes from 0 to 1. Example: FadeDuration 0.25 with 0.1 left in FadeIn gives alpha 0.4.
		float fadeAlpha = 0f;
		switch (CurrentSplashState) {
			case SplashState.FadeIn:
				fadeAlpha = TimeCounter / FadeDuration;
				break;
			case SplashState.FadeOut:
				fadeAlpha = 1f - TimeCounter / FadeDuration;
				break;
			case SplashState.Splash:
				fadeAlpha = 0f;
				break;
		}
		DrawFadeScreen(fadeAlpha);
	}
	public virtual void GUIMain() {
		KeyboardAndPadNavigation();
		BeginGUIMainMenu();
		// The logo file name comes from the localized text. The texture is loaded from Resources
		// "Logo/<name>" once and kept. The name is still read every frame to choose the placement
		// below.
		string logoName = AllText.GetLocText("MainMenu_LogoTexture");
		if (LogoTexture == null) {
			string logoPath = "Logo/" + logoName;
			LogoTexture = (UnityEngine.Texture2D)UnityEngine.Resources.Load(logoPath, typeof(UnityEngine.Texture2D));
		}
		// Each logo has its own size and height. Example: with a 480-wide logo area, the "logo-en"
		// image is drawn 528 wide and 168.96 tall.
		if (logoName == "logo-fr" || logoName == "logo-it") {
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((GroupSize.x - MainLogoSize.x) / 2f, GroupSize.y * 0.05f, MainLogoSize.x, MainLogoSize.y), LogoTexture);
		} else if (logoName == "logo-en") {
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((GroupSize.x - MainLogoSize.x * 1.1f) / 2f, GroupSize.y * 0.13f, MainLogoSize.x * 1.1f, MainLogoSize.x * 0.32f * 1.1f), LogoTexture);
		} else if (logoName == "logo-sp") {
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((GroupSize.x - MainLogoSize.x * 1.3f) / 2f, GroupSize.y * 0.02f, MainLogoSize.x * 1.3f, MainLogoSize.x * 0.427f * 1.3f), LogoTexture);
		} else {
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((GroupSize.x - MainLogoSize.x * 1.3f) / 2f, GroupSize.y * 0.1f, MainLogoSize.x * 1.3f, MainLogoSize.x * 0.427f * 1.3f), LogoTexture);
		}
		EndGUIMainMenu();
		// The buttons are not drawn at all while the background clip plays.
		if (!OnBgAnimation) {
			float offset = 0f;
			if (OnButtonAnimation) {
				if (ButtonAnimator.animation.isPlaying) {
					offset = ButtonAnimator.transform.localPosition.x * UnityEngine.Screen.width;
				} else {
					OnButtonAnimation = false;
					if (TargetMenuState != MainMenuState.Main) {
						BeginLeaveAnimation();
					} else if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.IPhonePlayer) {
						SpriteDrawer.Show(true);
					}
				}
			}
			// The buttons form two staggered columns. The right column sits 64% of a button width
			// further right, and rows are 1.4 button heights apart. For a 662.4x97.2 button that
			// is 423.9 px to the right, with rows 136.08 px apart. The animation offset moves the
			// two columns in opposite directions.
			float leftX = MainScreenButtonPos.x + offset + GroupPos.x;
			float rightX = MainScreenButtonPos.x + MainScreenButtonSize.x * 0.64f - offset + GroupPos.x;
			float buttonY = MainScreenButtonPos.y + GroupPos.y;
			float buttonSpacing = MainScreenButtonSize.y * 1.4f;

			UnityEngine.Rect scoringRect = new UnityEngine.Rect(leftX, buttonY, MainScreenButtonSize.x, MainScreenButtonSize.y);
			UnityEngine.Rect scoringShadowRect = new UnityEngine.Rect(scoringRect.x + 1, scoringRect.y + 1, scoringRect.width, scoringRect.height);
			// GUI.Button is called first, so the button is still drawn when input is blocked. The
			// click is ignored while an animation, the purchase popup, the offer wall or the
			// feature app is active.
			if (UnityEngine.GUI.Button(scoringRect, string.Empty) && !OnButtonAnimation && !m_IsPurchasePopupOpen && !bOfferWallOpen && !bFeatAppOpen) {
				ValidSound.audio.Play();
				ScoringButton();
			}
			// Scaling by (-1, 1) around the centre mirrors the left-column texture. The second
			// identical call reverses it, because -1 times -1 is 1, so the labels are drawn
			// unmirrored.
			UnityEngine.GUIUtility.ScaleAroundPivot(new UnityEngine.Vector2(-1f, 1f), scoringRect.center);
			UnityEngine.GUI.DrawTexture(scoringRect, ButtonTexture);
			UnityEngine.GUIUtility.ScaleAroundPivot(new UnityEngine.Vector2(-1f, 1f), scoringRect.center);
			// On desktop, a torch sits on the outer end of each button, raised by half the button
			// height.
			if (!OnMobile) {
				UnityEngine.Rect torchRect = new UnityEngine.Rect(scoringRect.x, scoringRect.y - scoringRect.height * 0.5f, TorchSize.x, TorchSize.y);
				UnityEngine.GUIUtility.ScaleAroundPivot(new UnityEngine.Vector2(-1f, 1f), torchRect.center);
				UnityEngine.GUI.DrawTexture(torchRect, TorchTexture);
				UnityEngine.GUIUtility.ScaleAroundPivot(new UnityEngine.Vector2(-1f, 1f), torchRect.center);
			}
			UnityEngine.GUI.color = UnityEngine.Color.black;
			UnityEngine.GUI.Label(scoringShadowRect, AllText.GetLocText("MainMenu_Scoring"), MainMenuTextStyle);
			UnityEngine.GUI.color = UnityEngine.Color.white;
			UnityEngine.GUI.Label(scoringRect, AllText.GetLocText("MainMenu_Scoring"), MainMenuTextStyle);

			buttonY += buttonSpacing;
			UnityEngine.Rect adventureRect = new UnityEngine.Rect(rightX, buttonY, MainScreenButtonSize.x, MainScreenButtonSize.y);
			UnityEngine.Rect adventureShadowRect = new UnityEngine.Rect(adventureRect.x + 1, adventureRect.y + 1, adventureRect.width, adventureRect.height);
			if (UnityEngine.GUI.Button(adventureRect, string.Empty) && !OnButtonAnimation && !m_IsPurchasePopupOpen && !bOfferWallOpen && !bFeatAppOpen) {
				ValidSound.audio.Play();
				AdventureButton();
			}
			UnityEngine.GUI.DrawTexture(adventureRect, ButtonTexture);
			if (!OnMobile) {
				UnityEngine.Rect torchRect = new UnityEngine.Rect(adventureRect.x + adventureRect.width - TorchSize.x, adventureRect.y - adventureRect.height * 0.5f, TorchSize.x, TorchSize.y);
				UnityEngine.GUI.DrawTexture(torchRect, TorchTexture);
			}
			UnityEngine.GUI.color = UnityEngine.Color.black;
			UnityEngine.GUI.Label(adventureShadowRect, AllText.GetLocText("MainMenu_Adventure"), MainMenuTextStyle);
			UnityEngine.GUI.color = UnityEngine.Color.white;
			UnityEngine.GUI.Label(adventureRect, AllText.GetLocText("MainMenu_Adventure"), MainMenuTextStyle);
			// The pulsing badge overlaps the left edge of the Adventure button by half its width.
			// Its alpha comes from Update.
			if (AllAdvenureData.SomethingToDoToday()) {
				UnityEngine.Rect notificationRect = new UnityEngine.Rect(rightX - MainScreenButtonSize.y * 0.5f, buttonY, MainScreenButtonSize.y, MainScreenButtonSize.y);
				UnityEngine.Color previousColor = UnityEngine.GUI.color;
				UnityEngine.Color notificationColor = previousColor;
				notificationColor.a = m_fCurrentAlphaNotification;
				UnityEngine.GUI.color = notificationColor;
				UnityEngine.GUI.DrawTexture(notificationRect, NotificationTexture);
				UnityEngine.GUI.color = previousColor;
			}

			buttonY += buttonSpacing;
			UnityEngine.Rect achievementRect = new UnityEngine.Rect(leftX, buttonY, MainScreenButtonSize.x, MainScreenButtonSize.y);
			UnityEngine.Rect achievementShadowRect = new UnityEngine.Rect(achievementRect.x + 1, achievementRect.y + 1, achievementRect.width, achievementRect.height);
			if (UnityEngine.GUI.Button(achievementRect, string.Empty) && !OnButtonAnimation && !m_IsPurchasePopupOpen && !bOfferWallOpen && !bFeatAppOpen) {
				ValidSound.audio.Play();
				AchievementButton();
			}
			UnityEngine.GUIUtility.ScaleAroundPivot(new UnityEngine.Vector2(-1f, 1f), achievementRect.center);
			UnityEngine.GUI.DrawTexture(achievementRect, ButtonTexture);
			UnityEngine.GUIUtility.ScaleAroundPivot(new UnityEngine.Vector2(-1f, 1f), achievementRect.center);
			if (!OnMobile) {
				UnityEngine.Rect torchRect = new UnityEngine.Rect(achievementRect.x, achievementRect.y - achievementRect.height * 0.5f, TorchSize.x, TorchSize.y);
				UnityEngine.GUIUtility.ScaleAroundPivot(new UnityEngine.Vector2(-1f, 1f), torchRect.center);
				UnityEngine.GUI.DrawTexture(torchRect, TorchTexture);
				UnityEngine.GUIUtility.ScaleAroundPivot(new UnityEngine.Vector2(-1f, 1f), torchRect.center);
			}
			UnityEngine.GUI.color = UnityEngine.Color.black;
			UnityEngine.GUI.Label(achievementShadowRect, AllText.GetLocText("MainMenu_Achievement"), MainMenuTextStyle);
			UnityEngine.GUI.color = UnityEngine.Color.white;
			UnityEngine.GUI.Label(achievementRect, AllText.GetLocText("MainMenu_Achievement"), MainMenuTextStyle);

			buttonY += buttonSpacing;
			UnityEngine.Rect scoreRect = new UnityEngine.Rect(rightX, buttonY, MainScreenButtonSize.x, MainScreenButtonSize.y);
			UnityEngine.Rect scoreShadowRect = new UnityEngine.Rect(scoreRect.x + 1, scoreRect.y + 1, scoreRect.width, scoreRect.height);
			if (UnityEngine.GUI.Button(scoreRect, string.Empty) && !OnButtonAnimation && !m_IsPurchasePopupOpen && !bOfferWallOpen && !bFeatAppOpen) {
				// On mobile, the fourth button opens the OpenFeint leaderboard dashboard instead
				// of the in-menu score screen.
				if (OnMobile) {
					ValidSound.audio.Play();
					OpenFeint.LaunchDashboard(OpenFeint.eDashboardPage.Leaderboards);
					SpriteDrawer.Show(false);
				} else {
					ValidSound.audio.Play();
					ScoreButton();
				}
			}
			UnityEngine.GUI.DrawTexture(scoreRect, ButtonTexture);
			if (!OnMobile) {
				UnityEngine.Rect torchRect = new UnityEngine.Rect(scoreRect.x + scoreRect.width - TorchSize.x, scoreRect.y - scoreRect.height * 0.5f, TorchSize.x, TorchSize.y);
				UnityEngine.GUI.DrawTexture(torchRect, TorchTexture);
			}
			string scoreText = AllText.GetLocText("MainMenu_Score");
			if (OnMobile) {
				scoreText = AllText.GetLocText("MainMenu_OpenFeint");
			}
			UnityEngine.GUI.color = UnityEngine.Color.black;
			UnityEngine.GUI.Label(scoreShadowRect, scoreText, MainMenuTextStyle);
			UnityEngine.GUI.color = UnityEngine.Color.white;
			UnityEngine.GUI.Label(scoreRect, scoreText, MainMenuTextStyle);

			// The mobile music toggle is a square in the last row, two button heights in from the
			// left column.
			if (OnMobile) {
				UnityEngine.Rect musicRect = new UnityEngine.Rect(leftX + MainScreenButtonSize.y * 2f, buttonY, MainScreenButtonSize.y, MainScreenButtonSize.y);
				if (AllGameData.NeedPlayMusic()) {
					UnityEngine.GUI.DrawTexture(musicRect, MusicOn);
				} else {
					UnityEngine.GUI.DrawTexture(musicRect, MusicOff);
				}
				if (UnityEngine.GUI.Button(musicRect, string.Empty)) {
					AllGameData.ChangeNeedMusic();
				}
			}
		}
		// The counter and the offer-wall closer are drawn after the buttons, so they appear on
		// top.
		DrawDiamondCounter();
		DrawOfferWallCloser();
		// Fades from black using the TimeCounter left by Start or GUISplash. From 0.25, after 0.1
		// seconds the alpha is 0.6. The overlay stops once the counter goes below zero.
		if (TimeCounter >= 0) {
			TimeCounter -= UnityEngine.Time.deltaTime;
			DrawFadeScreen(TimeCounter / FadeDuration);
		}
		if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.IPhonePlayer) {
			SpriteDrawer.DrawSprite();
		}
	}
	/// <summary>
	/// Each sub-screen drawer receives the 4:3 group rectangle and handles its own layout and
	/// input.
	/// </summary>
	public virtual void GUICharacterSelection() {
		CharacterSelectionDrawer.DrawCharacterSelection(GroupPos, GroupSize);
	}
	public virtual void GUIMiniGameSelection() {
		MiniGameSelectionDrawer.DrawMiniGameSelection(GroupPos, GroupSize);
	}
	public virtual void GUIAdventureSelection() {
		TeamDrawer.DrawTeamSelection(GroupPos, GroupSize);
	}
	public virtual void GUIAchievements() {
		AchievementsDrawer.DrawAchievements(GroupPos, GroupSize);
	}
	public virtual void GUIScores() {
		ScoresDrawer.DrawScores(GroupPos, GroupSize);
	}
	/// <summary>
	/// Scoring mode continues to mini-game selection; any other mode continues to team selection
	/// for an adventure.
	/// </summary>
	public virtual void NextAfterCharacterSelection() {
		if (AllGameData.GetGameMode() == GameMode.Scoring) {
			CharacterSelectionDrawer.BeginAnimationNext(MainMenuState.MiniGames);
		} else {
			CharacterSelectionDrawer.BeginAnimationNext(MainMenuState.Adventures);
		}
	}
	public virtual void NextAfterGameSelection(
		MiniGamerMenuState CurrentGame
	) {
		// Maps each mini-game entry to the name passed to the drawer; values not listed here do
		// nothing.
		switch (CurrentGame) {
			case MiniGamerMenuState.MG01:
				MiniGameSelectionDrawer.BeginAnimationNext("CliffJumping");
				break;
			case MiniGamerMenuState.MG02:
				MiniGameSelectionDrawer.BeginAnimationNext("FruitJuice");
				break;
			case MiniGamerMenuState.MG03:
				MiniGameSelectionDrawer.BeginAnimationNext("Surf");
				break;
			case MiniGamerMenuState.MG04:
				MiniGameSelectionDrawer.BeginAnimationNext("RiverCrossing");
				break;
			case MiniGamerMenuState.MG05:
				MiniGameSelectionDrawer.BeginAnimationNext("Throw");
				break;
			case MiniGamerMenuState.MG06:
				MiniGameSelectionDrawer.BeginAnimationNext("Run");
				break;
			case MiniGamerMenuState.MG07:
				MiniGameSelectionDrawer.BeginAnimationNext("Swim");
				break;
			case MiniGamerMenuState.MG08:
				MiniGameSelectionDrawer.BeginAnimationNext("Balance");
				break;
		}
	}
	public virtual void NextAfterAdventureSelection(
		TeamMenuState initialTeam
	) {
		// Converts by number, so a menu team with value 2 becomes the AdvTeam with value 2. After
		// the adventure starts, the set SceneToLoad makes the next OnGUI call load the scene.
		AdventureData.AdvTeam team = (AdventureData.AdvTeam)System.Convert.ToInt16(initialTeam);
		AllAdvenureData.StartAdventure(AllGameData.GetPlayerName(), (int)AllGameData.GetPlayerLevel(), team);
		SceneToLoad = "Adventure";
	}
	/// <summary>
	/// Changes the screen directly, with no animation and no change to TargetMenuState.
	/// </summary>
	public virtual void SetState(
		MainMenuState newState
	) {
		MenuState = newState;
	}
	/// <summary>
	/// Plays the menu entry: the background enter clip and the button enter clip start together.
	/// The buttons stay hidden until the background clip ends.
	/// </summary>
	public virtual void BeginAnimation() {
		BGAnimator.animation.Play("BGMenuEnter");
		OnBgAnimation = true;
		BeginButtonEnterAnimation();
		SwooshSound.audio.Play();
	}
	/// <summary>
	/// Plays only the background leave clip. When it ends, BeginGUIMainMenu applies
	/// TargetMenuState.
	/// </summary>
	public virtual void BeginLeaveAnimation() {
		BGAnimator.animation.Play("BGMenuLeave");
		OnBgAnimation = true;
		if (AllGameData.IsPubNeeded()) {
			SendMessage("DestroyBanner", UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
		SwooshSound.audio.Play();
	}
	public virtual void BeginBackAnimation() {
		BGAnimator.animation.Play("BGMenuBack");
		OnBgAnimation = true;
		BeginButtonEnterAnimation();
		SwooshSound.audio.Play();
	}
	/// <summary>
	/// OnButtonAnimation stays set until GUIMain finds the clip has stopped.
	/// </summary>
	public virtual void BeginButtonEnterAnimation() {
		ButtonAnimator.animation.Play("ButtonMenuEnter");
		OnButtonAnimation = true;
	}
	public virtual void BeginButtonLeaveAnimation() {
		ButtonAnimator.animation.Play("ButtonMenuLeave");
		OnButtonAnimation = true;
	}
	/// <summary>
	/// With no adventure started, the player picks characters first. With one already running,
	/// GoToAdventure loads the scene once both leave clips finish.
	/// </summary>
	public virtual void AdventureButton() {
		AllGameData.SetAdventureMode();
		SpriteDrawer.Show(false);
		if (!AllAdvenureData.IsAdventureStarted()) {
			TargetMenuState = MainMenuState.CharacterSelection;
			BeginButtonLeaveAnimation();
		} else {
			TargetMenuState = MainMenuState.GoToAdventure;
			BeginButtonLeaveAnimation();
		}
	}
	/// <summary>
	/// Scoring mode also goes through character selection, and NextAfterCharacterSelection then
	/// sends it to the mini games.
	/// </summary>
	public virtual void ScoringButton() {
		AllGameData.SetScoringMode();
		TargetMenuState = MainMenuState.CharacterSelection;
		BeginButtonLeaveAnimation();
		SpriteDrawer.Show(false);
	}
	public virtual void AchievementButton() {
		TargetMenuState = MainMenuState.Achievements;
		BeginButtonLeaveAnimation();
		SpriteDrawer.Show(false);
	}
	public virtual void ScoreButton() {
		TargetMenuState = MainMenuState.Scores;
		BeginButtonLeaveAnimation();
		SpriteDrawer.Show(false);
	}
	/// <summary>
	/// Keyboard and pad navigation is desktop-only and pauses during animations. After Up or Down,
	/// input waits 0.5 seconds. Valid sets no wait, and Up is checked before Down, so only one move
	/// happens per call.
	/// </summary>
	public virtual void KeyboardAndPadNavigation() {
		if (OnBgAnimation || OnButtonAnimation) {
			return;
		}
		WaitInputClear = UnityEngine.Mathf.Max(0f, WaitInputClear - UnityEngine.Time.deltaTime);
		if (WaitInputClear == 0 && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.IPhonePlayer) {
			UnityEngine.GameObject inputObject = UnityEngine.GameObject.Find("InputManager");
			inputManager input = (inputManager)inputObject.GetComponent(typeof(inputManager));
			if (input.hasBeenPress((uint)MenuMainNavigation.Valid) != 0) {
				ValidSound.audio.Play();
				switch (CurrentButton) {
					case MenuNavigState.Scoring:
						ScoringButton();
						break;
					case MenuNavigState.Adventure:
						AdventureButton();
						break;
					case MenuNavigState.Achievement:
						AchievementButton();
						break;
					case MenuNavigState.Scores:
						ScoreButton();
						break;
				}
			}
			if (input.hasBeenPress((uint)MenuMainNavigation.Up) != 0) {
				SelectSound.audio.Play();
				CurrentButton = NextOnUp;
				WaitInputClear = 0.5f;
			} else if (input.hasBeenPress((uint)MenuMainNavigation.Down) != 0) {
				SelectSound.audio.Play();
				CurrentButton = NextOnDown;
				WaitInputClear = 0.5f;
			}
			UpdateNavigationInfo();
		}
	}
	/// <summary>
	/// The four buttons form a list with fixed ends: Up from Scoring and Down from Scores stay put.
	/// </summary>
	public virtual void UpdateNavigationInfo() {
		switch (CurrentButton) {
			case MenuNavigState.Scoring:
				NextOnUp = MenuNavigState.Scoring;
				NextOnDown = MenuNavigState.Adventure;
				break;
			case MenuNavigState.Adventure:
				NextOnUp = MenuNavigState.Scoring;
				NextOnDown = MenuNavigState.Achievement;
				break;
			case MenuNavigState.Achievement:
				NextOnUp = MenuNavigState.Adventure;
				NextOnDown = MenuNavigState.Scores;
				break;
			case MenuNavigState.Scores:
				NextOnUp = MenuNavigState.Achievement;
				NextOnDown = MenuNavigState.Scores;
				break;
		}
		ComputeFlammePos();
	}
	/// <summary>
	/// Places the torch sprite at the outer end of the selected button. The rows are 0, 1.4, 2.8
	/// and 4.2 button heights down, matching the spacing in GUIMain. The sprite is raised by 0.95
	/// of a torch height.
	/// </summary>
	public virtual void ComputeFlammePos() {
		float rightX = MainScreenButtonPos.x + MainScreenButtonSize.x * 0.64f + GroupPos.x;
		switch (CurrentButton) {
			case MenuNavigState.Scoring:
				SpriteDrawer.m_RectDraw.x = MainScreenButtonPos.x + GroupPos.x * 1.05f;
				SpriteDrawer.m_RectDraw.y = MainScreenButtonPos.y + GroupPos.y - TorchSize.y * 0.95f;
				break;
			case MenuNavigState.Adventure:
				SpriteDrawer.m_RectDraw.x = rightX + MainScreenButtonSize.x - TorchSize.x * 0.7f;
				SpriteDrawer.m_RectDraw.y = MainScreenButtonPos.y + GroupPos.y + MainScreenButtonSize.y * 1.4f - TorchSize.y * 0.95f;
				break;
			case MenuNavigState.Achievement:
				SpriteDrawer.m_RectDraw.x = MainScreenButtonPos.x + GroupPos.x * 1.05f;
				SpriteDrawer.m_RectDraw.y = MainScreenButtonPos.y + GroupPos.y + MainScreenButtonSize.y * 2.8f - TorchSize.y * 0.95f;
				break;
			case MenuNavigState.Scores:
				SpriteDrawer.m_RectDraw.x = rightX + MainScreenButtonSize.x - TorchSize.x * 0.7f;
				SpriteDrawer.m_RectDraw.y = MainScreenButtonPos.y + GroupPos.y + MainScreenButtonSize.y * 4.2f - TorchSize.y * 0.95f;
				break;
		}
	}
	public bool UseSplashScreen;
	/// <summary>
	/// Shown in array order. An empty array skips the splash.
	/// </summary>
	public UnityEngine.Texture2D[] SplashScreens;
	/// <summary>
	/// A full-screen overlay whose alpha varies; it also sits behind the loading image.
	/// </summary>
	public UnityEngine.Texture2D FadeTextures;
	public UnityEngine.Texture2D LoadingTexture;
	public UnityEngine.Texture2D CloserTex;
	public float SplashDuration;
	public float FadeDuration;
	public UnityEngine.Texture2D BGTexture;
	public UnityEngine.Texture2D ButtonTexture;
	public UnityEngine.Texture2D TorchTexture;
	private UnityEngine.Texture2D LogoTexture;
	public UnityEngine.Texture2D NotificationTexture;
	public UnityEngine.Texture2D MusicOn;
	public UnityEngine.Texture2D MusicOff;
	public UnityEngine.Texture2D DiamondTexture;
	public UnityEngine.GameObject PrefabForGameData;
	public UnityEngine.GameObject ValidSound;
	public UnityEngine.GameObject BackSound;
	public UnityEngine.GameObject SelectSound;
	public UnityEngine.GameObject MusicSound;
	public UnityEngine.GameObject SwooshSound;
	public UnityEngine.GUISkin MenuSkin;
	/// <summary>
	/// An empty value means stay in the menu. Any other value starts loading that scene through
	/// "Empty".
	/// </summary>
	public string SceneToLoad;
	/// <summary>
	/// The current animation clip and local x position of this object drive the background slide.
	/// </summary>
	public UnityEngine.GameObject BGAnimator;
	public UnityEngine.GameObject ButtonAnimator;
	/// <summary>
	/// Main means no target is pending. Every other value is applied when the leave clips finish.
	/// </summary>
	public MainMenuState TargetMenuState;
	public bool m_IsPurchasePopupOpen;
	private float m_fAlphaTimeMutiplierNotification;
	private float m_fCurrentAlphaNotification;
	private UnityEngine.Texture2D SplashBG;
	/// <summary>
	/// Selects what OnGUI draws. It starts at Splash.
	/// </summary>
	private MainMenuState MenuState;
	private SplashState CurrentSplashState;
	private MenuNavigState CurrentButton;
	private GameData AllGameData;
	private AdventureData AllAdvenureData;
	private TextManager AllText;
	/// <summary>
	/// The index into SplashScreens. It reaches the array length after the last screen.
	/// </summary>
	private uint CurrentSplashScreen;
	/// <summary>
	/// Shared by the splash phases and the main-screen fade from black.
	/// </summary>
	private float TimeCounter;
	private UnityEngine.Vector2 GroupSize;
	private UnityEngine.Vector2 GroupPos;
	private UnityEngine.Vector2 MainLogoSize;
	private UnityEngine.Vector2 MainScreenButtonSize;
	private UnityEngine.Vector2 MainScreenButtonPos;
	private UnityEngine.Vector2 TorchSize;
	private CharacterSelection CharacterSelectionDrawer;
	private MiniGameSelection MiniGameSelectionDrawer;
	private Achievement AchievementsDrawer;
	private ScoreBoard ScoresDrawer;
	private Sprite SpriteDrawer;
	private TeamSelection TeamDrawer;
	/// <summary>
	/// Set when a clip starts, and cleared by the GUI code once the clip is found to have stopped.
	/// </summary>
	private bool OnBgAnimation;
	private bool OnButtonAnimation;
	private bool NeedButtonAnimation;
	/// <summary>
	/// Both flags block the main buttons and hide the diamond counter while set.
	/// </summary>
	private bool bOfferWallOpen;
	private bool bFeatAppOpen;
	private MenuNavigState NextOnUp;
	private MenuNavigState NextOnDown;
	/// <summary>
	/// Seconds left before navigation input is read again.
	/// </summary>
	private float WaitInputClear;
	private UnityEngine.GUIStyle MainMenuTextStyle;
	private UnityEngine.GUIStyle MainMenuTextStyle2;
	private UnityEngine.GUIStyle MainMenuTextStyle3;
	private UnityEngine.GUIStyle MainMenuTextStyle4;
	/// <summary>
	/// True on Android or iOS.
	/// </summary>
	private bool OnMobile;
	private float Recompute2DTimer;
	private float PearlUpdaterTimer;
} // MainMenuScript
