/*
 * Loads five pools of actions from XML resources and hands out a random action from a pool on
 * request. Initialize passes each ActionType with its resource path to LoadActionsFromXml, and
 * each Get method routes through GetRandomActionOfType, which picks an element of the matching
 * array. CreateAction turns one XML node into an ActionDesc: the node's own attributes give its
 * text and target score, and its child nodes give the good and bad results. Initialize has to run
 * before any Get call, since selection reads the arrays.
 */
using UnityEngine;
using System.Xml;

public partial class ActionManager : MonoBehaviour 
{
	/// <summary>
	/// None has no array and no case in GetRandomActionOfType, so asking for it returns a default
	/// ActionDesc with null strings and zeros.
	/// </summary>
	public enum ActionType
	{
		FoodGood,
		FoodBad,
		Adventure,
		Strategy,
		Wood,
		None,
	}
	public struct ActionDesc
	{
		/// <summary>
		/// Effect of one outcome of an action: text fields plus signed changes to health, social
		/// and team.
		/// </summary>
		public struct ActionResult
		{
			public string m_EventID;
			public string m_EventText;
			public string m_EventParam1;
			public string m_EventParam2;
			public string m_EventParam3;
			public int m_HealthModifier;
			public int m_SocialModifier;
			public int m_TeamModifier;
			public ActionResult(string Id,
			                 string txt,
			                 string param1,
			                 string param2,
			                 string param3,
			                 int health,
			                 int social,
			                 int team)
			{
				m_EventID = Id;
				m_EventText = txt;
				m_EventParam1 = param1;
				m_EventParam2 = param2;
				m_EventParam3 = param3;
				m_HealthModifier = health;
				m_SocialModifier = social;
				m_TeamModifier = team;
			}
			
			/// <summary>
			/// Overwrites every field with the other result's values; as a struct method it mutates
			/// the variable it is called on, which is how CopyAction can update m_GoodResult and
			/// m_BadResult in place.
			/// </summary>
			public void CopyActionResult(ActionResult a_Other)
			{
				m_EventID = a_Other.m_EventID;
				m_EventText = a_Other.m_EventText;
				m_EventParam1 = a_Other.m_EventParam1;
				m_EventParam2 = a_Other.m_EventParam2;
				m_EventParam3 = a_Other.m_EventParam3;
				m_HealthModifier = a_Other.m_HealthModifier;
				m_SocialModifier = a_Other.m_SocialModifier;
				m_TeamModifier = a_Other.m_TeamModifier;
			}
		}
		public string m_EventID;
		public string m_EventText;
		public string m_EventParam1;
		public string m_EventParam2;
		public string m_EventParam3;
		/// <summary>
		/// Read from the TargetScore attribute by GetTargetScore; 0 when the XML gives none.
		/// </summary>
		public int m_TargetScore;
		public ActionResult m_GoodResult;
		public ActionResult m_BadResult;
		public ActionDesc(string Id,
		                  string txt,
		                  string param1,
		                  string param2,
		                  string param3,
		                  int score,
		                  ActionResult GoodRes,
		                  ActionResult BadRes)
		{
			m_EventID = Id;
			m_EventText = txt;
			m_EventParam1 = param1;
			m_EventParam2 = param2;
			m_EventParam3 = param3;
			m_TargetScore = score;
						
			// Each result field is given a default first because a struct field must be definitely
			// assigned before a method can be called on it; the copy then makes it equal to the
			// argument.
			m_GoodResult = new ActionResult();
			m_GoodResult.CopyActionResult(GoodRes);
			m_BadResult = new ActionResult();
			m_BadResult.CopyActionResult(BadRes);
		}
		
		/// <summary>
		/// Copies every field, including both nested results field by field.
		/// </summary>
		public void CopyAction(ActionDesc a_OtherAction)
		{
			m_EventID = a_OtherAction.m_EventID;
			m_EventText = a_OtherAction.m_EventText;
			m_EventParam1 = a_OtherAction.m_EventParam1;
			m_EventParam2 = a_OtherAction.m_EventParam2;
			m_EventParam3 = a_OtherAction.m_EventParam3;
			m_TargetScore = a_OtherAction.m_TargetScore;
			m_GoodResult.CopyActionResult(a_OtherAction.m_GoodResult);
			m_BadResult.CopyActionResult(a_OtherAction.m_BadResult);
		}
	}
	
