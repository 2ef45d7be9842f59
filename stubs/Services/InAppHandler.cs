// Stands in for the in-app billing plugin: it answers unpaid, and only a test's own call reports a purchase.
using System;
using UnityEngine;

public static class InAppHandler
{
	public static event Action<bool> AdStatusRecieved = delegate { };
	public static event Action<int> CashPurchased = delegate { };

	public static void initialize()
	{
		Debug.Log("Billing: initialised, nothing bought");
		AdStatusRecieved(false);
	}

	public static void ReportPurchase(bool adsRemoved, int cash)
	{
		AdStatusRecieved(adsRemoved);
		CashPurchased(cash);
	}
}
