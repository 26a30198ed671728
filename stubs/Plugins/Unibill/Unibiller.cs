// Stand-in for the Unibill billing plug-in: no store is reached and nothing is ever paid for. The
// store account's purchases are kept for the running program; only a test's own call records one
// (as if paid), which completes on the device at once. A purchase of anything else fails unpaid;
// a restore brings the account's purchases to this device. Receipts are kept in memory only, each
// device known by its data folder: nothing read from disk or a setting makes an item paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchasableItem
{
	public string Id;
	// the store's own title and price: none without a store
	public string localizedTitle;
	public string localizedPriceString = string.Empty;
}

public static class Unibiller
{
	static readonly HashSet<string> owned = new HashSet<string>();
	static readonly Dictionary<string, int> receipts = new Dictionary<string, int>();

	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	public static PurchasableItem GetPurchasableItemById(string itemId)
	{
		return new PurchasableItem { Id = itemId, localizedTitle = itemId };
	}

	/// <summary>Purchases of the item on this device.</summary>
	public static int GetPurchaseCount(string itemId)
	{
		int count;
		return receipts.TryGetValue(Receipt(itemId), out count) ? count : 0;
	}

	static string Receipt(string itemId)
	{
		return Application.persistentDataPath + "|" + itemId;
	}

	public static void initiatePurchase(string itemId)
	{
		if (owned.Contains(itemId)) Complete(itemId);
		else if (onPurchaseFailed != null) onPurchaseFailed(GetPurchasableItemById(itemId));
	}

	public static void restoreTransactions()
	{
		foreach (string itemId in owned)
			if (GetPurchaseCount(itemId) == 0) receipts[Receipt(itemId)] = 1;
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}

	static void Complete(string itemId)
	{
		receipts[Receipt(itemId)] = GetPurchaseCount(itemId) + 1;
		if (onPurchaseComplete != null) onPurchaseComplete(GetPurchasableItemById(itemId));
	}

	/// <summary>For tests only: the player paid for the item on this device.</summary>
	public static void RecordPurchaseForTest(string itemId)
	{
		owned.Add(itemId);
		Complete(itemId);
	}

	public static void ClearPurchasesForTest()
	{
		owned.Clear();
		receipts.Clear();
	}
}
