/*
 * Loads localized strings into a dictionary at Awake and looks them up, with optional format
 * arguments. The XML text asset is chosen by a command-line flag or by the system language. It
 * also picks a GUI skin custom style by lowering the font size until the string's estimated width
 * fits. GameDataRequireStyle sends two notification texts and a style to other components on the
 * same GameObject through SendMessage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;


public class TextManager : MonoBehaviour
{
	
	private Dictionary<string, string> m_LocText;
	
	public enum FontType {
		Survivant = 0,
		EightyBrown = 1,
		EightyOut = 2
	};
	
	public float[] SurvivantSize;
	public float[] EightyBrownSize;
	
	public float Survivant20Size;
	public float Survivant16Size;
	public float Survivant12Size;
	
	public float Eighty30Size;
	public float Eighty16Size;
	public float Eighty12Size;
	
	void Awake()
	{
		//Hard code size;
		Survivant20Size = 17.0f;
		Survivant16Size = 10.5f;
		Survivant12Size = 7.8f;
		
		//Hard code size;
		Eighty30Size = 22.0f;
		Eighty16Size = 17.0f;
		Eighty12Size = 8.0f;
		
		LoadLocalizeText();
	}
	
	
	void LoadLocalizeText()
	{
		string[] CommandLine = null;
		string lang = string.Empty;
		
		CommandLine = System.Environment.GetCommandLineArgs();
		
		if ( CommandLine!= null)
		{
			// The loop does not break, so the last matching flag wins. For example, "-fr" gives
			// "fr" and the resource "Lang/text_fr".
			foreach ( string arg in CommandLine)
			{
				if ( arg == "-fr" || arg == "-dut" || arg == "-en"
					|| arg == "-it" || arg == "-sp")
				{
					lang = arg.Substring(1,arg.Length-1);
				}
			}
		}
		
		m_LocText = new Dictionary<string, string>();
		string resourcesPath = "Lang/text_";
		
		if (lang != string.Empty)
		{
			resourcesPath += lang;
		}
		else
		{
			// Without a flag, the system language picks the suffix, and any unlisted language
			// falls back to "en".
			switch ( Application.systemLanguage )
			{
				case SystemLanguage.French :
					resourcesPath += "fr";
					break;
				case SystemLanguage.Dutch :
					resourcesPath += "dut";
					break;
				case SystemLanguage.Spanish :
					resourcesPath += "sp";
					break;
				case SystemLanguage.Italian :
					resourcesPath += "it";
					break;
				default:
					resourcesPath += "en";
					break;
			}
		}
		TextAsset LocText = (TextAsset)Resources.Load(resourcesPath);
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(LocText.ToString());
		
		// Each child element of the document's top-level nodes becomes one entry. The "id"
		// attribute gives the key, and the value of any other attribute becomes the text, the last
		// one winning. A duplicate id makes Dictionary.Add throw.
		XmlNodeList RootNodeList = doc.ChildNodes;
		foreach( XmlNode parentNode in RootNodeList)
		{
			foreach( XmlNode childNode in parentNode)
			{
				XmlAttributeCollection attributes = childNode.Attributes;
				
				string id = string.Empty;
				string text = string.Empty;
				
				foreach(XmlAttribute attribut_val in attributes)
				{
					if ( attribut_val.LocalName == "id")
					{
						id = attribut_val.Value.ToString();
					}
						else
					{
						text = attribut_val.Value.ToString();
					}
				}
				m_LocText.Add(id, text);
			}
		}
	}
	
	public bool TextExist(string textId)
	{
		return m_LocText.ContainsKey(textId);
	}
	
	public string GetLocText(string textId)
	{
		
		
		string textReturned = string.Empty;
		// TryGetValue sets textReturned to null when the id is missing, so unknown ids return
		// null.
		m_LocText.TryGetValue(textId, out textReturned);
		return textReturned;
	}
	
	
	public string GetLocText(string textId, string Arg0)
	{
		string textReturned = GetLocText(textId);
		// Fills the {0} placeholder, and {1} and {2} in the overloads below, of the stored text.
		textReturned = string.Format(textReturned, Arg0);
		
		return textReturned;
	}

	public string GetLocText(string textId, string Arg0, string Arg1)
	{
		string textReturned = GetLocText(textId);
		textReturned = string.Format(textReturned, Arg0, Arg1);
		
		return textReturned;
	}
	public string GetLocText(string textId, string Arg0, string Arg1, string Arg2)
	{
		string textReturned = GetLocText(textId);
		textReturned = string.Format(textReturned, Arg0, Arg1, Arg2);
		
		return textReturned;
	}
	
	
	public GUIStyle GetStyleForSize(FontType a_eFont, TextAnchor a_eAlign, int a_fStringLength, float a_fMaxSize)
	{
		int computedFont = 0;
		
		switch ( a_eFont)
		{
			case FontType.Survivant :
				computedFont = ComputeSurvivantFontSize(a_fStringLength, a_fMaxSize);
				break;
			case FontType.EightyBrown :
				computedFont = ComputeEightyBrownFontSize(a_fStringLength, a_fMaxSize);
				break;
			default:
				break;
		}
		
		// computedFont is used directly as an index into the skin's custom styles. A Survivant
		// result of 39 needs at least 40 entries. EightyOut takes the default branch and uses
		// index 0.
		GUIStyle style = new GUIStyle( GUI.skin.customStyles[computedFont]);
		style.alignment = a_eAlign;
		
		return style;
	}
	
	int ComputeSurvivantFontSize(int a_fStringLength, float a_fMaxSize)
	{
		int maxFont = 39;
		int minFont = 31;
		int index = 0;
		
		// SurvivantSize[0] is the factor for size 39, [1] for 38, and so on. The first size whose
		// length times factor fits is returned. If 32 still does not fit, 31 is returned
		// unchecked. For length 10, max 50 and factors 6 then 5: 60 > 50, then 50 <= 50, so the
		// result is 38.
		while ( maxFont > minFont)
		{
			float ComputedSize = a_fStringLength * SurvivantSize[index];
			if ( ComputedSize <= a_fMaxSize)
			{
				return maxFont;
			}
			else
			{
				maxFont --;
				index ++;
			}
		}
		return maxFont;
	}
	
	int ComputeEightyBrownFontSize(int a_fStringLength, float a_fMaxSize)
	{
		int maxFont = 30;
		int minFont = 25;
		int index = 0;
		
		// Same search from 30 down to 25, using one EightyBrownSize factor per size.
		while ( maxFont > minFont)
		{
			float ComputedSize = a_fStringLength * EightyBrownSize[index];
			if ( ComputedSize <= a_fMaxSize)
			{
				return maxFont;
			}
			else
			{
				maxFont --;
				index ++;
			}
		}
		return maxFont;
	}
	
	//Hack to quickly find if GUI Text is a notification
	public void GameDataRequireStyle()
	{
		// The style is sized for a 16-character string in 37.5% of the screen width, for example
		// 720 pixels on a 1920-wide screen.
		GUIStyle notifGameDataStyle = GetStyleForSize(FontType.Survivant, TextAnchor.MiddleCenter, 16, Screen.width*0.5f * 0.75f);
		string notifUnlockText = GetLocText("Ach_Unlock");
		string notifObjText = GetLocText("Ach_ObjComplete");
	
		// SendMessage calls the method with this name on every component of this GameObject. With
		// the default options, it logs an error if no component receives it.
		gameObject.SendMessage("RecieveTextFromTextManager",
							notifUnlockText);
		
		gameObject.SendMessage("RecieveTextFromTextManagerObj",
							notifObjText);
		
		gameObject.SendMessage("RecieveStyleFromTextManager",
							notifGameDataStyle);
	}
}
