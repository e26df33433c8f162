// Stand-in for the app store behind in-app purchases: no product is owned unless a test's own
// call says so, and every purchase is declined, as PlayerPrefs "PurchaseError" tells the game.
using System.Collections.Generic;
using UnityEngine;

public static class IAP
{
	static HashSet<int> owned = new HashSet<int>();

	public static bool ProductOwned (int id) { return owned.Contains(id); }

	public static void PurchaseProduct (int id)
	{
		Debug.Log("Store: purchase of product " + id + " declined");
		PlayerPrefs.SetInt("PurchaseError", 1);
	}

	// For tests only: what the store would answer once the player owns these products.
	public static void SetOwnedForTest (params int[] ids) { owned = new HashSet<int>(ids); }
}
