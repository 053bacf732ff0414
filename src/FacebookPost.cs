/*
 * Draws a Facebook share button for a score. When tapped, it posts a localized score message with
 * the app URL and logo and shows a looping sprite in place of the button. InitFacebookButton must
 * supply the score, text manager and text id before a tap, since the click handler reads them.
 * When the post succeeds, the callback hides the button and the animation and broadcasts
 * AddDiamond with 50u to the GameData object.
 */
using UnityEngine;
using System;

public class FacebookPost
:	MonoSingleton<FacebookPost>
{
	public bool 		m_DrawButton;
	public bool			m_ShowAnim;
	int					m_Score;
	TextManager			m_TextManager;
	string				m_IdTextGame;
	Sprite				m_FBSprite;
	Rect				m_RectToDraw;

	public override void Init()
	{
		m_DrawButton = false;
		m_ShowAnim = false;

		// Both sides come from screen height, which keeps the button square. The x and y values
		// are fractions of the screen width and height.
		m_RectToDraw = new Rect(Screen.width * 0.68f, Screen.height * 0.88f, Screen.height * 0.1f, Screen.height * 0.1f);

		m_FBSprite = gameObject.AddComponent<Sprite>();

		m_FBSprite.m_Texture = (Texture2D)Resources.Load("Textures/facebook-anim", typeof(Texture2D));
		m_FBSprite.m_FPS = 6f;
		m_FBSprite.m_KeepRatio = false;
		m_FBSprite.m_ManageDraw = false;
		m_FBSprite.m_NbFrames = 8;
		m_FBSprite.m_PlayOnAwake = true;
		// Given in screen fractions, which InitSprite scales to pixels. The width of 0.1 ×
		// height/width becomes 0.1 × height pixels, which matches the button.
		m_FBSprite.m_RectDraw = new Rect(0.68f, 0.88f, 0.1f * (Convert.ToSingle(Screen.height) / Screen.width), 0.1f);
		m_FBSprite.m_Type = Sprite.PLAY_TYPE.LOOP;
		m_FBSprite.InitSprite();
	}

	public void InitFacebookButton(int score, TextManager textManager, string idTextGame)
	{
		m_DrawButton = true;
		m_ShowAnim = false;
		m_Score = score;
		m_TextManager = textManager;
		m_IdTextGame = idTextGame;
	}

	public void Show(bool show)
	{
		m_DrawButton = show;
		m_ShowAnim = false;
	}

	void OnGUI()
	{
		if (!m_DrawButton)
			return ;

		GUI.depth = -1;
		
		if (m_ShowAnim)
		{
			m_FBSprite.DrawSprite();
		}
		else if(GUI.Button(m_RectToDraw, MonoSingleton<P31FacebookWrapper>.instance.m_FBIcon, GUI.skin.customStyles[0]))
		{
            string message = m_TextManager.GetLocText(m_IdTextGame) + " : " + m_TextManager.GetLocText("Facebook_Hscore", m_Score.ToString());
            string titleLink = m_TextManager.GetLocText("Game_Name");
            // The animation replaces the button until the success callback clears both flags.
            m_ShowAnim = true;
            m_DrawButton = false;
            m_FBSprite.Show(true);
            
            P31FacebookWrapper.PostMessageWithLinkAndLinkToImage(message, AppSettings.appUrl, titleLink, AppSettings.gameLogoUrl, message, 
                                                                 () => {
                Debug.Log ("[Facebook] Successful post!");
                m_DrawButton = false;
                m_ShowAnim = false;
                GameObject.Find("GameData").BroadcastMessage("AddDiamond", 50u);
            });
		}
	}
}
