using StandIn;
using UnityEngine;
using Xunit;

public class FullVersionTests : HostTest
{
	const string Building = "Canvas/BuildingGUI_holder/BuildingGUI_mobile";
	const int Mine = 0, Gun = 6;

	/// <summary>
	/// One step after the press lets the purchase's outcome reach the scene before any assert reads
	/// it.
	/// </summary>
	static void Buy() { Program.Obj(Building + "/b_full_version").GetComponent<TestIAPButtonComponent>().StartPurchase(); Host.Step(); }
	static bool CountShown() { return Program.Obj("FullStartsManager/countStarts").activeInHierarchy; }
	/// <summary>
	/// The gun counts as locked for as long as its button still holds a child named "lock".
	/// </summary>
	static bool GunLocked() { return Program.Obj(Building + "/fireguns").transform.Find("lock") != null; }

	/// <summary>The gun is opened, as a record passing its icon would; the mine is open from the start.</summary>
	static PlacementGrid Grid(Game game)
	{
		game.guiManager.GetBuildingGUI().OpenWeapon(Gun, false);
		return game.placementGrid;
	}

	[Fact]
	public void UnpaidPurchaseLeavesTheFullVersionsWeaponsLockedAcrossAStart()
	{
		Game game = StartGame();
		Assert.True(GunLocked());
		Assert.True(CountShown());
		// The first start of a fresh save shows a count of 1.
		Assert.Equal("1", Program.Obj("FullStartsManager/countStarts/count").GetComponent<TextMesh>().text);

		// No payment is armed, so this purchase goes unpaid.
		Buy();
		Assert.False(IAPManager.HasFullVersion());
		Assert.True(GunLocked());
		Assert.True(CountShown());
		PlacementGrid grid = Grid(game);
		// The gun is refused even though Grid opened it, while the mine is still taken, so the
		// refusal comes from the full version alone.
		Assert.False(grid.SelectWeapon(Gun));
		Assert.True(grid.SelectWeapon(Mine));

		// The unpaid attempt must leave nothing in the save that unlocks the gun.
		game = Restart();
		Assert.True(GunLocked());
		Assert.False(Grid(game).SelectWeapon(Gun));
	}

	[Fact]
	public void PaidPurchaseUnlocksTheWeaponsAndHidesTheCountOfStartsForGood()
	{
		Game game = StartGame();
		// Payment has to be armed before the button is pressed.
		Store.PayNextPurchase();
		Buy();
		Assert.True(IAPManager.HasFullVersion());
		Assert.False(GunLocked());
		Assert.False(CountShown());
		Assert.True(Grid(game).SelectWeapon(Gun));

		game = Restart();
		Assert.False(GunLocked());
		Assert.False(CountShown());
		Assert.True(Grid(game).SelectWeapon(Gun));
	}
}
