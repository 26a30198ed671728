// Stand-in for the Unibill billing plug-in: no store is reached and nothing is ever paid for.
// Only a test's own call records a purchase.
using System.Collections.Generic;

public static class Unibiller
{
	static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

	public static int GetPurchaseCount(string itemId)
	{
		int count;
		return purchases.TryGetValue(itemId, out count) ? count : 0;
	}

	/// <summary>For tests only: records a purchase the store would have confirmed.</summary>
	public static void RecordPurchaseForTest(string itemId)
	{
		purchases[itemId] = GetPurchaseCount(itemId) + 1;
	}

	public static void ClearPurchasesForTest()
	{
		purchases.Clear();
	}
}
