/*
 * Tracks, per weapon type index, how many weapons are placed against a cap for that type. Both
 * arrays are static, so every caller shares one set of counts. Init fills the caps, ResetCounters
 * zeroes the counts, AddWeapon and RemoveWeapon adjust them, and the getters compare the two. A
 * cap of -1 means the type has no limit.
 */
using UnityEngine;
 
 public class WeaponsCounter : MonoBehaviour {

	/// <summary>
	/// Placed count per weapon type index, raised and lowered by AddWeapon and RemoveWeapon.
	/// </summary>
	private static int[] m_weaponsCount = new int[GameSave.WEAPONS_COUNT];
    /// <summary>
    /// Cap per type. Indices 16, 20 and 22 are not set in Init and keep 0, so IsWeaponEnded reports
    /// them ended at once.
    /// </summary>
    private static int[] m_weaponsMaxCount = new int[GameSave.WEAPONS_COUNT];
	
	/// <summary>
	/// Writes index 34, so GameSave.WEAPONS_COUNT must be at least 35 or this throws.
	/// </summary>
	public static void Init() {
		m_weaponsMaxCount[0] = -1; //MINE,
		m_weaponsMaxCount[1] = -1; //MINIGUN,
		m_weaponsMaxCount[2] = -1; //ROCKETLAUNCHER,
		m_weaponsMaxCount[3] = -1; //GRENADEGUN,
		m_weaponsMaxCount[4] = -1; //ICEGUN,
		m_weaponsMaxCount[5] = -1; //FIREGUN,
		m_weaponsMaxCount[6] = -1; //PLASMAGUN,
		m_weaponsMaxCount[7] = -1; //CROSSBOW,
		m_weaponsMaxCount[8] = 2; //ZEROGRAVITY,
		m_weaponsMaxCount[9] = -1; //BARREL,
		m_weaponsMaxCount[10] = -1; //BEEGRENADE,
		m_weaponsMaxCount[11] = 1; //POISONGUN,
		m_weaponsMaxCount[12] = 3; //SHURIKEN,
		m_weaponsMaxCount[13] = -1; //AXE,
		m_weaponsMaxCount[14] = -1; //HOOK,
		m_weaponsMaxCount[15] = -1; //MAG,
		m_weaponsMaxCount[17] = -1; //LASER,
		m_weaponsMaxCount[18] = -1; //BLADE,
		m_weaponsMaxCount[19] = -1; //SAW,
		m_weaponsMaxCount[21] = -1; //SPRING,
		m_weaponsMaxCount[23] = 1; //BLACKHOLE,
		m_weaponsMaxCount[24] = -1; //SPIKES,
		m_weaponsMaxCount[25] = -1; //ICECUBETRAY,
		m_weaponsMaxCount[26] = -1; //WATERMELON,
		m_weaponsMaxCount[27] = -1; //SHOTGUN,
		m_weaponsMaxCount[28] = -1; //STAKE,
		m_weaponsMaxCount[29] = -1; //WALL,
		m_weaponsMaxCount[30] = -1; //MACE,
		m_weaponsMaxCount[31] = -1; //PIRANHA,
		m_weaponsMaxCount[32] = 20; //DISCO,
		m_weaponsMaxCount[33] = -1; //TESLA,
		m_weaponsMaxCount[34] = -1; //CUBETRAY,
	}
	
	public static void ResetCounters() {
		for (int i = 0; i < GameSave.WEAPONS_COUNT; ++i) {
			m_weaponsCount[i] = 0;
		}
	}
	
	public static void AddWeapon(int _type) {
		m_weaponsCount[_type]++;
	}
	
	/// <summary>
	/// Has no floor, so extra removals drive the count below zero.
	/// </summary>
	public static void RemoveWeapon(int _type) {
		m_weaponsCount[_type]--;
	}
	
	public static int GetWeaponMaxCount(int _type) {
		return (m_weaponsMaxCount[_type]);
	}
	
	/// <summary>
	/// Only meaningful for capped types: SHURIKEN with cap 3 and 1 placed gives 2, while an
	/// uncapped type with 4 placed gives -1 - 4 = -5.
	/// </summary>
	public static int GetWeaponRemaining(int _type) {
		return m_weaponsMaxCount[_type] - m_weaponsCount[_type];
	}
	
	/// <summary>
	/// With cap 3, the third AddWeapon makes 3 &gt;= 3, so the type is ended.
	/// </summary>
	public static bool IsWeaponEnded(int _type) {
		if (m_weaponsMaxCount[_type] == -1) {
			return (false);
		}
		if (m_weaponsCount[_type] >= m_weaponsMaxCount[_type]) {
			return (true);
		}
		return (false);
	}
}