	/// <summary>
	/// One array per ActionType except None; GetRandomActionOfType indexes the one matching the
	/// requested type.
	/// </summary>
	private ActionDesc[] m_AllFoodGoodAction;
	private ActionDesc[] m_AllFoodBadAction;
	private ActionDesc[] m_AllAdventureAction;
	private ActionDesc[] m_AllStrategyAction;
	private ActionDesc[] m_AllWoodAction;
	
	public void Initialize()
	{
		//======== LOADING FROM XML ==========
		LoadFoodGoodActionsFromXml();
		LoadFoodBadActionsFromXml();
		LoadAdventureActionsFromXml();
		LoadStrategyActionsFromXml();
		LoadWoodActionsFromXml();
	}
	
	public ActionDesc GetFoodGoodAction()
	{
		return GetRandomActionOfType(ActionType.FoodGood);
	}
	
	public ActionDesc GetFoodBadAction()
	{
		return GetRandomActionOfType(ActionType.FoodBad);
	}
	
	public ActionDesc GetAdventureAction()
	{
		return GetRandomActionOfType(ActionType.Adventure);
	}
	
	public ActionDesc GetStrategyAction()
	{
		return GetRandomActionOfType(ActionType.Strategy);
	}
	
	public ActionDesc GetWoodAction()
	{
		return GetRandomActionOfType(ActionType.Wood);
	}
	
	/// <summary>
	/// Unity's integer Random.Range excludes its upper bound, so rand runs from 0 to Length - 1;
	/// for an array of 4, rand is 0, 1, 2 or 3 with equal odds. Each array must hold at least one
	/// action, since Random.Range(0, 0) returns 0 and indexing an empty array throws.
	/// </summary>
	private ActionDesc GetRandomActionOfType(ActionType a_Type)
	{
		// Returned unchanged only when a_Type has no case below, such as None.
		ActionDesc result = new ActionDesc();
		
		int rand = 0;
		switch(a_Type)
		{
			case ActionType.FoodGood:
				rand = Random.Range(0, m_AllFoodGoodAction.Length);
				result = m_AllFoodGoodAction[rand];
				break;
			case ActionType.FoodBad:
				rand = Random.Range(0, m_AllFoodBadAction.Length);
				result = m_AllFoodBadAction[rand];
				break;
			case ActionType.Adventure:
				rand = Random.Range(0, m_AllAdventureAction.Length);
				result = m_AllAdventureAction[rand];
				break;
			case ActionType.Strategy:
				rand = Random.Range(0, m_AllStrategyAction.Length);
				result = m_AllStrategyAction[rand];
				break;
			case ActionType.Wood:
				rand = Random.Range(0, m_AllWoodAction.Length);
				result = m_AllWoodAction[rand];
				break;
		}
		
		return result;
	}
	
	//========= READING FROM XML =========
	private void LoadFoodGoodActionsFromXml()
	{
		LoadActionsFromXml(ActionType.FoodGood, "Adventure/FoodGood");
	}
	
	private void LoadFoodBadActionsFromXml()
	{
		LoadActionsFromXml(ActionType.FoodBad, "Adventure/FoodBad");
	}
	
	private void LoadAdventureActionsFromXml()
	{
		LoadActionsFromXml(ActionType.Adventure, "Adventure/Adventure");
	}
	
	private void LoadStrategyActionsFromXml()
	{
		LoadActionsFromXml(ActionType.Strategy, "Adventure/Strategy");
	}
	
	private void LoadWoodActionsFromXml()
	{
		LoadActionsFromXml(ActionType.Wood, "Adventure/Wood");
	}
	
