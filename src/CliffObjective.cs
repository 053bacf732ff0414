/*
 * Draws one on-screen goal icon and its label through immediate-mode GUI. The icon waits for a
 * timer, slides in from beyond the right screen edge to its target, and after StartAnimation fades
 * and shrinks toward 7 pixels while staying centred. Dive goals pick a texture and rotation from a
 * POS_DIVING value. Timer, slide and fade all advance inside DrawObjectives, so it must run on
 * every OnGUI pass.
 */
using UnityEngine;

[System.Serializable]
public class CliffObjective : MonoBehaviour {
	public UnityEngine.Texture2D[] m_Texture;
	private float m_Alpha;
	public float m_Width, m_Height;
	private bool m_Small;
	private float m_InitWidth;
	private float m_InitHeight;
	private string m_Text;
	private float m_PosX, m_PosY;
	private int m_IdTexture;
	public GUISkin m_GUISkin;
	private bool m_IsHidden;
	public bool m_FlipTexture;
	private float m_Angle;
	private float m_CurrentPosX;
	private float m_TimerStartSlide;
	
	// Use this for initialization
	void Start () {
		// Inspector sizes are screen fractions and are turned into pixels here, so positions set
		// by InitObjective and SetPos, which use m_Height, are right only after Start. For
		// example, 0.1 on a 1080-pixel-high screen gives 108.
		m_Width = Screen.width * m_Width;
		m_Height = Screen.height * m_Height;

		m_InitWidth = m_Width;
		m_InitHeight = m_Height;
		m_FlipTexture = false;
		m_Angle = 0.0f;
		
		m_CurrentPosX = Screen.width + 5;
		m_TimerStartSlide = 0;
	}
	
	public void InitObjective(string text, Vector2 pos, float timer) {
		m_Alpha = 1.0f;
		m_Small = false;
		
		m_Text = text;
		// pos.x is measured from the right edge. On a 1920-wide screen with a 108-pixel icon,
		// pos.x 0.05 puts the left edge at 1920 - 108 - 96 = 1716.
		m_PosX = Screen.width - m_Height - pos.x * Screen.width;
		m_PosY = Screen.height * pos.y;
		
		m_CurrentPosX = Screen.width + 5;
		m_TimerStartSlide = timer;
		
		m_IdTexture = 0;
		m_IsHidden = false;
		m_FlipTexture = false;
		m_Angle = 0.0f;
	}
	
	public void StartAnimation() {
		m_Small = true;
	}
	public void SetText(string text) {
		m_Text = text;
	}
	
	public void ChooseIdTexture(int id) {
		m_IdTexture = 0;
		m_Height = m_InitHeight;
		switch(id) {
		case (int)CliffActionDiving.POS_DIVING.POS_6H :
			m_Angle = 180.0f;
			break;
		case (int)CliffActionDiving.POS_DIVING.POS_3H :
			m_Angle = -90.0f;
			break;
		case (int)CliffActionDiving.POS_DIVING.POS_5H :
			m_Angle = -45.0f;
			break;
		case (int)CliffActionDiving.POS_DIVING.POS_7H :
			m_Angle = 45.0f;;
			break;
		case (int)CliffActionDiving.POS_DIVING.ROLL :
			m_IdTexture = 1;
			// Roll uses the second texture, so m_Texture needs at least two entries, and it uses a
			// fixed size of 12% of screen height.
			m_Height = 0.12f * (float)Screen.height;	// Taille diff
			m_Angle = 0;
			break;
		default :
			m_Angle = 0.0f;
			break;
		}
	}
	
	public float GetAngle() {
		return m_Angle;	
	}
	
