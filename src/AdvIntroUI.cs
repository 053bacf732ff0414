/*
 * Runs the adventure intro as a small state machine: a rules page, three tutorial pages, a fade,
 * then a finished state. DrawIntroUI is called with a group rectangle on each GUI pass. It draws
 * the page for the current m_oStatus and returns false once the intro has finished. Each page, as
 * it advances, loads the localized strings for the next page into m_sFullText. A click anywhere or
 * the Back/Valid inputs advance a page, Escape jumps to the fade, and Reinit restarts from the
 * first page.
 */
using System;
using UnityEngine;

public class AdvIntroUI : MonoBehaviour
{
    /// <summary>
    /// Stages in the order they are reached; IntroHelicopter is value 0, so a new component starts
    /// there even before Reinit is called.
    /// </summary>
    public enum AdvIntroUIStatus
    {
        IntroHelicopter = 0,
        IntroTuto1 = 1,
        IntroTuto2 = 2,
        IntroTuto3 = 3,
        IntroFade = 4,
        IntroFinish = 5,
    }

    public Texture2D[] IntroBGs;
    public Texture2D FadeTexture;
    public String[] IntroStringIDs;

    /// <summary>
    /// Full-group background drawn under every page, including the fade page.
    /// </summary>
    public Texture2D m_BgTexture;
    public Texture2D m_Tuto1Texture;
    public Texture2D m_Tuto2Texture;
	/// <summary>
	/// The mobile Tuto3 image; m_Tuto3TexturePC is used on every other platform, and the fade stage
	/// draws the same pair.
	/// </summary>
	public Texture2D m_Tuto3Texture;
	public Texture2D m_Tuto3TexturePC;
    
    private TextManager m_oAllText;
    private inputManager m_oInput;
    private AdvUIManager m_oManager;
    private AdvIntroUIStatus m_oStatus;
    /// <summary>
    /// Localized lines for the current page, in five slots: the first page reads slot 0, the second
    /// reads all five, and the later pages read slots 0 to 2.
    /// </summary>
    private string[] m_sFullText;
    /// <summary>
    /// Alpha of the fade overlay, grown by Time.deltaTime during IntroFade and reset to zero only
    /// by Reinit.
    /// </summary>
    private float FadeValue;
    /// <summary>
    /// Seconds left before KeyboardAction accepts another press; it counts down only while
    /// KeyboardAction is being called.
    /// </summary>
    private float WaitInputClear;

    /// <summary>
    /// Created on the first DrawIntroUI call, because their wrap width depends on the group size.
    /// </summary>
    private GUIStyle GUITextStyle;
    private GUIStyle GUITextStyleBigTuto;
    
    void Awake()
    {
        // Attach all attributes
        m_oAllText = GameObject.Find("GameData").GetComponent<TextManager>();
        m_oInput = GameObject.Find("InputManager").GetComponent<inputManager>();
        m_oManager = this.GetComponent<AdvUIManager>();
        
        // Sized for the largest page, which shows five lines.
        m_sFullText = new string[5];
        m_sFullText[0] = m_oAllText.GetLocText("Adv_IntroAmb") + " " + m_oAllText.GetLocText("Adv_IntroRules");
    }

    /// <summary>
    /// Restarts at the first page with the fade cleared; slot 0 is reloaded because the tutorial
    /// pages overwrite it.
    /// </summary>
    public void Reinit() {
        m_sFullText[0] = m_oAllText.GetLocText("Adv_IntroAmb") + " " + m_oAllText.GetLocText("Adv_IntroRules");
        m_oStatus = AdvIntroUIStatus.IntroHelicopter;
        FadeValue = 0.0F;
    }
    
