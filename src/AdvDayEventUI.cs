/*
 * Draws a modal day-event popup with Unity's immediate-mode GUI: a half-transparent fade over the
 * whole screen, a titled panel holding the event text, up to three stat-change icons with signed
 * values, and a pearl counter that opens the pearl shop. SetupUI stores the text and five modifier
 * values and builds an ordered list of the non-zero ones. DrawDayEvent reads that list on each GUI
 * pass, and GetModifierTexture and GetModifierValue turn each entry into its icon and number. The
 * popup closes through AdvUIManager.CloseDayEvent, either from a click or, off Android and iOS,
 * from a Valid or Back press once the half-second input delay has run out.
 */
using UnityEngine;

public class AdvDayEventUI : MonoBehaviour
{
    /// <summary>
    /// Event description drawn in the panel; it stays empty until SetupUI sets it.
    /// </summary>
    private string TextToShow = string.Empty;
    /// <summary>
    /// Seconds left before Valid/Back presses are read; it starts at 0.5 and counts down only while
    /// KeyboardNavigation is being called.
    /// </summary>
    private float WaitInputClear = 0.5f;
    private TextManager m_allText = null;
    private AdventureData m_oAdvData = null;
    private inputManager m_oInput = null;
    /// <summary>
    /// Styles are built on the first DrawDayEvent call from the group size given then; only
    /// GUITextStyle is null-checked, so later size changes do not rebuild any of them.
    /// </summary>
    private GUIStyle GUITextStyle = null;
    private GUIStyle PearlStyleTop = null;
    private GUIStyle PearlStyleBottom = null;
    private GUIStyle PopupDescStyle = null;
    private GUIStyle m_ModifierStyle = null;

    /// <summary>
    /// Number of valid entries at the front of m_ModifierToShow; DrawDayEvent lays out 1, 2 or 3
    /// and draws nothing for 0.
    /// </summary>
    private uint ModifierCount = 0;
    /// <summary>
    /// Non-zero modifiers in fixed Health, Social, Team, Pearl, Action order; Awake allocates room
    /// for three.
    /// </summary>
    private ModifierType[] m_ModifierToShow = null;
    /// <summary>
    /// Raw values are kept for all five stats, zeros included, and are looked up by
    /// GetModifierValue.
    /// </summary>
    private int m_HealthModifier = 0;
    private int m_SocialModifier = 0;
    private int m_TeamModifier = 0;
    private int m_PearlModifier = 0;
    private int m_ActionModifier = 0;

    private enum ModifierType
    {
        Health,
        Social,
        Team,
        Pearl,
        Action,
    };

    public Texture2D m_BgTexture = null;

    public Texture2D m_oFadeTexture = null;

    public Texture2D m_LifeChange = null;
    public Texture2D m_SocialChange = null;
    public Texture2D m_TeamChange = null;
    public Texture2D m_PearlChange = null;
    public Texture2D m_ActionChange = null;

    public Texture2D m_TitleBG = null;

    public Texture2D m_oPearlIcon = null;

    void Awake()
    {
        // Both lookups need scene objects named exactly GameData and InputManager carrying these
        // components.
        m_allText = GameObject.Find("GameData").GetComponent<TextManager>();
        m_oAdvData = GameObject.Find("GameData").GetComponent<AdventureData>();
        m_oInput = GameObject.Find("InputManager").GetComponent<inputManager>();
        m_ModifierToShow = new ModifierType[3];
    }

