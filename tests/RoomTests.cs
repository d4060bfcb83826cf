/*
 * These tests cover rooms saved to files, listed in the load-room menu, loaded back or deleted,
 * and the rules that stop a room from loading. PlaceMine builds a room through the grid. The
 * grid's SaveRoom writes a .room file and a .png picture under DataPath, while GameSave.SaveRoom
 * writes a room directly, as if it came from elsewhere. OpenMenu activates the menu and steps a
 * frame so its list is built, then returns that list; Select on one of its buttons fills the
 * room_info panel that Info reads.
 */
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomTests : HostTest
{
	const string Menu = "Canvas/LoadRoomGUI";
	/// <summary>
	/// Palette indices; Gun is the weapon the foreign room in the second test uses and the player
	/// has not opened.
	/// </summary>
	const int Mine = 0, Gun = 6;

	static void PlaceMine(PlacementGrid grid, int x)
	{
		Assert.True(grid.SelectWeapon(Mine));
		// Place is called a frame after SelectWeapon and is asserted true, so a refused cell fails
		// the test here.
		Host.Step();
		Assert.True(grid.Place(x, 0, GridElement.FLOOR));
	}

	/// <summary>The menu's button opens it; its list shows one button a room.</summary>
	static Transform OpenMenu()
	{
		Program.Obj(Menu).SetActive(true);
		Host.Step();
		return Program.Obj(Menu + "/rooms_list/panel/list").transform;
	}

	static GameObject Info(string child) { return Program.Obj(Menu + "/room_info/" + child); }

	[Fact]
	public void SavedRoomIsListedLoadedBackAndDeletedWithItsPicture()
	{
		Game game = StartGame();
		PlacementGrid grid = game.placementGrid;
		PlaceMine(grid, 7);
		int cost = grid.GetCurrentRoomSetupCost();
		Assert.True(cost > 0);
		grid.SaveRoom("trap");
		string room = Path.Combine(DataPath, "trap.room"), picture = Path.Combine(DataPath, "trap.png");
		Assert.True(File.Exists(room));
		Assert.True(File.Exists(picture));

		// With the mines removed the room is empty, so the load that follows must recreate the
		// mine at cell 7.
		grid.DeleteObjectsOfType(Mine);
		Host.Step();
		Assert.Null(GameObject.Find("mine(Clone)"));
		// The balance after the removal is the baseline; loading must take exactly the saved cost
		// from it.
		int dollars = PlayerMoney.GetDollars();

		Transform list = OpenMenu();
		Assert.Equal(1, list.childCount);
		Assert.Equal("trap", list.GetChild(0).Find("Text").GetComponent<Text>().text);
		list.GetChild(0).GetComponent<RoomSelectButton>().Select();
		Assert.True(Program.Obj(Menu + "/room_info").activeInHierarchy);
		Assert.Equal("trap", Info("name").GetComponent<Text>().text);
		Assert.Equal("$" + cost, Info("cost_dollars").GetComponent<Text>().text);
		Assert.NotNull(Info("image").GetComponent<Image>().sprite);
		Assert.True(Info("load").GetComponent<Button>().interactable);

		Program.Obj(Menu).GetComponent<LoadRoomGUI>().LoadSelectedRoom();
		Host.Step();
		GridElement mine = GameObject.Find("mine(Clone)").GetComponent<GridElement>();
		Assert.Equal(7, mine.cellX);
		Assert.Equal(dollars - cost, PlayerMoney.GetDollars());

		// The room is selected again before DeleteSelectedRoom, and the list empties without the
		// menu being reopened.
		list.GetChild(0).GetComponent<RoomSelectButton>().Select();
		Program.Obj(Menu).GetComponent<LoadRoomGUI>().DeleteSelectedRoom();
		Host.Step();
		Assert.False(File.Exists(room));
		Assert.False(File.Exists(picture));
		Assert.Equal(0, list.childCount);
	}

	[Fact]
	public void RoomNeedingAWeaponOrUpgradeThePlayerLacksOrMoreMoneyCannotBeLoaded()
	{
		Game game = StartGame();
		PlacementGrid grid = game.placementGrid;
		PlaceMine(grid, 7);
		// One euro pays for the mine upgrade, so the room saved next needs that upgrade to load.
		PlayerMoney.IncEuros(1);
		game.guiManager.GetUpgradesGUI().UpgradeWeapon(Mine);
		grid.SaveRoom("upgraded");
		// A room from elsewhere with the gun, which this player has not opened.
		bool[] used = new bool[GameSave.WEAPONS_COUNT];
		used[Gun] = true;
		GameSave.SaveRoom("gun", 100, used, new List<int>(new int[GameSave.WEAPONS_COUNT]), "6,7,0,1,100");

		Transform list = OpenMenu();
		// The gun room is child 0 and the upgraded room child 1, as the checks after each Select
		// show.
		Assert.Equal(2, list.childCount);
		Button load = Info("load").GetComponent<Button>();
		Transform weaponsCheck = Info("weapons_check").transform, upgradesCheck = Info("upgrades_check").transform;

		list.GetChild(1).GetComponent<RoomSelectButton>().Select();
		Host.Step();
		Assert.True(load.interactable);
		Assert.Equal(0, weaponsCheck.childCount + upgradesCheck.childCount);

		// Resetting the explosives takes the mine upgrade back, so the upgraded room now lists the
		// mine's icon under upgrades_check and cannot load.
		game.guiManager.GetUpgradesGUI().SetResetExplosives();
		game.guiManager.GetUpgradesGUI().DoReset();
		list.GetChild(1).GetComponent<RoomSelectButton>().Select();
		Host.Step();
		Assert.False(load.interactable);
		Assert.Equal(1, upgradesCheck.childCount);
		Assert.Same(upgradesCheck.GetComponent<WeaponsChecker>().m_weaponIcons[Mine], upgradesCheck.GetChild(0).GetComponent<Image>().sprite);

		list.GetChild(0).GetComponent<RoomSelectButton>().Select();
		Host.Step();
		Assert.False(load.interactable);
		Assert.Equal(1, weaponsCheck.childCount);
		Assert.Equal(0, upgradesCheck.childCount);

		// Loading gives back what the placed objects cost, so they count toward the room's price.
		PlaceMine(grid, 7);
		Host.Run(2f);
		// The budget adds what the placed mine gives back on load to the cash, so a room priced at
		// budget + 1 is one dollar short and shows "- $1".
		int budget = PlayerMoney.GetDollars() + grid.GetCurrentRoomSetupCost();
		GameSave.SaveRoom("dear", budget + 1, new bool[GameSave.WEAPONS_COUNT], new List<int>(new int[GameSave.WEAPONS_COUNT]), "");
		// ShowLocalRooms rebuilds the list so the new room appears, here as child 0.
		Program.Obj(Menu).GetComponent<LoadRoomGUI>().ShowLocalRooms();
		Host.Step();
		list.GetChild(0).GetComponent<RoomSelectButton>().Select();
		Assert.False(load.interactable);
		Assert.Equal("- $1", Info("load/money_info").GetComponent<Text>().text);
		// Saving under the same name replaces the room; at a price equal to the budget it can
		// load, and the shortfall text is hidden.
		GameSave.SaveRoom("dear", budget, new bool[GameSave.WEAPONS_COUNT], new List<int>(new int[GameSave.WEAPONS_COUNT]), "");
		list.GetChild(0).GetComponent<RoomSelectButton>().Select();
		Assert.True(load.interactable);
		Assert.False(Info("load/money_info").activeSelf);
	}
}
