/*
 * Watches the Tapjoy offer wall and sends OfferWallIsClose to its own game object once the wall,
 * after being seen open, closes again.
 */
using UnityEngine;

public class TJOfferWallTester : MonoBehaviour {
	
	private TapjoyWrapper m_TJWrapper;
	private bool m_bNeedClose = false;
	private bool m_bSeenOpen = false;
	
	// Use this for initialization
	void Awake () 
	{
		if(GameObject.Find("TapjoyManager"))
		{
			m_TJWrapper = GameObject.Find("TapjoyManager").GetComponent<TapjoyWrapper>();
			m_bNeedClose = false;
		}
	}

	void Update () 
	{
		if(!m_TJWrapper)
		{
			return;
		}
		
		if(m_bNeedClose)
		{
			if(m_TJWrapper.isOfferWallOpen())
			{
				m_bSeenOpen = true;
			}
			else if(m_bSeenOpen)
			{
				m_bNeedClose = false;
				m_bSeenOpen = false;
				this.gameObject.SendMessage("OfferWallIsClose");
			}
		}
		else
		{
			if(m_TJWrapper.isOfferWallOpen())
			{
				m_bNeedClose = true;
				m_bSeenOpen = true;
			}
		}
	}
	
	/// <summary>
	/// Arms the check early; the message still waits until the wall has been seen open, then
	/// closed.
	/// </summary>
	private void SetOfferWallOpen()
	{
		m_bNeedClose = true;
		m_bSeenOpen = false;
	}
}
