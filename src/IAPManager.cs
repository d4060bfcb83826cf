using StandIn;

/// <summary>
/// The full version, bought once from the app store. Until it is owned the locked weapons keep
/// their locks (LockWeaponForMobile) and the count of starts shows (FullStartsManager); the store
/// is the only one that says it is owned.
/// </summary>
public static class IAPManager
{
	public const string FULL_VERSION_ID = "full_version";

	public static bool HasFullVersion()
	{
		return Store.IsOwned(FULL_VERSION_ID);
	}

	/// <summary>
	/// The buy button's action. Only a paid purchase unlocks the weapons and hides the count of
	/// starts, as an owned full version does at the next start.
	/// </summary>
	public static void StartPurchase()
	{
		if (!Store.Purchase(FULL_VERSION_ID))
		{
			return;
		}

		LockWeaponForMobile.Lock(false);
		if (FullStartsManager.instance != null)
		{
			FullStartsManager.instance.HideCountMobileStarts();
		}
	}
}
