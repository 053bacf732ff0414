/*
 * At startup, shows either the real water and post objects or their fake replacements, depending
 * on QualityManagement.CheckQuality. The fake ones are forced on two named device models.
 */
using UnityEngine;

public class ManageWater : MonoBehaviour
{
	public GameObject m_RealWater = null;
	public GameObject m_RealPost = null;
	public GameObject m_FakeWaterPlaneA = null;
    public GameObject m_FakeWaterPlaneB = null;
    public GameObject m_FakePost = null;
	
	void Start()
	{
		bool lQualityHigh = QualityManagement.CheckQuality();
		
		if(SystemInfo.deviceModel.Contains("Nexus One") || SystemInfo.deviceModel.Contains("Nexus S"))
		{
			lQualityHigh = false;	
		}
		// Real Water
		if(lQualityHigh)
		{
			m_FakeWaterPlaneA.active = false;
			m_FakeWaterPlaneB.active = false;
            // The post pair is switched only when m_FakePost is assigned, and m_RealPost must then
            // be set too.
            if (m_FakePost != null)
            {
                m_FakePost.active = false;
                m_RealPost.active = true;
            }
			m_RealWater.active = true;
		}
		else	// Fake Water instead of real one
		{
			m_FakeWaterPlaneA.active = true;
            m_FakeWaterPlaneB.active = true;
            if (m_FakePost != null)
            {
                m_FakePost.active = true;
                m_RealPost.active = false;
            }
			m_RealWater.active = false;	
		}
	}
}
