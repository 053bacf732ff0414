/*
 * Draws a health-low popup with Unity's immediate-mode GUI: a full-screen fade, a panel centred on
 * the screen with a title and explanation, a confirm button, a give-up button and a pearl counter
 * that opens the shop. The confirm button spends the urgence price in pearls to resurrect the
 * player when the pearl count reaches that price, and otherwise returns to the main menu. Clicks
 * are handled directly in DrawBuyRetryComfirm. Off mobile, KeyboardNavigation also reads Up, Down,
 * Valid and Back from inputManager to move the selection held in m_eCurrent and trigger the same
 * actions, and ComputeTorchPos moves the manager's torch marker onto the selected entry. Every
 * action goes through AdvUIManager (sounds, screens) or AdventureData (pearls, resurrection).
 */
using UnityEngine;

public class AdvDieMenu : MonoBehaviour
{
    public Texture2D m_oBackground = null;
    public Texture2D m_TorchTexture = null;
    public Texture2D m_oPearlIcon = null;
    public Texture2D m_oTitleBG = null;
    public Texture2D m_oFadeTexture = null;

    private AdvUIManager m_oManager = null;
    private AdventureData m_oAdvData = null;
    private inputManager m_oInput = null;
    private TextManager m_oTexts = null;

    /// <summary>
    /// The two selectable entries: Buy is the upper confirm button and Cancel is the give-up button
    /// below it.
    /// </summary>
    public enum NavigationBuyMenu
    {
        Buy,
        Cancel,
    }
    /// <summary>
    /// Current selection and where Up and Down lead; UpdateNavigationInfo keeps Up on Buy and Down
    /// on Cancel from either entry.
    /// </summary>
    private NavigationBuyMenu m_eCurrent = NavigationBuyMenu.Buy;
    private NavigationBuyMenu m_eNextOnUp = NavigationBuyMenu.Buy;
    private NavigationBuyMenu m_eNextOnDown = NavigationBuyMenu.Cancel;

    private GUIStyle GUITextStyle = null;
    private GUIStyle PearlStyle = null;
    private GUIStyle PearlStyleGetMore = null;
    private GUIStyle PopupButtonStyle = null;
    private GUIStyle PopupDescStyle = null;

    /// <summary>
    /// Seconds left before navigation input is read; each handled press resets it to 0.5.
    /// </summary>
    private float WaitInputClear = 0.5f;

    /// <summary>
    /// Set once in Awake; on Android and iOS, keyboard navigation and the torch images beside the
    /// buttons are skipped.
    /// </summary>
    private bool OnMobile = false;

