/*
 * Holds the day-event schedule and event pools, loaded once from the Adventure/DayEvent XML
 * resource. Initialize parses the file into four fixed events from SpecialEvents and two arrays
 * from GoodEvents and BadEvents, each entry built by CreateEvent from a node's attributes.
 * GetDayEventForDay looks up the day's DayEventType in m_EventChronologie and returns the matching
 * fixed event or a random good or bad one. Initialize must run before any lookup.
 */
using UnityEngine;
using System.Xml;

public class DayEventManager : MonoBehaviour 
{
	public enum DayEventType
	{
		Good,
		Bad,
		FirstComfort,
		FirstImmunity,
		MergeTeam,
		FinalDay,
	}

	/// <summary>
	/// FireOff is the first member and so the enum's default: a DayEvent left at default carries
	/// FireOff, while CreateEvent starts explicitly from None.
	/// </summary>
	public enum DayEventSpecialEvent
	{
		FireOff,
		FireReduce,
		HutDestroy,
		PearlGain,
		ActionGain,
		None,
	}
	
	public struct DayEvent
	{
		public string m_EventID;
		public string m_EventText;
		public string m_EventParam1;
		public string m_EventParam2;
		public string m_EventParam3;
		public int m_HealthModifier;
		public int m_SocialModifier;
		public int m_TeamModifier;
		public DayEventSpecialEvent m_SpecialEvent;
		/// <summary>
		/// Signed number taken from the SpecialEvent text for FireReduce, PearlGain and ActionGain;
		/// 0 for the other effects.
		/// </summary>
		public int m_SpecialEventVariaton;

		public DayEvent(string a_EventID, 
		                string a_EventText,
		                string a_EventParam1,
		                string a_EventParam2,
		                string a_EventParam3,
		                int a_HealthModifier,
		                int a_SocialModifier,
		                int a_TeamModifier,
		                DayEventSpecialEvent a_SpecialEvent,
		                int a_SpecialEventVariaton)
		{
			m_EventID = a_EventID;
			m_EventText = a_EventText;
			m_EventParam1 = a_EventParam1;
			m_EventParam2 = a_EventParam2;
			m_EventParam3 = a_EventParam3;
			m_HealthModifier = a_HealthModifier;
			m_SocialModifier = a_SocialModifier;
			m_TeamModifier = a_TeamModifier;
			m_SpecialEvent = a_SpecialEvent;
			m_SpecialEventVariaton = a_SpecialEventVariaton;
		}
		
		/// <summary>
		/// Overwrites all fields in place; the loaders call it on fields and array elements, which
		/// are variables, so the stored struct itself changes.
		/// </summary>
		public void CopyEvent(DayEvent a_OtherEvent)
		{
			m_EventID = a_OtherEvent.m_EventID;
			m_EventText = a_OtherEvent.m_EventText;
			m_EventParam1 = a_OtherEvent.m_EventParam1;
			m_EventParam2 = a_OtherEvent.m_EventParam2;
			m_EventParam3 = a_OtherEvent.m_EventParam3;
			m_HealthModifier = a_OtherEvent.m_HealthModifier;
			m_SocialModifier = a_OtherEvent.m_SocialModifier;
			m_TeamModifier = a_OtherEvent.m_TeamModifier;
			m_SpecialEvent = a_OtherEvent.m_SpecialEvent;
			m_SpecialEventVariaton = a_OtherEvent.m_SpecialEventVariaton;
		}
	}
	
	/// <summary>
	/// Public, so Unity serializes it; this class only reads it, with index 0 holding day 1.
	/// </summary>
	public DayEventType[] m_EventChronologie;
	
	private DayEvent[] m_AllBadEvent;
	private DayEvent[] m_AllGoodEvent;
	
	private DayEvent m_FirstComfortEvent;
	private DayEvent m_FirstImmunityEvent;
	private DayEvent m_MergeTeamEvent;
	private DayEvent m_FinalDayEvent;
	
	public void Initialize()
	{
		//======== LOADING FROM XML ==========
		LoadEventFromXml();
	}
	
	public DayEvent GetDayEventForDay(int a_Day)
	{
		DayEvent result = new DayEvent();
		// Days are 1-based: day 3 reads element 2, and a day of 0 or past the array's Length
		// throws.
		switch (m_EventChronologie[a_Day - 1])
		{
			case DayEventType.Good:
				result = GetRandomGoodEvent();
				break;
			case DayEventType.Bad:
				result = GetRandomBadEvent();
				break;
			case DayEventType.FirstComfort:
				result = m_FirstComfortEvent;
				break;
			case DayEventType.FirstImmunity:
				result = m_FirstImmunityEvent;
				break;
			case DayEventType.MergeTeam:
				result = m_MergeTeamEvent;
				break;
			case DayEventType.FinalDay:
				result = m_FinalDayEvent;
				break;
		}
		return result;
	}
	
	public DayEventType GetEventDayType(int Day)
	{
		return m_EventChronologie[Day - 1];
	}
	
	//========= READING FROM XML =========
	private void LoadEventFromXml()
	{
		string xmlFilePath = "Adventure/DayEvent";
		
		TextAsset xmlRaw = (TextAsset)Resources.Load(xmlFilePath);
		
		XmlDocument doc = new XmlDocument();
		// A null resolver stops the parser from fetching external resources such as DTDs or
		// entities.
		doc.XmlResolver = null;
		doc.LoadXml(xmlRaw.ToString());
		
		// Top-level nodes can include the XML declaration; iterating each one's children reaches
		// the section elements under the root, and unknown section names are skipped.
		XmlNodeList rootTextNodes = doc.ChildNodes;
		
		foreach (XmlNode rootNode in rootTextNodes)
		{
			foreach (XmlNode node in rootNode)
			{
				if (node.LocalName == "SpecialEvents")
				{
					LoadSpecialEvents(node);
				}
				else if (node.LocalName == "GoodEvents")
				{
					LoadGoodEvents(node);
				}
				else if (node.LocalName == "BadEvents")
				{
					LoadBadEvents(node);
				}
			}
		}
	}
	
