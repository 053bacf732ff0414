/*
 * Shows a short-lived on-screen message in one of three layouts chosen by m_MessageType.
 * DrawMessage stores the position, picks sprite frames from the value and places the sprites.
 * OnGUI then draws them while the message is active, fading alpha and switching itself off after
 * TIME_DRAW. Start must run before DrawMessage, because the texture size it computes places the
 * combo sprites.
 */
using System;
using UnityEngine;

public class ComboMessage : MonoBehaviour
{
	public enum TYPE_MESSAGE
	{
		FRUIT_COMBO = 0,
		SCORE,
		BANANA
	}

	/// <summary>
	/// Set by DrawMessage and cleared by OnGUI once the timer passes TIME_DRAW; while false, OnGUI
	/// draws nothing.
	/// </summary>
	private bool m_DrawMessage = false;
	private float m_TimerDraw = 0;
	private float TIME_DRAW = 2.0f;
	public ComboMessage.TYPE_MESSAGE m_MessageType;
	public Texture2D m_TXCombo;
	public Sprite m_SpriteScore;
	public Sprite m_SpritePoints;
	private bool m_FruitCombo;

	public Vector2 m_Pos;
	public bool m_GoodMessage;

	private Vector2 m_SizeTexture;

	/// <summary>
	/// Starts at 1 and loses 0.5 per second in OnGUI, so it reaches 0 at the 2-second TIME_DRAW
	/// limit.
	/// </summary>
	private float m_Alpha;

	void Start ()
	{
		m_Pos = Vector2.zero;
		m_GoodMessage = false;
		m_DrawMessage = false;
		m_TimerDraw = 0;
		m_Alpha = 1;
		// Needs m_TXCombo assigned before Start. The aspect ratio keeps the texture unstretched: a
		// 512x128 texture gives aspectRatio 4, so on a 1080 px screen it draws 75.6 px tall and 302.4
		// px wide.
		float aspectRatio = (System.Convert.ToSingle (m_TXCombo.width) / (float)m_TXCombo.height);
		m_SizeTexture = new Vector2 ((Screen.height * 0.07f) * aspectRatio, Screen.height * 0.07f);

		return;
	}

	/// <summary>
	/// Arms the message for later OnGUI calls; calling it while a message shows restarts the timer
	/// and fade.
	/// </summary>
	public void DrawMessage (Vector2 pos, bool good, int valueToDraw)
	{
		m_Pos = pos;
		m_GoodMessage = good;
		m_Alpha = 1;
		// Keeps the message from starting further right than 60% of the screen width, e.g. 1152 px
		// on a 1920 px screen.
		if (m_Pos.x > Screen.width * 0.6f) {
			m_Pos.x = Screen.width * 0.6f;
		}
		m_DrawMessage = true;
		m_TimerDraw = 0;
		int idx = 0;
		// Value to score frame: -1 gives 1, 1 gives 2, 3 gives 3, 5 gives 4, 10 gives 5, and any
		// other value, 0 included, gives 0.
		switch (valueToDraw)
		{
		case -1:
			{
				idx = 1;
			}
			break;
		case 0:
			{
				idx = 0;
			}
			break;
		case 1:
			{
				idx = 2;
			}
			break;
		case 2:
			{
				idx = 0;
			}
			break;
		case 3:
			{
				idx = 3;
			}
			break;
		case 4:
			{
				idx = 0;
			}
			break;
		case 5:
			{
				idx = 4;
			}
			break;
		case -5:
			{
				idx = 0;
			}
			break;
		case 10:
			{
				idx = 5;
			}
			break;
		default:
			{
				idx = 0;
			}
			break;
		}
		m_SpriteScore.SetFrame (idx);
		switch (m_MessageType)
		{
		case TYPE_MESSAGE.FRUIT_COMBO:
			{
				m_SpritePoints.m_RectDraw.x = (m_Pos.x + m_SizeTexture.x * 0.6f);
				m_SpritePoints.m_RectDraw.y = (m_Pos.y);
				// Only 3 and 5 get their own points frames (0 and 1); any other value uses frame
				// 2.
				if (valueToDraw == 3)
				{
					m_SpritePoints.SetFrame (0);
				}
				else
					if (valueToDraw == 5)
				{
					m_SpritePoints.SetFrame (1);
				}
				else
				{
					m_SpritePoints.SetFrame (2);
				}
				m_SpriteScore.m_RectDraw.x = (m_Pos.x + Screen.width * 0.07f);
				m_SpriteScore.m_RectDraw.y = (m_Pos.y + Screen.height * 0.1f);
			}
			break;
		case TYPE_MESSAGE.SCORE:
			{
				m_SpriteScore.m_RectDraw.x = (m_Pos.x);
				m_SpriteScore.m_RectDraw.y = (m_Pos.y);
			}
			break;
		case TYPE_MESSAGE.BANANA:
			{
				m_SpriteScore.m_RectDraw.x = (m_Pos.x);
				m_SpriteScore.m_RectDraw.y = (m_Pos.y);
			}
			break;
		}

		return;
	}

