/*
 * Draws a character-selection screen with Unity's immediate-mode GUI: five character buttons with
 * level stars, the highlighted character's social and health bars, Back and Next buttons, and a
 * popup for unlocking Benjamin with pearls. DrawCharacterSelection is the per-pass entry point. It
 * reads keyboard and pad input first, then draws inside a group that slides with BGAnimator while
 * OnBgAnimation is set, and finally draws the buttons and the popup in screen coordinates. The
 * choice lives in CurrentCharacter and the NextOn* neighbours, and SetGameDataInfo pushes each
 * change into GameData. Init must run before any draw, and the end of each slide clip hands
 * control to TargetMenuState.
 */
using UnityEngine;

[System.Serializable]
public class CharacterSelection : MonoBehaviour
{
	public Texture2D BGTexture;
	/// <summary>
	/// Indexed by the IconSelector values that ComputeCharacterIcon sets, which run from 0 to 11,
	/// so the array needs at least 12 entries.
	/// </summary>
	public Texture2D[] CharactersIcons;
	public Texture2D CharactersIconTop;
	public Texture2D PlancheTexture;
	public Texture2D BackTexture;
	public Texture2D NextTexture;
	public Texture2D StarTex;
	public Texture2D StarTexGrey;
	public Texture2D PowerBar;
	public Texture2D PowerBarColor;
	/// <summary>
	/// Any texture assigned here is replaced in Init by a generated 1x1 dark texture, which covers
	/// the empty part of the bars.
	/// </summary>
	public Texture2D GreyTex;
	public Texture2D TorchTexture;
	public Texture2D PopupBg;
	public Texture2D PearlCounter;
	public Texture2D FadeTexture;
	
	public GameObject ValidSound;
	public GameObject BackSound;
	public GameObject SelectSound;
	public GameObject SwooshSound;
	
	/// <summary>
	/// Its Animation component plays the slide clips. While a clip runs, its local x position times
	/// Screen.width shifts the whole group sideways.
	/// </summary>
	public GameObject BGAnimator;
	
	private MainMenuScript TheMenu;
	private GameData AllGameData;
	private CharacterCarac AllCharacterCarac;
	private TextManager AllText;
	private Sprite SpriteDrawer;
	
	/// <summary>
	/// Its integer value also indexes CharacterName.
	/// </summary>
	private CharacterMenuState CurrentCharacter = CharacterMenuState.Robert;
	/// <summary>
	/// Filled in Init and indexed by (int)CharacterMenuState, so the order of names must follow
	/// that enum's integer values.
	/// </summary>
	private string[] CharacterName;
	/// <summary>
	/// Indexes into CharactersIcons that ComputeCharacterIcon rebuilds on every draw, so none keeps
	/// its value between draws.
	/// </summary>
	private uint IconSelectorRobert;
	private uint IconSelectorSonia;
	private uint IconSelectorStephanie;
	private uint IconSelectorThomas;
	private uint IconSelectorBenjamin;
	
	private Vector2 CharacterButtonSize;
	private Vector2 BackNextButtonSize;
	private Vector2 BackButtonPos;
	private Vector2 NextButtonPos;
	
	/// <summary>
	/// Set by every Begin*Animation call and cleared by BeginGUICharacterSelection once the clip
	/// stops. While it is set, pad input, Back/Next and character clicks are ignored.
	/// </summary>
	private bool OnBgAnimation = false;
	
	/// <summary>
	/// The menu to switch to when the running clip ends; CharacterSelection means stay on this
	/// screen. After the switch it is reset to CharacterSelection.
	/// </summary>
	public MainMenuState TargetMenuState = MainMenuState.CharacterSelection;

	private MiniGameSelection MiniGameDrawer;
	private TeamSelection TeamDrawer;
	
	/// <summary>
	/// Pad and keyboard neighbours of CurrentCharacter, set by UpdateNavigationInfo.
	/// </summary>
	private CharacterMenuState NextOnUp;
	private CharacterMenuState NextOnDown;
	private CharacterMenuState NextOnLeft;
	private CharacterMenuState NextOnRight;
	
	/// <summary>
	/// Seconds left before pad and keyboard input is read again. Each handled press sets it to 0.5.
	/// </summary>
	private float WaitInputClear = 0.0f;
	
	/// <summary>
	/// Reuses CharacterMenuState's Top and Bottom to mark the popup row the pad cursor is on: Top
	/// is the unlock button and Bottom is Back.
	/// </summary>
	private CharacterMenuState CurrentBuyState = CharacterMenuState.Top;
	/// <summary>
	/// Built lazily on the first draw, so these styles keep the sizes of that first call;
	/// ReinitSize doesn't rebuild them.
	/// </summary>
	private GUIStyle CharSelectionTextStyle;
	private GUIStyle CharSelectionTextStyle2;
	private GUIStyle CharSelectionTextStyle3;
	private GUIStyle GUITextStyle; 
	private GUIStyle BenjaminDescStyle;
	private GUIStyle BenjaminButtonStyle;
	private GUIStyle PearlStyle;
	private GUIStyle PearlStyleGetMore;
	