    public bool DrawIntroUI(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        // Both styles are built from the first group size only, and later calls with another size
        // keep them.
        if (GUITextStyle == null) {
            GUITextStyle = m_oAllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 50, a_oGroupSize.x * 0.80f);
            GUITextStyleBigTuto = m_oAllText.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleLeft, 30, a_oGroupSize.x * 0.80f);
        }
        
        // Skip all
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_oStatus = AdvIntroUIStatus.IntroFade;
        }
        
        if (m_oStatus == AdvIntroUIStatus.IntroFinish)
        {
            // False tells the caller the intro is over; every other state draws its page and
            // returns true.
            return false;
        } 
        else
        {
            switch(m_oStatus)
            {
                case AdvIntroUIStatus.IntroHelicopter:
                    DrawIntroHelicopter(a_oGroupPos, a_oGroupSize);
                    break;
                case AdvIntroUIStatus.IntroTuto1:
                    DrawIntroTuto1(a_oGroupPos, a_oGroupSize);
                    break;
                case AdvIntroUIStatus.IntroTuto2:
                    DrawIntroTuto2(a_oGroupPos, a_oGroupSize);
                    break;
				case AdvIntroUIStatus.IntroTuto3:
					DrawIntroTuto3(a_oGroupPos, a_oGroupSize);
					break;
				case AdvIntroUIStatus.IntroFade:
					DrawIntroFade(a_oGroupPos, a_oGroupSize);
					break;
            }

            return true;
        }
    }

    /// <summary>
    /// First page: the intro and rules text in the large style over the background, starting 10%
    /// from the left and using 80% of the width.
    /// </summary>
    private void DrawIntroHelicopter(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y));
        GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.x, a_oGroupSize.y), this.m_BgTexture);
        // Shadow
        GUI.color = Color.black;
            GUI.Label(new Rect((a_oGroupSize.x * 0.10F) + 1, 1, (a_oGroupSize.x * 0.80F), a_oGroupSize.y), m_sFullText[0], GUITextStyleBigTuto);
        GUI.color = Color.white;
            GUI.Label(new Rect((a_oGroupSize.x * 0.10F) + 0, 0, (a_oGroupSize.x * 0.80F), a_oGroupSize.y), m_sFullText[0], GUITextStyleBigTuto);
        GUI.EndGroup();

        // The empty full-screen button catches a click or tap anywhere. Because of the
        // short-circuit OR, KeyboardAction is not called on a pass where the button fired, so its
        // cooldown does not tick then.
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty) == true ||
            KeyboardAction() == true)
        {
            // Loads the next page's five strings here, so they are in place when that page is
            // drawn on the next pass.
            m_oStatus = AdvIntroUIStatus.IntroTuto1;
            m_sFullText[0] = m_oAllText.GetLocText("Adv_TutoHeath");
            m_sFullText[1] = m_oAllText.GetLocText("Adv_TutoSocial");
            m_sFullText[2] = m_oAllText.GetLocText("Adv_TutoTeam");
            m_sFullText[3] = m_oAllText.GetLocText("Adv_TutoPearl");
            m_sFullText[4] = m_oAllText.GetLocText("Adv_TutoAction");
            
            m_oManager.PlayValidSound();
        }
    }

    private void DrawIntroTuto1(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y));
        GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.x, a_oGroupSize.y), this.m_BgTexture);
        // The side image scales with the height: for a 1000x500 group it is about 98.5 wide, left
        // of the text, which starts at x 200.
        GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.y * 0.197f, a_oGroupSize.y), this.m_Tuto1Texture);
        
        // Shadow
        GUI.color = Color.black;
            // Five rows start every 20% of the height from 3%, each 20% tall, so the last row
            // reaches 103%.
            GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 1, (a_oGroupSize.y * 0.03F) + 1, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[0], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 1, (a_oGroupSize.y * 0.23F) + 1, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[1], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 1, (a_oGroupSize.y * 0.43F) + 1, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[2], GUITextStyle);
			GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 1, (a_oGroupSize.y * 0.63F) + 1, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[3], GUITextStyle);
			GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 1, (a_oGroupSize.y * 0.83F) + 1, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[4], GUITextStyle);
        GUI.color = Color.white;
            GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 0, (a_oGroupSize.y * 0.03F) + 0, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[0], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 0, (a_oGroupSize.y * 0.23F) + 0, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[1], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 0, (a_oGroupSize.y * 0.43F) + 0, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[2], GUITextStyle);
			GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 0, (a_oGroupSize.y * 0.63F) + 0, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[3], GUITextStyle);
			GUI.Label(new Rect((a_oGroupSize.x * 0.20F) + 0, (a_oGroupSize.y * 0.83F) + 0, (a_oGroupSize.x * 0.75F), a_oGroupSize.y * 0.2f), m_sFullText[4], GUITextStyle);
        GUI.EndGroup();
        
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty) == true ||
            KeyboardAction() == true)
        {
            m_oStatus = AdvIntroUIStatus.IntroTuto2;
            m_sFullText[0] = m_oAllText.GetLocText("Adv_TutoHut");
            m_sFullText[1] = m_oAllText.GetLocText("Adv_TutoFir");
            m_sFullText[2] = m_oAllText.GetLocText("Adv_TutoPearl2");
            
            m_oManager.PlayValidSound();
        }
    }

    private void DrawIntroTuto2(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y));
        GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.x, a_oGroupSize.y), this.m_BgTexture);
        // Image on the right from 60% of the width, as wide as 55% of the height; the text fills
        // the band from 5% to 60% of the width.
        GUI.DrawTexture(new Rect(a_oGroupSize.x * 0.6f, 0, a_oGroupSize.y * 0.55f, a_oGroupSize.y), this.m_Tuto2Texture);
        
        // Shadow
        GUI.color = Color.black;
            GUI.Label(new Rect((a_oGroupSize.x * 0.05F) + 1, (a_oGroupSize.y * 0.17F) + 1, (a_oGroupSize.x * 0.55F), a_oGroupSize.y * 0.2f), m_sFullText[0], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.05F) + 1, (a_oGroupSize.y * 0.40F) + 1, (a_oGroupSize.x * 0.55F), a_oGroupSize.y * 0.2f), m_sFullText[1], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.05F) + 1, (a_oGroupSize.y * 0.65F) + 1, (a_oGroupSize.x * 0.55F), a_oGroupSize.y * 0.2f), m_sFullText[2], GUITextStyle);
        GUI.color = Color.white;
            GUI.Label(new Rect((a_oGroupSize.x * 0.05F) + 0, (a_oGroupSize.y * 0.17F) + 0, (a_oGroupSize.x * 0.55F), a_oGroupSize.y * 0.2f), m_sFullText[0], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.05F) + 0, (a_oGroupSize.y * 0.40F) + 0, (a_oGroupSize.x * 0.55F), a_oGroupSize.y * 0.2f), m_sFullText[1], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.05F) + 0, (a_oGroupSize.y * 0.65F) + 0, (a_oGroupSize.x * 0.55F), a_oGroupSize.y * 0.2f), m_sFullText[2], GUITextStyle);
        GUI.EndGroup();
        
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty) == true ||
            KeyboardAction() == true)
        {
            m_oStatus = AdvIntroUIStatus.IntroTuto3;
            m_sFullText[0] = m_oAllText.GetLocText("Adv_TutoActionDesc");
            m_sFullText[1] = m_oAllText.GetLocText("Adv_TutoBonus");
            m_sFullText[2] = m_oAllText.GetLocText("Adv_TutoQuit");
            
            m_oManager.PlayValidSound();
        }
    }

    private void DrawIntroTuto3(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y));
        GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.x, a_oGroupSize.y), this.m_BgTexture);
					// Mobile players get m_Tuto3Texture and all other platforms get
					// m_Tuto3TexturePC.
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)	// Mobile controls
			        	GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.y * 0.53f, a_oGroupSize.y), this.m_Tuto3Texture);
					else
						GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.y * 0.53f, a_oGroupSize.y), this.m_Tuto3TexturePC);
        
        // Shadow
        GUI.color = Color.black;
            GUI.Label(new Rect((a_oGroupSize.x * 0.40F) + 1, (a_oGroupSize.y * 0.30F) + 1, (a_oGroupSize.x * 0.6F), (a_oGroupSize.y * 0.2f)), m_sFullText[0], GUITextStyle);
				// The second line, loaded from Adv_TutoBonus, is shown on mobile only; on other
				// platforms its row stays empty.
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)	// Mobile controls
            		GUI.Label(new Rect((a_oGroupSize.x * 0.40F) + 1, (a_oGroupSize.y * 0.50F) + 1, (a_oGroupSize.x * 0.6F), (a_oGroupSize.y * 0.2f)), m_sFullText[1], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.40F) + 1, (a_oGroupSize.y * 0.72F) + 1, (a_oGroupSize.x * 0.6F), (a_oGroupSize.y * 0.2f)), m_sFullText[2], GUITextStyle);
        GUI.color = Color.white;
            GUI.Label(new Rect((a_oGroupSize.x * 0.40F) + 0, (a_oGroupSize.y * 0.30F) + 0, (a_oGroupSize.x * 0.6F), (a_oGroupSize.y * 0.2f)), m_sFullText[0], GUITextStyle);
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)	// Mobile controls
				   GUI.Label(new Rect((a_oGroupSize.x * 0.40F) + 0, (a_oGroupSize.y * 0.50F) + 0, (a_oGroupSize.x * 0.6F), (a_oGroupSize.y * 0.2f)), m_sFullText[1], GUITextStyle);
            GUI.Label(new Rect((a_oGroupSize.x * 0.40F) + 0, (a_oGroupSize.y * 0.72F) + 0, (a_oGroupSize.x * 0.6F), (a_oGroupSize.y * 0.2f)), m_sFullText[2], GUITextStyle);
        GUI.EndGroup();
        
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty) == true ||
            KeyboardAction() == true)
        {
            // No strings are loaded here, because the fade page draws images only.
            m_oStatus = AdvIntroUIStatus.IntroFade;
            m_oManager.PlayValidSound();
        }
    }

    /// <summary>
    /// Redraws the last tutorial image without text, then lays the fade texture over the whole
    /// screen with rising alpha.
    /// </summary>
    private void DrawIntroFade(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
    {
        GUI.BeginGroup(new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y));
        GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.x, a_oGroupSize.y), this.m_BgTexture);
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)	// Mobile controls
			        	GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.y * 0.53f, a_oGroupSize.y), this.m_Tuto3Texture);
					else
						GUI.DrawTexture(new Rect(0, 0, a_oGroupSize.y * 0.53f, a_oGroupSize.y), this.m_Tuto3TexturePC);
        GUI.EndGroup();
        
        // Alpha grows by the frame time on each call; if this runs once a frame it reaches 0.5
        // after half a second and 1 after about one second.
        FadeValue += Time.deltaTime;
        // Only the alpha of the current GUI color is changed, and the color is restored afterward
        // so later GUI drawing is not tinted.
        Color previousColor = GUI.color;
        Color fadeColor = previousColor;
        fadeColor.a = FadeValue;
        GUI.color = fadeColor;
        
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.FadeTexture);
        GUI.color = previousColor;
        // Once finished, the next DrawIntroUI call returns false.
        if (FadeValue >= 1.0F)
        {
            m_oStatus = AdvIntroUIStatus.IntroFinish;
        }
    }

    /// <summary>
    /// Returns true when Back or Valid has been pressed and no press was accepted in the last half
    /// second of summed frame time.
    /// </summary>
    private bool KeyboardAction()
    {
        // Clamped at zero so the countdown does not go negative while idle.
        WaitInputClear = Mathf.Max(WaitInputClear - Time.deltaTime, 0);
        if (WaitInputClear <= 0) {
            if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0F ||
                m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0F)
            {
                // Blocks repeats for 0.5 s so that one press does not skip several pages.
                WaitInputClear = 0.5F;
                return true;
            }
        }
        
        return false;
    }
}
