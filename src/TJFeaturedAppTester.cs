/*
 * Polls the TapjoyManager's TapjoyWrapper each frame. Once the featured app is seen open, or
 * SetFeatAppOpen is called, it waits at least 50 frames, then sends FeatAppIsClose to this
 * GameObject as soon as the app reports closed.
 */
using UnityEngine;

public class TJFeaturedAppTester : MonoBehaviour
{
	int timer;
	private TapjoyWrapper m_TJWrapper;
	private bool m_bNeedClose;
	
	void Awake()
	{
		if (GameObject.Find ("TapjoyManager") == null)
			return;
		m_TJWrapper=GameObject.Find("TapjoyManager").GetComponent<TapjoyWrapper>();
		m_bNeedClose = false;
	}
	
	void Update()
	{
		if (!m_TJWrapper)
			return;
		
		if(m_bNeedClose)
		{
			timer++;
			if(timer>=50)
			{
				if(!m_TJWrapper.isFeatAppOpen())
				{
					m_bNeedClose = false;
					timer = 0;
					gameObject.SendMessage("FeatAppIsClose");
				}
			}
		}
		else
		{
			if(m_TJWrapper.isFeatAppOpen())
			{
				m_bNeedClose= true;
			}
		}
	}
	
	void SetFeatAppOpen()
	{
		m_bNeedClose = true;
	}
}
