using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The saved game. Tutorial progress, completed achievements, store achievements, the sandbox
/// unlock and the upgrade levels are written to PlayerPrefs at once; Save writes PlayerPrefs to
/// disk. Rooms are files "&lt;name&gt;.room" in Application.persistentDataPath, beside their
/// pictures "&lt;name&gt;.png".
/// </summary>
public static class GameSave
{
	// Tutorial steps, in order: GUIManager.SetTutorialStage2 shows the tutorial page of each, and
	// the code compares progress with the same numbers (Mine: 1 and 3, GUIManager: 5 and 6,
	// GUIAchievement: 8).
	public const int STEP_0 = 0;
	public const int STEP_1 = 1;
	public const int STEP_2 = 2;
	public const int STEP_3 = 3;
	public const int STEP_4 = 4;
	public const int STEP_5 = 5;
	public const int STEP_6 = 6;
	public const int STEP_7 = 7;
	public const int STEP_8 = 8;
	public const int STEP_9 = 9;
	public const int STEP_10 = 10;

	// Weapon ids 0..38 index the upgrade levels and a room's weapons.
	public const int WEAPONS_COUNT = 39;

	private const string TUTORIAL_KEY = "tutorialProgress";
	private const string ACHIEVEMENT_KEY = "achievement_";
	private const string STEAM_ACHIEVEMENT_KEY = "steamAchievement_";
	private const string SANDBOX_KEY = "sandbox";
	private const string UPGRADES_KEY = "upgrades";
	private const string ROOM_EXTENSION = ".room";

	public static int GetTutorialProgress()
	{
		return PlayerPrefs.GetInt(TUTORIAL_KEY);
	}

	public static void SetTutorialProgress2(int step)
	{
		PlayerPrefs.SetInt(TUTORIAL_KEY, step);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// position is the achievement's place in BaseAchievement.ACHIEVEMENTS_ORDER (its m_id).
	/// </summary>
	public static void CompleteAchievement(int position)
	{
		PlayerPrefs.SetInt(ACHIEVEMENT_KEY + position, 1);
	}

	/// <summary>
	/// First position from fromPosition on whose achievement is not completed; past the last
	/// achievement it is ACHIEVEMENTS_ORDER.Count or more, which BaseAchievement reads as "no more".
	/// </summary>
	public static int GetNextAchievementId(int fromPosition)
	{
		int position = fromPosition;
		while (PlayerPrefs.GetInt(ACHIEVEMENT_KEY + position) == 1)
		{
			position++;
		}
		return position;
	}

	public static bool IsSteamAchievementOpened(int id)
	{
		return PlayerPrefs.GetInt(STEAM_ACHIEVEMENT_KEY + id) == 1;
	}

	/// <summary>
	/// Opening an achievement again changes nothing. progress and maxProgress are the store's
	/// progress notice (every caller passes 0, 0), and there is no store here; storeNow also writes
	/// the save to disk.
	/// </summary>
	public static void OpenSteamAchievement(int id, int progress = 0, int maxProgress = 0, bool storeNow = false)
	{
		PlayerPrefs.SetInt(STEAM_ACHIEVEMENT_KEY + id, 1);
		if (storeNow)
		{
			Save();
		}
	}

	public static void OpenSandbox()
	{
		PlayerPrefs.SetInt(SANDBOX_KEY, 1);
	}

	public static bool IsSandboxOpened()
	{
		return PlayerPrefs.GetInt(SANDBOX_KEY) == 1;
	}

	/// <summary>
	/// Upgrades bought per weapon id (0 = none), as UpgradesGUI keeps them.
	/// </summary>
	public static void SetUpgrades(int[] levels)
	{
		PlayerPrefs.SetString(UPGRADES_KEY, SaveString.FromList(new List<int>(levels)));
	}

	/// <summary>
	/// The levels SetUpgrades saved, or none bought for every weapon.
	/// </summary>
	public static List<int> GetUpgrades()
	{
		string saved = PlayerPrefs.GetString(UPGRADES_KEY);
		if (saved == string.Empty)
		{
			return new List<int>(new int[WEAPONS_COUNT]);
		}
		return SaveString.FromString(saved);
	}

	/// <summary>
	/// A room file holds four parts, one a line but the last: the dollars its weapons cost, the ids
	/// of the weapons it uses, the upgrade levels it uses per weapon id, and the grid's own text of
	/// its objects (PlacementGrid writes and reads that part).
	/// </summary>
	public static void SaveRoom(string name, int cost, bool[] usedWeapons, List<int> usedUpgrades, string objects)
	{
		List<int> weapons = new List<int>();
		for (int id = 0; id < usedWeapons.Length; id++)
		{
			if (usedWeapons[id])
			{
				weapons.Add(id);
			}
		}

		string path = Path.Combine(Application.persistentDataPath, name + ROOM_EXTENSION);
		File.WriteAllText(path, cost + "\n" + SaveString.FromList(weapons) + "\n" + SaveString.FromList(usedUpgrades) + "\n" + objects);
	}

	/// <summary>
	/// Paths of the saved rooms, in name order.
	/// </summary>
	public static List<string> GetRoomsList()
	{
		List<string> rooms = new List<string>(Directory.GetFiles(Application.persistentDataPath, "*" + ROOM_EXTENSION));
		rooms.Sort();
		return rooms;
	}

	public static int GetRoomCost(string path)
	{
		return int.Parse(ReadRoom(path)[0]);
	}

	/// <summary>
	/// Indexed by weapon id, like BuildingGUI.GetOpenedWeapons.
	/// </summary>
	public static bool[] GetUsedWeapons(string path)
	{
		bool[] used = new bool[WEAPONS_COUNT];
		string weapons = ReadRoom(path)[1];
		if (weapons != string.Empty)
		{
			foreach (int id in SaveString.FromString(weapons))
			{
				used[id] = true;
			}
		}
		return used;
	}

	/// <summary>
	/// Upgrade levels per weapon id, like UpgradesGUI.GetWeaponLevelsAsList.
	/// </summary>
	public static List<int> GetUsedUpgrades(string path)
	{
		return SaveString.FromString(ReadRoom(path)[2]);
	}

	/// <summary>
	/// Puts the room's objects on the grid in place of the current ones; paying for them, and
	/// getting the current ones' cost back, is the grid's part, as for any placed object.
	/// </summary>
	public static void LoadRoom(string path)
	{
		Game.instance.placementGrid.LoadObjects(ReadRoom(path)[3]);
	}

	public static void DeleteRoom(string roomPath, string imgPath)
	{
		File.Delete(roomPath);
		File.Delete(imgPath);
	}

	private static string[] ReadRoom(string path)
	{
		return File.ReadAllText(path).Split(new char[] { '\n' }, 4);
	}
}