	void OnGUI()
	{
		if (m_DrawMessage == false)
		{
			return;
		}

		m_TimerDraw += Time.deltaTime;
		m_Alpha -= 0.5f * Time.deltaTime;
		// The message is still drawn in the event that ends it, since drawing runs after the flag
		// is cleared.
		if (m_TimerDraw > TIME_DRAW)
		{
			m_TimerDraw = 0;
			m_DrawMessage = false;
		}
		GUI.color = new Color (1, 1, 1, m_Alpha);
		switch (m_MessageType)
		{
		case TYPE_MESSAGE.FRUIT_COMBO:
			{
				// Draws the combo texture from u = 0.4 at the size worked out in Start.
				GUI.DrawTextureWithTexCoords (new Rect (m_Pos.x, m_Pos.y,
				                                        m_SizeTexture.x, m_SizeTexture.y),
				                              m_TXCombo, new Rect (0.4f, 0, 1, 1));
				m_SpritePoints.DrawSprite ();
				GUI.color = new Color (Color.cyan.r, Color.cyan.g, Color.cyan.b, m_Alpha);
				m_SpriteScore.DrawSprite ();
				// Draws the texture slice from u 0.1 to 0.4 at 30% width, 10% of the screen height
				// below the origin.
				GUI.DrawTextureWithTexCoords (new Rect (m_Pos.x + Screen.width * 0.14f, m_Pos.y + Screen.height * 0.1f, 
				                                        m_SizeTexture.x * 0.3f, m_SizeTexture.y),
				                              m_TXCombo, new Rect (0.1f, 0, 0.3f, 1));
			}
			break;
		case TYPE_MESSAGE.SCORE:
			{
				if (m_GoodMessage)
				{
					GUI.color = new Color (Color.yellow.r, Color.yellow.g, Color.yellow.b, m_Alpha);
				}
				else
				{
					GUI.color = new Color (Color.red.r, Color.red.g, Color.red.b, m_Alpha);
				}
				m_SpriteScore.DrawSprite ();
				// Draws the first tenth of the texture at a tenth of its width.
				GUI.DrawTextureWithTexCoords (new Rect (
					                              m_Pos.x + Screen.width * 0.055f, m_Pos.y, 
					                              m_SizeTexture.x * 0.1f, m_SizeTexture.y),
				                              m_TXCombo, new Rect (0, 0, 0.1f, 1));
			}
			break;
		case TYPE_MESSAGE.BANANA:
			{
				// The score sprite is drawn twice, the second time 10% of the screen height lower;
				// y is saved and restored so the offset doesn't build up over OnGUI calls.
				float posYNum = m_SpriteScore.m_RectDraw.y;
				if (m_GoodMessage)
				{
					GUI.color = new Color (Color.yellow.r, Color.yellow.g, Color.yellow.b, m_Alpha);
				}
				else
				{
					GUI.color = new Color (Color.red.r, Color.red.g, Color.red.b, m_Alpha);
				}
				m_SpriteScore.DrawSprite ();
				GUI.DrawTextureWithTexCoords (new Rect (
					m_Pos.x + Screen.width * 0.06f, m_Pos.y, 
					m_SizeTexture.x * 0.1f, m_SizeTexture.y),
				                              m_TXCombo, new Rect (0, 0, 0.1f, 1));
				GUI.color = new Color (Color.cyan.r, Color.cyan.g, Color.cyan.b, m_Alpha);
				m_SpriteScore.m_RectDraw.y = m_SpriteScore.m_RectDraw.y + Screen.height * 0.1f;
				m_SpriteScore.DrawSprite ();
				GUI.DrawTextureWithTexCoords (new Rect (m_Pos.x + Screen.width * 0.06f, m_Pos.y + Screen.height * 0.1f, 
					                                        m_SizeTexture.x * 0.3f, m_SizeTexture.y),
				                              m_TXCombo, new Rect (0.1f, 0, 0.3f, 1));
				m_SpriteScore.m_RectDraw.y = posYNum;
			}
			break;
		}
		// Resets the tint so later GUI drawing isn't faded or coloured.
		GUI.color = Color.white;

		return;
	}
}
