/*
 * Draws, with Unity's immediate-mode GUI, a popup that lets the player spend pearls on a bonus
 * level, so its draw methods must run inside a GUI pass. DrawBuyBonusMenu is the entry point: it
 * dims the screen, centres a panel with a title, then draws either the base view or the confirm
 * view depending on m_Confirm, and finishes with a clickable pearl counter that opens pearl
 * purchase. The base view switches to the confirm view by setting m_Confirm, and the confirm view
 * switches back by clearing it and stamping m_iConfirmLeftFrame, which keeps one Escape press from
 * backing out of confirm and closing the popup at once.
 */
using UnityEngine;

public class AdvBuyBonusMenu : MonoBehaviour
{
		public Texture2D m_oBackground;
		public Texture2D m_oPearlIcon;
	public Texture2D m_oTitleBG;
	public Texture2D m_oFadeTexture;

		AdvUIManager m_oManager;
		AdventureData m_oAdvData;
		TextManager m_oTexts;
		bool m_Confirm = false;
		/// <summary>
		/// Frame number when the confirm view was left through Back or Escape, or -1 if it never
		/// was. Input.GetKeyDown stays true for the whole frame while OnGUI can run several times
		/// in it, so the base view skips Escape in this frame.
		/// </summary>
		int m_iConfirmLeftFrame = -1;

		public enum NavigationBuyMenu
		{
				Buy,
				Cancel,
				BuyOk,
				BuyCancel
		}

		/// <summary>
		/// Built once, on the first DrawBuyBonusMenu call, from that call's sizes; later size
		/// changes don't rebuild them.
		/// </summary>
		GUIStyle GUITextStyle = null;
		GUIStyle PearlStyle = null;
		GUIStyle PearlStyleGetMore = null;
		GUIStyle PopupButtonStyle = null;
		GUIStyle PopupDescStyle = null;

		// Use this for initialization
		void Awake ()
		{
				// Needs an AdvUIManager on this object and a scene object named "GameData" with
				// AdventureData and TextManager; if any is missing, the draw calls throw a
				// NullReferenceException.
				m_oManager = GetComponent<AdvUIManager> ();
				m_oAdvData = GameObject.Find ("GameData").GetComponent<AdventureData> ();
				m_oTexts = GameObject.Find ("GameData").GetComponent<TextManager> ();
		}

