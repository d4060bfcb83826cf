using UnityEngine;

/// <summary>
/// The player's money, on the scene object "PlayerMoney": dollars pay for weapons, euros (the
/// crystals) for upgrades. Both are kept in PlayerPrefs. A new damage record pays dollars for the
/// share of the ragdoll's health it covers beyond the records already paid.
/// </summary>
public class PlayerMoney : MonoBehaviour
{
	private const string DOLLARS_KEY = "dollars";
	private const string EUROS_KEY = "euros";

	// What a new player has, enough for the tutorial's first mine.
	private const int START_DOLLARS = 1000;
	// A record going from nothing to the whole health bar pays this much; e.g. raising the record
	// from 10% to 30% of the health pays 1000.
	private const int MONEY_FOR_FULL_RECORD = 5000;

	// Share of the total health (0..1) that the records paid so far cover.
	private static float m_currRecordMoneyPrc = 0f;

	public static int GetDollars()
	{
		return PlayerPrefs.GetInt(DOLLARS_KEY, START_DOLLARS);
	}

	public static void IncDollars(int amount)
	{
		PlayerPrefs.SetInt(DOLLARS_KEY, GetDollars() + amount);
	}

	public static int GetEuros()
	{
		return PlayerPrefs.GetInt(EUROS_KEY);
	}

	/// <summary>
	/// A negative amount spends.
	/// </summary>
	public static void IncEuros(int amount)
	{
		PlayerPrefs.SetInt(EUROS_KEY, GetEuros() + amount);
	}

	/// <summary>
	/// Pays the dollars of a new record at percentOfHealth (damage / total health) and returns them;
	/// a record below the share already paid pays nothing.
	/// </summary>
	public static int GiveMoneyForDamageRecord(float percentOfHealth)
	{
		if (percentOfHealth <= m_currRecordMoneyPrc)
		{
			return 0;
		}

		int money = (int)((percentOfHealth - m_currRecordMoneyPrc) * MONEY_FOR_FULL_RECORD);
		m_currRecordMoneyPrc = percentOfHealth;
		IncDollars(money);
		return money;
	}

	/// <summary>
	/// Set from the saved record when a game is loaded, so that record is not paid again.
	/// </summary>
	public static void SetCurrRecordMoneyPrc(float prc)
	{
		m_currRecordMoneyPrc = prc;
	}
}
