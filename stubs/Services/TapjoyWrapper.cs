// Stand-in for the Tapjoy offer-wall SDK wrapper (not the service): keeps a tap-points balance that only the game's own award/spend calls change; the offer wall and featured app are flags that stay open until closed (the featured app by a click); no offer is ever completed.
using UnityEngine;

// The component of the "TapjoyManager" GameObject.
public class TapjoyWrapper : MonoBehaviour
{
	// The balance the offer network would keep for the player; it outlives scenes, as a server's would.
	public static int TapPoints;
	public static int OfferWallShowCount;

	private bool m_OfferWallOpen;
	private bool m_FeatAppOpen;
	private bool m_FeatAppRequested;
	private bool m_WaitingForSplash;

	public bool isOfferWallOpen()
	{
		return m_OfferWallOpen;
	}

	public bool isFeatAppOpen()
	{
		return m_FeatAppOpen;
	}

	// Message from MainMenuScript's offer button; the wall stays open until CloseOfferWall.
	public void ShowOffers()
	{
		m_OfferWallOpen = true;
		OfferWallShowCount++;
		Debug.Log("[Tapjoy stand-in] offer wall open");
	}

	// What the player closing the wall would do (called by a test or the host).
	public void CloseOfferWall()
	{
		m_OfferWallOpen = false;
	}

	// Messages from MainMenuScript.Start: the featured app opens on a later frame, after the splash, and a click closes it.
	public void DisplayFeatureApp()
	{
		m_FeatAppRequested = true;
	}

	public void DontDisplayFeatureApp()
	{
		m_FeatAppRequested = false;
	}

	public void WaitForSplashScreen()
	{
		m_WaitingForSplash = true;
	}

	public void SplashDone()
	{
		m_WaitingForSplash = false;
	}

	void Update()
	{
		if (m_FeatAppRequested && !m_WaitingForSplash)
		{
			m_FeatAppRequested = false;
			m_FeatAppOpen = true;
			Debug.Log("[Tapjoy stand-in] featured app open");
		}
	}

	// The featured app covers the screen: the player's next click or touch closes it as it is
	// released, after the frame's scripts have seen it open.
	void LateUpdate()
	{
		if (m_FeatAppOpen && Input.GetMouseButtonUp(0))
		{
			m_FeatAppOpen = false;
			Debug.Log("[Tapjoy stand-in] featured app closed");
		}
	}

	// Message from MainMenuScript: reports the balance to GameData.UpdateTapjoyCounter(int).
	public void UpdateTapjoyCounter()
	{
		ReportBalance();
	}

	public void AwardTapPoints(int points)
	{
		if (points > 0)
		{
			TapPoints += points;
		}
	}

	public void TryAddTapPoints(int points)
	{
		AwardTapPoints(points);
	}

	public void SpendTapPoint(int points)
	{
		if (points > 0)
		{
			TapPoints = Mathf.Max(0, TapPoints - points);
		}
	}

	// Called by PurchasePopup.Close with an empty string: adds nothing, reports the balance.
	public void CurrencyEarned(string amount)
	{
		ReportBalance();
	}

	private void ReportBalance()
	{
		GameObject gameData = GameObject.Find("GameData");
		if (gameData != null)
		{
			gameData.SendMessage("UpdateTapjoyCounter", TapPoints);
		}
	}

	public static void ResetForTest()
	{
		TapPoints = 0;
		OfferWallShowCount = 0;
	}
}
