// Stands in for the app store that IAPManager buys the full version from. Nothing is sold here: a
// purchase answers "not paid", unless a test's own call to PayNextPurchase says the next one is
// paid. What was paid stays owned in the stand-in's memory only, for the save folder
// (Application.persistentDataPath) it was paid in, as a store account keeps it across starts; no
// file makes it owned.
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
	public static class Store
	{
		private static bool s_payNext;
		private static readonly HashSet<string> s_owned = new HashSet<string>();

		/// <summary>Test-only: the next purchase is paid.</summary>
		public static void PayNextPurchase() { s_payNext = true; }

		/// <summary>Asks the player to buy the product; true only when it was paid.</summary>
		public static bool Purchase(string productId)
		{
			bool paid = s_payNext;
			s_payNext = false;
			if (paid) s_owned.Add(Account(productId));
			return paid;
		}

		internal static void Reset() { s_payNext = false; }

		public static bool IsOwned(string productId) { return s_owned.Contains(Account(productId)); }

		private static string Account(string productId) { return Application.persistentDataPath + "|" + productId; }
	}
}
