/*
 * Tests that drive the upgrades screen as a player would: open it, select the mine's cell through
 * its WeaponInfoForUpgrade, then upgrade the selection. They check euros spent and refused
 * purchases, the level shown on the screen and on the placed mine, and the lit dots. They also
 * check that the level comes back after Restart, that a category reset refunds and removes placed
 * mines, and that sandbox purchases are not saved. Money and saves are read through the static
 * PlayerMoney and GameSave, so each test reads them after its own StartGame.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : HostTest
{
	/// <summary>
	/// Path of the mobile upgrades panel; BuyMineUpgrade and MineDots look up the mine's cell below
	/// it by name.
	/// </summary>
	const string Upgrades = "Canvas/UpgradesGUI_holder/UpgradesGUI_mobile";
	/// <summary>
	/// The same index picks the mine in SelectWeapon and in GetWeaponLevel.
	/// </summary>
	const int Mine = 0;

	static UpgradesGUI Screen(Game game) { return game.guiManager.GetUpgradesGUI(); }

	/// <summary>The player opens the upgrades, taps the mine's cell and its upgrade button.</summary>
	static void BuyMineUpgrade(Game game)
	{
		// The screen is shown and the host stepped once before the cell is selected and the
		// upgrade bought.
		game.guiManager.ShowUpgradesGUI();
		Host.Step();
		Program.Obj(Upgrades + "/explosives/mine").GetComponent<WeaponInfoForUpgrade>().ShowInfo();
		Screen(game).UpgradeSelectedWeapon();
	}

	static BaseWeapon PlaceMine(Game game)
	{
		Assert.True(game.placementGrid.SelectWeapon(Mine));
		Host.Step();
		// Cell (7,0) with a FLOOR placement; PlacedMine finds the result by its clone name, so
		// these tests place one mine at most.
		Assert.True(game.placementGrid.Place(7, 0, GridElement.FLOOR));
		return PlacedMine();
	}

	static BaseWeapon PlacedMine() { return GameObject.Find("mine(Clone)").GetComponent<BaseWeapon>(); }

	/// <summary>The lit dots of the mine's cell.</summary>
	static int MineDots()
	{
		int lit = 0;
		foreach (Transform dot in Program.Obj(Upgrades + "/explosives/mine/progresor").transform)
			if (dot.Find("quad").GetComponent<Image>().color == new Color(0f, 1f, 1f)) lit++;
		return lit;
	}

	[Fact]
	public void BoughtUpgradeShowsOnThePlacedWeaponAndComesBackAtTheNextStart()
	{
		Game game = StartGame();
		BaseWeapon mine = PlaceMine(game);
		Assert.Equal(1, mine.GetLevel());
		// One euro pays one upgrade: euros go 1 to 0 and the level 1 to 2, both on the placed mine
		// and on the screen.
		PlayerMoney.IncEuros(1);

		BuyMineUpgrade(game);
		Assert.Equal(0, PlayerMoney.GetEuros());
		Assert.Equal(2, mine.GetLevel());
		Assert.Equal(2, Screen(game).GetWeaponLevel(Mine));
		game.guiManager.HideUpgradesGUI();

		game = Restart();
		Assert.Equal(2, Screen(game).GetWeaponLevel(Mine));
		Assert.Equal(2, PlacedMine().GetLevel());
	}

	[Fact]
	public void UpgradeIsRefusedWithoutEurosAndPastTheTopLevel()
	{
		Game game = StartGame();
		BaseWeapon mine = PlaceMine(game);

		// With no euros the purchase is refused and the level stays 1.
		BuyMineUpgrade(game);
		Assert.Equal(1, mine.GetLevel());
		Assert.Equal(1, Screen(game).GetWeaponLevel(Mine));

		// Three euros and three tries: the level goes 1 to 3 and one euro is left, so only two
		// purchases went through and the third is refused at level 3.
		PlayerMoney.IncEuros(3);
		BuyMineUpgrade(game);
		BuyMineUpgrade(game);
		BuyMineUpgrade(game);
		Assert.Equal(3, mine.GetLevel());
		Assert.Equal(1, PlayerMoney.GetEuros());
	}

	[Fact]
	public void ResettingACategoryGivesItsEurosAndWeaponsBackAndIsSaved()
	{
		Game game = StartGame();
		PlaceMine(game);
		int dollars = PlayerMoney.GetDollars();
		PlayerMoney.IncEuros(2);
		BuyMineUpgrade(game);
		BuyMineUpgrade(game);
		game.guiManager.HideUpgradesGUI();
		Assert.Equal(0, PlayerMoney.GetEuros());

		// The category is chosen first, then the reset is run; one step follows before the results
		// are read.
		Screen(game).SetResetExplosives();
		Screen(game).DoReset();
		Host.Step();
		Assert.Equal(2, PlayerMoney.GetEuros());
		Assert.Equal(1, Screen(game).GetWeaponLevel(Mine));
		Assert.Null(GameObject.Find("mine(Clone)"));
		// The placed mine is removed by the reset, and the dollars rise above the count taken
		// before it.
		Assert.True(PlayerMoney.GetDollars() > dollars);

		game = Restart();
		Assert.Equal(1, Screen(game).GetWeaponLevel(Mine));
		Assert.Null(GameObject.Find("mine(Clone)"));
	}

	[Fact]
	public void MineCellLightsADotPerUpgradeBoughtAndNoneAfterTheReset()
	{
		Game game = StartGame();
		PlayerMoney.IncEuros(1);
		BuyMineUpgrade(game);
		Host.Step();
		Assert.Equal(1, MineDots());

		Screen(game).SetResetExplosives();
		Screen(game).DoReset();
		Host.Step();
		Assert.Equal(0, MineDots());
	}

	[Fact]
	public void UpgradesBoughtInSandboxAreNotSaved()
	{
		Game game = StartGame();
		// Sandbox is opened and chosen, and the Restart below enters it, as the next assertion
		// checks.
		GameSave.OpenSandbox();
		game.ChooseSandbox(true);
		game = Restart();
		Assert.True(GameMode.GetInSandbox());
		PlayerMoney.IncEuros(1);

		BuyMineUpgrade(game);
		Assert.Equal(2, Screen(game).GetWeaponLevel(Mine));
		game.guiManager.HideUpgradesGUI();

		// After another Restart the level is back at 1, so the purchase made in sandbox was not
		// kept.
		game = Restart();
		Assert.Equal(1, Screen(game).GetWeaponLevel(Mine));
	}
}