    /// <summary>
    /// Lays everything out as fractions of a_oGroupSize inside a GUI group placed at a_oGroupPos,
    /// so the GUI calls must run during Unity's OnGUI pass.
    /// </summary>
    public void DrawDayEvent(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        // Only used to size two of the text styles, at 60% of the group width.
        Vector2 MenuGroupSize = new Vector2(a_oGroupSize.x * 0.6f, a_oGroupSize.y);

        string NumericSeparator = m_allText.GetLocText("Numeric_Separator");
        // Pads to at least six digits with a group separator; under a culture whose separator is a
        // comma, 1234 gives "001,234", and the comma is then replaced by the localized separator.
        string NumberFormat = "{0:000,000}";

        if (GUITextStyle == null)
        {
            GUITextStyle = m_allText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, MenuGroupSize.x * 0.8f);
            PearlStyleTop = m_allText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 7, a_oGroupSize.x * 0.2f);
            PearlStyleBottom = m_allText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.LowerLeft, 5, a_oGroupSize.x * 0.1f);
            m_ModifierStyle = m_allText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.LowerRight, 3, a_oGroupSize.x * 0.1f);
            PopupDescStyle = m_allText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25, MenuGroupSize.x * 0.8f);
        }
        // The current GUI.color is copied, its alpha set to 0.5 for the full-screen fade, then
        // restored so the panel is drawn at the original alpha.
        Color saveColor = GUI.color;
        Color overlayColor = saveColor;
        overlayColor.a = 0.5f;
        GUI.color = overlayColor;
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), m_oFadeTexture);
        GUI.color = saveColor;

        // Coordinates from here to EndGroup are relative to the group's top-left corner.
        GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y), string.Empty);
        GUI.DrawTexture(new Rect(0f, 0f, a_oGroupSize.x, a_oGroupSize.y), m_BgTexture);
        GUI.DrawTexture(new Rect(a_oGroupSize.x * 0.15f, 0f, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_TitleBG);

        // Each text is drawn twice: a black copy shifted one pixel right and down, then a white
        // copy on top, giving a drop shadow.
        GUI.color = Color.black;
        GUI.Label(new Rect(a_oGroupSize.x * 0.15f + 1f, 1, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_allText.GetLocText("AdvEvent_Title"), GUITextStyle);
        GUI.color = Color.white;
        GUI.Label(new Rect(a_oGroupSize.x * 0.15f, 0, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_allText.GetLocText("AdvEvent_Title"), GUITextStyle);

        GUI.color = Color.black;
        GUI.Label(new Rect(a_oGroupSize.x * 0.1f + 1f, a_oGroupSize.y * 0.15f + 1f, a_oGroupSize.x * 0.8f, a_oGroupSize.y * 0.2f), TextToShow, PopupDescStyle);
        GUI.color = Color.white;
        GUI.Label(new Rect(a_oGroupSize.x * 0.1f, a_oGroupSize.y * 0.15f, a_oGroupSize.x * 0.8f, a_oGroupSize.y * 0.2f), TextToShow, PopupDescStyle);

        // Icons are squares a quarter of the group height. Three icons sit 1.5 widths apart,
        // leaving half-icon gaps; two sit one width apart and touch. For an 800x400 group: icon
        // 100, centre 350, three gives left 200 and right 500, two gives 250 and 450.
        Vector2 ModifierSize = new Vector2(a_oGroupSize.y * 0.25f, a_oGroupSize.y * 0.25f);
        float CenterImage = a_oGroupSize.x / 2f - (ModifierSize.x / 2f);
        float ImageRight = CenterImage + (ModifierSize.x * 1.5f);
        float ImageLeft = CenterImage - (ModifierSize.x * 1.5f);

        if (ModifierCount == 2)
        {
            ImageRight = CenterImage + (ModifierSize.x * 1f);
            ImageLeft = CenterImage - (ModifierSize.x * 1f);
        }

        // The left slot takes entry 0 when there are two or three icons; the value is green above
        // zero and red at zero or below.
        if (ModifierCount >= 2)
        {
            GUI.DrawTexture(new Rect(ImageLeft, a_oGroupSize.y * 0.6f, ModifierSize.x, ModifierSize.y), GetModifierTexture(m_ModifierToShow[0]));
            GUI.color = Color.black;
            GUI.Label(new Rect(ImageLeft + 1, a_oGroupSize.y * 0.6f + 1, ModifierSize.x, ModifierSize.y), GetModifierValue(m_ModifierToShow[0]).ToString(), m_ModifierStyle);
            GUI.color = Color.green;
            if (GetModifierValue(m_ModifierToShow[0]) <= 0)
            {
                GUI.color = Color.red;
            }
            GUI.Label(new Rect(ImageLeft, a_oGroupSize.y * 0.6f, ModifierSize.x, ModifierSize.y), GetModifierValue(m_ModifierToShow[0]).ToString(), m_ModifierStyle);
            GUI.color = Color.white;
        }

        // The centre slot shows entry 0 when alone, or entry 1 when it sits between two others.
        if (ModifierCount == 1 || ModifierCount == 3)
        {
            int middleIndex = 0;
            if (ModifierCount == 3)
            {
                middleIndex = 1;
            }
            GUI.DrawTexture(new Rect(CenterImage, a_oGroupSize.y * 0.6f, ModifierSize.x, ModifierSize.y), GetModifierTexture(m_ModifierToShow[middleIndex]));
            GUI.color = Color.black;
            GUI.Label(new Rect(CenterImage + 1, a_oGroupSize.y * 0.6f + 1, ModifierSize.x, ModifierSize.y), GetModifierValue(m_ModifierToShow[middleIndex]).ToString(), m_ModifierStyle);
            GUI.color = Color.green;
            if (GetModifierValue(m_ModifierToShow[middleIndex]) <= 0)
            {
                GUI.color = Color.red;
            }
            GUI.Label(new Rect(CenterImage, a_oGroupSize.y * 0.6f, ModifierSize.x, ModifierSize.y), GetModifierValue(m_ModifierToShow[middleIndex]).ToString(), m_ModifierStyle);
            GUI.color = Color.white;
        }

        // The right slot always shows the last entry: index 1 for two icons, index 2 for three.
        if (ModifierCount >= 2)
        {
            int lastIndex = 1;
            if (ModifierCount == 3)
            {
                lastIndex = 2;
            }
            GUI.DrawTexture(new Rect(ImageRight, a_oGroupSize.y * 0.6f, ModifierSize.x, ModifierSize.y), GetModifierTexture(m_ModifierToShow[lastIndex]));
            GUI.color = Color.black;
            GUI.Label(new Rect(ImageRight + 1, a_oGroupSize.y * 0.6f + 1, ModifierSize.x, ModifierSize.y), GetModifierValue(m_ModifierToShow[lastIndex]).ToString(), m_ModifierStyle);
            GUI.color = Color.green;
            if (GetModifierValue(m_ModifierToShow[lastIndex]) <= 0)
            {
                GUI.color = Color.red;
            }
            GUI.Label(new Rect(ImageRight, a_oGroupSize.y * 0.6f, ModifierSize.x, ModifierSize.y), GetModifierValue(m_ModifierToShow[lastIndex]).ToString(), m_ModifierStyle);
            GUI.color = Color.white;
        }

        // Either text-less button closes the popup: one spans from the group's left edge across
        // the screen width over the top 89% of the group height, the other covers the right half
        // of the bottom strip. With || the second button is skipped in any event where the first
        // reports a click.
        if ((GUI.Button(new Rect(0f, 0f, Screen.width, a_oGroupSize.y * 0.89f), string.Empty)) ||
            (GUI.Button(new Rect(a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.89f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.11f), string.Empty)))
        {
            GetComponent<AdvUIManager>().CloseDayEvent();
        }

        // Keyboard and pad handling only runs off Android and iOS.
        if ((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.IPhonePlayer))
        {
            KeyboardNavigation();
        }

        string PearlFormat = string.Format(NumberFormat, m_oAdvData.GetPearlCount());
        PearlFormat = PearlFormat.Replace(",", NumericSeparator);
        GUI.DrawTexture(new Rect(a_oGroupSize.x * 0.01f, a_oGroupSize.y * 0.89f, a_oGroupSize.y * 0.1f, a_oGroupSize.y * 0.1f), m_oPearlIcon);

        GUI.color = Color.black;
        GUI.Label(new Rect(a_oGroupSize.x * 0.01f + (a_oGroupSize.y * 0.1f) + 1f, a_oGroupSize.y * 0.88f + 1, a_oGroupSize.x * 0.2f, a_oGroupSize.y * 0.1f), PearlFormat, PearlStyleTop);
        GUI.color = Color.white;
        GUI.Label(new Rect(a_oGroupSize.x * 0.01f + (a_oGroupSize.y * 0.1f), a_oGroupSize.y * 0.88f, a_oGroupSize.x * 0.2f, a_oGroupSize.y * 0.1f), PearlFormat, PearlStyleTop);

        GUI.color = Color.black;
        GUI.Label(new Rect(a_oGroupSize.x * 0.01f + (a_oGroupSize.y * 0.1f) + 1f, a_oGroupSize.y * 0.88f + 1, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f), m_allText.GetLocText("Adv_GetMore"), PearlStyleBottom);
        GUI.color = Color.white;
        GUI.Label(new Rect(a_oGroupSize.x * 0.01f + (a_oGroupSize.y * 0.1f), a_oGroupSize.y * 0.88f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f), m_allText.GetLocText("Adv_GetMore"), PearlStyleBottom);

        // This button covers the pearl icon and text in the bottom-left strip; it plays the select
        // sound, then opens the shop.
        if ((GUI.Button(new Rect(a_oGroupSize.x * 0.01f, a_oGroupSize.y * 0.89f, a_oGroupSize.x * 0.5f + a_oGroupSize.y * 0.1f, a_oGroupSize.y * 0.10f), string.Empty)))
        {
            GetComponent<AdvUIManager>().PlaySelectSound();
            GetComponent<AdvUIManager>().OpenPearlBuy();
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Non-zero modifiers are appended in fixed stat order. For example (text, 0, -2, 0, 5, 0)
    /// gives [Social, Pearl] with count 2, so Social is drawn left and Pearl right.
    /// </summary>
    public void SetupUI(string aText, int HealthModifier, int SocialModifier, int TeamModifier, int PearlModifier, int ActionModifier)
    {
        TextToShow = aText;
        ModifierCount = 0;

        if (HealthModifier != 0)
        {
            m_ModifierToShow[ModifierCount] = ModifierType.Health;
            ++ModifierCount;
        }

        if (SocialModifier != 0)
        {
            m_ModifierToShow[ModifierCount] = ModifierType.Social;
            ++ModifierCount;
        }

        if (TeamModifier != 0)
        {
            m_ModifierToShow[ModifierCount] = ModifierType.Team;
            ++ModifierCount;
        }

        if (PearlModifier != 0)
        {
            m_ModifierToShow[ModifierCount] = ModifierType.Pearl;
            ++ModifierCount;
        }

        if (ActionModifier != 0)
        {
            m_ModifierToShow[ModifierCount] = ModifierType.Action;
            ++ModifierCount;
        }

        // All five values are stored, zeros included, so GetModifierValue can return any of them.
        m_HealthModifier = HealthModifier;
        m_SocialModifier = SocialModifier;
        m_TeamModifier = TeamModifier;
        m_PearlModifier = PearlModifier;
        m_ActionModifier = ActionModifier;
    }

    /// <summary>
    /// Returns the inspector texture for the type, or null if no case matches.
    /// </summary>
    private Texture2D GetModifierTexture(ModifierType type)
    {
        Texture2D TextureToLoad = null;

        switch (type)
        {
            case ModifierType.Health: TextureToLoad = m_LifeChange; break;
            case ModifierType.Social: TextureToLoad = m_SocialChange; break;
            case ModifierType.Team: TextureToLoad = m_TeamChange; break;
            case ModifierType.Pearl: TextureToLoad = m_PearlChange; break;
            case ModifierType.Action: TextureToLoad = m_ActionChange; break;
        }

        return TextureToLoad;
    }

    /// <summary>
    /// Returns the signed value stored by SetupUI, or 0 if no case matches.
    /// </summary>
    private int GetModifierValue(ModifierType type)
    {
        int ValueToDraw = 0;

        switch (type)
        {
            case ModifierType.Health: ValueToDraw = m_HealthModifier; break;
            case ModifierType.Social: ValueToDraw = m_SocialModifier; break;
            case ModifierType.Team: ValueToDraw = m_TeamModifier; break;
            case ModifierType.Pearl: ValueToDraw = m_PearlModifier; break;
            case ModifierType.Action: ValueToDraw = m_ActionModifier; break;
        }

        return ValueToDraw;
    }

    /// <summary>
    /// Lowers the delay by the frame time on each call and clamps it at zero, so repeated calls
    /// drain it.
    /// </summary>
    private void KeyboardNavigation()
    {
        WaitInputClear = Mathf.Max(0f, WaitInputClear - Time.deltaTime);

        if (WaitInputClear <= 0)
        {
            if ((m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Valid) > 0f) || (m_oInput.hasBeenPress((uint)AdvUIManager.AdvInput.Back) > 0f))
            {
                // The delay is re-armed before closing so later presses wait another half second.
                WaitInputClear = 0.5f;

                GetComponent<AdvUIManager>().CloseDayEvent();
            }
        }

    }
}
