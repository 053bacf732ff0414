/*
 * Builds and refreshes a HUD on a UIToolkit: a pearl counter sprite, a plank sprite with a label
 * and a value, a chrono and a pause button. Each text is drawn twice, as a black copy offset by 2
 * with the real text on top. Start creates the text manager from textToolkit, and the Init methods
 * place sprites first and then position text relative to them. So InitPearl must run before
 * InitValuePearl, and SetMainGameScript before InitPlank. Update copies MainGame's values into
 * each text pair every frame.
 */
using UnityEngine;

public class UIToolkitTop : UIToolkit
{
    public UIToolkit textToolkit;
    protected float m_widthRatio;
    protected float m_heightRatio;
    protected MainGame m_gameScript;
    protected bool hidden;
    private UIText textManager;
    private float m_fontSize10 = 0.6f;
    private float m_fontSize16 = 0.45f;
    protected UITextInstance m_valuePearl;
    protected UITextInstance m_valuePlank;
    protected UITextInstance m_labelPlank;
    protected UITextInstance m_shadowVPearl;
    protected UITextInstance m_shadowVPlank;
    protected UITextInstance m_shadowLPlank;
    protected UITextInstance m_chronoTime;
    protected UITextInstance m_chronoTimeShadow;
    private Color m_chronoColor;
    protected UISprite m_pearl;
    protected UISprite m_planche;
    protected UIButton m_pauseButton;

    protected virtual void Start()
    {
        transform.Translate(0f, 0f, 0.1f);
        // Without an active textToolkit, textManager stays null. InitValuePearl, InitChrono and
        // the text part of InitPlank then return early, so only sprites appear.
        if (textToolkit != null && textToolkit.gameObject.active)
        {
            textManager = new UIText(this.textToolkit, "Survivant", "Survivant.png");
        }

    }

    public void SetMainGameScript(MainGame script)
    {
        m_gameScript = script;

    }

    protected override void Update()
    {
        // Each block tests only the main instance, because the Init method that made it also made
        // its shadow. The shadow receives the fresh value and the main text copies it.
        if (m_valuePlank != null)
        {
            m_shadowVPlank.text = m_gameScript.getValueOnPlank();
            m_valuePlank.text = m_shadowVPlank.text;

        }
        if (m_valuePearl != null)
        {
            m_shadowVPearl.text = m_gameScript.getPearlValue();
            m_valuePearl.text = m_shadowVPearl.text;
        }
        if (m_chronoTime != null)
        {
            // getChrono fills m_chronoColor by reference; only the main text takes that color, so
            // the shadow stays black.
            m_chronoTimeShadow.text = m_gameScript.getChrono(ref m_chronoColor);
            m_chronoTime.text = m_chronoTimeShadow.text;
            m_chronoTime.color = m_chronoColor;
        }
    }


    public void InitPearl(Rect rect)
    {
        m_pearl = addSprite("CompteurPerle.png", (int)rect.x, (int)rect.y);
        m_pearl.setSize(rect.width, rect.height);
    }

    public void InitPlank(Rect rectPlank, Rect rectLabel, Rect rectValue)
    {
        m_planche = addSprite("planche1.tga", (int)rectPlank.x, (int)rectPlank.y);
        m_planche.setSize(rectPlank.width, rectPlank.height);

        // The plank sprite is still added when no text manager exists; only its value and label
        // are skipped.
        if (textManager == null)
            return;

        InitValuePlank(rectValue);

        InitLabelPlank(rectLabel);
    }


    public void InitValuePearl(Rect rect)
    {
        if (textManager == null)
            return;
        Vector2 valuePos;
        Vector3 pearlPosition = m_pearl.position;
        // The value goes past the sprite's right edge by 5% of its width, 30% of its height down.
        // For example, x=100, width 40, y=-20, height 40 gives (142, 32).
        valuePos = new Vector2(pearlPosition.x + (int)(m_pearl.width * 1.05f), -m_pearl.position.y + m_pearl.height * 0.3f);
        m_shadowVPearl = textManager.addTextInstance("pearls", valuePos.x + 2, valuePos.y + 2);
        m_shadowVPearl.color = Color.black;
        // Scale is 20% of the sprite height divided by 32, so a 64-high sprite gives 0.4; the main
        // text reuses it.
        m_shadowVPearl.textScale = m_pearl.height * 0.2f / 32f;
        m_valuePearl = textManager.addTextInstance("pearls", valuePos.x, valuePos.y);
        m_valuePearl.textScale = m_shadowVPearl.textScale;

    }

