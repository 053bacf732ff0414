/*
 * Loads per-character health and social values for levels 0 to 3 from an XML resource, and keeps
 * each character's current level in PlayerPrefs. String ids are mapped to a character by name
 * substring and to a level by digit substring, so the same id string works for both lookups. The
 * getters then read the tables by character and level. Raising a level saves all five levels, and
 * when every character has reached level 3 an achievement message is sent.
 */
using UnityEngine;
using System;
using System.Xml;


public class CharacterCarac : MonoBehaviour 
{	
	/// <summary>
	/// Both tables are indexed [character, level], with five characters and levels 0 to 3.
	/// </summary>
	int[,] HealthCaracs;
	int[,] SocialCaracs;
	int[] PlayerLevel;
	
	public enum Character
	{
		Robert,
		Benjamin,
		Sonia,
		Thomas,
		Stephanie,
	}
	
	
	// Use this for initialization
	void Awake () 
	{
		HealthCaracs = new int[5,4];
		SocialCaracs = new int[5,4];
		PlayerLevel = new int[5];
		string DirPath = "Adventure/Carac";
		TextAsset XMLDefinition = (TextAsset)Resources.Load (DirPath);
		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver keeps the parser from resolving external entities or DTDs.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(XMLDefinition.ToString());
		XmlNodeList BaseNodeList = xmlDoc.ChildNodes;
		foreach (XmlNode Node in BaseNodeList)
		{
			// Walks the children of each top-level node, so each entry element must sit directly
			// under the root.
			foreach (XmlNode ChildNode in Node)
			{
				XmlAttributeCollection Attrib = ChildNode.Attributes;
				string HealthCarac = string.Empty;
				string SocialCarac = string.Empty;
				string Id = string.Empty;
				// Every attribute other than id and Health is read as the social value. An entry
				// without Health or without a third attribute leaves an empty string, which
				// Convert.ToInt32 rejects with a FormatException.
				foreach (XmlAttribute attr in Attrib)
				{
					if (attr.LocalName == "id")
					{
						Id = attr.Value.ToString();
					}
					else if (attr.LocalName == "Health")
					{
						HealthCarac = attr.Value.ToString();
					}
					else
					{
						SocialCarac = attr.Value.ToString();
					}
				}
				AddEntry(Id, Convert.ToInt32(HealthCarac), Convert.ToInt32(SocialCarac));
			}
		}
		// Characters with no saved level start at 0.
		PlayerLevel[(int)Character.Robert] = PlayerPrefs.GetInt("RobertLevel", 0);
		PlayerLevel[(int)Character.Benjamin] = PlayerPrefs.GetInt("BenjaminLevel", 0);
		PlayerLevel[(int)Character.Sonia] = PlayerPrefs.GetInt("SoniaLevel", 0);
		PlayerLevel[(int)Character.Thomas] = PlayerPrefs.GetInt("ThomasLevel", 0);
		PlayerLevel[(int)Character.Stephanie] = PlayerPrefs.GetInt("StephanieLevel", 0);
	}
	
	/// <summary>
	/// Returns 0, which is Robert, when no name matches, and the first matching name wins.
	/// </summary>
	public int IdToIndex(string Id)
	{
		int ReturnValue = 0;
		if (Id.Contains("Robert"))
		{
			ReturnValue = (int)Character.Robert;
		}
		else if (Id.Contains("Benjamin"))
		{
			ReturnValue = (int)Character.Benjamin;
		}
		else if (Id.Contains("Sonia"))
		{
			ReturnValue = (int)Character.Sonia;
		}
		else if (Id.Contains("Thomas"))
		{
			ReturnValue = (int)Character.Thomas;
		}
		else if (Id.Contains("Stephanie"))
		{
			ReturnValue = (int)Character.Stephanie;
		}
		return ReturnValue;
	}
	
	/// <summary>
	/// Checks the digits in order 0 to 3, so an id holding several digits, such as "x10", gives 0,
	/// and one with none also gives 0.
	/// </summary>
	int IdToLevel(string Id)
	{
		int ReturnValue = 0;
		if (Id.Contains("0"))
		{
			ReturnValue = 0;
		}
		else if (Id.Contains("1"))
		{
			ReturnValue = 1;
		}
		else if (Id.Contains("2"))
		{
			ReturnValue = 2;
		}
		else if (Id.Contains("3"))
		{
			ReturnValue = 3;
		}
		return ReturnValue;
	}
	
