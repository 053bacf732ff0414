/*
 * Shows the end-of-adventure screen. A win gets a wooden board with level stars, a reward message
 * and a pearl counter that counts up to the new total. A loss gets a dimmed popup with a retry
 * message. SetupUI, run from Awake, sets the counter's start and target and starts the star
 * animation. Update then moves the counter forward and stops the pearl sound once it arrives,
 * while DrawFinalMenu restarts that sound whenever counting is still under way. Closing either
 * screen applies its outcome. A win credits the reward, raises the player level and gives up
 * through the manager. A loss closes the popup, moves to the next day and saves.
 */
using UnityEngine;
using System;

public class AdvFinalMenu : MonoBehaviour 
{
	public Texture2D m_oBackground;
	public Texture2D m_oStar;
	public Texture2D m_oButton;
	public Texture2D m_oPearlIcon;
	public Texture2D m_oTitleBG;
	
	public Texture2D m_BoardLeft;
	public Texture2D m_BoardLevel;
	public Texture2D m_BoardBottom;
	public Texture2D m_BoardStar;
	
	public Texture2D m_oFadeTexture;
	
	public GameObject m_oStarAnimator;
	public GameObject m_oPearlSound;
	
	AdvUIManager 	m_oManager;
	AdventureData 	m_oAdvData;
	inputManager 	m_oInput;
	TextManager		m_oTexts;

	/// <summary>
	/// Seconds left before keyboard input is accepted. Both keyboard handlers share it, and each
	/// accepted press resets it to 0.5. SetupUI does not reset it.
	/// </summary>
	float WaitInputClear = 0.5f;
	
	GUIStyle	PopupDescStyle;
	GUIStyle	PearlStyle;
	GUIStyle	GUITextStyle;
	
	/// <summary>
	/// Pearl total currently shown. Update raises it toward PearlCountTarget and clamps it there.
	/// </summary>
	uint		PearlToDraw;
	uint		PearlCountTarget;
	int			PearlSoundIndex;
	
	/// <summary>
	/// Set by SetupUI and cleared when the star sound plays, so the sound plays at most once per
	/// SetupUI.
	/// </summary>
	bool		NeedPlayStarSound;
	
	void Awake()
	{
		m_oManager 	= GetComponent<AdvUIManager>();
		m_oAdvData 	= GameObject.Find("GameData").GetComponent<AdventureData>();
		m_oInput 	= GameObject.Find("InputManager").GetComponent<inputManager>();
		m_oTexts	= GameObject.Find("GameData").GetComponent<TextManager>();
		SetupUI();
	} 
	
	void Update()
	{
		if (PearlToDraw < PearlCountTarget)
		{
			// Adds 500 pearls per second. The cast truncates, so at 60 fps (deltaTime about
			// 0.0167) each frame adds 8, and a frame with deltaTime under 0.002 adds nothing.
			PearlToDraw += (uint)(Time.deltaTime*500.0f);
			PearlToDraw = (uint)Mathf.Min(PearlToDraw, PearlCountTarget);
		}
		else
		{
			// Once the counter reaches its target, the looping pearl sound started in
			// DrawFinalMenu is stopped.
			if (m_oPearlSound.audio.isPlaying)
			{
				m_oPearlSound.audio.Stop();
			}
		}
	}
	
	public void SetupUI()
	{
		PearlToDraw = m_oAdvData.GetPearlCount();
		// Reward grows with player level: a base of 100 at level 2 gives 100 * (1 + 2) = 300.
		// DrawFinalMenu computes the same value again as RewardToDisplay.
		uint Diff = (uint)(m_oAdvData.m_uRewardAfterAdventure * (1 + m_oAdvData.GetPlayerLevel()));
		PearlCountTarget = PearlToDraw + Diff;
		
		m_oStarAnimator.animation.Play("StarAnimation");
		
		NeedPlayStarSound = true;
		PearlSoundIndex = 0;
	}
	