    protected void InitValuePlank(Rect rect)
    {
        Vector2 valuePos;
        Vector3 plankPosition = m_planche.position;
        // The value is right-aligned, starting 58% across the plank and a third down; a plank at
        // x=0 with width 200 gives x=116.
        valuePos = new Vector2(plankPosition.x + (int)(m_planche.width * 0.58f), -m_planche.position.y + m_planche.height * 0.33f);
        m_shadowVPlank = textManager.addTextInstance("000 000", valuePos.x + 2, valuePos.y + 2);
        m_shadowVPlank.alignMode = UITextAlignMode.Right;
        m_shadowVPlank.color = Color.black;
        m_shadowVPlank.textScale = m_planche.height * 0.2f / 32f;
        m_valuePlank = textManager.addTextInstance("000 000", valuePos.x, valuePos.y);
        m_valuePlank.alignMode = UITextAlignMode.Right;
        m_valuePlank.textScale = m_shadowVPlank.textScale;
    }

    protected void InitLabelPlank(Rect rect)
    {
        Vector2 labelPos;
        Vector3 plankPosition = m_planche.position;
        labelPos = new Vector2(plankPosition.x + m_planche.width * 0.05f, -m_planche.position.y + m_planche.height * 0.33f);
        m_shadowLPlank = textManager.addTextInstance("Label", labelPos.x + 2, labelPos.y + 2);
        m_shadowLPlank.color = Color.black;
        // The label is read once here and never in Update, so later changes to getLabelOnPlank are
        // not shown.
        m_shadowLPlank.text = m_gameScript.getLabelOnPlank();
        m_shadowLPlank.textScale = m_planche.height * 0.2f / 32f;
        m_labelPlank = textManager.addTextInstance("Label", labelPos.x, labelPos.y);
        m_labelPlank.text = m_gameScript.getLabelOnPlank();
        m_labelPlank.textScale = m_shadowLPlank.textScale;
    }

    protected void InitPauseButton()
    {
        m_pauseButton = UIButton.create(this, "Pause.png",
                                    "CompteurPerle.png",
                                    (int)(UnityEngine.Screen.width * 0.89f), (int)(UnityEngine.Screen.height * 0.025f),
                                    10);
        // Height is 12% of screen height and width is 0.5789474 times that; at 768 high this gives
        // 92 by 53 after int truncation.
        m_pauseButton.setSize((int)(0.5789474f * UnityEngine.Screen.height * 0.12f), (int)(UnityEngine.Screen.height * 0.12f));
        m_pauseButton.onTouchUpInside += onButtonTouched;

    }

    public void InitChrono(Rect rect)
    {
        if (textManager == null)
            return;
        m_chronoTimeShadow = textManager.addTextInstance("00", rect.x + 2, rect.y + 2);
        m_chronoTimeShadow.color = Color.black;
        m_chronoTimeShadow.textScale = m_fontSize10;
        m_chronoTime = textManager.addTextInstance("00", rect.x, rect.y);
        m_chronoTime.textScale = m_fontSize10;

    }

    protected void onButtonTouched(UIButton button)
    {
        Debug.Log("pause button touched");
    }

    /// <summary>
    /// Multiplies both font sizes in place by screen width over 1024, so repeated calls compound:
    /// at 2048 wide, two calls turn 0.6 into 2.4. It must run before InitChrono to affect the
    /// chrono; m_fontSize16 and m_heightRatio are not read in this class.
    /// </summary>
    public void computeScaleFonts()
    {
        m_widthRatio = UnityEngine.Screen.width / 1024.0f;
        m_heightRatio = UnityEngine.Screen.height / 768.0f;
        m_fontSize10 *= m_widthRatio;
        m_fontSize16 *= m_widthRatio;
    }



    /// <summary>
    /// Toggles only the flag and the plank and pearl sprites; texts and the pause button keep their
    /// state. InitPearl and InitPlank must have run first.
    /// </summary>
    public virtual void HideAll()
    {
        hidden = true;
        m_planche.hidden = true;
        m_pearl.hidden = true;
    }

    public virtual void ShowAll()
    {
        hidden = false;
        m_planche.hidden = false;
        m_pearl.hidden = false;
    }


}