	/// <summary>
	/// Builds one action from an XML node. For a node with children GoodResult Health="5" and
	/// BadResult Health="-3", goodRes gets health 5 and badRes health -3, while id, text, params
	/// and score come from the node itself.
	/// </summary>
	private ActionDesc CreateAction(XmlNode xmlNode)
	{
		string id  = string.Empty;
		string txt = string.Empty;
		string param1 = string.Empty;
		string param2 = string.Empty;
		string param3 = string.Empty;
		ReadNodeTextDesc(xmlNode, ref id, ref txt, ref param1, ref param2, ref param3);
		int score = GetTargetScore(xmlNode);
		
		ActionDesc.ActionResult goodRes = new ActionDesc.ActionResult();
		ActionDesc.ActionResult badRes = new ActionDesc.ActionResult();
		
		// Any child whose name is not GoodResult fills badRes, whatever its name; if two children
		// map to the same result the last one read wins, and a result with no child stays default
		// with null strings and zeros.
		foreach (XmlNode child in xmlNode)
		{
			// Reset for each child so a value missing on one child is not carried over from the
			// previous one; absent text ends up as string.Empty and absent modifiers as 0.
			string idModif = string.Empty;
			string txtModif = string.Empty;
			string param1Modif = string.Empty;
			string param2Modif = string.Empty;
			string param3Modif = string.Empty;
			int health = 0;
			int social = 0;
			int team = 0;
			ReadNodeTextDesc(child, ref idModif, ref txtModif, ref param1Modif, ref param2Modif, ref param3Modif);
			ReadNodeModifier(child, ref health, ref social, ref team);
			
			if (child.LocalName == "GoodResult")
			{
				goodRes = new ActionDesc.ActionResult(idModif, txtModif, param1Modif, param2Modif, param3Modif, health, social, team);
			}
			else
			{
				badRes = new ActionDesc.ActionResult(idModif, txtModif, param1Modif, param2Modif, param3Modif, health, social, team);
			}
		}
		
		return new ActionDesc(id, txt, param1, param2, param3, score, goodRes, badRes);
	}
	
	/// <summary>
	/// Matches attribute names exactly and case-sensitively; unknown names are ignored and
	/// unmatched ref arguments are left untouched, so the caller's initial values act as defaults.
	/// </summary>
	private void ReadNodeTextDesc(XmlNode xmlNode, ref string id, ref string txt, ref string param1, ref string param2, ref string param3)
	{
		XmlAttributeCollection nodeAttributes = xmlNode.Attributes;
		foreach (XmlAttribute attribute in nodeAttributes)
		{
			if (attribute.LocalName == "EventId")
			{
				id = attribute.Value.ToString();
			}
			else if (attribute.LocalName == "EventText")
			{
				txt = attribute.Value.ToString();
			}
			else if (attribute.LocalName == "EventParam1")
			{
				param1 = attribute.Value.ToString();
			}
			else if (attribute.LocalName == "EventParam2")
			{
				param2 = attribute.Value.ToString();
			}
			else if (attribute.LocalName == "EventParam3")
			{
				param3 = attribute.Value.ToString();
			}
		}
	}
	
	/// <summary>
	/// Same pattern for the three signed modifiers; Convert.ToInt32 parses "-4" as -4 but throws
	/// FormatException on a value such as "4.5".
	/// </summary>
	private void ReadNodeModifier(XmlNode xmlNode, ref int health, ref int social, ref int team)
	{
		XmlAttributeCollection nodeAttributes = xmlNode.Attributes;
		foreach (XmlAttribute attribute in nodeAttributes)
		{
			if (attribute.LocalName == "Health")
			{
				health = System.Convert.ToInt32(attribute.Value.ToString());
			}
			else if (attribute.LocalName == "Social")
			{
				social = System.Convert.ToInt32(attribute.Value.ToString());
			}
			else if (attribute.LocalName == "Team")
			{
				team = System.Convert.ToInt32(attribute.Value.ToString());
			}
		}
	}

	/// <summary>
	/// Returns the first TargetScore attribute as an integer, or 0 when the node has none.
	/// </summary>
	private int GetTargetScore(XmlNode xmlNode)
	{
		XmlAttributeCollection nodeAttributes = xmlNode.Attributes;
		foreach (XmlAttribute attribute in nodeAttributes)
		{
			if (attribute.LocalName == "TargetScore")
			{
				return System.Convert.ToInt32(attribute.Value.ToString());
			}
		}
		
		return 0;
	}
}
