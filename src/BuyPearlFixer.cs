/*
 * Adds the pearl counts passed to PearlBuy into a running float total, and sets or clears a sync
 * flag through RestartTJSync and StopTJSync.
 */
using UnityEngine;

public class BuyPearlFixer : MonoBehaviour
{
	float m_ToCreditOnTapJoy = 0;
	float m_LastTapPointSeen = float.PositiveInfinity;
	float m_fMaxDuration;
	bool m_CanTestSync = true;

	public void RestartTJSync()
	{
		m_CanTestSync = true;
	}

	public void StopTJSync()
	{
		m_CanTestSync = false;
	}

	public void PearlBuy(float PearlCount)
	{
		m_ToCreditOnTapJoy += PearlCount;
	}

	public void Update()
	{
	}
} //class BuyPearlFixer
