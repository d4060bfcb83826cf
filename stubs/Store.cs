// Stands in for the app store that IAPManager buys the full version from. Nothing is sold here: a
// purchase answers "not paid", unless a test's own call to PayNextPurchase says the next one is
// paid. What was paid stays owned, its receipt kept in Application.persistentDataPath as a store
// account keeps it across starts.
using System.IO;
using UnityEngine;

namespace StandIn
{
	public static class Store
	{
		private static bool s_payNext;

		/// <summary>Test-only: the next purchase is paid.</summary>
		public static void PayNextPurchase() { s_payNext = true; }

		/// <summary>Asks the player to buy the product; true only when it was paid.</summary>
		public static bool Purchase(string productId)
		{
			bool paid = s_payNext;
			s_payNext = false;
			if (paid) File.WriteAllText(ReceiptPath(productId), productId);
			return paid;
		}

		internal static void Reset() { s_payNext = false; }

		public static bool IsOwned(string productId) { return File.Exists(ReceiptPath(productId)); }

		private static string ReceiptPath(string productId) { return Path.Combine(Application.persistentDataPath, "store_" + productId + ".receipt"); }
	}
}