	private bool IsBenjaminPopupOpen = false;
	/// <summary>
	/// Set when the pearl purchase popup is requested and cleared only by ClosePearlBuy. While it
	/// is set, the Benjamin popup isn't drawn, but IsBenjaminPopupOpen stays true, so that popup
	/// reappears once the purchase popup closes.
	/// </summary>
	private bool m_IsPurchasePopupOpen = false;
	private bool OnMobile = false;

	
	/// <summary>
	/// Must run before DrawCharacterSelection. It takes the menu components from this GameObject
	/// and the data components from the object named GameData; if GameObject.Find returns null, the
	/// GetComponent call right after it throws.
	/// </summary>
	public virtual void Init(Vector2 GroupSize)
	{
		TheMenu = (MainMenuScript) GetComponent(typeof(MainMenuScript));
		AllGameData = (GameData) GameObject.Find("GameData").GetComponent(typeof(GameData));
		AllText = (TextManager) GameObject.Find("GameData").GetComponent(typeof(TextManager));
		AllCharacterCarac = (CharacterCarac) GameObject.Find("GameData").GetComponent(typeof(CharacterCarac));
		MiniGameDrawer = (MiniGameSelection) GetComponent(typeof(MiniGameSelection));
		TeamDrawer = (TeamSelection) GetComponent(typeof(TeamSelection));
        	SpriteDrawer = (Sprite) GetComponent(typeof(Sprite));
		
		CharacterName = new string[5];
		CharacterName[0] = "Benjamin";
		CharacterName[1] = "Sonia";
		CharacterName[2] = "Thomas";
		CharacterName[3] = "Robert";
		CharacterName[4] = "Stephanie";
		
		// Character buttons are squares of the group width divided by 4.5, so a 900-pixel-wide
		// group gives 200-pixel buttons.
		CharacterButtonSize = new Vector2(GroupSize.x/4.5f, GroupSize.x/4.5f);
		// Back and Next are squares of 22% of the group height, placed at the screen's left and
		// right edges and lifted 1.3 sizes above its bottom. A 500-pixel-high group gives
		// 110-pixel buttons at y = Screen.height - 143. They use screen coordinates because they
		// are drawn outside the group.
		BackNextButtonSize = new Vector2(GroupSize.y*0.22f, GroupSize.y*0.22f);
		BackButtonPos = new Vector2(0, Screen.height - BackNextButtonSize.y*1.3f);
		NextButtonPos = new Vector2(Screen.width - BackNextButtonSize.x, Screen.height - BackNextButtonSize.y*1.3f);
		
		// A one-pixel texture is stretched to any rect, so a single SetPixel plus Apply is enough.
		GreyTex = new Texture2D(1, 1);
		GreyTex.SetPixel(0, 0, new Color(0.25f, 0.2f, 0.0f, 1.0f));
		GreyTex.Apply();
		
		// The neighbours must match the starting CurrentCharacter before the first pad move.
		UpdateNavigationInfo();

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			OnMobile = true;
	}	
	
	/// <summary>
	/// Repeats Init's layout math for a new group size. The GUI styles built on the first draw keep
	/// their old sizes.
	/// </summary>
	public virtual void ReinitSize(Vector2 GroupSize)
	{
		CharacterButtonSize = new Vector2(GroupSize.x/4.5f, GroupSize.x/4.5f);
		BackNextButtonSize = new Vector2(GroupSize.y*0.22f, GroupSize.y*0.22f);
		BackButtonPos = new Vector2(0, Screen.height - BackNextButtonSize.y*1.3f);
		NextButtonPos = new Vector2(Screen.width - BackNextButtonSize.x, Screen.height - BackNextButtonSize.y*1.3f);
	}
	
