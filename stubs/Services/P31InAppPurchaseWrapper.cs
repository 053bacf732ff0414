// Stand-in for the Prime31 in-app billing wrapper (not a store): takes no payment; every purchase answers PurchaseFailed.
using System.Collections.Generic;
using UnityEngine;

public class P31InAppPurchaseWrapper : MonoBehaviour
{
	// Placeholder price labels sent with PriceReceived (no more than the popup's NB_PRODUCTS).
	public static string[] Prices = new string[] { "0.99", "1.99", "3.99", "7.99", "49.99" };

	// Product index of every PurchaseProduct call, in order.
	public static readonly List<int> PurchaseRequests = new List<int>();

	private GameObject m_Target;
	private readonly List<string> m_PendingNames = new List<string>();
	private readonly List<object> m_PendingArgs = new List<object>();

	// The answers go by SendMessage to callbackTarget (PurchasePopup's object).
	public void InitWrapper(GameObject callbackTarget)
	{
		m_Target = callbackTarget;
		ClearPending();
		Answer("BillingSupported", true);
		Answer("PriceReceived", (string[])Prices.Clone());
	}

	public void StopCallbacks()
	{
		m_Target = null;
		ClearPending();
	}

	public void PurchaseProduct(int productIndex, int quantity)
	{
		PurchaseRequests.Add(productIndex);
		Answer("PurchaseFailed", "Stand-in store: no payment can be made");
	}

	// Answers are sent on the next frame, as a store's arrive later: the popup sets its waiting
	// state right after each call, which would overwrite an answer sent during the call.
	void Update()
	{
		if (m_PendingNames.Count == 0)
		{
			return;
		}
		string[] names = m_PendingNames.ToArray();
		object[] args = m_PendingArgs.ToArray();
		ClearPending();
		for (int i = 0; i < names.Length; i++)
		{
			if (m_Target == null)
			{
				return;
			}
			if (args[i] == null)
			{
				m_Target.SendMessage(names[i]);
			}
			else
			{
				m_Target.SendMessage(names[i], args[i]);
			}
		}
	}

	private void Answer(string message, object arg)
	{
		m_PendingNames.Add(message);
		m_PendingArgs.Add(arg);
	}

	private void ClearPending()
	{
		m_PendingNames.Clear();
		m_PendingArgs.Clear();
	}

	public static void ResetForTest()
	{
		PurchaseRequests.Clear();
	}
}