		public void DrawBuyBonusMenu (Vector2 a_oGroupPos, Vector2 a_oGroupSize)
		{
				// The panel is 60% of the group's width and its full height, centred on the screen
				// rather than on a_oGroupPos: a 1000x600 group on a 1280x720 screen gives a
				// 600x600 panel at (340,60) and 480x120 items.
				Vector2 v2BuyBonusSize = new Vector2 (a_oGroupSize.x * 0.6f, a_oGroupSize.y); 
				Vector2 v2BuyBonusPos = new Vector2 ((Screen.width - v2BuyBonusSize.x) * 0.5f, (Screen.height - v2BuyBonusSize.y) * 0.5f); 

				Vector2 v2PauseItemSize = new Vector2 (v2BuyBonusSize.x * 0.8f, v2BuyBonusSize.x * 0.8f * 0.25f); 

				string separator = m_oTexts.GetLocText ("Numeric_Separator");
				// Pads to at least six digits with a group separator, so 1234 becomes "001,234"
				// before any comma is swapped for the localized separator; counts over 999,999
				// simply print more digits.
				string formatString = "{0:000,000}";

				if (GUITextStyle == null) {
					GUITextStyle = m_oTexts.GetStyleForSize (
						TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 
						16, v2BuyBonusSize.x * 0.8f);
					
					PearlStyle = m_oTexts.GetStyleForSize (
						TextManager.FontType.Survivant, TextAnchor.UpperLeft, 
						20, a_oGroupSize.x * 0.5f);
					
					PearlStyleGetMore = m_oTexts.GetStyleForSize (
						TextManager.FontType.Survivant, TextAnchor.UpperLeft, 
						24, a_oGroupSize.x * 0.5f);
					
					PopupButtonStyle = m_oTexts.GetStyleForSize (
						TextManager.FontType.Survivant, TextAnchor.MiddleCenter, 
						19, v2BuyBonusSize.x * 0.7f);
					
					PopupDescStyle = m_oTexts.GetStyleForSize (
						TextManager.FontType.Survivant, TextAnchor.UpperLeft, 
						25, v2BuyBonusSize.x * 0.8f);
				}

				// The old colour is restored right after the fade so the panel isn't drawn half
				// transparent.
				Color oOldColor = GUI.color;
				Color oBlackTransColor = oOldColor; 
				oBlackTransColor.a = 0.5f; 

				GUI.color = oBlackTransColor;
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), m_oFadeTexture);	
				GUI.color = oOldColor;

				// Every rect up to the matching EndGroup is measured from the panel's top-left
				// corner, and content outside the panel is clipped.
				GUI.BeginGroup (new Rect (v2BuyBonusPos.x, v2BuyBonusPos.y, v2BuyBonusSize.x, v2BuyBonusSize.y), string.Empty);

				GUI.DrawTexture (new Rect (0, 0, v2BuyBonusSize.x, v2BuyBonusSize.y), m_oBackground);

				//Titre
				{
						GUI.DrawTexture (new Rect (v2BuyBonusSize.x * 0.05f, v2BuyBonusSize.y * 0.02f, v2BuyBonusSize.x * 0.9f, v2BuyBonusSize.y * 0.12f), m_oTitleBG);

						GUI.color = Color.black;
						// A black copy offset by one pixel, with the white text drawn over it,
						// gives the drop shadow used for every label here.
						GUI.Label (new Rect (v2BuyBonusSize.x * 0.05f + 1, v2BuyBonusSize.y * 0.02f + 1, v2BuyBonusSize.x * 0.9f, v2BuyBonusSize.y * 0.12f), m_oTexts.GetLocText ("Adv_BonusLevel"), GUITextStyle);

						GUI.color = Color.white;
						GUI.Label (new Rect (v2BuyBonusSize.x * 0.05f, v2BuyBonusSize.y * 0.02f, v2BuyBonusSize.x * 0.9f, v2BuyBonusSize.y * 0.12f), m_oTexts.GetLocText ("Adv_BonusLevel"), GUITextStyle);
				}

				//Menu Principal
				if (m_Confirm) {
						DrawBuyBonusComfirm (v2BuyBonusPos, v2BuyBonusSize, v2PauseItemSize);
				} else {
						DrawBuyBonusBase (v2BuyBonusPos, v2BuyBonusSize, v2PauseItemSize);
				}

				//Perso
				{
						string sValue = string.Format (formatString, m_oAdvData.GetPearlCount ()).Replace(",", separator);

						// These rects sit inside the panel group but scale with the whole group's
						// size, so the icon is a square 8% of the group height tall at 88% down.
						Rect v4SecondLabelPos = new Rect (0, a_oGroupSize.y * 0.88f, a_oGroupSize.y * 0.08f, a_oGroupSize.y * 0.08f);
						Rect v4FirstLabelPos = new Rect (v4SecondLabelPos.width, v4SecondLabelPos.y - v4SecondLabelPos.height * 0.2f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
						Rect v4FirstLabelCastPos = new Rect (v4FirstLabelPos.x + 1, v4FirstLabelPos.y + 1, v4FirstLabelPos.width, v4FirstLabelPos.height);

						Rect v4FirstLabelPos2 = new Rect (v4SecondLabelPos.width, v4SecondLabelPos.y + v4SecondLabelPos.height * 0.5f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.1f);
						Rect v4FirstLabelCastPos2 = new Rect (v4FirstLabelPos2.x + 1, v4FirstLabelPos2.y + 1, v4FirstLabelPos2.width, v4FirstLabelPos2.height);

						GUI.DrawTexture (v4SecondLabelPos, m_oPearlIcon);			
						GUI.color = Color.black;
						GUI.Label (v4FirstLabelCastPos, sValue, PearlStyle);
						GUI.color = Color.white;
						GUI.Label (v4FirstLabelPos, sValue, PearlStyle);

						GUI.color = Color.black;
						GUI.Label (v4FirstLabelCastPos2, m_oTexts.GetLocText ("Adv_GetMore"), PearlStyleGetMore);
						GUI.color = Color.white;
						GUI.Label (v4FirstLabelPos2, m_oTexts.GetLocText ("Adv_GetMore"), PearlStyleGetMore);

						// The empty-captioned button covers the counter and the get-more text,
						// from 85% to 105% of the group height, so clicking anywhere there opens
						// pearl purchase.
						if (GUI.Button (new Rect (0, a_oGroupSize.y * 0.85f, a_oGroupSize.x * 0.5f, a_oGroupSize.y * 0.2f), string.Empty)) {
								m_oManager.PlaySelectSound ();
								m_oManager.OpenPearlBuy ();
						}
				}

				GUI.EndGroup ();
		}

		public void DrawBuyBonusBase (Vector2 MenuGroupPos, Vector2 MenuGroupSize, Vector2 PauseItemSize)
		{
				// With a cost of 500 and 320 pearls this is false: the description gains the "more
				// needed" prefix and the first button turns into get-more.
				bool BonusAvailable = m_oAdvData.m_uBonusLevelCost <= m_oAdvData.GetPearlCount ();

				string sDesc = m_oTexts.GetLocText ("AdvPopup_PearlNeeded", m_oAdvData.m_uBonusLevelCost.ToString ());
				if (!BonusAvailable) {
						sDesc = m_oTexts.GetLocText ("AdvPopup_MorePearlNeeded") + " " + sDesc;
				}
			
				Rect DescItemPos = new Rect (MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.18f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.3f);
				Rect DescItemPosCast = new Rect (DescItemPos.x + 1, DescItemPos.y + 1, DescItemPos.width, DescItemPos.height);

				GUI.color = Color.black;
				GUI.Label (DescItemPosCast, sDesc, PopupDescStyle);
				GUI.color = Color.white;
				GUI.Label (DescItemPos, sDesc, PopupDescStyle);

				{
						// The first button starts half an item below 40% of the panel height; its
						// label is inset to 13% and 74% wide so the text sits inside the button
						// art.
						Rect FirstItemPos = new Rect (MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 0.5f, PauseItemSize.x, PauseItemSize.y);
						Rect FirstLabelPos = new Rect (MenuGroupSize.x * 0.13f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 0.5f, MenuGroupSize.x * 0.74f, PauseItemSize.y);
						Rect FirstLabelCastPos = new Rect (FirstLabelPos.x + 1, FirstLabelPos.y + 1, FirstLabelPos.width, FirstLabelPos.height);

						// The valid sound plays in both cases; only an affordable bonus leads to
						// the confirm view, which appears on the next pass.
						if (GUI.Button (FirstItemPos, m_oTitleBG)) {
								m_oManager.PlayValidSound ();
								
							if(BonusAvailable){
								m_Confirm = true;
							}
							else{
								m_oManager.PlaySelectSound ();
								m_oManager.OpenPearlBuy ();
							}
						}

						string sString = m_oTexts.GetLocText ("Adv_BuyBonusLevel");
						if (!BonusAvailable) {
								sString = m_oTexts.GetLocText ("Adv_GetMore");
						}

						GUI.color = Color.black;
						GUI.Label (FirstLabelCastPos, sString, PopupButtonStyle);
						GUI.color = Color.white;
						GUI.Label (FirstLabelPos, sString, PopupButtonStyle);

						//Retourner
						Rect v4ItemTextPos = new Rect (MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 2, PauseItemSize.x, PauseItemSize.y);
						Rect v4ItemTextCastPos = new Rect (v4ItemTextPos.x + 1, v4ItemTextPos.y + 1, v4ItemTextPos.width, v4ItemTextPos.height);

					// Escape closes the popup here too, except in the frame in which it was just
					// used to leave the confirm view.
					if (GUI.Button (v4ItemTextPos, m_oTitleBG) || (Input.GetKeyDown (KeyCode.Escape) && Time.frameCount != m_iConfirmLeftFrame)) {
							m_oManager.PlayQuitSound ();
							m_oManager.ClosePopupMenu (true);
					}

						GUI.color = Color.black;
						GUI.Label (v4ItemTextCastPos, m_oTexts.GetLocText ("Game_Resume"), PopupButtonStyle);
						GUI.color = Color.white;
						GUI.Label (v4ItemTextPos, m_oTexts.GetLocText ("Game_Resume"), PopupButtonStyle);
				}
		}

		/// <summary>
		/// The second step: the pearl cost is shown again, OK buys and starts the bonus game, and
		/// Back or Escape returns to the base view.
		/// </summary>
		public void DrawBuyBonusComfirm (Vector2 MenuGroupPos, Vector2 MenuGroupSize, Vector2 PauseItemSize)
		{
				string sDesc = m_oTexts.GetLocText ("AdvPopup_PearlNeeded", m_oAdvData.m_uBonusLevelCost.ToString ());
			
				Rect DescItemPos = new Rect (MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.18f, MenuGroupSize.x * 0.8f, MenuGroupSize.y * 0.3f);
				Rect DescItemPosCast = new Rect (DescItemPos.x + 1, DescItemPos.y + 1, DescItemPos.width, DescItemPos.height);

				GUI.color = Color.black;
				GUI.Label (DescItemPosCast, sDesc, PopupDescStyle);
				GUI.color = Color.white;
				GUI.Label (DescItemPos, sDesc, PopupDescStyle);

				{
						Rect FirstItemPos = new Rect (MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 0.5f, PauseItemSize.x, PauseItemSize.y);
						Rect FirstLabelPos = new Rect (MenuGroupSize.x * 0.13f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 0.5f, MenuGroupSize.x * 0.74f, PauseItemSize.y);
						Rect FirstLabelCastPos = new Rect (FirstLabelPos.x + 1, FirstLabelPos.y + 1, FirstLabelPos.width, FirstLabelPos.height);

						// On OK the popup closes first, then the purchase, the switch to the bonus
						// game and the play record run in that order.
						if (GUI.Button (FirstItemPos, m_oTitleBG)) {
								m_oManager.PlayValidSound ();
								m_oManager.ClosePopupMenu (true);
								m_oAdvData.BuyBonusGame ();
								m_oManager.GoToBonusGame ();
								m_oAdvData.PlayerPlayBonus ();
						}

						GUI.color = Color.black;
						GUI.Label (FirstLabelCastPos, m_oTexts.GetLocText ("MainMenu_Ok"), PopupButtonStyle);
						GUI.color = Color.white;
						GUI.Label (FirstLabelPos, m_oTexts.GetLocText ("MainMenu_Ok"), PopupButtonStyle);

						//Retourner
						Rect v4ItemTextPos = new Rect (MenuGroupSize.x * 0.1f, MenuGroupSize.y * 0.4f + PauseItemSize.y * 2, PauseItemSize.x, PauseItemSize.y);
						Rect v4ItemTextCastPos = new Rect (v4ItemTextPos.x + 1, v4ItemTextPos.y + 1, v4ItemTextPos.width, v4ItemTextPos.height);

						// Clearing m_Confirm sends the next pass to the base view, and the frame
						// stamp keeps that view from treating this same Escape as a close.
						if (GUI.Button (v4ItemTextPos, m_oTitleBG) || Input.GetKeyDown (KeyCode.Escape)) {
								m_oManager.PlayBackSound ();
								m_Confirm = false;
								m_iConfirmLeftFrame = Time.frameCount;
						}

						GUI.color = Color.black;
						GUI.Label (v4ItemTextCastPos, m_oTexts.GetLocText ("MainMenu_Back"), PopupButtonStyle);
						GUI.color = Color.white;
						GUI.Label (v4ItemTextPos, m_oTexts.GetLocText ("MainMenu_Back"), PopupButtonStyle);
				}
		}
}
