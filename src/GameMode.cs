using UnityEngine;

/// <summary>
/// Whether the game runs in sandbox mode (five times the health, no money, tutorial, achievements
/// or saved upgrades), and the damage record of each mode. The records are kept apart because the
/// health bar of the sandbox is five times longer, and the normal record opens weapons.
/// </summary>
public static class GameMode
{
	private static bool m_inSandbox = false;

	public static bool GetInSandbox()
	{
		return m_inSandbox;
	}

	public static void SetInSandbox(bool inSandbox)
	{
		m_inSandbox = inSandbox;
	}

	/// <summary>
	/// HealthGUI calls this with each new record of the current mode.
	/// </summary>
	public static void UpdateDamageRecord(int damage)
	{
		PlayerPrefs.SetInt(RecordKey(), damage);
	}

	public static int GetDamageRecord()
	{
		return PlayerPrefs.GetInt(RecordKey());
	}

	private static string RecordKey()
	{
		return m_inSandbox ? "sandboxDamageRecord" : "damageRecord";
	}
}
