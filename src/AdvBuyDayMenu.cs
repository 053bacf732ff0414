/*
 * Draws a modal popup that lets the player spend pearls to move on to the next day. It handles
 * mouse and touch buttons and, off mobile, key navigation with a torch cursor. DrawBuyDayMenu is
 * the entry point for each GUI pass: it dims the screen, runs KeyboardNavigation, draws the frame
 * and title, then draws either the cost screen (DrawBuyDayBase) or the confirmation screen
 * (DrawBuyDayComfirm), chosen by m_Confirm, and finally the pearl counter. m_Confirm and
 * m_eCurrent are shared by the buttons and the keys, so both paths set them together and call
 * UpdateNavigationInfo and ComputeTorchPos after each change. SetupInputClear should run on each
 * opening so the popup starts on the cost screen behind a short input delay.
 */
using UnityEngine;


public class AdvBuyDayMenu : MonoBehaviour
{
    //////////////
    // DATAS
    #region members
    #region Self
    public enum NavigationBuyMenu : int
    {
        /// <summary>
        /// Buy and Cancel are the two rows of the cost screen; BuyOk and BuyCancel are the two rows
        /// of the confirmation screen.
        /// </summary>
        Buy = 0,
        Cancel,
        BuyOk,
        BuyCancel
    };
    NavigationBuyMenu m_eCurrent = NavigationBuyMenu.Buy;
    /// <summary>
    /// Rows that Up and Down move to from m_eCurrent; UpdateNavigationInfo rewrites them, so they
    /// are only correct after it has run for the current row.
    /// </summary>
    NavigationBuyMenu m_eNextOnUp = NavigationBuyMenu.Buy;
    NavigationBuyMenu m_eNextOnDown = NavigationBuyMenu.Cancel;
    // Dedicated boolean for buy/return description
    bool m_Confirm = false;

	/// <summary>
	/// Built on the first DrawBuyDayMenu call from that call's sizes, with a null GUITextStyle as
	/// the only trigger, so all five styles are set together and later calls reuse them.
	/// </summary>
	GUIStyle GUITextStyle;

    GUIStyle PearlStyle;
    GUIStyle PearlStyleGetMore;
    GUIStyle PopupButtonStyle;
    GUIStyle PopupDescStyle;

    /// <summary>
    /// Seconds left before KeyboardNavigation reads input again; each key press it acts on resets
    /// this to 0.5, so repeated presses act at most once per half second.
    /// </summary>
    float WaitInputClear = 0.5f;

    // Background Texture
    public Texture2D m_oBackground = null;
    // Torch Texture
    public Texture2D m_TorchTexture = null;
    public Texture2D m_oPearlIcon = null;
    // Title Background Texture
    public Texture2D m_oTitleBG = null;
    // Fade Background Texture
    public Texture2D m_oFadeTexture = null;

    /// <summary>
    /// Set in Awake for Android and iOS players. When true, key navigation and torch drawing are
    /// skipped, and a too-small balance still shows a submit button that leads to the pearl shop.
    /// </summary>
    bool OnMobile = false;
    #endregion
    #region Ext
    // Components
    AdvUIManager m_oManager = null;
    /// <summary>
    /// Looked up in Awake from scene objects named GameData and InputManager; if either object is
    /// missing, GetComponent is called on null and Awake throws.
    /// </summary>
    AdventureData m_oAdvData = null;
    inputManager m_oInput = null;
    TextManager m_oTexts = null;
    #endregion
    #endregion