	void AddEntry(string Id, int Health, int Social)
	{
		int Index = IdToIndex(Id);
		int Level = IdToLevel(Id); 
		HealthCaracs[Index, Level] = Health;
		SocialCaracs[Index, Level] = Social;
	}
	
	public int GetPlayerMaxHealth(Character perso, int Level)
	{
		int CharacterIndex = (int)perso;
		return HealthCaracs[CharacterIndex, Level];
	}
	
	public int GetPlayerMaxHealth(string perso, int Level)
	{
		int CharacterIndex = IdToIndex(perso);
		return HealthCaracs[CharacterIndex, Level];
	}
	
	public int GetPlayerMaxSocial(Character perso, int Level)
	{
		int CharacterIndex = (int)perso;
		return SocialCaracs[CharacterIndex, Level];	
	}
	
	public int GetPlayerMaxSocial(string perso, int Level)
	{
		int CharacterIndex = IdToIndex(perso);
		return SocialCaracs[CharacterIndex, Level];	
	}
	
	/// <summary>
	/// Maps health linearly around 50. Health 100 gives (100-50)/100 = 0.5, times 0.2 = 0.1, plus 1
	/// = 1.1, and health 0 gives 0.9. Dividing by 100F forces float division.
	/// </summary>
	public float GetNormalizeGameModifier(Character perso, int Level)
	{
		int CharacterIndex = (int)perso;
		float NormalizedValue = 1 * (HealthCaracs[CharacterIndex, Level] - 50) / (100F);
		NormalizedValue *= 0.2F;
		NormalizedValue++;
		return NormalizedValue;
	}

	public float GetNormalizeGameModifier(float HealthValue)
	{
		float NormalizedValue = 1 * (HealthValue - 50) / (100F);
		NormalizedValue *= 0.2F;
		NormalizedValue++;
		return NormalizedValue;
	}
	
	public float GetNormalizeGameModifier(string perso, int Level)
	{
		int CharacterIndex = IdToIndex(perso);
		float NormalizedValue = 1 * (HealthCaracs[CharacterIndex, Level] - 50) / (100F);
		NormalizedValue *= 0.2F;
		NormalizedValue++;
		return NormalizedValue;
	}
	
	public int GetPlayerLevel(string perso)
	{
		int CharacterIndex = IdToIndex(perso);
		return PlayerLevel[CharacterIndex];	
	}
	
	/// <summary>
	/// Rewrites all five keys and then calls Save, so every stored level matches the array.
	/// </summary>
	public void SetPlayerLevel(string perso, int Level)
	{
		int CharacterIndex = IdToIndex(perso);
		PlayerLevel[CharacterIndex] = Level;
		PlayerPrefs.SetInt("RobertLevel", PlayerLevel[(int)Character.Robert]);
		PlayerPrefs.SetInt("BenjaminLevel", PlayerLevel[(int)Character.Benjamin]);
		PlayerPrefs.SetInt("SoniaLevel", PlayerLevel[(int)Character.Sonia]);
		PlayerPrefs.SetInt("ThomasLevel", PlayerLevel[(int)Character.Thomas]);
		PlayerPrefs.SetInt("StephanieLevel", PlayerLevel[(int)Character.Stephanie]);
		PlayerPrefs.Save();
	}
	
	public void IncreasePlayerLevel(string perso)
	{
		int CharacterIndex = IdToIndex(perso);
		// Caps levels at 3.
		if (PlayerLevel[CharacterIndex] < 3)
		{
			SetPlayerLevel(perso, PlayerLevel[CharacterIndex] + 1);
		}
		// This check runs on every call, so the message is sent again each time any level is
		// raised while all five are already at 3.
		if (PlayerLevel[(int)Character.Robert] == 3 && 
			PlayerLevel[(int)Character.Benjamin] == 3 && 
			PlayerLevel[(int)Character.Sonia] == 3 && 
			PlayerLevel[(int)Character.Thomas] == 3 && 
			PlayerLevel[(int)Character.Stephanie] == 3)
		{
			uint Achievement = 12u;
			gameObject.SendMessage("UnlockAchievement", Achievement);
		}
	}
}
