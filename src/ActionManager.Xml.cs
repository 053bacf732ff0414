using UnityEngine;
using System.Xml;

public partial class ActionManager : MonoBehaviour 
{
	/// <summary>
	/// Reads every action element under the root of the resource at a_Path and fills the pool of
	/// that type with them, in file order.
	/// </summary>
	private void LoadActionsFromXml(ActionType a_Type, string a_Path)
	{
		TextAsset xmlRaw = (TextAsset)Resources.Load(a_Path);
		
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xmlRaw.ToString());
		
		XmlNodeList actionNodes = doc.DocumentElement.SelectNodes("*");
		ActionDesc[] actions = new ActionDesc[actionNodes.Count];
		int cpt = 0;
		foreach (XmlNode node in actionNodes)
		{
			actions[cpt] = CreateAction(node);
			cpt++;
		}
		
		switch (a_Type)
		{
			case ActionType.FoodGood:
				m_AllFoodGoodAction = actions;
				break;
			case ActionType.FoodBad:
				m_AllFoodBadAction = actions;
				break;
			case ActionType.Adventure:
				m_AllAdventureAction = actions;
				break;
			case ActionType.Strategy:
				m_AllStrategyAction = actions;
				break;
			case ActionType.Wood:
				m_AllWoodAction = actions;
				break;
		}
	}
}