	public void DrawObjectives(GUIStyle CliffObjectiveTextStyle) {
		if(m_IsHidden)
			return;
		if(m_Small) {
			float EaseFactor = 0.0f;
			// The velocity is set back to zero before each SmoothDamp call, so each frame closes a
			// share of the remaining gap that depends only on frame time.
			m_Alpha = Mathf.SmoothDamp(m_Alpha, 0.0f, ref EaseFactor, 0.15f );
			GUI.color = new Color(1.0f,1.0f,1.0f, m_Alpha);
			
			EaseFactor = 0.0f;
			m_Width = Mathf.SmoothDamp(m_Width, 7.0f, ref EaseFactor, 0.15f );
			EaseFactor = 0.0f;
			m_Height = Mathf.SmoothDamp(m_Height, 7.0f, ref EaseFactor, 0.15f );
		}
		// While the start timer runs, nothing is drawn. GUI.color is reset because the fade above
		// may have changed it.
		if(m_TimerStartSlide > 0) {
			m_TimerStartSlide -= Time.deltaTime;
			GUI.color = Color.white;
			return;
		}
		
		float EaseX = 0, moveX;
		moveX = Mathf.SmoothDamp(m_CurrentPosX, m_PosX, ref EaseX, Time.deltaTime * 5);
		m_CurrentPosX = moveX;
		// The shift is half the size lost, so a shrinking icon stays centred on its original
		// square.
		moveX += (m_InitHeight/2) - (m_Height/2);	// Center small goals
		
		
		float moveY = m_PosY + (m_InitHeight/2) - (m_Height/2);
		
		if(m_FlipTexture) {
			// A negative width mirrors the texture horizontally, and starting at moveX + m_Height
			// keeps it on the same square.
			GUI.DrawTexture(new Rect (moveX + m_Height, moveY,     -m_Height, m_Height), m_Texture[m_IdTexture]);
		}
		else {
			if(m_Angle != 0.0f)
				GUIUtility.RotateAroundPivot(m_Angle, new Vector2(moveX + m_Height/2, moveY + m_Height/2));
			GUI.DrawTexture(new Rect (moveX, moveY,      m_Height, m_Height), m_Texture[m_IdTexture]);
			// The rotation is undone so the label and any later GUI calls are drawn unrotated.
			if(m_Angle != 0.0f)
				GUIUtility.RotateAroundPivot(-m_Angle, new Vector2(moveX + m_Height/2, moveY + m_Height/2));
		}
		// Text
		GUI.Label(new Rect(moveX - Screen.width * 0.005f, moveY - Screen.height*0.010f, m_Height, m_Height), m_Text, CliffObjectiveTextStyle);
		
		
		GUI.color = Color.white;
	}
	
	public void ResetTry() {
		if(!m_IsHidden) {
			m_IsHidden = false;
		}
		m_Small = false;
		m_Alpha = 1.0f;
		m_Height = m_InitHeight;
		m_Width = m_InitWidth;
	}
	
	public void Hide() {
		m_IsHidden = true;
	}
	
	public void SetPos(Vector2 newPos) {
		m_PosX = Screen.width - m_Height - newPos.x * Screen.width;
		m_PosY = Screen.height * newPos.y;
	}
	public Vector2 GetPos() {
		return new Vector2(m_PosX, m_PosY);
	}
	
	public void ChangeObjective(Vector2 newPos, string text, float timer) {
		m_IsHidden = false;
		
		SetPos(newPos);
		m_Text = text;
		
		m_FlipTexture = false;
		m_TimerStartSlide = timer;
		m_CurrentPosX = Screen.width + 5;
	}
	
	public void ChangeDiving(Vector2 newPos, int idTexture, float timer) {
		m_IsHidden = false;
		
		SetPos(newPos);
		
		m_FlipTexture = false;
		m_TimerStartSlide = timer;
		m_CurrentPosX = Screen.width + 5;
		ChooseIdTexture(idTexture);
	}
	
	public int GetIdTexture() {
		return m_IdTexture;	
	}
	
	public bool IsHidden() {
		return m_IsHidden;
	}
	
	public void FinishSlide() {
		m_CurrentPosX = m_PosX;
	}

}
