/*
 * Plays a sprite-sheet animation drawn with immediate-mode GUI, with frames laid out left to right
 * across m_LineCount rows. InitSprite turns the fractional draw rect into pixels and sets the size
 * of the texture window for one frame. A second call would scale the rect again. DrawSprite
 * advances frames only on Repaint events, called either from OnGUI or by an owner that clears
 * m_ManageDraw.
 */
using UnityEngine;
using System;

public class MultilineSprite : MonoBehaviour
{
	public int 			m_NbFrames;
	public PLAY_TYPE 	m_Type;
	public bool			m_PlayOnAwake;
	
	public int			m_LineCount = 1;
	
	public float		m_FPS;
	public Texture2D	m_Texture;
	public Rect			m_RectDraw;
	public bool			m_KeepRatio;
	public bool			m_ManageDraw = true;
	
	bool				m_IsPlaying;
	float				m_TimeBetweenFrames;
	float				m_Timer;
	int					m_CurrentFrame;
	Rect				m_TexCoord;
	bool				m_Show;
	bool				m_Pause;
	bool				m_IsInitDone;
	
	public enum PLAY_TYPE
	{
		NORMAL,
		LOOP,
	}
	
	// Use this for initialization
	void Awake ()
	{
		if (!m_IsInitDone)
			InitSprite();
	}
	
	public void		InitSprite()
	{
		m_IsInitDone = true;
		m_CurrentFrame = 0;
		m_IsPlaying = m_PlayOnAwake;
		m_Show = true;
		m_Pause = false;
		m_Timer = 0f;
		m_TimeBetweenFrames = 1 / m_FPS;
		// Frames per row uses integer division: 8 frames on 2 lines gives 4 per row, so each frame
		// window is 0.25 wide and 0.5 tall.
		m_TexCoord = new Rect(0f, 0f, 1f / (m_NbFrames / m_LineCount), 1f / m_LineCount);
		
		m_RectDraw.x *= Screen.width;
		m_RectDraw.y *= Screen.height;

		if (m_KeepRatio)
		{
			// The ratio is one frame's pixel width over its pixel height, so the width follows the
			// height once that is scaled by Screen.height.
			float Ratio = Convert.ToSingle(m_Texture.width / (m_NbFrames / m_LineCount)) / Convert.ToSingle(m_Texture.height / m_LineCount);
			m_RectDraw.width = m_RectDraw.height * Ratio * Screen.height;
		}
		else
		{
			m_RectDraw.width *= Screen.width;
		}
		m_RectDraw.height *= Screen.height;
	}
	
	void	OnGUI()
	{
		if (m_ManageDraw)
			DrawSprite();
	}

	public void		DrawSprite()
	{
		if (!m_Show)
			return ;
		// Time accumulates only on Repaint, so the other GUI events in a frame do not advance the
		// animation.
		if (!m_Pause && m_IsPlaying && Event.current.type == EventType.Repaint)
		{
			m_Timer += Time.deltaTime;
			if (m_Timer > m_TimeBetweenFrames)
				NextFrame();
		}
		
		GUI.DrawTextureWithTexCoords(m_RectDraw, m_Texture, m_TexCoord);
	}
	
	public void	Show(bool show)
	{
		m_Show = show;
	}

	void	NextFrame()
	{
		switch (m_Type)
		{
		case (PLAY_TYPE.NORMAL):
			if (m_CurrentFrame < m_NbFrames - 1)
				++m_CurrentFrame;
			else
				m_IsPlaying = false;
			break;
			
		case (PLAY_TYPE.LOOP):
			++m_CurrentFrame;
			if (m_CurrentFrame >= m_NbFrames)
				m_CurrentFrame = 0;
			break;
		}
		// With 8 frames on 2 lines, frame 5 sits in column 5 % 4 = 1, giving x = 0.25, and in row
		// 5 / 4 = 1, giving y = 0.5.
		m_TexCoord.x = 1f / (m_NbFrames / m_LineCount) * (m_CurrentFrame % (m_NbFrames/ m_LineCount));
		m_TexCoord.y = 1f / m_LineCount * (m_CurrentFrame / (m_NbFrames / m_LineCount));
		m_Timer = 0f;
	}
	
	void	Play()
	{
		m_IsPlaying = true;
		m_CurrentFrame = 0;
		m_Timer = 0f;
	}
	
	public void		Pause()
	{
		m_Pause = true;
	}
	
	public void		Resume()
	{
		m_Pause = false;
	}
	
	public void	SetWidth(float width)
	{
		m_RectDraw.width = width;
	}
	
	public void SetFrame(int frameX)
	{
		if (frameX < m_NbFrames)
			m_CurrentFrame = frameX;
		// Sets x to the frame index over the total frame count, which is the column offset for a
		// single-row sheet. The y value is unchanged.
		m_TexCoord.x = Convert.ToSingle(m_CurrentFrame) / (Convert.ToSingle(m_NbFrames));
	}
}