    //////////////
    // FUNCTIONS
    #region Work
    // Initialization
    void Awake()
    {
        // The manager must sit on the same GameObject as this component; the other components are
        // found by object name.
        m_oManager = GetComponent<AdvUIManager>();
        m_oAdvData = GameObject.Find("GameData").GetComponent<AdventureData>();
        m_oInput = GameObject.Find("InputManager").GetComponent<inputManager>();
        m_oTexts = GameObject.Find("GameData").GetComponent<TextManager>();
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            OnMobile = true;
        }
    }

    /// <summary>
    /// Reset the input delay so a press that opened this popup is not read again by the popup on
    /// its first frames. Each opening starts on the cost screen, where the balance is checked.
    /// </summary>
    public void SetupInputClear()
    {
        WaitInputClear = 0.5f;
        m_Confirm = false;
        m_eCurrent = NavigationBuyMenu.Buy;
    }


    // Popup Buy Day
    public void DrawBuyDayMenu(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        // The popup is 60% of the given width and the full given height, centred on the screen
        // rather than in the given area; a 1000×600 area on a 1280×720 screen gives a 600×600
        // popup at (340, 60).
        Vector2 a_oMenuGroupSize = new Vector2(a_oGroupSize.x * 0.6f, a_oGroupSize.y);
        Vector2 a_oMenuGroupPos = new Vector2((Screen.width - a_oMenuGroupSize.x) * 0.5f, (Screen.height - a_oMenuGroupSize.y) * 0.5f);

        // Button size is 70% of the popup width with a 4:1 aspect; a 600-wide popup gives 420×105
        // buttons.
        Vector2 PopupItem = new Vector2(a_oMenuGroupSize.x * 0.7f, a_oMenuGroupSize.x * 0.7f * 0.25f);

		// Set design data
		if (GUITextStyle == null) {
			// Title and popup styles are sized from the popup width, while the two pearl styles
			// use the full area width given by the caller.
			GUITextStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, a_oMenuGroupSize.x * 0.8f);
            PearlStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 20, a_oGroupSize.x * 0.5f);
            PearlStyleGetMore = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 24, a_oGroupSize.x * 0.5f);
            PopupButtonStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, a_oMenuGroupSize.x * 0.7f);
            PopupDescStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25, a_oMenuGroupSize.x * 0.8f);
		}

        // The incoming GUI.color is saved so the half-transparent fade can be drawn and the
        // previous tint restored.
        Color backGroundColor = GUI.color;

        // Background
        Color bgColor = GUI.color;
        bgColor.a = 0.5f;
        GUI.color = bgColor;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_oFadeTexture);
        GUI.color = backGroundColor;

        ////////////
        // Keyboard Navigation
        if (!OnMobile)
        {
            // Navigation runs before anything is drawn, so a key that switches screens or rows is
            // reflected in this same pass.
            KeyboardNavigation(a_oMenuGroupPos, a_oMenuGroupSize, PopupItem);

            // Refresh pos
            ComputeTorchPos(a_oMenuGroupPos, a_oMenuGroupSize, PopupItem);
        }

        // Group
        GUI.BeginGroup(new Rect(a_oMenuGroupPos.x, a_oMenuGroupPos.y, a_oMenuGroupSize.x, a_oMenuGroupSize.y), string.Empty);

        // Background
        GUI.DrawTexture(new Rect(0, 0, a_oMenuGroupSize.x, a_oMenuGroupSize.y), m_oBackground);

        // Title Background
        GUI.DrawTexture(new Rect(a_oMenuGroupSize.x * 0.1f, a_oMenuGroupSize.y * 0.02f, a_oMenuGroupSize.x * 0.8f, a_oMenuGroupSize.y * 0.12f), m_oTitleBG);

        // Title
        GUI.color = Color.black;
        // Each text is drawn twice, black and offset by one pixel, then white on top, giving a
        // drop shadow; every label in the popup follows this pattern.
        GUI.Label(new Rect((a_oMenuGroupSize.x * 0.1f) + 1, (a_oMenuGroupSize.y * 0.02f) + 1, a_oMenuGroupSize.x * 0.8f, a_oMenuGroupSize.y * 0.12f), m_oTexts.GetLocText("Adv_NextDay"), GUITextStyle);
        GUI.color = Color.white;
        GUI.Label(new Rect(a_oMenuGroupSize.x * 0.1f, a_oMenuGroupSize.y * 0.02f, a_oMenuGroupSize.x * 0.8f, a_oMenuGroupSize.y * 0.12f), m_oTexts.GetLocText("Adv_NextDay"), GUITextStyle);

        // Drawn inside the group begun above, so the rects in both screen methods are relative to
        // the popup's top-left corner.
        if (m_Confirm) DrawBuyDayComfirm(a_oMenuGroupPos, a_oMenuGroupSize, PopupItem);
        else DrawBuyDayBase(a_oMenuGroupPos, a_oMenuGroupSize, PopupItem);

		// Torch:
		m_oManager.DrawTorch();

        // Pearl
        string str_Sep = m_oTexts.GetLocText("Numeric_Separator");
        // A six-digit zero-padded pattern with a group separator: where the culture's group
        // separator is a comma, 1234 becomes "001,234" and 1234567 becomes "1,234,567". The comma
        // is then swapped for the localized separator text.
        string str_Num = "{0:000,000}";
        string str_Num2 = string.Format(str_Num, m_oAdvData.GetPearlCount()).Replace(",", str_Sep);

        // The counter sits at the bottom left. The icon is a square 8% of the height tall at 88%
        // down, the number is raised a fifth of the icon height above the icon's top, and the "get
        // more" text starts at the icon's middle, both to the right of the icon.
        Rect rect_PearlIcon = new Rect(0, a_oGroupSize.y * 0.88f, a_oGroupSize.y * 0.08f, a_oGroupSize.y * 0.08f);

        Rect rect_Pearl = new Rect(rect_PearlIcon.width, rect_PearlIcon.y - rect_PearlIcon.height * 0.2f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
        Rect rect_PearlShadow = new Rect(rect_Pearl.x + 1, rect_Pearl.y + 1, rect_Pearl.width, rect_Pearl.height);

        Rect rect_PearText = new Rect(rect_PearlIcon.width, rect_PearlIcon.y + rect_PearlIcon.height * 0.5f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
        Rect rect_PearTextShadow = new Rect(rect_PearText.x + 1, rect_PearText.y + 1, rect_PearText.width, rect_PearText.height);

        //draw Icon
        GUI.DrawTexture(rect_PearlIcon, m_oPearlIcon);

        //draw Text
        GUI.color = Color.black;
        GUI.Label(rect_PearlShadow, str_Num2, PearlStyle);
        GUI.color = Color.white;
        GUI.Label(rect_Pearl, str_Num2, PearlStyle);

        //draw Title
        GUI.color = Color.black;
        GUI.Label(rect_PearTextShadow, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);
        GUI.color = Color.white;
        GUI.Label(rect_PearText, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);

        // A button with an empty caption over the counter area turns the whole pearl block into a
        // link to the pearl shop; it spans from 85% to 105% of the area height.
        if (GUI.Button(new Rect(0, a_oGroupSize.y * 0.85f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.2f), string.Empty))
        {
            m_oManager.PlaySelectSound();
            m_oManager.OpenPearlBuy();
        }

        // End
        GUI.EndGroup();
    }

    // Popup Buy/Return
    public void DrawBuyDayBase(Vector2 MenuGroupPos, Vector2 MenuGroupSize, Vector2 PauseItemSize)
    {
        //Check if pearl count is enough
        bool EnoughPearl = (m_oAdvData.m_uNewDayCost <= m_oAdvData.GetPearlCount());

        // string
        string str_Title = m_oTexts.GetLocText("AdvPopup_PearlNeeded", m_oAdvData.m_uNewDayCost.ToString());

        ///////////////////////
        //If not enough pearl, description text change
        if (!EnoughPearl)
        {
            // With too few pearls, the "more needed" text is put in front, and the cost sentence
            // follows it.
            str_Title = m_oTexts.GetLocText("AdvPopup_MorePearlNeeded") + " " + str_Title;
        }
        ///////////////////////

        // SubTitle
        Rect rect_Desc = new Rect(MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.18f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.3f);
        Rect rect_DescShadow = new Rect(rect_Desc.x + 1, rect_Desc.y + 1, rect_Desc.width, rect_Desc.height);
        GUI.color = Color.black;
        GUI.Label(rect_DescShadow, str_Title, PopupDescStyle);
        GUI.color = Color.white;
        GUI.Label(rect_Desc, str_Title, PopupDescStyle);

        // The submit row sits half a button height below 40% of the popup height, and the resume
        // row two button heights below that line; a 600-tall popup with 105-tall buttons puts them
        // at y = 292.5 and y = 450.
        Rect rect_Submit = new Rect(MenuGroupSize.x * 0.15f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 0.5f, PauseItemSize.x, PauseItemSize.y);
        Rect rect_SubmitShadow = new Rect(rect_Submit.x + 1, rect_Submit.y + 1, rect_Submit.width, rect_Submit.height);
        // The torch sprite is 0.75 × button height wide and one button height tall. The negative
        // widths below make its rect run from rect.x + 0.75h back to rect.x, so it is drawn
        // mirrored at the button's left edge and raised by a tenth of its height; a 105-tall
        // button gives 78.75 wide, raised 10.5.
        Vector2 TorchOffset = new Vector2(rect_Submit.height * 0.75f, rect_Submit.height);

        string str_Text;
        Rect rect_Torch;
        // Submit
        if (!EnoughPearl && !OnMobile)
        {
            // Off mobile with too few pearls, the submit row is not drawn and the selection is
            // pinned to Cancel, which matches KeyboardNavigation ignoring Up and Down in that
            // state. On mobile the row stays and leads to the pearl shop instead.
            m_eCurrent = NavigationBuyMenu.Cancel;
        }
        else
        {
            // The title background texture is the button image; the caption is a separate label
            // drawn over it.
            if (GUI.Button(rect_Submit, m_oTitleBG))
            {
                m_oManager.PlayValidSound();

                // With enough pearls, the click only flips to the confirmation screen, which the
                // next draw shows. The else branch is reached only on mobile with too few pearls
                // and opens the shop.
                if (EnoughPearl)
                {
                    m_Confirm = true;

                    m_eCurrent = NavigationBuyMenu.BuyOk;
                    UpdateNavigationInfo();
                    ComputeTorchPos(MenuGroupPos, MenuGroupSize, PauseItemSize);
                }
                else
                {
                    m_oManager.PlaySelectSound();
                    m_oManager.OpenPearlBuy();
                }
            }

            // text
            str_Text = m_oTexts.GetLocText("Adv_NextDay");

            // The caption follows the same balance test as the click action above, so the label
            // matches what the button does.
            if (!EnoughPearl)
            {
                str_Text = m_oTexts.GetLocText("Adv_GetMore");
            }

            GUI.color = Color.black;
            GUI.Label(rect_SubmitShadow, str_Text, PopupButtonStyle);
            GUI.color = Color.white;
            GUI.Label(rect_Submit, str_Text, PopupButtonStyle);

            // torch
            if (!OnMobile)
            {
                rect_Torch = new Rect(rect_Submit.x + TorchOffset.x, rect_Submit.y - TorchOffset.y * 0.1f, -1 * TorchOffset.x, TorchOffset.y);
                GUI.DrawTexture(rect_Torch, m_TorchTexture);
            }
        }
        // End submit

        // Resume Game
        Rect rect_Resume = new Rect(MenuGroupSize.x * 0.15f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 2f, PauseItemSize.x, PauseItemSize.y);
        Rect rect_ResumeShadow = new Rect(rect_Resume.x + 1, rect_Resume.y + 1, rect_Resume.width, rect_Resume.height);

        // Escape closes the popup only from this cost screen. The confirmation screen has no
        // Escape check, while the Back input in KeyboardNavigation works on both screens.
        if (GUI.Button(rect_Resume, m_oTitleBG) || Input.GetKeyDown(KeyCode.Escape))
        {
            m_oManager.PlayQuitSound();
            m_oManager.ClosePopupMenu(true);
        }

        GUI.color = Color.black;
        GUI.Label(rect_ResumeShadow, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);
        GUI.color = Color.white;
        GUI.Label(rect_Resume, m_oTexts.GetLocText("Game_Resume"), PopupButtonStyle);

        // torch
        if (!OnMobile)
        {
            rect_Torch = new Rect(rect_Resume.x + TorchOffset.x, rect_Resume.y - TorchOffset.y * 0.1f, -1 * TorchOffset.x, TorchOffset.y);
            GUI.DrawTexture(rect_Torch, m_TorchTexture);
        }
        // End
    }

    // Popup Buy/Return Comfirm
    public void DrawBuyDayComfirm(Vector2 MenuGroupPos, Vector2 MenuGroupSize, Vector2 PauseItemSize)
    {
        // string
        string str_Title = m_oTexts.GetLocText("AdvPopup_PearlNeeded", m_oAdvData.m_uNewDayCost.ToString());

        // SubTitle
        Rect rect_Desc = new Rect(MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.18f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.3f);
        Rect rect_DescShadow = new Rect(rect_Desc.x + 1, rect_Desc.y + 1, rect_Desc.width, rect_Desc.height);
        GUI.color = Color.black;
        GUI.Label(rect_DescShadow, str_Title, PopupDescStyle);
        GUI.color = Color.white;
        GUI.Label(rect_Desc, str_Title, PopupDescStyle);

        Rect rect_Submit = new Rect(MenuGroupSize.x * 0.15f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 0.5f, PauseItemSize.x, PauseItemSize.y);
        Rect rect_SubmitShadow = new Rect(rect_Submit.x + 1, rect_Submit.y + 1, rect_Submit.width, rect_Submit.height);
        Vector2 TorchOffset = new Vector2(rect_Submit.height * 0.75f, rect_Submit.height);

        Rect rect_Torch;
        // Submit
        if (GUI.Button(rect_Submit, m_oTitleBG))
        {
            m_oManager.PlayValidSound();

            // Same steps, in the same order, as the BuyOk case in KeyboardNavigation: close the
            // popup, call BuyNextDay, start the night-to-day transition, then destroy the banner;
            // change both places together.
            m_oManager.ClosePopupMenu(true);
            m_oAdvData.BuyNextDay();
            m_oManager.BeginTransitionFromNightToDay();

            MoPubAndroid.destroyBanner();
        }

        GUI.color = Color.black;
        GUI.Label(rect_SubmitShadow, m_oTexts.GetLocText("MainMenu_Ok"), PopupButtonStyle);
        GUI.color = Color.white;
        GUI.Label(rect_Submit, m_oTexts.GetLocText("MainMenu_Ok"), PopupButtonStyle);

        // torch
        if (!OnMobile)
        {
            rect_Torch = new Rect(rect_Submit.x + TorchOffset.x, rect_Submit.y - TorchOffset.y * 0.1f, -1 * TorchOffset.x, TorchOffset.y);
            GUI.DrawTexture(rect_Torch, m_TorchTexture);
        }
        // End submit

        // Resume Game
        Rect rect_Resume = new Rect(MenuGroupSize.x * 0.15f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 2f, PauseItemSize.x, PauseItemSize.y);
        Rect rect_ResumeShadow = new Rect(rect_Resume.x + 1, rect_Resume.y + 1, rect_Resume.width, rect_Resume.height);

        if (GUI.Button(rect_Resume, m_oTitleBG))
        {
            // Back returns to the cost screen with Buy selected, and the torch is moved at once so
            // it does not stay on a confirmation row.
            m_oManager.PlayBackSound();
            m_Confirm = false;
            m_eCurrent = NavigationBuyMenu.Buy;
            UpdateNavigationInfo();
            ComputeTorchPos(MenuGroupPos, MenuGroupSize, PauseItemSize);
        }

        GUI.color = Color.black;
        GUI.Label(rect_ResumeShadow, m_oTexts.GetLocText("MainMenu_Back"), PopupButtonStyle);
        GUI.color = Color.white;
        GUI.Label(rect_Resume, m_oTexts.GetLocText("MainMenu_Back"), PopupButtonStyle);

        // torch
        if (!OnMobile)
        {
            rect_Torch = new Rect(rect_Resume.x + TorchOffset.x, rect_Resume.y - TorchOffset.y * 0.1f, -1 * TorchOffset.x, TorchOffset.y);
            GUI.DrawTexture(rect_Torch, m_TorchTexture);
        }
        // End
    }

    /// <summary>
    /// Reads the Back, Valid, Up and Down inputs once the delay has run out and acts on m_eCurrent.
    /// It then refreshes the Up and Down targets and the torch position on every call, even while
    /// input is blocked. Back and Valid are checked independently, so both can act in one call.
    /// </summary>
    void KeyboardNavigation(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
    {
        // decrease on sec
        WaitInputClear = Mathf.Max(0, WaitInputClear - Time.deltaTime);

        // Same test as DrawBuyDayBase. Right after SetupInputClear, m_eCurrent is Buy even with
        // too few pearls; DrawBuyDayBase pins it to Cancel later in the same draw, and the 0.5 s
        // delay keeps Valid unread until then.
        bool EnoughPearl = (m_oAdvData.m_uNewDayCost <= m_oAdvData.GetPearlCount());

        // if wait input clear <= 0, can take input
        if (WaitInputClear <= 0)
        {
            // Any result above zero counts as a press.
            if (m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0)
            {
                // end keyboard navigation input clear
                WaitInputClear = 0.5f;

                m_oManager.PlayQuitSound();
                m_oManager.ClosePopupMenu(true);
            }

            if (m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0)
            {
                // end keyboard navigation input clear
                WaitInputClear = 0.5f;

                switch (m_eCurrent)
                {
                    case NavigationBuyMenu.Buy:
                        m_oManager.PlayValidSound();

                        // With too few pearls the shop opens, after both the valid sound and the
                        // select sound play.
                        if (m_oAdvData.m_uNewDayCost <= m_oAdvData.GetPearlCount())
                        {
                            m_Confirm = true;

                            m_eCurrent = NavigationBuyMenu.BuyOk;
                            UpdateNavigationInfo();
                            ComputeTorchPos(a_oGroupPos, a_oGroupSize, PauseItemSize);
                        }
                        else
                        {
                            m_oManager.PlaySelectSound();
                            m_oManager.OpenPearlBuy();
                        }
                        break;
                    case NavigationBuyMenu.Cancel:
                        m_oManager.PlayQuitSound();
                        m_oManager.ClosePopupMenu(true);
                        break;
                    case NavigationBuyMenu.BuyOk:
                        m_oManager.PlayValidSound();

                        m_oManager.ClosePopupMenu(true);
                        m_oAdvData.BuyNextDay();
                        m_oManager.BeginTransitionFromNightToDay();

                        MoPubAndroid.destroyBanner();
                        break;
                    case NavigationBuyMenu.BuyCancel:
                        m_oManager.PlayBackSound();

                        m_Confirm = false;
                        m_eCurrent = NavigationBuyMenu.Buy;
                        UpdateNavigationInfo();
                        ComputeTorchPos(a_oGroupPos, a_oGroupSize, PauseItemSize);
                        break;
                }
            }

            // if enough pearl Navigation
            if (m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Up)) > 0 && EnoughPearl != false)
            {
                // end keyboard navigation input clear
                WaitInputClear = 0.5f;

                // The select sound plays only when the row actually changes, though pressing Up on
                // the top row still resets the delay. With too few pearls Up is skipped and the
                // else branch tests Down, which is skipped too.
                if (m_eCurrent != m_eNextOnUp)
                {
                    m_oManager.PlaySelectSound();
                }
                m_eCurrent = m_eNextOnUp;
            }
            else if (m_oInput.hasBeenPress(System.Convert.ToUInt32(AdvUIManager.AdvInput.Down)) > 0)
            {
                // With too few pearls, a Down press neither moves the selection nor resets the
                // delay.
                if (EnoughPearl)
                {
                    // end keyboard navigation input clear
                    WaitInputClear = 0.5f;

                    if (m_eCurrent != m_eNextOnDown)
                    {
                        m_oManager.PlaySelectSound();
                    }
                    m_eCurrent = m_eNextOnDown;
                }
            }
        }

        // Update
        UpdateNavigationInfo();
        ComputeTorchPos(a_oGroupPos, a_oGroupSize, PauseItemSize);
    }
    /// <summary>
    /// Each screen is a two-row column with no wrap-around. Up always leads to the top row (Buy or
    /// BuyOk) and Down to the bottom row (Cancel or BuyCancel), so the targets depend only on which
    /// screen m_eCurrent belongs to.
    /// </summary>
    void UpdateNavigationInfo()
    {
        switch (m_eCurrent)
        {
            case NavigationBuyMenu.Buy:
                m_eNextOnUp = NavigationBuyMenu.Buy;
                m_eNextOnDown = NavigationBuyMenu.Cancel;
                break;
            case NavigationBuyMenu.Cancel:
                m_eNextOnUp = NavigationBuyMenu.Buy;
                m_eNextOnDown = NavigationBuyMenu.Cancel;
                break;
            case NavigationBuyMenu.BuyOk:
                m_eNextOnUp = NavigationBuyMenu.BuyOk;
                m_eNextOnDown = NavigationBuyMenu.BuyCancel;
                break;
            case NavigationBuyMenu.BuyCancel:
                m_eNextOnUp = NavigationBuyMenu.BuyOk;
                m_eNextOnDown = NavigationBuyMenu.BuyCancel;
                break;
        }
    }
    /// <summary>
    /// Sends the selected row's torch point to the manager. The top rows of both screens share one
    /// point and the bottom rows share another; a_oGroupSize here is the popup size passed from
    /// DrawBuyDayMenu.
    /// </summary>
    void ComputeTorchPos(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
    {
        switch (m_eCurrent)
        {
            case NavigationBuyMenu.Buy:
                // x is 16% of the popup width; y is 31% of its height plus half a button height
                // for the top row, or two button heights for the bottom row. A 600×600 popup with
                // 105-tall buttons gives (96, 238.5) and (96, 396), each 0.09 of the height above
                // its button's top.
                m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + PauseItemSize.y * 0.5f));
                break;
            case NavigationBuyMenu.Cancel:
                m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + PauseItemSize.y * 2f));
                break;
            case NavigationBuyMenu.BuyOk:
                m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + PauseItemSize.y * 0.5f));
                break;
            case NavigationBuyMenu.BuyCancel:
                m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + PauseItemSize.y * 2f));
                break;
        }
    }
    #endregion
}