    void Awake()
    {
        m_oManager = GetComponent<AdvUIManager>();
        m_oAdvData = GameObject.Find("GameData").GetComponent<AdventureData>();
        m_oInput = GameObject.Find("InputManager").GetComponent<inputManager>();
        m_oTexts = GameObject.Find("GameData").GetComponent<TextManager>();

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            OnMobile = true;
        }
    }

    public void DrawDieMenu(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        // The panel is 60% of the given width and the full given height, centred on the screen.
        // For a 1280x720 screen and a 1000x600 size: panel 600x600 at (340, 60).
        Vector2 MenuGroupSize = new Vector2(a_oGroupSize.x * 0.6f, a_oGroupSize.y);
        Vector2 MenuGroupPos = new Vector2((Screen.width - MenuGroupSize.x) * 0.5f, (Screen.height - MenuGroupSize.y) * 0.5f);

        // Each button is 70% of the panel width and a quarter of that tall; a 600 panel gives
        // 420x105.
        Vector2 PauseItemSize = new Vector2(MenuGroupSize.x * 0.7f, MenuGroupSize.x * 0.7f * 0.25f);
        string NumericSeparator = m_oTexts.GetLocText("Numeric_Separator");
        string NumberFormat = "{0:000,000}";

        if (GUITextStyle == null)
        {
            GUITextStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, MenuGroupSize.x * 0.8f);
            PearlStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 20, a_oGroupSize.x * 0.5f);
            PearlStyleGetMore = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 24, a_oGroupSize.x * 0.5f);
            PopupButtonStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 19, MenuGroupSize.x * 0.7f);
            PopupDescStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25, MenuGroupSize.x * 0.8f);
        }
        Color saveColor = GUI.color;
        Color overlayColor = saveColor;
        overlayColor.a = 0.5f;
        GUI.color = overlayColor;
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), m_oFadeTexture);
        GUI.color = saveColor;

        // Navigation runs before the group opens, so the torch position for this pass is set
        // before DrawTorch.
        if (!OnMobile)
        {
            KeyboardNavigation(MenuGroupPos, MenuGroupSize, PauseItemSize);
            ComputeTorchPos(MenuGroupPos, MenuGroupSize, PauseItemSize);
        }

        GUI.BeginGroup(new Rect(MenuGroupPos.x, MenuGroupPos.y, MenuGroupSize.x, MenuGroupSize.y), string.Empty);
        GUI.DrawTexture(new Rect(0f, 0f, MenuGroupSize.x, MenuGroupSize.y), m_oBackground);
        GUI.DrawTexture(new Rect(MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.02f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.12f), m_oTitleBG);

        GUI.color = Color.black;
        GUI.Label(new Rect(MenuGroupSize.x * 0.1f + 1f, MenuGroupSize.y * 0.02f + 1, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.12f), m_oTexts.GetLocText("Adv_HealthLow"), GUITextStyle);
        GUI.color = Color.white;
        GUI.Label(new Rect(MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.02f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.12f), m_oTexts.GetLocText("Adv_HealthLow"), GUITextStyle);

        // Called inside the group, so its rectangles are relative to the panel.
        DrawBuyRetryComfirm(MenuGroupPos, MenuGroupSize, PauseItemSize);

        // Drawn while the panel group is still open, after both buttons.
        m_oManager.DrawTorch();

        string PearlFormat = string.Format(NumberFormat, m_oAdvData.GetPearlCount());
        PearlFormat = PearlFormat.Replace(",", NumericSeparator);

        // The pearl counter is sized from a_oGroupSize but positioned inside the panel group: an
        // icon 8% of the height tall, the count raised by 20% of the icon height and the get-more
        // text lowered by half of it.
        Rect PearlRect = new Rect(0f, a_oGroupSize.y * 0.88f, a_oGroupSize.y * 0.08f, a_oGroupSize.y * 0.08f);
        Rect MorePearlText = new Rect(PearlRect.width, PearlRect.y - (PearlRect.height * 0.2f), a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
        Rect MorePearlTextBack = new Rect(MorePearlText.x + 1f, MorePearlText.y + 1, MorePearlText.width, MorePearlText.height);
        Rect GetMoreText = new Rect(PearlRect.width, PearlRect.y + (PearlRect.height * 0.5f), a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
        Rect GetMoreTextBack = new Rect(GetMoreText.x + 1f, GetMoreText.y + 1, GetMoreText.width, GetMoreText.height);
        
        GUI.DrawTexture(PearlRect, m_oPearlIcon);

        GUI.color = Color.black;
        GUI.Label(MorePearlTextBack, PearlFormat, PearlStyle);
        GUI.color = Color.white;
        GUI.Label(MorePearlText, PearlFormat, PearlStyle);

        GUI.color = Color.black;
        GUI.Label(GetMoreTextBack, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);
        GUI.color = Color.white;
        GUI.Label(GetMoreText, m_oTexts.GetLocText("Adv_GetMore"), PearlStyleGetMore);

        // This button covers the bottom-left area; it plays the select sound, then opens the pearl
        // shop.
        if ((GUI.Button(new Rect(0f, a_oGroupSize.y * 0.85f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.2f), string.Empty)))
        {
            m_oManager.PlaySelectSound();
            m_oManager.OpenPearlBuy();
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Rebuilds the text and button label on every pass from the current pearl count. With a price
    /// of 50, a count of 50 already allows resurrection.
    /// </summary>
    public void DrawBuyRetryComfirm(Vector2 MenuGroupPos, Vector2 MenuGroupSize, Vector2 PauseItemSize)
    {
        string TruePearlPrice = m_oAdvData.m_uDocUrgencePrice.ToString();

        // Defaults to the main-menu label; it becomes OK only when the price can be paid.
        string BuyButtonText = m_oTexts.GetLocText("Game_MainMenu");

        string PopupText = m_oTexts.GetLocText("Adv_HealthLowDesc");

        bool CanResurect = false;

        if (m_oAdvData.GetPearlCount() >= m_oAdvData.m_uDocUrgencePrice)
        {
            PopupText += " " + m_oTexts.GetLocText("Adv_HealthLowDescBuy", TruePearlPrice);
            BuyButtonText = m_oTexts.GetLocText("MainMenu_Ok");
            CanResurect = true;
        }
        else
        {
            PopupText += " " + m_oTexts.GetLocText("Adv_HealthLowDescNotBuy", TruePearlPrice);
        }

        Rect AdvText = new Rect(MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.18f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.3f);
        Rect AdvTextBack = new Rect(AdvText.x + 1f, AdvText.y + 1, AdvText.width, AdvText.height);

        GUI.color = Color.black;
        GUI.Label(AdvTextBack, PopupText, PopupDescStyle); 
        GUI.color = Color.white;
        GUI.Label(AdvText, PopupText, PopupDescStyle);

        // The confirm button sits half a button height below 40% of the panel height, and the
        // give-up button two heights below that mark. In a 600 panel they start at y 292.5 and
        // 450.
        Rect BuyButton = new Rect(MenuGroupSize.x * 0.15f, MenuGroupSize.y * 0.4f + (PauseItemSize.y * 0.5f), PauseItemSize.x, PauseItemSize.y);
        Rect BuyButtonBack = new Rect(BuyButton.x + 1f, BuyButton.y + 1, BuyButton.width, BuyButton.height);

        // The torch rectangle starts 0.75 button heights right of the button's left edge with a
        // negative width, so it spans back to that edge and the texture is mirrored.
        Vector2 TorchOffset = new Vector2(BuyButton.height * 0.75f, BuyButton.height * 1f);
        if (GUI.Button(BuyButton, m_oTitleBG))
        {
            // Pearls are removed before PlayerResurection is called, and the manager's torch is
            // hidden afterwards.
            if (CanResurect)
            {
                m_oManager.PlayValidSound();
                m_oAdvData.RemovePearlCount((uint)m_oAdvData.m_uDocUrgencePrice);
                m_oAdvData.PlayerResurection();
                m_oManager.m_oTorch.Show(false);
            }
            else
            {
                m_oManager.PlayQuitSound();
                m_oManager.ReturnToMainMenu();
            }
        }

        GUI.color = Color.black;
        GUI.Label(BuyButtonBack, BuyButtonText, PopupButtonStyle);
        GUI.color = Color.white;
        GUI.Label(BuyButton, BuyButtonText, PopupButtonStyle);

        Rect TorchPos;

        // This torch image beside the button is drawn whatever the keyboard selection is.
        if (!OnMobile)
        {
            TorchPos = new Rect(BuyButton.x + TorchOffset.x, BuyButton.y - (TorchOffset.y * 0.1f), -1 * TorchOffset.x, TorchOffset.y);
            GUI.DrawTexture(TorchPos, m_TorchTexture);
        }

        Rect GiveUpButton = new Rect(MenuGroupSize.x * 0.15f, MenuGroupSize.y * 0.4f + (PauseItemSize.y * 2f), PauseItemSize.x, PauseItemSize.y);
        Rect GiveUpButtonBack = new Rect(GiveUpButton.x + 1f, GiveUpButton.y + 1, GiveUpButton.width, GiveUpButton.height);
        // Escape also triggers give-up, alongside the button.
        if (GUI.Button(GiveUpButton, m_oTitleBG) || (Input.GetKeyDown(KeyCode.Escape)))
        {
            m_oManager.PlayQuitSound();
            m_oManager.GiveUp();
        }

        GUI.color = Color.black;
        GUI.Label(GiveUpButtonBack, m_oTexts.GetLocText("Adv_GiveUp"), PopupButtonStyle);
        GUI.color = Color.white;
        GUI.Label(GiveUpButton, m_oTexts.GetLocText("Adv_GiveUp"), PopupButtonStyle);

        if (!OnMobile)
        {
            TorchPos = new Rect(GiveUpButton.x + TorchOffset.x, GiveUpButton.y - (TorchOffset.y * 0.1f), -1 * TorchOffset.x, TorchOffset.y);
            GUI.DrawTexture(TorchPos, m_TorchTexture);
        }
    }

    /// <summary>
    /// Once the delay reaches zero it handles Back (main menu), then Valid (act on the selection),
    /// then Up or Down; every handled press resets the delay.
    /// </summary>
    private void KeyboardNavigation(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
    {
        WaitInputClear = Mathf.Max(0f, WaitInputClear - Time.deltaTime);

        if (WaitInputClear <= 0)
        {
            if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Back) > 0f)
            {
                WaitInputClear = 0.5f;
                m_oManager.PlayQuitSound();
                m_oManager.ReturnToMainMenu();
            }

            if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Valid) > 0f)
            {
                WaitInputClear = 0.5f;

                switch (m_eCurrent)
                {
                    case NavigationBuyMenu.Buy:
                        // Uses the same rule as the confirm button: a count at or above the price
                        // resurrects, and anything less returns to the main menu.
                        if (m_oAdvData.GetPearlCount() >= m_oAdvData.m_uDocUrgencePrice)
                        {
                            m_oManager.PlayValidSound();
                            m_oAdvData.RemovePearlCount((uint)m_oAdvData.m_uDocUrgencePrice);
                            m_oAdvData.PlayerResurection();
                            m_oManager.m_oTorch.Show(false);
                        }
                        else
                        {
                            m_oManager.PlayQuitSound();
                            m_oManager.ReturnToMainMenu();
                        }
                        WaitInputClear = 0.5f;
                        break;

                    case NavigationBuyMenu.Cancel:
                        m_oManager.PlayQuitSound();
                        m_oManager.GiveUp();
                        WaitInputClear = 0.5f;
                        break;
                }
            }

            // Up and Down are exclusive within one call, and the select sound plays only when the
            // selection actually changes.
            if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Up) > 0f)
            {
				WaitInputClear = 0.5f;
				if (m_eCurrent != m_eNextOnUp)
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnUp;
			}
			else if (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Down) > 0f)
			{
				WaitInputClear = 0.5f;
				if (m_eCurrent != m_eNextOnDown)
				{
					m_oManager.PlaySelectSound();
				}
				m_eCurrent = m_eNextOnDown;
			}
		}

        // Runs on every call, even while the delay is still counting down.
        UpdateNavigationInfo();
        ComputeTorchPos(a_oGroupPos, a_oGroupSize, PauseItemSize);
    }

    /// <summary>
    /// With only two entries, both cases send Up to Buy and Down to Cancel.
    /// </summary>
    private void UpdateNavigationInfo()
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
        }
    }

    /// <summary>
    /// Places the torch at 16% of the panel width, using the same half-height and two-height
    /// offsets as the buttons but from 31% instead of 40%. The torch therefore sits 9% of the panel
    /// height above each button's top, e.g. 238.5 versus 292.5 in a 600 panel.
    /// </summary>
    private void ComputeTorchPos(Vector2 a_oGroupPos, Vector2 a_oGroupSize, Vector2 PauseItemSize)
    {
        switch (m_eCurrent)
        {
            case NavigationBuyMenu.Buy:
                m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + (PauseItemSize.y * 0.5f)));
                break;

            case NavigationBuyMenu.Cancel:
                m_oManager.SetTorchPos(new Vector2(a_oGroupSize.x * 0.16f, a_oGroupSize.y * 0.31f + (PauseItemSize.y * 2f)));
                break;
        }
    }
}