	public void DrawFinalMenu(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		// Restarts the pearl sound only while the counter is still short of its target. Update
		// stops it afterwards.
		if (!m_oPearlSound.audio.isPlaying)
		{
			if (PearlToDraw < PearlCountTarget)
			{
				m_oPearlSound.audio.Play();
			}
		}
		// The side boards take a quarter of the screen width and 87.89% of its height, anchored to
		// the bottom. At 1280x720 that gives a 320x632.8 board, with Ypos = 87.2 as its top edge.
		Vector2 Board = new Vector2(Screen.width * 0.25f, Screen.height * 0.8789f);
		float Ypos = Screen.height - Board.y;
		Vector2 LevelSize = new Vector2(Board.x * 0.2598f, Board.y * 0.2474f);
		// Places the level panel directly left of the right-hand board, near that board's top.
		Vector2 LevelPos = new Vector2((Screen.width - Board.x) - LevelSize.x, Board.y * 0.0385f + Ypos);
		float BottomWidth = Screen.width - (Board.x * 2);
		
		
		Vector2 GroupSize = new Vector2(a_oGroupSize.x * 0.6f, a_oGroupSize.y);
		// Styles are built on the first draw only, so their sizes come from the screen size at
		// that moment.
		if (PopupDescStyle == null)
        {
			PopupDescStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25, GroupSize.x*0.8f);
			PearlStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 10, Board.x*0.75f);
        }
        
        
        /*dessin du menu*/
        GUI.DrawTexture(new Rect(0,Ypos,Board.x,Board.y),m_BoardLeft);
    	// A negative width mirrors the left board texture, drawing it against the right screen
    	// edge.
    	GUI.DrawTexture(new Rect(Screen.width,Ypos,-Board.x,Board.y),m_BoardLeft);
        GUI.DrawTexture(new Rect(Board.x,Board.y*0.9365f+Ypos,BottomWidth,BottomWidth*0.03515f),m_BoardBottom);
		GUI.DrawTexture(new Rect(Board.x,Board.y*0.7295f+Ypos,BottomWidth,BottomWidth*0.03515f),m_BoardBottom);
		GUI.DrawTexture(new Rect(Board.x*0.985f,Board.y*0.7945f+Ypos,BottomWidth*1.013f,BottomWidth*0.03125f),m_BoardBottom);
		GUI.DrawTexture(new Rect(LevelPos.x,LevelPos.y,LevelSize.x,LevelSize.y),m_BoardLevel);
		
		/*Texte*/
		uint RewardToDisplay = (uint)(m_oAdvData.m_uRewardAfterAdventure * (1 + m_oAdvData.GetPlayerLevel()));
        String sTmpLine = m_oTexts.GetLocText("Adv_FinalWin", RewardToDisplay.ToString());
		// Below level 3 an extra localized line is appended. The level read here is still the one
		// from before IncreasePlayerLevel runs on dismissal.
		if (m_oAdvData.GetPlayerLevel() < 3)
		{
            sTmpLine += " " + m_oTexts.GetLocText("Adv_finalWinLevel");
		}
		
		Rect TextPos = new Rect(0.0f, Screen.height * 0.75f, Screen.width, Screen.height * 0.25f);
		Rect TextPosTmp = new Rect(TextPos.x + TextPos.width * 0.1f, TextPos.y + TextPos.height * 0.1f, TextPos.width * 0.8f, TextPos.height * 0.8f);
		// Text is drawn twice, first in black one pixel down and right, then in white, to give a
		// drop shadow.
		Rect TextPosBgTmp = new Rect(TextPosTmp.x + 1, TextPosTmp.y + 1, TextPosTmp.width, TextPosTmp.height);
        

		GUI.DrawTexture(TextPos, m_oBackground);
		GUI.color = Color.black;
		GUI.Label(TextPosBgTmp, sTmpLine, PopupDescStyle);
		GUI.color = Color.white;
		GUI.Label(TextPosTmp, sTmpLine, PopupDescStyle);
		
		Vector2 PearlGroupSize = new Vector2(Board.x*0.7f,Board.y*0.63f);
		Vector2 PearlGroupPos = new Vector2(Screen.width - Board.x*0.9f, Ypos);
		float PearlTexSize = Board.x*0.4f;
		float PearlTexY = PearlGroupPos.y + PearlGroupSize.y*0.18f;
		float PearlTexX = PearlGroupPos.x + (PearlGroupSize.x - PearlTexSize*0.5f)*0.5f;
		
		String Separator = m_oTexts.GetLocText("Numeric_Separator");
        String OriginalFormatting = "{0:000,000}";
        // The format pads to at least six digits with a group separator. For example, 4200 becomes
        // "004,200" when the culture's separator is a comma, and the comma is then swapped for the
        // localized separator.
        String FinalFormatting = String.Format(OriginalFormatting, PearlToDraw).Replace(",", Separator);
		
		GUI.DrawTexture(new Rect(PearlTexX, PearlTexY+PearlTexSize*2.2f, PearlTexSize*0.5f, PearlTexSize*0.5f),m_oPearlIcon);
		GUI.color = Color.black;
		GUI.Label(new Rect(PearlGroupPos.x+1,PearlTexY+PearlTexSize*2.3f+1, Board.x*0.7f, PearlTexSize), FinalFormatting, PearlStyle);
		GUI.color = Color.white;
		GUI.Label(new Rect(PearlGroupPos.x,PearlTexY+PearlTexSize*2.3f, Board.x*0.7f, PearlTexSize), FinalFormatting, PearlStyle);
		
		
		/*Register hit*/
		if (GUI.Button(new Rect(0.0f, 0.0f, Screen.width, Screen.height), string.Empty) ||
			Input.GetKeyDown(KeyCode.Escape))
		{
			// A click anywhere or Escape dismisses the win screen, with no input delay. The reward
			// credited is the one shown, computed from the level before it is raised.
			m_oAdvData.AddPearlCount(RewardToDisplay);
			GameObject.Find("GameData").GetComponent<CharacterCarac>().IncreasePlayerLevel(m_oAdvData.GetPlayerName());
			GameObject.Find("GameData").GetComponent<GameData>().UnlockAchievement(4);
			m_oManager.GiveUp();
		}
		
		float XStar, YStar, ScaleStar;
		// The star animator's transform position carries the animation values: x and y are offsets
		// as fractions of the screen size, and z is the star's scale.
		XStar = m_oStarAnimator.transform.position.x*Screen.width;
		YStar = m_oStarAnimator.transform.position.y*Screen.height;
		ScaleStar = m_oStarAnimator.transform.position.z;
		
		// Exact float comparisons: the star sound fires only on a draw where the animation sits
		// exactly at zero offset and scale 1.
		if (NeedPlayStarSound && XStar == 0.0f && YStar == 0.0f && ScaleStar == 1.0f)
		{
			NeedPlayStarSound = false;
			m_oManager.m_oStarSound.audio.Play();
		}
		// Stars already earned are drawn still, and the slot matching the current level gets the
		// animated star. At level 0 the first slot animates, at 2 the third slot animates, and at
		// 3 or more all three are still with nothing animated.
		if(m_oAdvData.GetPlayerLevel()>=1)
		{
			GUI.DrawTexture(new Rect(LevelPos.x,LevelPos.y+LevelSize.y*0.25f,LevelSize.x,LevelSize.y*0.2095f),m_BoardStar);
			if(m_oAdvData.GetPlayerLevel()>=2)
			{
				GUI.DrawTexture (new Rect(LevelPos.x,LevelPos.y+LevelSize.y*0.5f,LevelSize.x,LevelSize.y*0.2095f),m_BoardStar);
				if(m_oAdvData.GetPlayerLevel()>=3)
				{
					GUI.DrawTexture (new Rect(LevelPos.x,LevelPos.y+LevelSize.y*0.73f,LevelSize.x,LevelSize.y*0.2095f),m_BoardStar);
				}
				else
				{
					Rect PosStar = new Rect(LevelPos.x+XStar, LevelPos.y+LevelSize.y*0.73f+YStar, LevelSize.x, LevelSize.y*0.2095f);
					// Rotates by ScaleStar * 360 degrees and scales about the star's centre. Scale
					// 0.5 gives a half-size star turned 180 degrees. The inverse scale and
					// rotation afterwards, in reverse order, restore GUI.matrix for later draws.
					GUIUtility.RotateAroundPivot(ScaleStar*360.0f, PosStar.center);
					GUIUtility.ScaleAroundPivot(new Vector2(ScaleStar,ScaleStar),PosStar.center);
					GUI.DrawTexture (PosStar,m_BoardStar);
					GUIUtility.ScaleAroundPivot(new Vector2(1.0f/ScaleStar,1.0f/ScaleStar),PosStar.center);
					GUIUtility.RotateAroundPivot(ScaleStar*-360.0f, PosStar.center);
				}
			}
			else
			{
				Rect PosStar = new Rect(LevelPos.x+XStar, LevelPos.y+LevelSize.y*0.5f+YStar, LevelSize.x, LevelSize.y*0.2095f);
				GUIUtility.RotateAroundPivot(ScaleStar*360.0f, PosStar.center);
				GUIUtility.ScaleAroundPivot(new Vector2(ScaleStar,ScaleStar),PosStar.center);
				GUI.DrawTexture (PosStar,m_BoardStar);
				GUIUtility.ScaleAroundPivot(new Vector2(1.0f/ScaleStar,1.0f/ScaleStar),PosStar.center);
				GUIUtility.RotateAroundPivot(ScaleStar*-360.0f, PosStar.center);
			}
		}
		else
		{
			Rect PosStar = new Rect(LevelPos.x+XStar, LevelPos.y+LevelSize.y*0.25f+YStar, LevelSize.x, LevelSize.y*0.2095f);
			GUIUtility.RotateAroundPivot(ScaleStar*360.0f, PosStar.center);
			GUIUtility.ScaleAroundPivot(new Vector2(ScaleStar,ScaleStar),PosStar.center);
			GUI.DrawTexture (PosStar,m_BoardStar);
			GUIUtility.ScaleAroundPivot(new Vector2(1.0f/ScaleStar,1.0f/ScaleStar),PosStar.center);
			GUIUtility.RotateAroundPivot(ScaleStar*-360.0f, PosStar.center);
		}
		
		// Keyboard or pad input is handled only off iPhone and Android. Mobile relies on the
		// full-screen button.
		if (Application.platform != RuntimePlatform.IPhonePlayer &&
			Application.platform != RuntimePlatform.Android)
		{
			KeyboardNavigationWin((int)RewardToDisplay);
		}
	}
	
	public void DrawLooseFinal(Vector2 a_oGroupPos, Vector2 a_oGroupSize)
	{
		Vector2 GroupSize = new Vector2(a_oGroupSize.x * 0.6f, a_oGroupSize.y);
		
		if (GUITextStyle == null)
        {
            // Built once, and this also replaces PopupDescStyle, which DrawFinalMenu may already
            // have created.
            GUITextStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 16, GroupSize.x*0.8f);
			PopupDescStyle = m_oTexts.GetStyleForSize(TextManager.FontType.Survivant, TextAnchor.UpperLeft, 25, GroupSize.x*0.8f);
        }
        
		// Saves the GUI colour, draws the fade texture at half alpha over the whole screen, then
		// restores the colour so later widgets draw opaque.
		Color TmpColor = GUI.color;
		Color NewColor = TmpColor;
		NewColor.a = 0.5f;
		GUI.color = NewColor;
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), m_oFadeTexture);
		GUI.color = TmpColor;
		
        GUI.BeginGroup (new Rect(a_oGroupPos.x, a_oGroupPos.y, a_oGroupSize.x, a_oGroupSize.y), string.Empty);
        	/*Dessin des images*/
        	GUI.DrawTexture(new Rect(0.0f, 0.0f, a_oGroupSize.x, a_oGroupSize.y), m_oBackground);
			GUI.DrawTexture(new Rect(a_oGroupSize.x * 0.15f, 0.0f, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_oTitleBG);
        	
			GUI.color = Color.black;
			GUI.Label(new Rect(a_oGroupSize.x*0.15f+1, 1, a_oGroupSize.x * 0.7f, a_oGroupSize.y * 0.13f), m_oTexts.GetLocText("Adv_FinalGame"), GUITextStyle);
			GUI.color = Color.white;
			GUI.Label(new Rect(a_oGroupSize.x*0.15f, 0, a_oGroupSize.x*0.7f, a_oGroupSize.y*0.13f), m_oTexts.GetLocText("Adv_FinalGame"), GUITextStyle);
			
			// The retry immunity cost is passed into the localized loss message.
			String sTmpLine = m_oTexts.GetLocText("Adv_FinalLoose", m_oAdvData.m_uRetryImmunityCost.ToString());
			
			GUI.color = Color.black;
			GUI.Label(new Rect(a_oGroupSize.x*0.1f+1, a_oGroupSize.y*0.15f+1, a_oGroupSize.x * 0.8f, a_oGroupSize.y * 0.2f), sTmpLine, PopupDescStyle);
			GUI.color = Color.white;
			GUI.Label(new Rect(a_oGroupSize.x*0.1f, a_oGroupSize.y*0.15f, a_oGroupSize.x * 0.8f, a_oGroupSize.y * 0.2f), sTmpLine, PopupDescStyle);
			/*Register hit*/
			if (GUI.Button(new Rect(0.0f, 0.0f, Screen.width, Screen.height), string.Empty))
			{
				// Inside the group this button is placed relative to the group and clipped to it,
				// so only clicks within the popup count. It closes the popup, moves to the next
				// day, then saves.
				m_oManager.ClosePopupMenu(true);
				m_oAdvData.NextDayEvent();
				m_oAdvData.SaveAdventure();
			}
        GUI.EndGroup();
		
		if (Application.platform != RuntimePlatform.IPhonePlayer &&
			Application.platform != RuntimePlatform.Android)
		{
			KeyboardNavigationLoose();
		}
	
	}
	
	void KeyboardNavigationWin(int Reward)
	{
		// Counts the shared delay down by the frame time on each call, clamping it at zero. Input
		// is ignored until the delay reaches zero.
		WaitInputClear = Mathf.Max(0.0f, WaitInputClear-Time.deltaTime);
		
		if (WaitInputClear <= 0.0f)
		{
			// Either Valid or Back confirms, with the same effect as clicking the win screen.
			if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f || m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f)
			{
				WaitInputClear = 0.5f;
                // The reward arrives as an int and is cast back to uint.
                m_oAdvData.AddPearlCount((uint)Reward);
				GameObject.Find("GameData").GetComponent<CharacterCarac>().IncreasePlayerLevel(m_oAdvData.GetPlayerName());
				GameObject.Find("GameData").GetComponent<GameData>().UnlockAchievement(4);
				m_oManager.GiveUp();
			}
		}
	}
	
	void KeyboardNavigationLoose()
	{
		WaitInputClear = Mathf.Max(0.0f, WaitInputClear-Time.deltaTime);
		
		if (WaitInputClear <= 0.0f)
		{
			if (m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Valid)) > 0.0f || m_oInput.hasBeenPress(Convert.ToUInt32(AdvUIManager.AdvInput.Back)) > 0.0f)
			{
				// Resets the delay so one press is not handled on several passes in a row.
				WaitInputClear = 0.5f;
				m_oManager.ClosePopupMenu(true);
				m_oAdvData.NextDayEvent();
				m_oAdvData.SaveAdventure();
			}
		}
	}
}
