using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Weapon palette of the building screen. The WeaponButtons sit in the tabs "explosives",
/// "fireguns", "meleeweapons", "other" and "other_2"; a button is clickable only once its weapon is
/// opened. Opened weapons and the ones still marked "new" are kept in PlayerPrefs as id lists.
/// Init must run before any other member.
/// </summary>
public class BuildingGUI : MonoBehaviour
{
	public const int WEAPONS_COUNT = 39;
	public const int TELEPORT_ID = 8;

	const string OPENED_KEY = "openedWeapons";
	const string NEW_KEY = "newWeapons";

	/// <summary>
	/// Only the mine is open at the first start: the tutorial begins by placing it, and every other
	/// weapon is opened by its icon along the health bar (HealthGUI weapons_1).
	/// </summary>
	static readonly int[] FIRST_START_WEAPONS = { 0 };

	/// <summary>
	/// Localization key of each weapon id, as in UpgradesGUI.SetWeaponUpgradeDescription; ids
	/// without a weapon have an empty key.
	/// </summary>
	static readonly string[] WEAPON_KEYS = {
		"mine", "spring", "spring_l", "spring_r", "crossbow", "minigun", "gun", "gravity_gun", "teleport", "axe",
		"saw", "block", "hook", "lightning", "firegun", "rocket", "", "stake", "barrel", "shotgun",
		"", "water", "", "disco", "sawgun", "deathray", "spike", "blackhole", "laser", "zero_gravity",
		"granatomet", "acid", "monstro", "icegun", "mini_laser", "", "", "", ""
	};

	static readonly string[] TABS = { "explosives", "fireguns", "meleeweapons", "other", "other_2" };

	bool[] m_openedWeapons = new bool[WEAPONS_COUNT];
	bool[] m_newWeapons = new bool[WEAPONS_COUNT];
	List<WeaponButton> m_buttons = new List<WeaponButton>();
	GameObject m_startGame;

	public void Init()
	{
		// The start-round button; its click is wired to Game.StartRound.
		m_startGame = transform.Find("b_StartGame").gameObject;

		m_buttons.Clear();
		for (int i = 0; i < TABS.Length; i++)
		{
			Transform tab = transform.Find(TABS[i]);
			for (int j = 0; j < tab.childCount; j++)
			{
				// Lock overlays of LockWeaponForMobile sit beside the buttons and are skipped.
				WeaponButton button = tab.GetChild(j).GetComponent<WeaponButton>();
				if (button != null)
				{
					m_buttons.Add(button);
				}
			}
		}

		Load(OPENED_KEY, m_openedWeapons, FIRST_START_WEAPONS);
		Load(NEW_KEY, m_newWeapons, new int[0]);

		for (int i = 0; i < m_buttons.Count; i++)
		{
			UpdateButton(m_buttons[i]);
		}
		UpdateUpgradesLocks();
	}

	public void ShowStartGame()
	{
		m_startGame.SetActive(true);
	}

	public void HideStartGame()
	{
		m_startGame.SetActive(false);
	}

	public bool IsWeaponOpened(int id)
	{
		return m_openedWeapons[id];
	}

	/// <summary>
	/// Indexed by weapon id.
	/// </summary>
	public bool[] GetOpenedWeapons()
	{
		return m_openedWeapons;
	}

	/// <summary>
	/// An already opened weapon is left as it is, so reopening on load does not mark it new again.
	/// </summary>
	public void OpenWeapon(int id, bool addBlink)
	{
		if (m_openedWeapons[id])
		{
			return;
		}

		m_openedWeapons[id] = true;
		m_newWeapons[id] = addBlink;
		Save(OPENED_KEY, m_openedWeapons);
		Save(NEW_KEY, m_newWeapons);

		for (int i = 0; i < m_buttons.Count; i++)
		{
			if (m_buttons[i].m_weaponId == id)
			{
				UpdateButton(m_buttons[i]);
			}
		}
		UpdateUpgradesLocks();
	}

	public string GetWeaponNameById(int id)
	{
		return Localization.GetText(WEAPON_KEYS[id]);
	}

	/// <summary>
	/// Called when the player has looked at the weapon; its button stops blinking from now on.
	/// </summary>
	public void DontBlinkAsNewAnymore(int id)
	{
		if (m_newWeapons[id])
		{
			m_newWeapons[id] = false;
			Save(NEW_KEY, m_newWeapons);
		}
	}

	/// <summary>
	/// Only one teleport may stand on the grid, so its button is disabled once a portal exists.
	/// </summary>
	public void DisableTeleportButton()
	{
		for (int i = 0; i < m_buttons.Count; i++)
		{
			if (m_buttons[i].m_weaponId == TELEPORT_ID)
			{
				m_buttons[i].GetComponent<Button>().interactable = false;
			}
		}
	}

	void UpdateButton(WeaponButton button)
	{
		int id = button.m_weaponId;
		button.GetComponent<Button>().interactable = m_openedWeapons[id];
		button.transform.Find("avaible").GetComponent<Animator>().SetBool("new", m_newWeapons[id]);
	}

	/// <summary>
	/// The upgrade cells of weapons not yet opened stay locked.
	/// </summary>
	void UpdateUpgradesLocks()
	{
		GameObject.Find("Canvas").GetComponent<GUIManager>().GetUpgradesGUI().UpdateButtonsLocks();
	}

	/// <summary>
	/// Nothing saved yet means a first start, which gets the given ids.
	/// </summary>
	static void Load(string key, bool[] flags, int[] firstStart)
	{
		string saved = PlayerPrefs.GetString(key);
		List<int> ids = saved != string.Empty ? SaveString.FromString(saved) : new List<int>(firstStart);
		for (int i = 0; i < ids.Count; i++)
		{
			flags[ids[i]] = true;
		}
	}

	static void Save(string key, bool[] flags)
	{
		List<int> ids = new List<int>();
		for (int i = 0; i < flags.Length; i++)
		{
			if (flags[i])
			{
				ids.Add(i);
			}
		}
		PlayerPrefs.SetString(key, SaveString.FromList(ids));
	}
}