	/// <summary>
	/// Uses GUI calls, so it must run inside a GUI pass. Input is handled first, so a new highlight
	/// or state shows in the same pass. The group comes next, and Back/Next and the popup come
	/// last, outside the group, so they sit on top and use screen coordinates.
	/// </summary>
	public virtual void DrawCharacterSelection(Vector2 GroupPos, Vector2 GroupSize)
	{ 
		if(CharSelectionTextStyle == null)
		{
			CharSelectionTextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 9, GroupSize.x*0.2f);
			CharSelectionTextStyle2 = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 6, BackNextButtonSize.x*0.65f);
			CharSelectionTextStyle3 = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 20, GroupSize.x* 0.7f);
		}		

		KeyboardAndPadNavigation(GroupSize);
		BeginGUICharacterSelection(GroupPos, GroupSize);
		// Runs after input handling so the highlighted icon matches the character just chosen.
		ComputeCharacterIcon();
		
		// Only the top strip's height is passed, 17.27% of the button's. DrawCharacterButton
		// places the icon and the click area below that strip.
		Vector2 CharButtonS = new Vector2(CharacterButtonSize.x, CharacterButtonSize.y*0.1727f);
		Vector2 CharPos;
		Rect TextPos;
		Rect TextPosShadow;
	
		// Thomas, Robert and Benjamin share the lower row, and Sonia and Stephanie share the upper
		// one. UpdateNavigationInfo walks this same grid.
		CharPos = new Vector2(GroupSize.x*0.38f, GroupSize.y*0.42f);
		DrawCharacterButton(CharacterMenuState.Robert, CharButtonS, CharPos);
		
		CharPos = new Vector2(GroupSize.x*0.07f, GroupSize.y*0.42f);
		DrawCharacterButton(CharacterMenuState.Thomas, CharButtonS, CharPos);
		
		CharPos = new Vector2(GroupSize.x*0.175f, GroupSize.y*0.09f);
		DrawCharacterButton(CharacterMenuState.Sonia, CharButtonS, CharPos);
		
		CharPos = new Vector2(GroupSize.x*0.57f, GroupSize.y*0.09f);
		DrawCharacterButton(CharacterMenuState.Stephanie, CharButtonS, CharPos);
		
		CharPos = new Vector2(GroupSize.x*0.7f, GroupSize.y*0.41f);
		DrawCharacterButton(CharacterMenuState.Benjamin, CharButtonS, CharPos);
		
		
		TextPos = new Rect(GroupSize.x*0.1f, GroupSize.y*0.01f, GroupSize.x*0.8f, GroupSize.y*0.12f);
		// Every label is drawn twice: first in black, one pixel down and right, as a shadow, then
		// in white on top. GUI.color is set back to white afterwards.
		TextPosShadow = new Rect(TextPos.x + 1, TextPos.y + 1, TextPos.width, TextPos.height);		
			
		GUI.DrawTexture(TextPos, PlancheTexture);
		GUI.color = Color.black;
		GUI.Label(TextPosShadow, AllText.GetLocText("MainMenu_CharSelection"), CharSelectionTextStyle3);
		GUI.color = Color.white;
		GUI.Label(TextPos, AllText.GetLocText("MainMenu_CharSelection"), CharSelectionTextStyle3);
		
		Vector2 SocialBarPos = new Vector2(GroupSize.x*0.682f, GroupSize.y*0.86f);
		Vector2 SocialBarCornerPos = new Vector2(GroupSize.x*0.291f, GroupSize.y*0.77f);
		
		Vector2 HealthBarPos = new Vector2(GroupSize.x*0.682f, GroupSize.y*0.98f);
		Vector2 HealthBarCornerPos = new Vector2(GroupSize.x*0.291f, GroupSize.y*0.89f);
		
		Vector2 BarSize = new Vector2(GroupSize.x*0.391f, GroupSize.y*0.09f);
		
		// Both bars show the stats of the highlighted character at its current level.
		uint Level = (uint) AllCharacterCarac.GetPlayerLevel(CharacterName[(int) CurrentCharacter]);
		
		int HealthBarValue = AllCharacterCarac.GetPlayerMaxHealth(CharacterName[(int) CurrentCharacter], (int) Level);
		int SocialBarValue = AllCharacterCarac.GetPlayerMaxSocial(CharacterName[(int) CurrentCharacter], (int) Level);
		
		// The ratio is the missing share of a 0-100 value. A value of 70 gives 0.3, so a grey
		// strip 0.3 of BarSize.x wide, plus one pixel, covers the right end of the coloured bar
		// and ends at 68.2% of the group width. A value of 100 leaves only the one-pixel strip.
		float HealthRatio = 1.0f - (((float) HealthBarValue) / 100.0f);
		float SocialRatio = 1.0f - (((float) SocialBarValue) / 100.0f);
		
		// Draw order matters: the coloured fill goes first, the grey cover next, and the PowerBar
		// frame last, over both.
		GUI.DrawTexture(new Rect(GroupSize.x*0.275f, GroupSize.y*0.76f, GroupSize.x*0.42f, GroupSize.y*0.11f), PowerBarColor);
		
		Rect SocialEnergyBar = new Rect(SocialBarPos.x - SocialRatio*BarSize.x, SocialBarCornerPos.y, SocialRatio*BarSize.x + 1.0f, BarSize.y);
		GUI.DrawTexture(SocialEnergyBar, GreyTex);
		GUI.DrawTexture(new Rect(GroupSize.x*0.275f, GroupSize.y*0.76f, GroupSize.x*0.42f, GroupSize.y*0.11f), PowerBar);
		
		GUI.DrawTexture(new Rect(GroupSize.x*0.275f, GroupSize.y*0.88f, GroupSize.x*0.42f, GroupSize.y*0.11f), PowerBarColor);
		
		Rect HealthEnergyBar = new Rect(HealthBarPos.x - HealthRatio*BarSize.x, HealthBarCornerPos.y, HealthRatio*BarSize.x + 1.0f, BarSize.y);
		GUI.DrawTexture(HealthEnergyBar, GreyTex);
		GUI.DrawTexture(new Rect(GroupSize.x*0.275f, GroupSize.y*0.88f, GroupSize.x*0.42f, GroupSize.y*0.11f), PowerBar);
		
		GUI.color = Color.black;
		GUI.Label(new Rect(GroupSize.x*0.28f + 1, GroupSize.y*0.75f + 1, GroupSize.x*0.42f, GroupSize.y*0.11f), AllText.GetLocText("Social"), CharSelectionTextStyle);
		GUI.Label(new Rect(GroupSize.x*0.28f + 1, GroupSize.y*0.87f + 1, GroupSize.x*0.42f, GroupSize.y*0.11f), AllText.GetLocText("Health"), CharSelectionTextStyle);
		GUI.color = Color.white;
		GUI.Label(new Rect(GroupSize.x*0.28f, GroupSize.y*0.75f, GroupSize.x*0.42f, GroupSize.y*0.11f), AllText.GetLocText("Social"), CharSelectionTextStyle);
		GUI.Label(new Rect(GroupSize.x*0.28f, GroupSize.y*0.87f, GroupSize.x*0.42f, GroupSize.y*0.11f), AllText.GetLocText("Health"), CharSelectionTextStyle);
		
		EndGUICharacterSelection();
		// Back/Next are hidden while the background slides.
		if(!OnBgAnimation)
			DrawBackNextButton();

		// The popup is drawn last so it covers everything, and it is skipped while the purchase
		// popup is requested.
		if(IsBenjaminPopupOpen && !m_IsPurchasePopupOpen)
			DrawBenjaminPopup(GroupPos, GroupSize);
	}
	
	/// <summary>
	/// Opens the group that EndGUICharacterSelection closes, so the two must be paired in the same
	/// pass. It also finishes a slide: once BGAnimator stops, it clears OnBgAnimation and, if a
	/// target menu is set, switches the menu and starts that menu's entry animation.
	/// </summary>
	public virtual void BeginGUICharacterSelection(Vector2 GroupPos, Vector2 GroupSize)
	{		
		float Offset = 0;
		
		// Alpha is forced to 1 so the screen draws opaque, whatever alpha earlier GUI code left in
		// GUI.color.
		Color GUIColor = GUI.color;
		GUIColor.a = 1f;
		GUI.color = GUIColor;
		
		if(OnBgAnimation)
		{
			if(BGAnimator.animation.isPlaying)
				Offset = BGAnimator.transform.localPosition.x *Screen.width;
			else
			{
				OnBgAnimation = false;
				if(TargetMenuState != MainMenuState.CharacterSelection)
				{
					TheMenu.SetState(TargetMenuState);
					// Only Main, MiniGames and Adventures get an entry animation; any other target
					// only changes the menu state.
					switch(TargetMenuState)
					{
					case MainMenuState.Main:
						TheMenu.BeginBackAnimation();
						break;
					case MainMenuState.MiniGames:
						MiniGameDrawer.BeginAnimation();
						break;
					case MainMenuState.Adventures:
						TeamDrawer.BeginAnimation();
						break;
					}
					// Resetting the target keeps a later clip end from switching menus again.
					TargetMenuState = MainMenuState.CharacterSelection;
				}
			}
		}
			
		GUI.BeginGroup(new Rect(GroupPos.x - Offset, GroupPos.y, GroupSize.x, GroupSize.y));
		GUI.DrawTexture(new Rect(0f, 0f, GroupSize.x, GroupSize.y), BGTexture);
	}
	
	public virtual void EndGUICharacterSelection()
	{
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Each character has a base index into CharactersIcons, and the highlighted one takes the next
	/// index. With Robert highlighted, Robert gets 8 while Sonia, Stephanie and Thomas keep 3, 9
	/// and 5. Benjamin differs: unlocked he uses 0, or 1 when highlighted; locked he uses 2, or 11
	/// when highlighted.
	/// </summary>
	public virtual void ComputeCharacterIcon()
	{
		bool IsBenjaminUnlocked = true;
		
		IconSelectorRobert = 7;
		IconSelectorSonia = 3;
		IconSelectorStephanie = 9;
		IconSelectorThomas = 5;
		IconSelectorBenjamin = 2;
		
		// Comparing with IsBenjaminUnlocked, which is true, is the same as testing
		// BenjaminIsUnlock() directly.
		if(AllGameData.BenjaminIsUnlock() == IsBenjaminUnlocked)
			IconSelectorBenjamin = 0;
		
		switch(CurrentCharacter)
		{
		case CharacterMenuState.Robert:
			IconSelectorRobert++;
			break;
		case CharacterMenuState.Sonia:
			IconSelectorSonia++;
			break;
		case CharacterMenuState.Stephanie:
			IconSelectorStephanie++;
			break;
		case CharacterMenuState.Thomas:
			IconSelectorThomas++;
			break;
		case CharacterMenuState.Benjamin:
			if(AllGameData.BenjaminIsUnlock() == IsBenjaminUnlocked)
				IconSelectorBenjamin = 1;
			else
				IconSelectorBenjamin = 1 + (2*5);
			break;
		}
	} 
	
	/// <summary>
	/// Draws one character's top strip with level stars, the icon below the strip, and a click area
	/// over the icon.
	/// </summary>
	public virtual void DrawCharacterButton(CharacterMenuState CharacterToDraw, Vector2 ButtonSize, Vector2 ButtonPos)
	{
		uint ButtonIconSelector = 0;

		switch(CharacterToDraw)
		{
		case CharacterMenuState.Robert:
			ButtonIconSelector = IconSelectorRobert;
			break;
		case CharacterMenuState.Sonia:
			ButtonIconSelector = IconSelectorSonia;
			break;
		case CharacterMenuState.Stephanie:
			ButtonIconSelector = IconSelectorStephanie;
			break;
		case CharacterMenuState.Thomas:
			ButtonIconSelector = IconSelectorThomas;
			break;
		case CharacterMenuState.Benjamin:
			ButtonIconSelector = IconSelectorBenjamin;
			break;
		}

		GUI.DrawTexture(new Rect(ButtonPos.x, ButtonPos.y, ButtonSize.x, ButtonSize.y), CharactersIconTop);

		// The icon starts at 87% of the strip height, so it slightly overlaps the strip, and it is
		// a full CharacterButtonSize square.
		GUI.DrawTexture(new Rect(ButtonPos.x, ButtonPos.y + ButtonSize.y*0.87f, CharacterButtonSize.x, CharacterButtonSize.x), CharactersIcons[ButtonIconSelector]);

		// There are three star slots, each a third of the button wide and a sixth tall: one
		// centred on the upper line and two at the left and right of the lower line. All three are
		// drawn grey first and then lit by level: 1 lights the centre, 2 the outer pair and 3 all
		// three, while 0 leaves all grey.
		Vector2 StarSize = new Vector2(CharacterButtonSize.x/3.0f, CharacterButtonSize.x/6.0f);
		
		uint Star = (uint) AllCharacterCarac.GetPlayerLevel(CharacterName[(int) CharacterToDraw]);

		
		GUI.DrawTexture(new Rect(ButtonPos.x + StarSize.x, ButtonPos.y + StarSize.y, StarSize.x, StarSize.y), StarTexGrey);
		GUI.DrawTexture(new Rect(ButtonPos.x, ButtonPos.y + 2.0f * StarSize.y, StarSize.x, StarSize.y), StarTexGrey);
		GUI.DrawTexture(new Rect(ButtonPos.x + 2.0f * StarSize.x, ButtonPos.y + 2.0f * StarSize.y, StarSize.x, StarSize.y), StarTexGrey);

		if((Star == 1)||(Star == 3))
			GUI.DrawTexture(new Rect(ButtonPos.x + StarSize.x, ButtonPos.y + StarSize.y, StarSize.x, StarSize.y), StarTex);
		if(Star >= 2)
		{
			GUI.DrawTexture(new Rect(ButtonPos.x, ButtonPos.y + 2.0f * StarSize.y, StarSize.x, StarSize.y), StarTex);
			GUI.DrawTexture(new Rect(ButtonPos.x + 2.0f * StarSize.x, ButtonPos.y + 2.0f * StarSize.y, StarSize.x, StarSize.y), StarTex);
		}
		// With the popup open, the stars still draw but no click area is created, so clicks can't
		// reach the buttons behind the popup.
		if(IsBenjaminPopupOpen) return;

	
		// Clicking the character that is already highlighted confirms it and advances; clicking
		// another one only highlights it. Either way, GameData receives that character's name and
		// stats first.
		if(GUI.Button(new Rect(ButtonPos.x, ButtonPos.y + ButtonSize.y, CharacterButtonSize.x, CharacterButtonSize.x), "") && !OnBgAnimation && !IsBenjaminPopupOpen)
		{
			// A locked Benjamin opens the unlock popup instead, with the cursor on the top row.
			if(CharacterToDraw == CharacterMenuState.Benjamin && !AllGameData.BenjaminIsUnlock())
			{
				IsBenjaminPopupOpen = true;
				CurrentBuyState = CharacterMenuState.Top;
			}
			else
			{
				SetGameDataInfo(CharacterName[(int) CharacterToDraw]);

				if(CurrentCharacter == CharacterToDraw)
				{
					ValidSound.audio.Play();
					CurrentCharacter = CharacterToDraw;
					TheMenu.NextAfterCharacterSelection();
				}
				else
					SelectSound.audio.Play();
				
				CurrentCharacter = CharacterToDraw;
				UpdateNavigationInfo();
			}
		}
	}
	
	/// <summary>
	/// Draws in screen coordinates after the main group is closed. It centres a box 60% of the
	/// group width and the full group height, darkens the screen behind it, and shows either an
	/// unlock offer or a not-enough-pearls message, depending on how the pearl count compares with
	/// the 25,000 price.
	/// </summary>
	public virtual void DrawBenjaminPopup(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		// Popup
		Vector2 PopupSize = new Vector2(a_oGroupSize.x*0.6f, a_oGroupSize.y);
		Vector2 PopupPos = new Vector2((Screen.width - PopupSize.x)*0.5f, (Screen.height - PopupSize.y)*0.5f);
		
		// Buttons are 70% of the popup width and a quarter of that tall, so a 540-wide popup gives
		// 378 by 94.5.
		Vector2 ButtonSize = new Vector2(PopupSize.x*0.7f, PopupSize.x*0.7f*0.25f);
		
		string Sep  = AllText.GetLocText("Numeric_Separator");
		// Zero-pads the count to at least six digits and inserts a group separator.
		string PearlFormat = "{0:000,000}";
		
		// The popup styles are built lazily from the sizes of the first popup draw.
		if(GUITextStyle == null)
		{
			GUITextStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 10, PopupSize.x*0.8f);
			BenjaminButtonStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, PopupSize.x*0.7f);
			BenjaminDescStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25, PopupSize.x*0.8f);
			
			PearlStyle = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 20, a_oGroupSize.x*0.5f);
			PearlStyleGetMore = AllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 24, a_oGroupSize.x*0.5f);
		}
		
		// The fade is drawn at half alpha over the whole screen, and the earlier colour is then
		// restored.
		Color g_GUIColor = GUI.color;
		Color alphaColor = g_GUIColor;
		alphaColor.a = 0.5f;
		GUI.color = alphaColor;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
		GUI.color = g_GUIColor;
		
		GUI.BeginGroup(new Rect(PopupPos.x, PopupPos.y, PopupSize.x, PopupSize.y), "");
		
		GUI.DrawTexture(new Rect(0f, 0f, PopupSize.x, PopupSize.y), PopupBg);

		GUI.DrawTexture(new Rect(PopupSize.x*0.1f, PopupSize.y *0.02f, PopupSize.x*0.8f, PopupSize.y *0.12f), PlancheTexture);
		
		GUI.color = Color.black;
		GUI.Label(new Rect(PopupSize.x*0.1f + 1, PopupSize.y *0.02f + 1, PopupSize.x*0.8f, PopupSize.y *0.12f), AllText.GetLocText("Benjamin_UnlockTitle"), GUITextStyle);
		GUI.color = Color.white;
		GUI.Label(new Rect(PopupSize.x*0.1f, PopupSize.y *0.02f, PopupSize.x*0.8f, PopupSize.y *0.12f), AllText.GetLocText("Benjamin_UnlockTitle"), GUITextStyle);
		
		// KeyboardAndPadNavigation also hard-codes the price as 25000, so both places must change
		// together.
		int Price = 25000;
		string PriceStr = "25,000";
		
		// Where the localized separator is a space, a no-break space (U+00A0) is used instead so
		// the price doesn't split across lines.
		if(Sep == " ")
		{
			int WhiteSpaceChar = 0x00A0; // Unicode: INSECABLE SPACE
			string WhiteSpaceString = char.ConvertFromUtf32(WhiteSpaceChar);
			PriceStr = "25" + WhiteSpaceString + "000";
		}
		
		// The pearl counter below shows the same GetDiamondCount value that is tested here.
		bool CanUnlock = (AllGameData.GetDiamondCount() >= Price);

		
		Rect TextPos = new Rect(PopupSize.x*0.1f, PopupSize.y *0.18f, PopupSize.x*0.8f, PopupSize.y *0.3f);
		Rect TextPosShadow = new Rect(TextPos.x + 1.0f, TextPos.y + 1.0f, TextPos.width, TextPos.height);	
		
		// The first button row starts half a button below 40% of the popup height and the second
		// starts two buttons below it, leaving half a button's height between them.
		Rect Button1Pos = new Rect(PopupSize.x*0.15f, PopupSize.y*0.40f + ButtonSize.y*0.5f, ButtonSize.x, ButtonSize.y);
		Rect Button2Pos = new Rect(PopupSize.x*0.15f, PopupSize.y*0.40f + ButtonSize.y*2.0f, ButtonSize.x, ButtonSize.y);
		
		Rect Button1PosShadow = new Rect(Button1Pos.x + 1, Button1Pos.y + 1, Button1Pos.width, Button1Pos.height);
		Rect Button2PosShadow = new Rect(Button2Pos.x + 1, Button2Pos.y + 1, Button2Pos.width, Button2Pos.height);
		
		if(CanUnlock)
		{
			// The pad cursor sprite is shown only on desktop.
			if(!OnMobile)
				SpriteDrawer.Show(true);
			
			GUI.color = Color.black;
			GUI.Label(TextPosShadow, AllText.GetLocText("Benjamin_CanUnlock", PriceStr), BenjaminDescStyle);
			GUI.color = Color.white;
			GUI.Label(TextPos, AllText.GetLocText("Benjamin_CanUnlock", PriceStr), BenjaminDescStyle);
			
			// OK unlocks Benjamin, closes the popup and hides the cursor.
			if(GUI.Button(Button1Pos, PlancheTexture))
			{			
				IsBenjaminPopupOpen = false;
				AllGameData.UnlockBenjamin();
				ValidSound.audio.Play();
				SpriteDrawer.Show(false);
			}
			
			GUI.color = Color.black;
			GUI.Label(Button1PosShadow, AllText.GetLocText("MainMenu_Ok"), BenjaminButtonStyle);
			GUI.color = Color.white;
			GUI.Label(Button1Pos, AllText.GetLocText("MainMenu_Ok"), BenjaminButtonStyle);
			
			// Torches are three quarters of the button height wide and as tall as the button,
			// raised by a tenth of their height.
			Vector2 Flamsise = new Vector2(Button1Pos.height*0.75f, Button1Pos.height*1.0f);
			
			if(!OnMobile)
			{
				// The negative width mirrors the texture, so the torch spans from the button's
				// left edge to Flamsise.x past it.
				Rect Flam1Pos = new Rect(Button1Pos.x + Flamsise.x, Button1Pos.y - Flamsise.y*0.1f, -1.0f*Flamsise.x, Flamsise.y);
				GUI.DrawTexture(Flam1Pos, TorchTexture);
			}
			
			if(GUI.Button(Button2Pos, PlancheTexture))
			{
				IsBenjaminPopupOpen = false;
				BackSound.audio.Play();
				SpriteDrawer.Show(false);
			}
			
			GUI.color = Color.black;
			GUI.Label(Button2PosShadow, AllText.GetLocText("MainMenu_Back"), BenjaminButtonStyle);
			GUI.color = Color.white;
			GUI.Label(Button2Pos, AllText.GetLocText("MainMenu_Back"), BenjaminButtonStyle);
			
			if(!OnMobile)
			{
				Rect Flam2Pos = new Rect(Button2Pos.x + Flamsise.x, Button2Pos.y - Flamsise.y*0.1f, -1.0f*Flamsise.x, Flamsise.y);
				GUI.DrawTexture(Flam2Pos, TorchTexture);
			}
		}
		else
		{
			// On desktop the cursor is pinned to the Back row on every draw, since there is
			// nothing to unlock.
			if(!OnMobile)
				CurrentBuyState = CharacterMenuState.Bottom;
			
			string TextToDisplay = AllText.GetLocText("Benjamin_NotEnought", PriceStr);
			if(OnMobile)
				TextToDisplay += " " + AllText.GetLocText("AdvPopup_MorePearlHint");
			
			GUI.color = Color.black;
			GUI.Label(TextPosShadow, TextToDisplay, BenjaminDescStyle);
			GUI.color = Color.white;
			GUI.Label(TextPos, TextToDisplay, BenjaminDescStyle);
			
			if(OnMobile)
			{
				// Display BuyPearl PopUp Button
				if(GUI.Button(Button1Pos, PlancheTexture))
				{			
					// SendMessage calls ShowBuyPopupFromMain on the components of this GameObject,
					// and by default Unity reports an error if none of them has it.
					m_IsPurchasePopupOpen = true;
					SendMessage("ShowBuyPopupFromMain");
					ValidSound.audio.Play();
					SpriteDrawer.Show(false);
				}
				
				GUI.color = Color.black;
				GUI.Label(Button1PosShadow, AllText.GetLocText("Adv_GetMore"), BenjaminButtonStyle);
				GUI.color = Color.white;
				GUI.Label(Button1Pos, AllText.GetLocText("Adv_GetMore"), BenjaminButtonStyle);
			}
			
			if(GUI.Button(Button2Pos, PlancheTexture))
			{
				IsBenjaminPopupOpen = false;
				BackSound.audio.Play();
				SpriteDrawer.Show(false);
			}
			
			GUI.color = Color.black;
			GUI.Label(Button2PosShadow, AllText.GetLocText("MainMenu_Back"), BenjaminButtonStyle);
			GUI.color = Color.white;
			GUI.Label(Button2Pos, AllText.GetLocText("MainMenu_Back"), BenjaminButtonStyle);
			
			
			Vector2 Flamsise = new Vector2(Button1Pos.height*0.75f, Button1Pos.height*1.0f);
			
			if(!OnMobile)
			{
				Rect Flam2Pos = new Rect(Button2Pos.x + Flamsise.x, Button2Pos.y - Flamsise.y*0.1f, -1.0f*Flamsise.x, Flamsise.y);
				GUI.DrawTexture(Flam2Pos, TorchTexture);
			}
		}
	// PEARL STOCK !!!
		string PearlStr = string.Format(PearlFormat, AllGameData.GetDiamondCount()).Replace(",", Sep);
		
		// The counter sits at the popup group's bottom-left and is sized from the group height.
		// Its number is raised by a fifth of the icon height, and the Get More text sits half an
		// icon lower.
		Rect PearlCounterPos = new Rect(0, a_oGroupSize.y*0.88f, a_oGroupSize.y*0.08f, a_oGroupSize.y*0.08f);
		Rect PearlCounterNumberPos = new Rect(PearlCounterPos.width, PearlCounterPos.y - PearlCounterPos.height*0.2f, a_oGroupSize.x*0.5f, a_oGroupSize.y*0.1f);
		
		Rect PearlCounterNumberPosShadow = new Rect(PearlCounterNumberPos.x + 1, PearlCounterNumberPos.y + 1, PearlCounterNumberPos.width, PearlCounterNumberPos.height);
		
		Rect PearlGetMorePos = new Rect(PearlCounterPos.width, PearlCounterPos.y + PearlCounterPos.height*0.5f, a_oGroupSize.x*0.5f, a_oGroupSize.y*0.1f);
		Rect PearlGetMorePosShadow = new Rect(PearlGetMorePos.x + 1, PearlGetMorePos.y + 1, PearlGetMorePos.width, PearlGetMorePos.height);
		
		GUI.DrawTexture(PearlCounterPos, PearlCounter);
		
		
		GUI.color = Color.black;
		GUI.Label(PearlCounterNumberPosShadow, PearlStr, PearlStyle);
		GUI.color = Color.white;
		GUI.Label(PearlCounterNumberPos, PearlStr, PearlStyle);
		
		GUI.color = Color.black;
		GUI.Label(PearlGetMorePosShadow, AllText.GetLocText("Adv_GetMore"), PearlStyleGetMore);
		GUI.color = Color.white;
		GUI.Label(PearlGetMorePos, AllText.GetLocText("Adv_GetMore"), PearlStyleGetMore);
		
		// Popup opening
		if(GUI.Button(new Rect(0, a_oGroupSize.y*0.85f, a_oGroupSize.x*0.5f, a_oGroupSize.y*0.2f), "") && !m_IsPurchasePopupOpen)
		{
            m_IsPurchasePopupOpen = true;
			SendMessage("ShowBuyPopupFromMain");
			ValidSound.audio.Play();
		}


		// The cursor is drawn last inside the popup group so it sits over the buttons, and its
		// m_RectDraw position is relative to that group.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
			SpriteDrawer.DrawSprite();
	
		GUI.EndGroup();
	}

	/// <summary>
	/// Lets DrawCharacterSelection draw the Benjamin popup again if it is still marked open.
	/// </summary>
	public virtual void ClosePearlBuy()
	{
		m_IsPurchasePopupOpen = false;	
	}
	
	/// <summary>
	/// Draws Back and Next in screen coordinates and handles their clicks, plus Escape as Back.
	/// </summary>
	public virtual void DrawBackNextButton()
	{
		bool DisplayBackButton = true;
		bool DisplayNextButton = true;

		// If this runs more than once in a frame, GetKeyDown stays true for the whole frame. The
		// OnBgAnimation check, set by BeginAnimationLeave, stops a second pass from retriggering
		// Back.
		if((DisplayBackButton && GUI.Button(new Rect(BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), BackTexture))||
		Input.GetKeyDown(KeyCode.Escape))
		{
			if(!OnBgAnimation && !IsBenjaminPopupOpen)
			{
				BackSound.audio.Play();
				BeginAnimationLeave();
				// The target is applied when the leave clip ends, in BeginGUICharacterSelection.
				TargetMenuState = MainMenuState.Main;
			}
		}
		
		if(DisplayNextButton && GUI.Button(new Rect(NextButtonPos.x, NextButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), NextTexture))
		{
			// A locked Benjamin opens the unlock popup, as Valid and a click on him do.
			if(!OnBgAnimation && !IsBenjaminPopupOpen && CurrentCharacter == CharacterMenuState.Benjamin && !AllGameData.BenjaminIsUnlock())
			{
				IsBenjaminPopupOpen = true;
				CurrentBuyState = CharacterMenuState.Top;
			}
			else if(!OnBgAnimation && !IsBenjaminPopupOpen)
			{
				// Confirms the highlighted character: GameData is updated before the menu
				// advances.
				ValidSound.audio.Play();
				SetGameDataInfo(CharacterName[(int) CurrentCharacter]);
				TheMenu.NextAfterCharacterSelection();
			}
		}
		
		GUI.color = Color.black;
		GUI.Label(new Rect(BackButtonPos.x + 1, BackButtonPos.y + 1, BackNextButtonSize.x, BackNextButtonSize.y), AllText.GetLocText("MainMenu_Back"), CharSelectionTextStyle2);
		GUI.Label(new Rect(NextButtonPos.x + 1, NextButtonPos.y + 1, BackNextButtonSize.x, BackNextButtonSize.y), AllText.GetLocText("MainMenu_Next"), CharSelectionTextStyle2);
		GUI.color = Color.white;
		GUI.Label(new Rect(BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), AllText.GetLocText("MainMenu_Back"), CharSelectionTextStyle2);
		GUI.Label(new Rect(NextButtonPos.x, NextButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), AllText.GetLocText("MainMenu_Next"), CharSelectionTextStyle2);
	}
	
	/// <summary>
	/// Each Begin*Animation plays its clip on BGAnimator and sets OnBgAnimation, which blocks input
	/// until BeginGUICharacterSelection sees the clip end.
	/// </summary>
	public virtual void BeginAnimation() 
	{
		BGAnimator.animation.Play("BGMenuEnter");
		OnBgAnimation = true;
		SwooshSound.audio.Play();
	}

	public virtual void BeginAnimationLeave() 
	{
		BGAnimator.animation.Play("BGMenuLeave2");
		OnBgAnimation = true;
		SwooshSound.audio.Play();
	}
	
	/// <summary>
	/// Only this method sets the target itself. After BeginAnimationLeave the caller sets
	/// TargetMenuState, which works because the target is read only when the clip stops.
	/// </summary>
	public virtual void BeginAnimationNext(MainMenuState target) 
	{
		BGAnimator.animation.Play("BGMenuLeave");
		OnBgAnimation = true;
		TargetMenuState = target;
		SwooshSound.audio.Play();
	}
	
	public virtual void BeginBackAnimation() 
	{
		BGAnimator.animation.Play("BGMenuBack");
		OnBgAnimation = true;
		SwooshSound.audio.Play();
	}
	
	/// <summary>
	/// Pad and keyboard handling, skipped on iPhone and Android. PopupSize and ButtonSize repeat the
	/// popup layout math so the cursor sprite lands on the popup's buttons.
	/// </summary>
	public virtual void KeyboardAndPadNavigation(Vector2 a_oGroupSize)
	{
	  	// InputManager is looked up on every call, and a missing object makes the GetComponent on
	  	// the next line throw.
	  	GameObject m_InputManager = GameObject.Find("InputManager");
		inputManager m_InputMan = (inputManager) m_InputManager.GetComponent(typeof(inputManager));

		Vector2 PopupSize = new Vector2(a_oGroupSize.x*0.6f, a_oGroupSize.y);
		
		Vector2 ButtonSize = new Vector2(PopupSize.x*0.7f, PopupSize.x*0.7f*0.25f);
		
		if(!OnBgAnimation && !IsBenjaminPopupOpen)
		{
			// The cooldown counts down by frame time and never goes below zero, so the equality
			// test with 0 that follows can succeed.
			WaitInputClear = Mathf.Max(0,WaitInputClear - Time.deltaTime);
	
			// Hardware
			if(WaitInputClear == 0 && (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android))
			{
				if(m_InputMan.hasBeenPress((uint)MenuCharacterNavigation.Back) != 0)
				{
					BackSound.audio.Play();
					BeginAnimationLeave();
					TargetMenuState = MainMenuState.Main;
				}
				
				else if(m_InputMan.hasBeenPress((uint)MenuCharacterNavigation.Valid) != 0)
				{
					if(CurrentCharacter == CharacterMenuState.Benjamin && !AllGameData.BenjaminIsUnlock())
					{
						IsBenjaminPopupOpen = true;
						CurrentBuyState = CharacterMenuState.Top;

						if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
						{
							SpriteDrawer.Show(true);
							// Cursor coordinates are relative to the popup group: x is 16% of the
							// popup width, and y is 31% of its height plus half a button height
							// for the top row or two button heights for the bottom row.
							SpriteDrawer.m_RectDraw.x = PopupSize.x*0.16f;
							SpriteDrawer.m_RectDraw.y = PopupSize.y *0.31f + ButtonSize.y*0.5f;
							
							// When the price can't be paid, the cursor starts on the Back row.
							if(AllGameData.GetDiamondCount() < 25000)
							{
								CurrentBuyState = CharacterMenuState.Bottom;
								SpriteDrawer.m_RectDraw.x = PopupSize.x*0.16f;
								SpriteDrawer.m_RectDraw.y = PopupSize.y *0.31f + ButtonSize.y*2.0f;
							}
						}
						
						WaitInputClear = 0.5f;
					}
					else
					{
						ValidSound.audio.Play();
						SetGameDataInfo(CharacterName[(int) CurrentCharacter]);
						TheMenu.NextAfterCharacterSelection();
						
						WaitInputClear = 0.5f;
					}
				}
				else
				{
					// A move highlights the neighbour and pushes its data into GameData.
					if(m_InputMan.hasBeenPress((uint)(MenuCharacterNavigation.Up)) != 0)
					{
						SelectSound.audio.Play();

						SetGameDataInfo(CharacterName[(int) NextOnUp]);
						CurrentCharacter = NextOnUp;
						
						WaitInputClear = 0.5f;
					}
					
					else if(m_InputMan.hasBeenPress((uint)(MenuCharacterNavigation.Down)) != 0)
					{
						SelectSound.audio.Play();

						SetGameDataInfo(CharacterName[(int) NextOnDown]);
						CurrentCharacter = NextOnDown;	
						
						WaitInputClear = 0.5f;
					}
					
					else if(m_InputMan.hasBeenPress((uint)(MenuCharacterNavigation.Right)) != 0)
					{
						if(NextOnRight == CharacterMenuState.Benjamin && !AllGameData.BenjaminIsUnlock())
						{
							SelectSound.audio.Play();

							SetGameDataInfo(CharacterName[(int) NextOnRight]);
							CurrentCharacter = NextOnRight;
						}
						else
						{
							SelectSound.audio.Play();

							SetGameDataInfo(CharacterName[(int) NextOnRight]);
							CurrentCharacter = NextOnRight;
						}
						
						WaitInputClear = 0.5f;
					}
					
					else if(m_InputMan.hasBeenPress((uint)(MenuCharacterNavigation.Left)) != 0)
					{
						if(NextOnLeft == CharacterMenuState.Benjamin && !AllGameData.BenjaminIsUnlock())
						{
							SelectSound.audio.Play();

							SetGameDataInfo(CharacterName[(int) NextOnLeft]);
							CurrentCharacter = NextOnLeft;
						}
						else
						{
							SelectSound.audio.Play();

							SetGameDataInfo(CharacterName[(int) NextOnLeft]);
							CurrentCharacter = NextOnLeft;
						}	
						
						WaitInputClear = 0.5f;
					}
					
					
					// Recomputes the neighbours for whichever character is now highlighted.
					UpdateNavigationInfo();
					
				}
			}
		
		}
		
		else if(!OnBgAnimation && IsBenjaminPopupOpen == true)
		{
			
			// The same cooldown applies in popup mode. The cursor is placed on the row named by
			// CurrentBuyState before input is read.
			WaitInputClear = Mathf.Max(0,WaitInputClear - Time.deltaTime);
			
			if(WaitInputClear == 0 && (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android))
			{
				// Reads the same 25000 price as DrawBenjaminPopup.
				bool mCanUnlockbenj = AllGameData.GetDiamondCount() >= 25000;

				switch(CurrentBuyState)
				{
					case CharacterMenuState.Top:
						SpriteDrawer.m_RectDraw.x = PopupSize.x*0.16f;
						SpriteDrawer.m_RectDraw.y = PopupSize.y *0.31f + ButtonSize.y*0.5f;
						break;
					case CharacterMenuState.Bottom:
						SpriteDrawer.m_RectDraw.x = PopupSize.x*0.16f;
						SpriteDrawer.m_RectDraw.y = PopupSize.y *0.31f + ButtonSize.y*2.0f;
						break;
				}
				
				if(m_InputMan.hasBeenPress((uint)MenuCharacterNavigation.Back) != 0)
				{
					IsBenjaminPopupOpen = false;
					BackSound.audio.Play();
					SpriteDrawer.Show(false);
					
					WaitInputClear = 0.5f;
				}
				
				
				else
				{	
					// Valid on the top row unlocks Benjamin, while on the bottom row it only plays
					// the back sound. Either way, the popup and the cursor close.
					if(m_InputMan.hasBeenPress((uint)MenuCharacterNavigation.Valid) != 0)
					{
						switch(CurrentBuyState)
						{
						case CharacterMenuState.Top:
							AllGameData.UnlockBenjamin();
							ValidSound.audio.Play();
							break;
						case CharacterMenuState.Bottom:
							BackSound.audio.Play();
							break;
						}
						IsBenjaminPopupOpen = false;
						SpriteDrawer.Show(false);
					
						WaitInputClear = 0.5f;
					}
				
					// Moving between rows is allowed only when the price can be paid; otherwise
					// the cursor stays on its row.
					if(m_InputMan.hasBeenPress((uint)(MenuCharacterNavigation.Up)) != 0 && mCanUnlockbenj == true)
					{
						CurrentBuyState = CharacterMenuState.Top;
						SelectSound.audio.Play();
						
						WaitInputClear = 0.5f;
					}
					else if(m_InputMan.hasBeenPress((uint)(MenuCharacterNavigation.Down)) != 0)
					{
						if(mCanUnlockbenj == true)
						{
							CurrentBuyState = CharacterMenuState.Bottom;
							SelectSound.audio.Play();
							
							WaitInputClear = 0.5f;
						}
					}
				}	
			}
		
		}
	}
	
	/// <summary>
	/// Maps each character to its neighbours in the on-screen layout, wrapping at the edges. From
	/// Robert, Left goes to Thomas, Right to Benjamin, Up to Stephanie, and Down stays on Robert.
	/// From Sonia, Left wraps to Benjamin. A value outside the five cases keeps the previous
	/// neighbours.
	/// </summary>
	public virtual void UpdateNavigationInfo()
	{
		switch(CurrentCharacter)
		{
		case CharacterMenuState.Robert:
			NextOnUp = CharacterMenuState.Stephanie;
			NextOnDown = CharacterMenuState.Robert;
			NextOnLeft = CharacterMenuState.Thomas;
			NextOnRight = CharacterMenuState.Benjamin;
			break;
		case CharacterMenuState.Sonia:
			NextOnUp = CharacterMenuState.Sonia;
			NextOnDown = CharacterMenuState.Thomas;
			NextOnRight = CharacterMenuState.Stephanie;
			NextOnLeft = CharacterMenuState.Benjamin;
			break;
		case CharacterMenuState.Stephanie:
			NextOnUp = CharacterMenuState.Stephanie;
			NextOnDown = CharacterMenuState.Robert;
			NextOnLeft = CharacterMenuState.Sonia;
			NextOnRight = CharacterMenuState.Thomas;
			break;
		case CharacterMenuState.Thomas:
			NextOnUp = CharacterMenuState.Sonia;
			NextOnDown = CharacterMenuState.Thomas;
			NextOnLeft = CharacterMenuState.Stephanie;
			NextOnRight = CharacterMenuState.Robert;
			break;
		case CharacterMenuState.Benjamin:
			NextOnUp = CharacterMenuState.Stephanie;
			NextOnDown = CharacterMenuState.Benjamin;
			NextOnLeft = CharacterMenuState.Robert;
			NextOnRight = CharacterMenuState.Sonia;
			break;
		}
	}

	/// <summary>
	/// Looks up the character's level and that level's normalized modifier, then stores the name,
	/// modifier and level in GameData. It runs on each highlight change as well as on confirm.
	/// </summary>
	public virtual void SetGameDataInfo(string Name)
	{
		uint Level = (uint) AllCharacterCarac.GetPlayerLevel(Name);
		float Prowess = AllCharacterCarac.GetNormalizeGameModifier(Name, (int) Level);
		
		AllGameData.SetPlayerName(Name);
		AllGameData.SetPlayerCharacteristics(Prowess, Level);
	}
	
	public virtual void Main()
	{
	}
}
