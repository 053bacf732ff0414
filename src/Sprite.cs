/*
 * Draws one horizontal strip of a sprite-sheet texture through the immediate-mode GUI and steps
 * through its equal-width frames over time. InitSprite runs once from Awake, unless it was called
 * earlier. It turns m_RectDraw from screen fractions into pixels and sets the texture rect to one
 * frame wide. On each repaint, DrawSprite adds to the timer, and NextFrame moves the rect's x
 * offset to the current frame.
 */
using UnityEngine;
using System;

public class Sprite : MonoBehaviour
{
	public bool m_ManageDraw = true;
	
	private bool m_IsPlaying;
	private float m_TimeBetweenFrames;
	private float m_Timer;
	private bool m_Show;
	private bool m_Pause;
	private bool m_IsInitDone;
	
	public int m_NbFrames;
	
	public enum PLAY_TYPE { NORMAL, LOOP, }
	
	public PLAY_TYPE m_Type;
	public bool m_PlayOnAwake;
	public float m_FPS;
	public Texture2D m_Texture;
	public Rect    m_RectDraw;
	
	public bool m_KeepRatio;
	
	private int m_CurrentFrame;
	private Rect m_TexCoord;
	
	void Awake()
	{
		if (!m_IsInitDone)
		{
			InitSprite();
		}
	}
	
	public void InitSprite()
	{
		m_IsInitDone = true;
		m_CurrentFrame = 0;
	
		m_IsPlaying = m_PlayOnAwake;
		m_Show = true;
		m_Pause = false;
		m_Timer = 0;
		m_TimeBetweenFrames = 1f/m_FPS;
		
		// The texture rect covers one frame. With 4 frames its width is 0.25, and x takes the
		// values 0, 0.25, 0.5 and 0.75.
		m_TexCoord = new Rect(0, 0, 1f/m_NbFrames, 1);
		
		// m_RectDraw holds fractions of the screen until here, so a second call to InitSprite
		// would scale it again.
		m_RectDraw.x *= Screen.width;
		m_RectDraw.y *= Screen.height;
		
		if (m_KeepRatio)
		{
			// Width follows the height times one frame's aspect ratio. A 512x128 texture with 4
			// frames gives a ratio of 1, so a height of 0.2 on a 720-pixel screen gives a width of
			// 144.
			float fRatio = Convert.ToSingle(m_Texture.width/m_NbFrames)/Convert.ToSingle(m_Texture.height);
			m_RectDraw.width = m_RectDraw.height * fRatio * Screen.height;
		}
		else
		{
			m_RectDraw.width *= Screen.width;
		}
		// Height is scaled last because the KeepRatio branch still needs it as a fraction.
		m_RectDraw.height *= Screen.height;
		
		
		
	}
	
	void OnGUI()
	{
		if (m_ManageDraw)
		{
			DrawSprite();
		}
	}
	
	public void DrawSprite()
	{
		if (!m_Show)
		{
			return;
		}
		// OnGUI runs for several events per frame, so time is added only on Repaint.
		if (!m_Pause && m_IsPlaying && Event.current.type == EventType.Repaint)
		{
			m_Timer += Time.deltaTime;
			if (m_Timer > m_TimeBetweenFrames)
			{
				// At most one frame advances per repaint, and NextFrame resets the timer to zero
				// instead of carrying the remainder.
				NextFrame();
			}
		}
		GUI.DrawTextureWithTexCoords(m_RectDraw, m_Texture, m_TexCoord);
	}
	
	public void Show(bool show)
	{
		m_Show = show;
	}
	
	private void NextFrame()
	{
		switch (m_Type)
		{
			case PLAY_TYPE.NORMAL :
				// NORMAL stops on the last frame and stays there, while LOOP wraps back to frame
				// 0.
				if (m_CurrentFrame < m_NbFrames - 1)
				{
					m_CurrentFrame ++;
				}
				else
				{
					m_IsPlaying = false;
				}
				break;
			case PLAY_TYPE.LOOP :
				m_CurrentFrame ++;
				if (m_CurrentFrame >= m_NbFrames)
				{
					m_CurrentFrame = 0;
				}
				break;
			default :
				break;
		}
		
		m_TexCoord.x = Convert.ToSingle(m_CurrentFrame)/m_NbFrames;
		
		m_Timer = 0;
	}
	
	private void Play()
	{
		m_IsPlaying = true;
		m_CurrentFrame = 0;
		m_Timer = 0;
	}
	public void Pause()
	{
		m_Pause = true;
	}
		
	public void Resume()
	{
		m_Pause = false;
	}
	
	public void SetWidth(float width)
	{
		m_RectDraw.width = width;
	}
	
	public void SetFrame(int frameX)
	{
		if (frameX == m_CurrentFrame)
		{
			return;
		}
		// An index at or above m_NbFrames leaves the current frame unchanged.
		if (frameX < m_NbFrames)
		{
			m_CurrentFrame = frameX;
		}
		
		m_TexCoord.x = Convert.ToSingle(m_CurrentFrame)/m_NbFrames;
	}
}