	private void LoadSpecialEvents(XmlNode a_Root)
	{
		foreach (XmlNode node in a_Root)
		{
			XmlAttributeCollection attributes = node.Attributes;
			// Tags other than these four are ignored; a tag missing from the file leaves its event
			// at default, with null strings, zero modifiers and FireOff.
			if (node.LocalName == "FirstComfort")
			{
				m_FirstComfortEvent.CopyEvent(CreateEvent(attributes));
			}
			else if (node.LocalName == "FirstImmunity")
			{
				m_FirstImmunityEvent.CopyEvent(CreateEvent(attributes));
			}
			else if (node.LocalName == "MergeEvent")
			{
				m_MergeTeamEvent.CopyEvent(CreateEvent(attributes));
			}
			else if (node.LocalName == "FinalEvent")
			{
				m_FinalDayEvent.CopyEvent(CreateEvent(attributes));
			}
		}
	}
	
	private void LoadGoodEvents(XmlNode a_Root)
	{
		int cpt = 0;
		// Sized from the child count and filled in order, one slot per child; a later GoodEvents
		// section replaces the whole array.
		m_AllGoodEvent = new DayEvent[a_Root.ChildNodes.Count];
		foreach (XmlNode child in a_Root)
		{
			XmlAttributeCollection attributes = child.Attributes;
			// Array elements are variables, so CopyEvent fills the stored element rather than a
			// copy.
			m_AllGoodEvent[cpt].CopyEvent(CreateEvent(attributes));
			cpt++;
		}
	}
	
	private void LoadBadEvents(XmlNode a_Root)
	{
		int cpt = 0;
		m_AllBadEvent = new DayEvent[a_Root.ChildNodes.Count];
		foreach (XmlNode child in a_Root)
		{
			XmlAttributeCollection attributes = child.Attributes;
			m_AllBadEvent[cpt].CopyEvent(CreateEvent(attributes));
			cpt++;
		}
	}
	
	/// <summary>
	/// Unknown attribute names are ignored and missing ones keep the defaults below, so an event
	/// with no SpecialEvent attribute gets None and variation 0.
	/// </summary>
	private DayEvent CreateEvent(XmlAttributeCollection a_EventAttributes)
	{
		string id = string.Empty;
		string txt = string.Empty;
		string param1 = string.Empty;
		string param2 = string.Empty;
		string param3 = string.Empty;
		int healthModifier = 0;
		int socialModifier = 0;
		int teamModifier = 0;
		int specialEventVariaton = 0;
		DayEventSpecialEvent specialEvent = DayEventSpecialEvent.None;
		
		foreach (XmlAttribute attribute in a_EventAttributes)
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
			else if(attribute.LocalName == "Health")
			{
				healthModifier = System.Convert.ToInt32(attribute.Value.ToString());
			}
			else if(attribute.LocalName == "Social")
			{
				socialModifier = System.Convert.ToInt32(attribute.Value.ToString());
			}
			else if(attribute.LocalName == "Team")
			{
				teamModifier = System.Convert.ToInt32(attribute.Value.ToString());
			}
			else if(attribute.LocalName == "SpecialEvent")
			{
				string text = attribute.Value.ToString();
				// Tested with Contains in this order, so the effect name may sit anywhere in the
				// text. For FireReduce, PearlGain and ActionGain the name is removed and the rest
				// parsed: "FireReduce2" gives 2, "ActionGain-1" gives -1, and a non-integer
				// remainder throws FormatException. Text matching none leaves None.
				if (text.Contains("FireOff"))
				{
					specialEvent = DayEventSpecialEvent.FireOff;
				}
				else if (text.Contains("FireReduce"))
				{
					specialEvent = DayEventSpecialEvent.FireReduce;
					text = text.Replace("FireReduce",string.Empty);
					specialEventVariaton = System.Convert.ToInt32(text);
				}
				else if (text.Contains("HutDestroy"))
				{
					specialEvent = DayEventSpecialEvent.HutDestroy;
				}
				else if (text.Contains("PearlGain"))
				{
					specialEvent = DayEventSpecialEvent.PearlGain;
					text = text.Replace("PearlGain",string.Empty);
					specialEventVariaton = System.Convert.ToInt32(text);
				}
				else if (text.Contains("ActionGain"))
				{
					specialEvent = DayEventSpecialEvent.ActionGain;
					text = text.Replace("ActionGain",string.Empty);
					specialEventVariaton = System.Convert.ToInt32(text);
				}
			}
		}
		
		return new DayEvent(id, txt, param1, param2, param3, healthModifier, socialModifier, teamModifier, specialEvent, specialEventVariaton);
	}
	
	private DayEvent GetRandomGoodEvent()
	{
		// Integer Random.Range excludes the upper bound, so each index from 0 to Length - 1 is
		// equally likely; the pool must not be empty.
		int rand = Random.Range(0, m_AllGoodEvent.Length);
		
		return m_AllGoodEvent[rand];
	}
	
	private DayEvent GetRandomBadEvent()
	{
		int rand = Random.Range(0, m_AllBadEvent.Length);
		
		return m_AllBadEvent[rand];
	}
}
