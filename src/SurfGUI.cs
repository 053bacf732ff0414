/*
 * Draws the surf progress bar with three UI sprites: a line, a flag and a board icon, each sized
 * and placed from a rectangle computed by SurfCharacter. SetScript links the character, and each
 * Update then moves the board sprite to the character's m_RectTXSurf x, with y negated. The Init
 * methods must run before HideAll, ShowAll or an Update after SetScript, since these use the
 * sprites.
 */
using UnityEngine;

public class SurfGUI : UIToolkitTop
{
	private SurfCharacter m_characterScript = null;
	
	private UISprite m_surfBoard = null;
	private UISprite m_line = null;
	private UISprite m_flag = null;
	
	// Use this for initialization.
	protected override void Start ()
	{
	}
	
	public void SetScript(SurfCharacter sc)
	{
		m_characterScript = sc;
	}

    protected override void Update()
    {
        base.Update();
		UpdateSurfBoardPosition();
    }
	
	public void UpdateSurfBoardPosition()
	{
		if(m_characterScript != null)
		{
			// The rectangle's y is negated here to place the sprite in the toolkit's coordinates.
			m_surfBoard.position = new Vector3(m_characterScript.m_RectTXSurf.x, -m_characterScript.m_RectTXSurf.y, 0);
		}
	}

    public void InitSurfBottom(ref Rect rect)
    {
        m_surfBoard = base.addSprite("Surf-Caveman.png", (int)rect.x, (int)rect.y);
        m_surfBoard.setSize(rect.width, rect.height);
    }

    public void InitLineBottom(Rect rect)
    {
        m_line = base.addSprite("Line-Surf.png", (int)rect.x, (int)rect.y);
        m_line.setSize(rect.width, rect.height);
    }

    public void InitFlagBottom(Rect rect)
    {
        m_flag = base.addSprite("Freemium_Action.png", (int)rect.x, (int)rect.y);
        m_flag.setSize(rect.width, rect.height);
    }
	
	/// <summary>
	/// The three bar sprites are hidden and shown together with the toolkit's own sprites.
	/// </summary>
	public override void HideAll()
	{
		base.HideAll();
		m_surfBoard.hidden = true;
		m_line.hidden = true;
		m_flag.hidden = true;
	}
	
	public override void ShowAll()
	{
		base.ShowAll();
		m_surfBoard.hidden = false;
		m_line.hidden = false;
		m_flag.hidden = false;
	}
}
