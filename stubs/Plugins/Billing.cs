// Stand-in for the Android in-app billing plug-in. Billing is reported supported, every purchase
// answers unpaid (the failed event) and a restore restores nothing. Nothing here raises
// purchaseSucceededEvent: only a test's own call does.
using System;

public static class IABAndroid
{
	public static void init(string publicKey)
	{
		IABAndroidManager.billingSupportedEvent?.Invoke(true);
	}

	public static void purchaseProduct(string productId)
	{
		Console.WriteLine("[billing] " + productId + ": not paid");
		IABAndroidManager.purchaseFailedEvent?.Invoke(productId);
	}

	public static void restoreTransactions()
	{
		Console.WriteLine("[billing] restore: nothing to restore");
		IABAndroidManager.transactionsRestoredEvent?.Invoke();
	}

	public static void stopBillingService()
	{
		Console.WriteLine("[billing] stopped");
	}
}

public static class IABAndroidManager
{
	public static Action<bool> billingSupportedEvent;
	public static Action<string, string> purchaseSignatureVerifiedEvent;
	public static Action<string> purchaseSucceededEvent;
	public static Action<string> purchaseCancelledEvent;
	public static Action<string> purchaseRefundedEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action transactionsRestoredEvent;
	public static Action<string> transactionRestoreFailedEvent;
}
